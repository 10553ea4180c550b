using System;

namespace PM1703Software.Csv
{
    /// <summary>
    /// Свойство - столбец csv с заголовком
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CsvColumnAttribute : Attribute
    {
        public CsvColumnAttribute(string header)
        {
            Header = header;
        }

        public string Header { get; private set; }
    }
}
