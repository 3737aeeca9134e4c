/*
 * Gives managed access to one playback channel held by native code: every method passes the stored
 * handle to the matching Wrapper.hssChannel_* entry point and returns any result unchanged. Each
 * setting has an overload that takes a value to set it and an overload with no argument to read
 * it. Instances come from Speaker.channel, which builds one only for a non-zero handle. Nothing
 * here creates or destroys the native channel, so the class has no Dispose.
 */
using System;

namespace hssNET
{

	public class Channel
	{
		private IntPtr uobj;

		public Channel(IntPtr iuobj)
		{
			uobj = iuobj;
		}

		public void volume(uint v)
		{
			Wrapper.hssChannel_setVolume(uobj,v);
		}

		public uint volume()
		{
			return Wrapper.hssChannel_getVolume(uobj);
		}

		public void frequency(uint f)
		{
			Wrapper.hssChannel_setFrequency(uobj,f);
		}

		public uint frequency()
		{
			return Wrapper.hssChannel_getFrequency(uobj);
		}

		public void speed(uint s)
		{
			Wrapper.hssChannel_setSpeed(uobj,s);
		}

		public uint speed()
		{
			return Wrapper.hssChannel_getSpeed(uobj);
		}

		public void loop(bool l)
		{
			Wrapper.hssChannel_setLoop(uobj,l);
		}

		public bool loop()
		{
			return Wrapper.hssChannel_getLoop(uobj);
		}

		public void pan(uint p)
		{
			Wrapper.hssChannel_setPan(uobj,p);
		}

		public uint pan()
		{
			return Wrapper.hssChannel_getPan(uobj);
		}

		public void position(uint p)
		{
			Wrapper.hssChannel_setPosition(uobj,p);
		}

		public uint position()
		{
			return Wrapper.hssChannel_getPosition(uobj);
		}

		public uint length()
		{
			return Wrapper.hssChannel_length(uobj);
		}

		public void stop()
		{
			Wrapper.hssChannel_stop(uobj);
		}

		public void pause()
		{
			Wrapper.hssChannel_pause(uobj);
		}

		public void resume()
		{
			Wrapper.hssChannel_resume(uobj);
		}

		public bool playing()
		{
			return Wrapper.hssChannel_playing(uobj);
		}

		public bool paused()
		{
			return Wrapper.hssChannel_paused(uobj);
		}

	}

}
