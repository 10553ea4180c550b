// Стенд вместо пакета LiveCharts, которого нет в реестре пакетов: только ChartPoint,
// точка графика, которую форматируют подписи истории.
namespace LiveCharts
{
    /// <summary>
    /// Only X and Y here; the ChartPoint of LiveCharts carries more members.
    /// </summary>
    public class ChartPoint
    {
        public double X { get; set; }

        public double Y { get; set; }
    }
}
