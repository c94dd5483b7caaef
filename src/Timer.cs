using System.Diagnostics;

namespace Frameworkv3
{
	/// <summary>
	/// Game clock in seconds, run by the DirectXTimer commands. Time while paused counts in
	/// neither Time nor Elapsed.
	/// </summary>
	public class Timer
	{
		private Stopwatch clock = new Stopwatch();
		private double lastelapsed = 0.0;	// clock reading at the last Elapsed call

		public Timer()
		{
			DXTimer(DirectXTimer.Start);
		}

		/// <summary>
		/// Seconds since the timer was made.
		/// </summary>
		public float Time()
		{
			return DXTimer(DirectXTimer.GetApplicationTime);
		}

		/// <summary>
		/// Seconds since the last call, or since the timer was made.
		/// </summary>
		public float Elapsed()
		{
			return DXTimer(DirectXTimer.GetElapsedTime);
		}

		public void Pause()
		{
			DXTimer(DirectXTimer.Stop);
		}

		public void Unpause()
		{
			DXTimer(DirectXTimer.Start);
		}

		private float DXTimer(DirectXTimer command)
		{
			double time = clock.Elapsed.TotalSeconds;
			switch (command)
			{
				case DirectXTimer.Start:
					clock.Start();
					return 0.0f;
				case DirectXTimer.Stop:
					clock.Stop();
					return 0.0f;
				case DirectXTimer.GetElapsedTime:
					double elapsed = time - lastelapsed;
					lastelapsed = time;
					return (float)elapsed;
				default:
					return (float)time;
			}
		}
	}
}
