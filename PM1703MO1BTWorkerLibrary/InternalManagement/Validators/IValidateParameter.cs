namespace PM1703MO1BTWorkerLibrary.InternalManagement.Validators
{
    /// <summary>
    /// Интерфейс для класса валидации параметров.
    /// </summary>
    internal interface IValidateParameter
    {
        /// <summary>
        /// Делает валидацию.
        /// </summary>
        /// <param name="parameter">Параметр.</param>
        /// <param name="paramCollection">Коллекция параметров, который должны валидироваться.</param>
        bool Validate(ParameterId parameter, object[] paramCollection);
    }
}
