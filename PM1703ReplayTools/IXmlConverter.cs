/*
 * Contract for converting a T to an XElement and back.
 */
using System.Xml.Linq;

namespace PM1703ReplayTools
{
    public interface IXmlConverter<T>
    {
        T ConvertToInstance(XElement xml);

        XElement InstanceToXml(T instance);
    }
        
}
