/*
 * Base for history items, holding the fields that device history events share: time, info and
 * state, dose rate and dose, dose time, event code and two count rates. Every property is marked
 * as an XML attribute and has a public getter and setter. The nullable measurements let an item,
 * such as one built by CloneByCode, leave a value absent.
 */
using System;
using System.Xml.Serialization;

namespace PM1703MO1BTWorkerLibrary.History
{
    public abstract class HistoryItemEventBase : IHistoryItemEvent
    {
        [XmlAttribute]
        public DateTime Time
        {
            get;
            set;
        }

        [XmlAttribute]
        public byte Info
        {
            get;
            set;
        }

        [XmlAttribute]
        public UInt16 State
        {
            get;
            set;
        }

        [XmlAttribute]
        public double? DoseRate
        {
            get;
            set;
        }

        [XmlAttribute]
        public double? Dose
        {
            get;
            set;
        }

        [XmlAttribute]
        public UInt32 DoseTime
        {
            get;
            set;
        }

        [XmlAttribute]
        public HistoryEventCode Code
        {
            get;
            set;
        }

        [XmlAttribute]
        public uint? CPS
        {
            get;
            set;
        }

        [XmlAttribute]
        public float? CPS_N
        {
            get;
            set;
        }
    }
}
