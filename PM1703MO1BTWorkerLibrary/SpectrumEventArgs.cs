using System;
using PM1703ReplayTools.ANSI;

namespace PM1703MO1BTWorkerLibrary
{
  /// <summary>
  /// данные о спектре полученные с устройства
  /// </summary>
  public class SpectrumEventArgs : EventArgs
  {
    /// <summary>
    /// принятый спектр
    /// </summary>
    public Spectrum Spectrum { get; private set; }

    /// <summary>
    /// типовой конструктор
    /// </summary>
    /// <param name="spectrum">принятый спектр</param>
    public SpectrumEventArgs(Spectrum spectrum)
    {
      // Stored as given. The private setter keeps handlers from replacing the spectrum after
      // construction.
      Spectrum = spectrum;
    }
  }
}
