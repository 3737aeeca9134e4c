/*
 * Owns one native sound object with the same lifecycle as Music. The constructor creates it, load
 * passes a file name or memory pointer, Speaker.playSound reads the handle through
 * unmanagedObject, and Dispose destroys it once. Other members forward the handle to
 * Wrapper.hssSound_*.
 */
using System;

namespace hssNET
{

	public class Sound : IDisposable
	{
		private IntPtr uobj;

		public IntPtr unmanagedObject()
		{
			return uobj;
		}

		public Sound()
		{
			uobj=Wrapper.hssSound_create();
		}

		/// <summary>
		/// uobj is cleared, so a second call does not destroy the native object again.
		/// </summary>
		public void Dispose()
		{
			if(uobj != IntPtr.Zero) {
				Wrapper.hssSound_destroy(uobj);
				uobj=IntPtr.Zero;
			}
		}

		public void volume(uint v)
		{
			Wrapper.hssSound_setVolume(uobj,v);
		}

		public uint volume()
		{
			return Wrapper.hssSound_getVolume(uobj);
		}

		public void frequency(uint f)
		{
			Wrapper.hssSound_setFrequency(uobj,f);
		}

		public uint frequency()
		{
			return Wrapper.hssSound_getFrequency(uobj);
		}

		public void speed(uint s)
		{
			Wrapper.hssSound_setSpeed(uobj,s);
		}

		public uint speed()
		{
			return Wrapper.hssSound_getSpeed(uobj);
		}

		public void loop(bool l)
		{
			Wrapper.hssSound_setLoop(uobj,l);
		}

		public bool loop()
		{
			return Wrapper.hssSound_getLoop(uobj);
		}

		public void pan(uint p)
		{
			Wrapper.hssSound_setPan(uobj,p);
		}

		public uint pan()
		{
			return Wrapper.hssSound_getPan(uobj);
		}

		/// <summary>
		/// Passes the int with no range check, so a negative value reaches hssSound_setMaxplaybacks
		/// as is.
		/// </summary>
		public void maxplaybacks(int mpb)
		{
			Wrapper.hssSound_setMaxplaybacks(uobj,mpb);
		}

		public int maxplaybacks()
		{
			return Wrapper.hssSound_getMaxplaybacks(uobj);
		}

		/// <summary>
		/// Returns the native int result unchanged; Const lists the return codes, with HSS_OK being
		/// 0.
		/// </summary>
		public int load(string sndname)
		{
			return Wrapper.hssSound_loadFile(uobj,sndname);
		}

		public int load(IntPtr membuf)
		{
			return Wrapper.hssSound_loadMemory(uobj,membuf,true);
		}

		public Sound Value()
		{
			return this;
		}

	}

}
