/*
 * Describes a temperature band, inclusive at both ends, with the list of window channels that
 * apply within it. In XML it is stored as two attributes and repeated WindowValue elements. The
 * measurement results the temperature calibration attaches, namely spectrum, centroids and
 * regression, are marked XmlIgnore. They are not saved and take no part in equality or cloning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using PM1703MO1BTWorkerLibrary.Math;
using PM1703MO1BTWorkerLibrary.Spectr;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// Окно температуры
    /// </summary>
    public class TemperatureWindow : ITemperatureWindow, IEquatable<TemperatureWindow>, ICloneable
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// loading.
        /// </summary>
        public TemperatureWindow()
        {            
        }

        public TemperatureWindow(int minTemp, int maxTemp, List<WindowValue> windowValues)
        {
            MinTemperature = minTemp;
            MaxTemperature = maxTemp;
            WindowValues = windowValues;
        }

        #region Implementation of ITemperatureWindow

        public override string ToString()
        {
            // Joins the text of each window value with spaces; the temperature bounds are not
            // shown.
            return string.Join(" ", WindowValues);        
        }

        /// <summary>
        /// Минимальная температура
        /// </summary>
        [XmlAttribute("MinTemperature")]
        public int MinTemperature { get; set; }

        /// <summary>
        /// Максимальная температура
        /// </summary>
        [XmlAttribute("MaxTemperature")]
        public int MaxTemperature { get; set; }

        /// <summary>
        /// Окна
        /// </summary>
        [XmlElement("WindowValue")]
        public List<WindowValue> WindowValues { get; set; }

        /// <summary>
        /// Проверяет входит ли температура в диапазон
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        public bool EnterInRange(int temp)
        {
            // Both bounds are inclusive: for 10..20, temperatures 10 and 20 match while 21 does
            // not.
            return MinTemperature <= temp && MaxTemperature >= temp;
        }

        /// <summary>
        /// Спектр при температуре
        /// </summary>
        [XmlIgnore]
        public ISpectr Spectrum { get; internal set; }

        /// <summary>
        /// Коллекция с информацией о границах и центроидах
        /// </summary>
        [XmlIgnore]
        public CalibrationRangeCollection Centroids { get; set; }

        /// <summary>
        /// Информация о полиноме
        /// </summary>
        [XmlIgnore]
        public IPolynomialRegressionInfo PolynomialRegression { get; set; }

        #endregion
        #region Implementation of IEquatable<TemperatureWindow>

        public bool Equals(TemperatureWindow other)
        {
            if (other == null)
            {
                return false;
            }
            // Window values are compared in order, each using its own equality.
            return MinTemperature == other.MinTemperature
                   && MaxTemperature == other.MaxTemperature
                   && WindowValues.SequenceEqual(other.WindowValues);
        }

        #endregion
        #region Implementation of ICloneable

        public object Clone()
        {
            // Window values are cloned one by one so the copy can be edited independently.
            // Spectrum, Centroids and PolynomialRegression stay null on the copy.
            var windowValues = WindowValues.Select(p => p.Clone()).Cast<WindowValue>().ToList();            
            return new TemperatureWindow(MinTemperature, MaxTemperature, windowValues);
        }

        #endregion
    }
}
