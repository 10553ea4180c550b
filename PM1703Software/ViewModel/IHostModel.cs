namespace PM1703Software.ViewModel
{
    /// <summary>
    /// Модель Главного окна
    /// </summary>
    public interface IHostModel
    {
        /// <summary>
        /// Закрывает окно
        /// </summary>
        void Close();
    }
}
