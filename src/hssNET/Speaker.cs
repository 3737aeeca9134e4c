/*
 * Owns the native speaker object and is the hub for playback. It configures and opens output,
 * plays Sound and Music objects by passing their handles, and hands out Channel objects. It also
 * forwards group stop, pause, unpause and volume calls for sounds and for musics. Dispose destroys
 * the native object once; no finalizer is defined.
 */
using System;

namespace hssNET
{
	public class Speaker : IDisposable
	{
		private IntPtr uobj;

		public Speaker()
		{
			uobj=Wrapper.hssSpeaker_create();
		}

		public void Dispose()
		{
			if(uobj != IntPtr.Zero) {
				Wrapper.hssSpeaker_destroy(uobj);
				uobj=IntPtr.Zero;
			}
		}

		/// <summary>
		/// Unlike the setters elsewhere in these wrappers, this setter returns the native int
		/// result rather than void.
		/// </summary>
		public int bufferLength(int ms)
		{
			return Wrapper.hssSpeaker_setBufferLength(uobj,ms);
		}

		public int bufferLength()
		{
			return Wrapper.hssSpeaker_getBufferLength(uobj);
		}

		public int open(uint freqmix, uint bps, bool stereo, uint maxmodchannels,uint maxsfxchannels)
		{
			return Wrapper.hssSpeaker_open(uobj,freqmix,bps,stereo,maxmodchannels,maxsfxchannels);
		}

		public int close()
		{
			return Wrapper.hssSpeaker_close(uobj);
		}

		public void suspend()
		{
			Wrapper.hssSpeaker_suspend(uobj);
		}

		public void resume()
		{
			Wrapper.hssSpeaker_resume(uobj);
		}

		/// <summary>
		/// Callers must check for null. Each call builds a new Channel object, so two results are
		/// never the same reference, even for one channel number.
		/// </summary>
		public Channel channel(int chl)
		{
			IntPtr result=Wrapper.hssSpeaker_channel(uobj,chl);
			if(result == IntPtr.Zero) {
				return null;
			}
			else {
				return new Channel(result);
			}
		}

		public uint maxChannelMusics()
		{
			return Wrapper.hssSpeaker_maxChannelMusics(uobj);
		}

		public uint maxChannelSounds()
		{
			return Wrapper.hssSpeaker_maxChannelSounds(uobj);
		}

		public uint playingChannelMusics()
		{
			return Wrapper.hssSpeaker_playingChannelMusics(uobj);
		}

		public uint playingChannelSounds()
		{
			return Wrapper.hssSpeaker_playingChannelSounds(uobj);
		}

		/// <summary>
		/// Passes Const.HSS_PLAY_FREE (0x10000000) alone as channelAndFlags. A null sndfx throws
		/// NullReferenceException before any native call, and a disposed one sends IntPtr.Zero.
		/// </summary>
		public int playSound(Sound sndfx)
		{
			return Wrapper.hssSpeaker_playSound(uobj,sndfx.unmanagedObject(),Const.HSS_PLAY_FREE);
		}

		/// <summary>
		/// The caller's value is passed on unchanged. For example, Const.HSS_PLAY_FREE |
		/// Const.HSS_PLAY_PAUSED gives 0x30000000.
		/// </summary>
		public int playSound(Sound sndfx,uint channelAndFlags)
		{
			return Wrapper.hssSpeaker_playSound(uobj,sndfx.unmanagedObject(),channelAndFlags);
		}

		public void stopSounds()
		{
			Wrapper.hssSpeaker_stopSounds(uobj);
		}

		public void pauseSounds()
		{
			Wrapper.hssSpeaker_pauseSounds(uobj);
		}

		public void unpauseSounds()
		{
			Wrapper.hssSpeaker_unpauseSounds(uobj);
		}

		public int playMusic(Music mod)
		{
			return Wrapper.hssSpeaker_playMusic(uobj,mod.unmanagedObject(),Const.HSS_PLAY_FREE);
		}

		public int playMusic(Music mod,uint channelAndFlags)
		{
			return Wrapper.hssSpeaker_playMusic(uobj,mod.unmanagedObject(),channelAndFlags);
		}

		public void stopMusics()
		{
			Wrapper.hssSpeaker_stopMusics(uobj);
		}

		public void pauseMusics()
		{
			Wrapper.hssSpeaker_pauseMusics(uobj);
		}

		public void unpauseMusics()
		{
			Wrapper.hssSpeaker_unpauseMusics(uobj);
		}

		public void volumeSounds(uint v)
		{
			Wrapper.hssSpeaker_setVolumeSounds(uobj,v);
		}

		public uint volumeSounds()
		{
			return Wrapper.hssSpeaker_getVolumeSounds(uobj);
		}

		public void volumeMusics(uint v)
		{
			Wrapper.hssSpeaker_setVolumeMusics(uobj,v);
		}

		public uint volumeMusics()
		{
			return Wrapper.hssSpeaker_getVolumeMusics(uobj);
		}
    }
}
