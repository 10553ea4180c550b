/*
 * Pairs a live-time duration with an array of channel values, stored as given; ToString joins the
 * values with spaces, so {1,2,3} gives "1 2 3".
 */
using System;

namespace PM1703MO1BTWorkerLibrary.ANSIHelpers
{
	public class ChannelData : IChannelData
	{
		public ChannelData(TimeSpan liveTimeDuration, ushort[] value)
		{
			LiveTimeDuration = liveTimeDuration;
			Value = value;
		}


		public override string ToString()
		{
			return string.Join(" ", Value);
		}


		public TimeSpan LiveTimeDuration { get; private set; }
		public ushort[] Value { get; private set; }
	}
}
