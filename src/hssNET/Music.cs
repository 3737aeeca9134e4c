/*
 * Owns one native music object. The constructor creates it, and load passes a file name or memory
 * pointer along with the handle. Speaker.playMusic reads the handle through unmanagedObject, and
 * Dispose destroys it. The setters and getters forward the handle to Wrapper.hssMusic_*. No
 * finalizer is defined, so the native object is released only through Dispose.
 */
using System;

namespace hssNET
{

	public class Music : IDisposable
	{
		private IntPtr uobj;

		public IntPtr unmanagedObject()
		{
			return uobj;
		}

		public Music()
		{
			uobj=Wrapper.hssMusic_create();
		}

		/// <summary>
		/// uobj is cleared, so a second call does not destroy the native object again.
		/// </summary>
		public void Dispose()
		{
			if(uobj != IntPtr.Zero) {
				Wrapper.hssMusic_destroy(uobj);
				uobj=IntPtr.Zero;
			}
		}

		public void volume(uint v)
		{
			Wrapper.hssMusic_setVolume(uobj,v);
		}

		public uint volume()
		{
			return Wrapper.hssMusic_getVolume(uobj);
		}

		public void frequency(uint f)
		{
			Wrapper.hssMusic_setFrequency(uobj,f);
		}

		public uint frequency()
		{
			return Wrapper.hssMusic_getFrequency(uobj);
		}

		public void speed(uint s)
		{
			Wrapper.hssMusic_setSpeed(uobj,s);
		}

		public uint speed()
		{
			return Wrapper.hssMusic_getSpeed(uobj);
		}

		public void loop(bool l)
		{
			Wrapper.hssMusic_setLoop(uobj,l);
		}

		public bool loop()
		{
			return Wrapper.hssMusic_getLoop(uobj);
		}

		public void pan(uint p)
		{
			Wrapper.hssMusic_setPan(uobj,p);
		}

		public uint pan()
		{
			return Wrapper.hssMusic_getPan(uobj);
		}

		public int load(string modname)
		{
			return Wrapper.hssMusic_loadFile(uobj,modname);
		}

		/// <summary>
		/// Always passes true as copytomem. The int result comes back unchanged; Const names the
		/// codes.
		/// </summary>
		public int load(IntPtr membuf)
		{
			return Wrapper.hssMusic_loadMemory(uobj,membuf,true);
		}

		public Music Value()
		{
			return this;
		}

	}

}
