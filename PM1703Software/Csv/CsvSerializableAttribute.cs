using System;

namespace PM1703Software.Csv
{
    /// <summary>
    /// Класс, объекты которого сохраняются в csv
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CsvSerializableAttribute : Attribute
    {
    }
}
