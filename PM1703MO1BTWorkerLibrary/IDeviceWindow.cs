namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// Окно спектра устройства
    /// </summary>
    public interface IDeviceWindow : System.ICloneable, System.Collections.Generic.IEqualityComparer<IDeviceWindow>
    {
        /// <summary>
        /// Номер окна (0-11)
        /// </summary>
        int WindowNumber { get; set; }

        /// <summary>
        /// Значение канала
        /// </summary>
        ushort Value {get; set;}
    }
}
