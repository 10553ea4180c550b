/*
 * Immutable record of Cps, Accuracy, Der, Temperature and SpectrumAccumulationTime, each set once
 * by the constructor; the class is internal to this library.
 */
using System;

namespace PM1703MO1BTWorkerLibrary
{
	class DetectorInfo : IDetectorInfo
	{
		public DetectorInfo(int cps, int accuracy, double der, short temp, TimeSpan specAccTime)
		{
			Cps = cps;
			Accuracy = accuracy;
			Der = der;
			Temperature = temp;
			SpectrumAccumulationTime = specAccTime;
		}

		public int Cps { get; private set; }

		public int Accuracy { get; private set; }

		public double Der { get; private set; }

		public short Temperature { get; private set; }

		public TimeSpan SpectrumAccumulationTime { get; private set; }
	}
}
