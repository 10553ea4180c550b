/*
 * Bundles a framed command's bytes with the parameter it serves and a timeout that defaults to
 * 1000. ToString renders the bytes as space-separated two-digit uppercase hex.
 */
using System.Linq;

namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
    class BinaryData : IBinaryData
    {
        public BinaryData(byte[] data, ParameterId parameter, int timeout = 1000)
        {
            this.Data = data;
            this.Parameter = parameter;
            this.Timeout = timeout;
        }

        public override string ToString()
        {
            // Null data gives a fixed text, while an empty array gives an empty string.
            if (this.Data == null)
            {
                return "Data is empty";
            }

            // E.g. the bytes 0x0D and 0x0A render as "0D 0A".
            return string.Format(string.Join(" ", this.Data.Select(p => p.ToString("X2"))));
        }

        public ParameterId Parameter
        {
            get; 
            private set;
        }

        public byte[] Data
        {
            get; 
            private set;
        }

        public int Timeout
        {
            get;
            private set;
        }
    }
}
