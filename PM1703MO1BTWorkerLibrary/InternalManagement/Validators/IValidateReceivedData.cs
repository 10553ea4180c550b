namespace PM1703MO1BTWorkerLibrary.InternalManagement.Validators
{
    /// <summary>
    /// Описывает валидации полученных данных.
    /// </summary>
    internal interface IValidateReceivedData
    {
        /// <summary>
        /// Делает валидацию.
        /// </summary>
        /// <param name="command">Комадна.</param>
        /// <param name="receivedData">Полученные данные.</param>
        bool Validate(ParameterId command, byte[] receivedData);
    }
}
