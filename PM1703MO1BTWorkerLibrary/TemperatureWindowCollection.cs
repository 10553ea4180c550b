/*
 * List of temperature windows stored as an XML document whose root is TemperatureThresholds. It
 * provides load and save helpers and order-sensitive equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace PM1703MO1BTWorkerLibrary
{
    [XmlRoot("TemperatureThresholds")]
    public class TemperatureWindowCollection : List<TemperatureWindow>, IEqualityComparer<TemperatureWindowCollection>
    {
        public TemperatureWindowCollection()
        {
        }

        public TemperatureWindowCollection(IEnumerable<TemperatureWindow> collection) : base(collection)
        {
        }

        #region Methods

        /// <summary>
        /// Returns the deserialised collection, or null if deserialisation throws for any reason.
        /// </summary>
        public static TemperatureWindowCollection LoadFromFile(string filename)
        {
            TemperatureWindowCollection result = null;
            var file = new XmlTextReader(filename);
            // Clearing XmlResolver stops the reader from resolving external resources referenced
            // by the document.
            file.XmlResolver = null;
            try
            {
                var xmlSerializer = new XmlSerializer(typeof(TemperatureWindowCollection));
                result = (TemperatureWindowCollection)xmlSerializer.Deserialize(file);
            }
            catch (Exception)
            {
                result = null;
            }
            finally
            {
                // The reader is closed whether loading succeeds or fails.
                file.Close();
            }
            return result;
        }

        public void SaveToFile(string filename)
        {
            // A null encoding makes XmlTextWriter write UTF-8, and an existing file is
            // overwritten.
            XmlWriter file = new XmlTextWriter(filename, null);
            var xmlSerializer = new XmlSerializer(typeof(TemperatureWindowCollection));
            xmlSerializer.Serialize(file, this);
            file.Close();
        }


        #endregion

        #region Implementation of IEqualityComparer<TemperatureWindowCollection>

        /// <summary>
        /// Equalses the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public bool Equals(TemperatureWindowCollection x, TemperatureWindowCollection y)
        {
            // Collections are equal only when they hold equal windows in the same order.
            return x.SequenceEqual(y);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public new int GetHashCode(TemperatureWindowCollection obj)
        {
            // Hashes only the minimum temperatures, which equal collections share. Minimums 10 and
            // 20 give 10 * 31 + 20 = 330, and overflow wraps in an unchecked context.
            return obj.Aggregate(0, (hash, p) => hash * 31 + p.MinTemperature);
        }

        #endregion
    }
}
