// Stand-in for the device's LED and vibration library LEDs, which can't be had here.
using System.Collections;

namespace LEDs
{
	/// <summary>
	/// Drives no hardware and only keeps which LEDs are on.
	/// </summary>
	public class LEDs
	{
		private Hashtable ledsOn = new Hashtable();

		public void ActivateLed(int led)
		{
			ledsOn[led] = true;
		}

		public void DeActivateLed(int led)
		{
			ledsOn.Remove(led);
		}
	}
}
