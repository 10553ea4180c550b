/*
 * Defines the unit choice, Sv or R, and a read-only view of the instrument settings that can also
 * print itself and save to a file.
 */
namespace PM1703ReplayTools.Settings
{
    public enum MeasurementUnits
    {
        Sv,
        R
    }

    public interface IInputSettings
    {
        MeasurementUnits Units { get; }

        bool Mode09 { get; }

        double CoefficientNGamma { get; }

        double CoefficientNNeutron { get; }

        bool AlarmForNorm { get; }

        double DoseRateThreshold { get; }

        bool Autocalibration { get; }

        void Print();

        void SaveToFile(string filename);
    }
}
