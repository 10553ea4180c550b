/*
 * Describes a temperature band with int bounds, together with its window values, spectrum,
 * centroids and regression fit. EnterInRange tests a temperature against the band.
 */
using System;
using System.Collections.Generic;
using PM1703MO1BTWorkerLibrary.Math;
using PM1703MO1BTWorkerLibrary.Spectr;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// IEquatable is declared over the concrete TemperatureWindow, so equality is defined only
    /// against that class.
    /// </summary>
    public interface ITemperatureWindow : IEquatable<TemperatureWindow>,
                                          ICloneable
    {
        int MinTemperature { get;}

        int MaxTemperature {get;}

        List<WindowValue> WindowValues { get; set; }

        bool EnterInRange(int temp);

        ISpectr Spectrum { get; }

        CalibrationRangeCollection Centroids { get; set; }

        IPolynomialRegressionInfo PolynomialRegression { get; set; }
    }
}
