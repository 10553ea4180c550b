/*
 * Models an N42 2011 radiation instrument data document as classes that XmlSerializer maps to and
 * from XML, and can build a randomly filled sample of one. LoadFromFile and SaveToFile move a
 * whole InstrumentData tree between a file and objects, and turn every failure into a
 * FileLoadException. GetRandomInstrumentData builds the detectors first, then an energy
 * calibration and instrument information, and last two measurements whose spectra point back at
 * those objects by their ID strings, so those IDs must be set before the measurements are built.
 * The Measurement and Spectrum setters parse text values into typed properties as each element is
 * read.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using PM1703ReplayTools.ANSI.Detector;

namespace PM1703ReplayTools.ANSI
{
    /// <summary>
    /// Root element of the document; the element name and namespace in the file must match these
    /// for Deserialize to accept it.
    /// </summary>
    [XmlRoot("RadInstrumentData", Namespace = "http://physics.nist.gov/N42/2011/N42")]
    public class InstrumentData
    {
        /// <summary>
        /// Written as the xsi:schemaLocation attribute on the root element and kept as plain text.
        /// </summary>
        [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string XSDSchemaLocation { get; set; }

        [XmlElement("RadInstrumentInformation")]
        public InstrumentInformation Information { get; set; }

        /// <summary>
        /// XmlElement on an array makes each detector a repeated RadDetectorInformation element
        /// directly under the root, with no wrapping list element; Measurements is stored the same
        /// way.
        /// </summary>
        [XmlElement("RadDetectorInformation")]
        public DetectorInformation[] DetectorsInformation { get; set; }

        [XmlElement("EnergyCalibration")]
        public EnergyCalibration EnergyCalibration { get; set; }

        [XmlElement("RadMeasurement")]
        public Measurement[] Measurements { get; set; }

        [XmlElement("AnalysisResults")]
        public AnalysisResults AnalysisResults { get; set; }

        /// <summary>
        /// Returns a value from min to max with both ends included, built from cryptographic random
        /// bytes: four bytes become an Int32, its absolute value is reduced modulo the range size,
        /// and min is added.
        /// </summary>
        private static int GetRNGInt32(int min, int max){           
            if (min >= max)
            {
                throw new ArgumentOutOfRangeException("min value must be greater then max value");
            }
            
            byte[] value = new byte[4];
            RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
            
            provider.GetBytes(value);
            int modValue = Math.Abs(BitConverter.ToInt32(value, 0));
            // The range size is max + 1 - min, so for min 100 and max 130 the remainder is 0 to 30
            // and the result is 100 to 130.
            int result = modValue % (max + 1 - min) + min;
            
            return result;
        }

        /// <summary>
        /// Builds the counts for one six-channel spectrum, each channel with its own bounds; the
        /// largest possible value is 200, so every cast to ushort fits.
        /// </summary>
        private static ushort[] GenerateRandomChannelData()
        {
            return new ushort[]
                       {
                           (ushort) GetRNGInt32(100, 130),
                           (ushort) GetRNGInt32(0, 130),
                           (ushort) GetRNGInt32(100, 200),
                           (ushort) GetRNGInt32(0, 40),
                           (ushort) GetRNGInt32(0, 20),
                           (ushort) GetRNGInt32(0, 20)
                       };
        }

        /// <summary>
        /// Maps the empty prefix to the N42 namespace and xsi to the schema-instance namespace.
        /// Passed to XmlSerializer.Serialize, this writes elements without a prefix and writes
        /// schemaLocation with xsi.
        /// </summary>
        public static XmlSerializerNamespaces GetAdditionalNamespaces()
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(String.Empty, "http://physics.nist.gov/N42/2011/N42");
            namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            return namespaces;
        }

        public static InstrumentData LoadFromFile(string filename)
        {
            try
            {
                // A null XmlResolver stops the reader from fetching external DTDs or entities
                // named in the file.
                using (XmlTextReader reader = new XmlTextReader(filename) { XmlResolver = null })
                {
                    XmlSerializer ser = new XmlSerializer(typeof(InstrumentData));
                    var obj = (InstrumentData)ser.Deserialize(reader);
                    return obj;
                }
            }
            catch (Exception)
            {

                // Any failure, from a missing file to a wrong root element, is replaced by a
                // FileLoadException that carries only the formatted message with the file name;
                // the original exception is not kept.
                throw new FileLoadException(String.Format(Messages.FileFormatError, filename));
            }
        }

        /// <summary>
        /// Builds a complete sample document with fixed instrument and calibration data and random
        /// counts and coefficients; the result can be written out with SaveToFile.
        /// </summary>
        public static InstrumentData GetRandomInstrumentData()
        {
            // The seed is the millisecond part of the clock, so two calls in the same millisecond
            // give the same detector count, spectrum count and coefficients.
            var random = new Random(DateTime.Now.Millisecond);

            var data = new InstrumentData();
           
            // The upper bound of Next is excluded, so there are one or two detectors, with IDs
            // gdr-1 and gdr-2.
            int numberOfDetectors = random.Next(1, 3);
            data.DetectorsInformation = new DetectorInformation[numberOfDetectors];
            for (int i = 0; i < numberOfDetectors; i++)
            {
                data.DetectorsInformation[i] = new DetectorInformation()
                {
                    Category = DetectorCategory.Gamma,
                    ID = String.Format("gdr-{0}", i+1),
                    Kind = DetectorKind.CsI,
                    Length = new DetectorSize() { Units = "mm", Value = 11 },
                    Width = new DetectorSize() { Units = "mm", Value = 12 },
                    Depth = new DetectorSize() { Units = "mm", Value = 30 }
                };
            }

            data.EnergyCalibration = new EnergyCalibration()
            {
                BoundaryValues =  String.Join(" ", new[] { 45, 95, 96, 169, 170, 474, 475, 776, 777, 1379, 1380, 3000 }),
                ID = "EnergyCalibration1"
            };
            
            data.Information = new InstrumentInformation()
            {
                Class = InstrumentClass.PRD,
                ID = "InstrumentInformation",
                Identifier = "SN 00140001",
                ManufacturerName = "Galraro",
                ModelName = "PM1703MA-II",
                Version = new[]{ new InstrumentVersion() { ComponentName = "Software", ComponentVersion="1.1" },
                                 new InstrumentVersion() { ComponentName = "Hardware", ComponentVersion="1.2"}}
            };
            
            // The background counts are multiplied by 15 in place. The largest draw, 200, becomes
            // 3000, which still fits a ushort, and a first channel drawn as 120 is written as
            // 1800.
            var channelData = GenerateRandomChannelData();
            for(int i = 0; i < channelData.Length; i++)
                channelData[i] *= 15;

            data.Measurements = new Measurement[2];
  
            // One detector is picked at random, and every spectrum in both measurements refers to
            // that single detector ID.
            var detId = data.DetectorsInformation[random.Next(data.DetectorsInformation.Length)].ID;

            data.Measurements[0] = new Measurement()
                                       {
                                           Class = MeasurementClass.Background,
                                           ID = "M-1",
                                           Spectrums = new[]
                                           {
                                               new Spectrum()
                                               {
                                                   // Setting ChannelData also fills ChannelDataValue
                                                   // through the Spectrum setter, so the joined text
                                                   // must be numbers separated by single spaces.
                                                   ChannelData = String.Join(" ", channelData),
                                                   DetectorInformationReference = detId,
                                                   ID = String.Format("{0}-spec1",detId),
                                                   EnergyCalibrationReference = data.EnergyCalibration.ID,
                                                   LiveTimeDuration = "PT59.61S"
                                               }
                                           },
                                           RealTimeDuration = "PT60S",
                                           StartDateTime = DateTime.Now
                                       };

            // Between 1 and 15 foreground spectra, numbered from spec2 so that no ID repeats the
            // background's spec1.
            var detection = new Spectrum[random.Next(1, 16)];
            for (int i = 0; i < detection.Length; i++)
            {
                detection[i] = new Spectrum()
                {
                    ChannelData = String.Join(" ", GenerateRandomChannelData()),
                    DetectorInformationReference = detId,
                    EnergyCalibrationReference = data.EnergyCalibration.ID,
                    ID = String.Format("{0}-spec{1}", detId, i+2),
                    LiveTimeDuration = "PT4S"
                };
            }

            var characteristics = new Characteristic[7];
            // The loop stops at Length - 1, so indices 0 to 5 hold DER conversion coefficients and
            // index 6 is left for the dose rate multiplier set below.
            for (int i = 0; i < characteristics.Length-1; i++)
            {
                // Rounded to two decimals in the range 0 to 100. ToString uses the current
                // culture, so the decimal separator can be a comma.
                characteristics[i] = new Characteristic()
                {
                    Name = "DER conversion coefficient",
                    Value = Math.Round(random.NextDouble() * 100, 2).ToString(),
                    ValueDataClass = ValueDataClass.Double,
                    ValueUnits = "unit-less"
                };
            }

            characteristics[6] = new Characteristic()
            {
                Name = "Dose rate multiplier",
                Value = Math.Round(random.NextDouble() * 100, 2).ToString(),
                ValueDataClass = ValueDataClass.Double,
                ValueUnits = "unit-less"
            };

            // The foreground measurement starts 60 seconds from now, right after the 60-second
            // background. Its instrument state refers to data.Information.ID, so that ID must
            // match.
            data.Measurements[1] = new Measurement()
                                       {
                                           Class = MeasurementClass.Foreground,
                                           ID = "M-2",
                                           RealTimeDuration = "PT25S",
                                           StartDateTime = DateTime.Now.AddSeconds(60),
                                           Spectrums = detection,
                                           InstrumentState = new InstrumentState()
                                                                {
                                                                    Characteristics = new InstrumentCharacteristics()
                                                                                          {
                                                                                              Characteristics = characteristics
                                                                                          },
                                                                    InstrumentInformationReference =
                                                                        data.Information.ID
                                                                }

                                       };
            
            return data;
        }

        /// <summary>
        /// Writes this object as XML to filename and replaces any existing file; any failure
        /// becomes a FileLoadException with the save-error message.
        /// </summary>
        public void SaveToFile(string filename)
        {
            try
            {
                // A null encoding makes XmlTextWriter write UTF-8.
                using (XmlWriter writer = new XmlTextWriter(filename, null))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(InstrumentData));
                    ser.Serialize(writer, this);
                }
            }
            catch (Exception)
            {
                throw new FileLoadException(String.Format(Messages.FileSaveError, filename));
            }
        }
    }

    /// <summary>
    /// Instrument class codes. The XmlEnum texts appear in the file instead of the member names, so
    /// PRD is written as Personal Radiation Detector, and a file must use those exact texts.
    /// </summary>
    public enum InstrumentClass
    {
        [XmlEnum("Other")]
        Other,
        [XmlEnum("Backpack or Personal RadiationScanner")]
        Backpack,
        [XmlEnum("Dosimeter")]
        Dosimeter,
        [XmlEnum("Electronic Personal Emergency Radiation Detector")]
        EPERD,
        [XmlEnum("Mobile System")]
        MobileSystem,
        [XmlEnum("Network Area Monitor")]
        NAM,
        [XmlEnum("Neutron Handheld")]
        NeutronHandheld,
        [XmlEnum("Personal Radiation Detector")]
        PRD,
        [XmlEnum("Radionuclide Identifier")]
        RadionuclideIdentifier,
        [XmlEnum("Portal Monitor")]
        PortalMonitor,
        [XmlEnum("Spectroscopic Portal Monitor")]
        SPM,
        [XmlEnum("Spectroscopic Personal Radiation Detector")]
        SPRD,
        [XmlEnum("Gamma Handheld")]
        GammaHandheld,
        [XmlEnum("Transportable System")]
        TransportableSystem
    }

    /// <summary>
    /// Describes the instrument itself; its id attribute is the value that
    /// InstrumentState.InstrumentInformationReference points to.
    /// </summary>
    public class InstrumentInformation
    {
        [XmlAttribute("id")]
        public string ID { get; set; }

        [XmlElement("RadInstrumentManufacturerName")]
        public string ManufacturerName { get; set; }

        [XmlElement("RadInstrumentIdentifier")]
        public string Identifier { get; set; }

        [XmlElement("RadInstrumentModelName")]
        public string ModelName { get; set; }

        [XmlElement("RadInstrumentClassCode")]
        public InstrumentClass Class { get; set; }

        [XmlElement("RadInstrumentVersion")]
        public InstrumentVersion[] Version { get; set; }
    }

    /// <summary>
    /// One named component version, such as Software 1.1 in the generated sample.
    /// </summary>
    public class InstrumentVersion
    {
        [XmlElement("RadInstrumentComponentName")]
        public string ComponentName { get; set; }

        [XmlElement("RadInstrumentComponentVersion")]
        public string ComponentVersion { get; set; }
    }

    /// <summary>
    /// These members have no XmlEnum attributes, so they are read and written under their own
    /// names, for example Background.
    /// </summary>
    public enum MeasurementClass
    {
        NotSpecified,
        Foreground,
        Background,
        Calibration,
        IntrinsicActivity
    }


    /// <summary>
    /// One measurement period: its class, start time and real time, plus the spectra, gross counts
    /// and instrument state recorded during it.
    /// </summary>
    public class Measurement
    {
        private string _realTimeDuration;

        [XmlAttribute("id")]
        public string ID { get; set; }

        [XmlElement("MeasurementClassCode")]
        public MeasurementClass Class { get; set; }

        [XmlElement("StartDateTime")]
        public DateTime StartDateTime { get; set; }

        [XmlElement("RealTimeDuration")]
        public string RealTimeDuration
        {
            get { return _realTimeDuration; }
            // Every assignment, including the one XmlSerializer makes while reading, also parses
            // the xs:duration text into RealTimeDurationValue. PT60S gives 60 seconds; text that
            // is not a valid duration throws FormatException, which LoadFromFile reports as a
            // format error.
            set
            {
                _realTimeDuration = value;
                RealTimeDurationValue = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Set only from RealTimeDuration and skipped by the serializer, so it always matches the
        /// stored text.
        /// </summary>
        [XmlIgnore]
        public TimeSpan RealTimeDurationValue { get; private set; }

        [XmlElement("Spectrum")]
        public Spectrum[] Spectrums { get; set; }

        [XmlElement("GrossCounts")]
        public GrossCounts[] GrossCounts { get; set; }

        [XmlElement("RadInstrumentState")]
        public InstrumentState InstrumentState { get; set; }
    }

    /// <summary>
    /// Links a measurement to instrument information by ID and holds its characteristics.
    /// </summary>
    public class InstrumentState
    {
        [XmlAttribute("radInstrumentInformationReference")]
        public string InstrumentInformationReference { get; set; }

        [XmlElement("RadInstrumentCharacteristics")]
        public InstrumentCharacteristics Characteristics { get; set; }
    }

    /// <summary>
    /// Names the data type of a characteristic value. None has no XmlEnum and is written as None;
    /// the others use their schema texts, such as double or dateTime.
    /// </summary>
    public enum ValueDataClass
    {
        None,
        [XmlEnum("DoubleList")]
        DoubleList,
        [XmlEnum("NonBlankString")]
        NonBlankString,
        [XmlEnum("NonNegativeDoubleList")]
        NonNegativeDoubleList,
        [XmlEnum("NonNegativeDouble")]
        NonNegativeDouble,
        [XmlEnum("Percent")]
        Percent,
        [XmlEnum("PositiveDoubleList")]
        PositiveDoubleList,
        [XmlEnum("PositiveDouble")]
        PositiveDouble,
        [XmlEnum("ZeroToOneDouble")]
        ZeroToOneDouble,
        [XmlEnum("boolean")]
        Boolean,
        [XmlEnum("dateTime")]
        DateTime,
        [XmlEnum("decimal")]
        Decimal,
        [XmlEnum("double")]
        Double,
        [XmlEnum("duration")]
        Duration,
        [XmlEnum("string")]
        String
    }

    /// <summary>
    /// As in ValueDataClass, None carries no XmlEnum text, and the colours are written by name.
    /// </summary>
    public enum AlarmLightColor
    {
        None,
        [XmlEnum("Blue")]
        Blue,
        [XmlEnum("Yellow")]
        Yellow,
        [XmlEnum("Green")]
        Green,
        [XmlEnum("Red")]
        Red
    }

    public enum AlarmCategory
    {
        [XmlEnum("Other")]
        Other,
        [XmlEnum("Neutron")]
        Neutron,
        [XmlEnum("Gamma")]
        Gamma,
        [XmlEnum("Alpha")]
        Alpha,
        [XmlEnum("Beta")]
        Beta,
        [XmlEnum("Isotope")]
        Isotope
    }

    /// <summary>
    /// One spectrum: its ID, the detector and energy calibration it refers to by ID, its live time
    /// as xs:duration text, and its channel counts.
    /// </summary>
    public class Spectrum
    {
        private string _channelData;

        [XmlAttribute("id")]
        public string ID { get; set; }

        /// <summary>
        /// XmlIgnore keeps this number out of the file, so it is zero after loading.
        /// </summary>
        [XmlIgnore]
        public int SpectrumNumber { get; set; }
        [XmlAttribute("radDetectorInformationReference")]
        public string DetectorInformationReference { get; set; }

        [XmlAttribute("energyCalibrationReference")]
        public string EnergyCalibrationReference { get; set; }

        [XmlElement("LiveTimeDuration")]
        public string LiveTimeDuration { get; set; }

        [XmlElement("ChannelData")]
        public string ChannelData
        {
            get { return _channelData; }
            set
            {
                _channelData = value;
                // Splitting on a single space with StringSplitOptions.None keeps empty entries. A
                // doubled, leading or trailing space therefore gives an empty string, and
                // Convert.ToUInt16 throws FormatException on it; a number above 65535 throws
                // OverflowException. For example, "1500 20 150" becomes {1500, 20, 150}.
                var data = value.Split(new[] { " " }, StringSplitOptions.None);
                this.ChannelDataValue = data.Select(p => Convert.ToUInt16(p)).ToArray();
            }
        }

        /// <summary>
        /// Parsed copy of ChannelData, replaced each time ChannelData is set.
        /// </summary>
        [XmlIgnore]
        public ushort[] ChannelDataValue { get; private set; }

    }
}
