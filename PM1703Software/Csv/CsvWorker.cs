using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace PM1703Software.Csv
{
    /// <summary>
    /// Объект, сохраняющий массив объектов в csv файл
    /// </summary>
    public interface ICsvWorker
    {
        /// <summary>
        /// Сохраняет массив объеков в csv
        /// </summary>
        /// <typeparam name="T">Тип объектов, хранящихся в массиве</typeparam>
        /// <param name="collection">Массив объектов</param>
        /// <param name="fullPathToCsv">Полный путь с именем файла</param>
        void SaveToCsv<T>(IEnumerable<T> collection, string fullPathToCsv);
    }

    /// <summary>
    /// Сохраняет объекты класса с атрибутом <see cref="CsvSerializableAttribute"/> в csv: столбцы - свойства
    /// с <see cref="CsvColumnAttribute"/>, в порядке объявления, первая строка - их заголовки
    /// </summary>
    public class CsvWorker : ICsvWorker
    {
        private const string Separator = ",";

        public void SaveToCsv<T>(IEnumerable<T> collection, string fullPathToCsv)
        {
            if (!typeof(T).IsDefined(typeof(CsvSerializableAttribute), true))
                throw new ArgumentException(typeof(T).Name + " is not CsvSerializable");

            var columns = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.IsDefined(typeof(CsvColumnAttribute), true))
                .OrderBy(p => p.MetadataToken)
                .ToList();

            var lines = new List<string>
            {
                string.Join(Separator, columns.Select(p => Escape(p.GetCustomAttribute<CsvColumnAttribute>(true).Header)))
            };
            lines.AddRange(collection.Select(item => string.Join(Separator, columns.Select(p => Escape(Convert.ToString(p.GetValue(item, null)))))));
            File.WriteAllLines(fullPathToCsv, lines, Encoding.UTF8);
        }

        /// <summary>
        /// поле с разделителем, кавычкой или переводом строки берётся в кавычки (кавычки внутри удваиваются)
        /// </summary>
        private static string Escape(string value)
        {
            if (value == null)
                return string.Empty;
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
