/*
 * Accepts a device reply only for ReadWord, without looking at the bytes, and reports every other
 * ParameterId as invalid.
 */
namespace PM1703MO1BTWorkerLibrary.InternalManagement.Validators
{
    internal class ValidatorReceivedData : IValidateReceivedData
    {
        #region Implementation of IValidateReceivedData

        public bool Validate(ParameterId parameterId, byte[] receivedData)
        {
            switch (parameterId)
            {
                case ParameterId.ReadWord:
                    return true;
            }

            return false;
        }

        #endregion
    }
}
