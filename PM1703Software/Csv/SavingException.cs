using System;

namespace PM1703Software.Csv
{
    /// <summary>
    /// Ошибка сохранения файла
    /// </summary>
    public class SavingException : Exception
    {
        public SavingException(string message) : base(message)
        {
        }
    }
}
