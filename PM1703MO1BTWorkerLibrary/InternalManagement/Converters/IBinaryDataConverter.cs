namespace PM1703MO1BTWorkerLibrary.InternalManagement.Converters
{
    /// <summary>
    /// paramCollection is params, so a call with no values passes an empty array, not null.
    /// </summary>
    internal interface IBinaryDataConverter
    {
        /// <summary>
        /// Return the BianryData which is converting from parameter and data values
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="paramCollection">Data value to be converted</param>
        IBinaryData ConvertToBinaryData( ParameterId parameter, params object[] paramCollection);
    }
}
