/*
 * Wraps a Channel in capitalised properties and methods, each calling straight through to the
 * matching Channel method.
 */
namespace hssNET
{
	public class Channel1
	{
		private Channel ch;

		public Channel1( ) {}

		/// <summary>
		/// Write-only. Assign it before using any other member: ch starts null, and every other
		/// member dereferences it, so using one first throws NullReferenceException.
		/// </summary>
		public Channel Value
		{
			set { ch=value; }
		}

		public uint Frequency
		{
			get { return ch.frequency(); }
			set { ch.frequency(value); }
		}

		public uint Length
		{
			get { return ch.length(); }
		}

		public bool LoopChannel
		{
			get { return ch.loop(); }
			set { ch.loop(value); }
		}

		public uint Pan
		{
			get { return ch.pan(); }
			set { ch.pan(value); }
		}

		public void Pause()
		{
			ch.pause();
		}

		public bool Paused
		{
			get { return ch.paused(); }
		}

		public bool Playing
		{
			get { return ch.playing(); }
		}

		public uint Position
		{
			get { return ch.position(); }
			set { ch.position(value); }
		}

		public void ResumeChannel()
		{
			ch.resume();
		}

		public uint Speed
		{
			get { return ch.speed(); }
			set { ch.speed(value); }
		}

		public void StopChannel()
		{
			ch.stop();
		}

		public uint Volume
		{
			get { return ch.volume(); }
			set { ch.volume(value); }
		}
	}

}
