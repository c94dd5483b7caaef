// Stand-in for Managed DirectX 9 DirectSound, written for this game only: not the real library.
// It reads the wave files and keeps each buffer's playing status, but plays no audio.
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
	public enum CooperativeLevel { Priority = 2 }
	[Flags] public enum BufferPlayFlags { Default = 0, Looping = 1 }

	public class Device
	{
		public void SetCooperativeLevel(Control owner, CooperativeLevel level)
		{
		}
	}

	public class BufferDescription
	{
		public bool ControlEffects;
		public bool ControlVolume;
	}

	public struct BufferStatus
	{
		public bool Playing;
		public bool Looping;
	}

	public class SecondaryBuffer : IDisposable
	{
		private double length;		// seconds of sound in the file
		private DateTime started;
		private bool playing;
		private bool looping;

		/// <summary>
		/// Hundredths of a decibel, 0 being full volume.
		/// </summary>
		public int Volume;

		/// <summary>
		/// Reads the wave file; a file that is not RIFF/WAVE throws.
		/// </summary>
		public SecondaryBuffer(string fileName, BufferDescription desc, Device parent)
		{
			byte[] data = File.ReadAllBytes(fileName);
			if (data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(data, 8, 4) != "WAVE")
				throw new DirectXException(fileName + " is not a RIFF/WAVE file");
			int bytespersecond = 0;
			int samples = 0;
			for (int chunk = 12; chunk + 8 <= data.Length; chunk += 8 + BitConverter.ToInt32(data, chunk + 4))
			{
				string id = Encoding.ASCII.GetString(data, chunk, 4);
				if (id == "fmt ")
					bytespersecond = BitConverter.ToInt32(data, chunk + 16);
				else if (id == "data")
					samples = BitConverter.ToInt32(data, chunk + 4);
			}
			if (bytespersecond > 0)
				length = (double)samples / bytespersecond;
		}

		public void Play(int priority, BufferPlayFlags flags)
		{
			started = DateTime.Now;
			playing = true;
			looping = (flags & BufferPlayFlags.Looping) != 0;
		}

		public void Stop()
		{
			playing = false;
			looping = false;
		}

		/// <summary>
		/// No audio is held, so a freed buffer only stops playing.
		/// </summary>
		public void Dispose()
		{
			Stop();
		}

		/// <summary>
		/// Play here always starts from the beginning, so there is no play position to move.
		/// </summary>
		public void SetCurrentPosition(int newPosition)
		{
		}

		/// <summary>
		/// A sound played once stops playing when its length has passed.
		/// </summary>
		public BufferStatus Status
		{
			get
			{
				bool sounding = playing && (looping || (DateTime.Now - started).TotalSeconds < length);
				return new BufferStatus { Playing = sounding, Looping = sounding && looping };
			}
		}
	}
}
