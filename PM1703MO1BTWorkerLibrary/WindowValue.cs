using System.Xml.Serialization;
using System;

namespace PM1703MO1BTWorkerLibrary
{
  public class WindowValue : IWindowValue, ICloneable, IEquatable<WindowValue>
  {
    public WindowValue() { }
    public WindowValue(ushort val, int index)
    {
      this.Value = val;
      this.Index = index;
    }

    public override String ToString()
    {
      return this.Value.ToString(); 
    }
    /// <summary>
    /// Index is left out of XML, so an instance read back through the parameterless constructor
    /// keeps Index at 0.
    /// </summary>
    [XmlIgnore]
    public int Index { get; private set; }
    /// <summary>
    /// The number is written as the element's text content.
    /// </summary>
    [XmlText]
    public UInt16 Value { get; set; }

    /// <summary>
    /// Only Value is compared, so entries at different Index positions with the same number are
    /// equal.
    /// </summary>
    public bool Equals(WindowValue other)
    {
      if (other == null)
      {
        return false;
      }
      return (Value == other.Value);
    }

    public object Clone()
    {
      return new WindowValue(this.Value, this.Index);
    }
  }
}
