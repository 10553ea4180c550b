/*
 * Declares one operation that smooths a spectrum, controlled by an integer window coefficient.
 */
namespace PM1703MO1BTWorkerLibrary.Spectr
{
    public interface ISpectrumSmoothing
    {
        ISpectr Smooth(ISpectr spectrum, int windowCoef);
    }
}
