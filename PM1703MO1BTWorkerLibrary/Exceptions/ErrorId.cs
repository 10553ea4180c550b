namespace PM1703MO1BTWorkerLibrary.Exceptions
{
    /// <summary>
    /// Коды новых ошибок
    /// </summary>
    public enum ErrorId
    {
        /// <summary>
        /// Members get implicit values from 0 in declaration order. None is 0 and the default, and
        /// inserting a member renumbers every later one.
        /// </summary>
        None,

        /// <summary>
        /// Undefined error
        /// </summary>
        Unknown,

        /// <summary>
        /// Error exchanging channel
        /// </summary>
        ExcahgeCannel,

        /// <summary>
        /// Timeout
        /// </summary>
        TimeOut,

        /// <summary>
        /// Error exchanging channel
        /// </summary>
        DeviceResponseError,

        /// <summary>
        /// Incorrect format
        /// </summary>
        IncorrectFormat,

        /// <summary>
        /// Value out of the range 
        /// </summary>
        OutOfRange,

        /// <summary>
        /// Serial number not equals settable setial number
        /// </summary>
        SerialNumber,

        /// <summary>
        /// Device response not complete
        /// </summary>
        Crc,

        /// <summary>
        /// Device not found
        /// </summary>
        DeviceNotFound,

        /// <summary>
        /// Software version not equals newVersion
        /// </summary>
        VersionError
    }
}
