/*
 * Read-only Min and Max of a value type. EnterInRange tests a value against them.
 */
namespace PM1703MO1BTWorkerLibrary
{
    public interface IValueRange<TNumeric>
        where TNumeric : struct
    {
        TNumeric Min { get; }

        TNumeric Max { get; }

        bool EnterInRange(TNumeric val);
    }
}
