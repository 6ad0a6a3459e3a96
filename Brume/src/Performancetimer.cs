using System.Runtime.InteropServices;

namespace Brume
{
	/// <summary>
	/// High precision timer.
	/// </summary>
	public class PerformanceTimer
	{
		/// <summary>
		/// Start time.
		/// </summary>
		long startTime;

		/// <summary>
		/// Stop time.
		/// </summary>
		long stopTime;

		/// <summary>
		/// used internally.
		/// </summary>
		float ticksPerSecond;

		/// <summary>
		/// Dll import.
		/// </summary>
		/// <param name="nLongPtr"></param>
		/// <returns></returns>
		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceCounter(out long nLongPtr);

		/// <summary>
		/// Dll import.
		/// </summary>
		/// <param name="nLpFrequency"></param>
		/// <returns></returns>
		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceFrequency(out long nLpFrequency);

		/// <summary>
		/// Constructs a new PerformanceTimer instance.
		/// </summary>
		public PerformanceTimer()
		{
		}

		/// <summary>
		/// Stops the timer.
		/// </summary>
		/// <returns>Time.</returns>
		public float Stop()
		{
			stopTime = Counter;
			// The result is elapsed milliseconds rather than ticks: 3,000,000 ticks at 10,000,000
			// Hz gives 300. Frequency is queried on every call.
			ticksPerSecond = (stopTime - startTime) * 1000.0f / Frequency;

			return ticksPerSecond;
		}

		/// <summary>
		/// Starts the timer.
		/// </summary>
		public void Start()
		{
			// Without Start, startTime stays 0 and Stop measures from the counter's origin.
			startTime = Counter;
		}

		/// <summary>
		/// Accesses the hardware counter frequency.
		/// </summary>
		public static long Frequency
		{
			get
			{
				long freq = 0;
				QueryPerformanceFrequency(out freq);
				return freq;
			}
		}

		/// <summary>
		/// Accesses the hardware counter time.
		/// </summary>
		public static long Counter
		{
			get
			{
				long count = 0;
				QueryPerformanceCounter(out count);
				return count;
			}
		}

		/// <summary>
		/// Gets the ticks per second.
		/// </summary>
		public float TicksPerSecond
		{
			get
			{
				// This holds the last Stop result in milliseconds, and 0 before any Stop.
				return ticksPerSecond;
			}
		}

		/// <summary>
		/// Start time.
		/// </summary>
		public long StartTime
		{
			get
			{
				return startTime;
			}
		}

		/// <summary>
		/// Stop time.
		/// </summary>
		public long StopTime
		{
			get
			{
				return stopTime;
			}
		}
	}
}
