using System;
using System.Xml.Serialization;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// A channel range of a spectrum window; Min and Max are written to XML as child elements.
    /// </summary>
    public class WindowRange : IWindowRange, ICloneable, IEquatable<WindowRange>
    {
        /// <summary>
        /// XmlSerializer needs this constructor; Min and Max start at 0.
        /// </summary>
        public WindowRange()
        {            
        }

        /// <summary>
        /// Here min greater than max is not rejected, unlike in ValueRange.
        /// </summary>
        public WindowRange(int min, int max)
        {
            Min = min;
            Max = max;
        }

        #region Overrides of Object

        ///
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        ///
        public override string ToString()
        {
            return string.Format("({0} - {1})", Min, Max);
        }

        #endregion

        #region Implementation of IWindowRange

        /// <summary>
        /// The left channel of the spectrum window
        /// </summary>
        [XmlElement("Min")]
        public int Min { get; set; }

        /// <summary>
        /// The right channel of the spectrum window
        /// </summary>
        [XmlElement("Max")]
        public int Max { get; set; }

        #endregion

        #region Implementation of IEquatable<WindowRange>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        ///
        /// </returns>
        ///
        public bool Equals(WindowRange other)
        {
            if(other == null)
            {
                return false;
            }
            // Only the two channel bounds are compared.
            return Min == other.Min && Max == other.Max;
        }

        #endregion
        #region Implementation of ICloneable

        public object Clone()
        {
            return new WindowRange(Min, Max);
        }
        #endregion
    }
}
