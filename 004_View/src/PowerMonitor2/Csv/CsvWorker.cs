using System.Collections.Generic;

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
}
