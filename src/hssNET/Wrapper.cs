/*
 * Declares the native entry points that every other class here calls, using platform invoke into
 * the library named in each DllImport. Each declaration's EntryPoint matches its method name.
 * Native objects travel as opaque IntPtr handles, which the managed classes store in uobj. The
 * functions group into music, sound, channel and speaker sets. None of the declarations set
 * CharSet, CallingConvention or SetLastError, so the runtime defaults apply to all of them.
 */
using System;
using System.Runtime.InteropServices;

namespace hssNET {
public class Wrapper {
/// <summary>
/// Called only by the Music constructor; the returned handle is the one every later hssMusic_* call
/// receives.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssMusic_create")]
	public static extern IntPtr hssMusic_create();
/// <summary>
/// Called from Music.Dispose, which skips IntPtr.Zero and clears uobj afterwards, so this runs at
/// most once per handle.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssMusic_destroy")]
	public static extern void hssMusic_destroy(IntPtr music);
/// <summary>
/// The uint values for volume, frequency, speed and pan pass through unchanged; no range is
/// enforced on the managed side.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssMusic_setVolume")]
	public static extern void hssMusic_setVolume(IntPtr music, uint v);
[DllImport("hssdesktop.d", EntryPoint="hssMusic_getVolume")]
	public static extern uint hssMusic_getVolume(IntPtr music);
[DllImport("hssdesktop.d", EntryPoint="hssMusic_setFrequency")]
	public static extern void hssMusic_setFrequency(IntPtr music, uint f);
[DllImport("hssdesktop.d", EntryPoint="hssMusic_getFrequency")]
	public static extern uint hssMusic_getFrequency(IntPtr music);
[DllImport("hssdesktop.d", EntryPoint="hssMusic_setSpeed")]
	public static extern void hssMusic_setSpeed(IntPtr music, uint s);
[DllImport("hssdesktop.d", EntryPoint="hssMusic_getSpeed")]
	public static extern uint hssMusic_getSpeed(IntPtr music);
/// <summary>
/// No MarshalAs attribute is given, so bool uses the default marshalling, a 4-byte Win32 BOOL. The
/// same holds for every bool parameter and return value below.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssMusic_setLoop")]
	public static extern void hssMusic_setLoop(IntPtr music, bool l);
[DllImport("hssdesktop.d", EntryPoint="hssMusic_getLoop")]
	public static extern bool hssMusic_getLoop(IntPtr music);
[DllImport("hssdesktop.d", EntryPoint="hssMusic_setPan")]
	public static extern void hssMusic_setPan(IntPtr music, uint p);
[DllImport("hssdesktop.d", EntryPoint="hssMusic_getPan")]
	public static extern uint hssMusic_getPan(IntPtr music);
/// <summary>
/// The string is marshalled with the default CharSet, Ansi, because none is specified.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssMusic_loadFile")]
	public static extern int hssMusic_loadFile(IntPtr music, string modname);
/// <summary>
/// membuf is an unmanaged pointer supplied by the caller of Music.load, which always passes true
/// for copytomem.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssMusic_loadMemory")]
	public static extern int hssMusic_loadMemory(IntPtr music, IntPtr membuf, bool copytomem);

/// <summary>
/// The sound declarations mirror the music ones and add the maxplaybacks pair. Sound's constructor
/// and Dispose call create and destroy in the same way as Music.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSound_create")]
	public static extern IntPtr hssSound_create();
[DllImport("hssdesktop.d", EntryPoint="hssSound_destroy")]
	public static extern void hssSound_destroy(IntPtr sound);
[DllImport("hssdesktop.d", EntryPoint="hssSound_setVolume")]
	public static extern void hssSound_setVolume(IntPtr sound, uint v);
[DllImport("hssdesktop.d", EntryPoint="hssSound_getVolume")]
	public static extern uint hssSound_getVolume(IntPtr sound);
[DllImport("hssdesktop.d", EntryPoint="hssSound_setFrequency")]
	public static extern void hssSound_setFrequency(IntPtr sound, uint f);
[DllImport("hssdesktop.d", EntryPoint="hssSound_getFrequency")]
	public static extern uint hssSound_getFrequency(IntPtr sound);
[DllImport("hssdesktop.d", EntryPoint="hssSound_setSpeed")]
	public static extern void hssSound_setSpeed(IntPtr sound, uint s);
[DllImport("hssdesktop.d", EntryPoint="hssSound_getSpeed")]
	public static extern uint hssSound_getSpeed(IntPtr sound);
[DllImport("hssdesktop.d", EntryPoint="hssSound_setLoop")]
	public static extern void hssSound_setLoop(IntPtr sound, bool l);
[DllImport("hssdesktop.d", EntryPoint="hssSound_getLoop")]
	public static extern bool hssSound_getLoop(IntPtr sound);
[DllImport("hssdesktop.d", EntryPoint="hssSound_setPan")]
	public static extern void hssSound_setPan(IntPtr sound, uint p);
[DllImport("hssdesktop.d", EntryPoint="hssSound_getPan")]
	public static extern uint hssSound_getPan(IntPtr sound);
/// <summary>
/// mpb is a signed int, unlike the uint settings around it, and Sound forwards it unchecked.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSound_setMaxplaybacks")]
	public static extern void hssSound_setMaxplaybacks(IntPtr sound, int mpb);
[DllImport("hssdesktop.d", EntryPoint="hssSound_getMaxplaybacks")]
	public static extern int hssSound_getMaxplaybacks(IntPtr sound);
/// <summary>
/// sndname follows the same default string marshalling as hssMusic_loadFile.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSound_loadFile")]
	public static extern int hssSound_loadFile(IntPtr sound, string sndname);
/// <summary>
/// Called by Sound.load(IntPtr) with copytomem set to true.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSound_loadMemory")]
	public static extern int hssSound_loadMemory(IntPtr sound, IntPtr membuf, bool copytomem);

//channel
[DllImport("hssdesktop.d", EntryPoint="hssChannel_setVolume")]
	public static extern void hssChannel_setVolume(IntPtr channel, uint v);
/// <summary>
/// The channel functions take handles obtained from hssSpeaker_channel. No create or destroy pair
/// for channels is declared here.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssChannel_getVolume")]
	public static extern uint hssChannel_getVolume(IntPtr channel);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_setFrequency")]
	public static extern void hssChannel_setFrequency(IntPtr channel, uint f);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_getFrequency")]
	public static extern uint hssChannel_getFrequency(IntPtr channel);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_setSpeed")]
	public static extern void hssChannel_setSpeed(IntPtr channel, uint s);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_getSpeed")]
	public static extern uint hssChannel_getSpeed(IntPtr channel);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_setLoop")]
	public static extern void hssChannel_setLoop(IntPtr channel, bool l);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_getLoop")]
	public static extern bool hssChannel_getLoop(IntPtr channel);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_setPan")]
	public static extern void hssChannel_setPan(IntPtr channel, uint p);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_getPan")]
	public static extern uint hssChannel_getPan(IntPtr channel);
/// <summary>
/// Position has both a setter and a getter, while the length entry below has only a getter.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssChannel_setPosition")]
	public static extern void hssChannel_setPosition(IntPtr channel, uint p);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_getPosition")]
	public static extern uint hssChannel_getPosition(IntPtr channel);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_length")]
	public static extern uint hssChannel_length(IntPtr channel);
/// <summary>
/// stop, pause and resume return nothing, so Channel cannot report whether they took effect.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssChannel_stop")]
	public static extern void hssChannel_stop(IntPtr channel);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_pause")]
	public static extern void hssChannel_pause(IntPtr channel);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_resume")]
	public static extern void hssChannel_resume(IntPtr channel);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_playing")]
	public static extern bool hssChannel_playing(IntPtr channel);
[DllImport("hssdesktop.d", EntryPoint="hssChannel_paused")]
	public static extern bool hssChannel_paused(IntPtr channel);

//speaker (sound card)
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_create")]
	public static extern IntPtr hssSpeaker_create();
/// <summary>
/// Reached only from Speaker.Dispose. It receives the handle from hssSpeaker_create, which Dispose
/// then clears, so each handle is destroyed at most once.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_destroy")]
	public static extern void hssSpeaker_destroy(IntPtr speaker);

/// <summary>
/// ms is a signed int, passed unchanged from Speaker.bufferLength(int).
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_setBufferLength")]
	public static extern int hssSpeaker_setBufferLength(IntPtr speaker, int ms);
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_getBufferLength")]
	public static extern int hssSpeaker_getBufferLength(IntPtr speaker);

/// <summary>
/// Speaker.open passes its five arguments in the same order; stereo uses the default bool
/// marshalling.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_open")]
	public static extern int hssSpeaker_open(IntPtr speaker, uint freqmix, uint bps, bool stereo, uint maxmodchannels, uint maxsfxchannels);
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_close")]
	public static extern int hssSpeaker_close(IntPtr speaker);

[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_suspend")]
	public static extern void hssSpeaker_suspend(IntPtr speaker);
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_resume")]
	public static extern void hssSpeaker_resume(IntPtr speaker);

/// <summary>
/// Speaker.channel turns a zero return into null and wraps any other value in a new Channel.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_channel")]
	public static extern IntPtr hssSpeaker_channel(IntPtr speaker, int chl);

/// <summary>
/// The four count queries return uint, and Speaker forwards them without conversion.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_maxChannelMusics")]
	public static extern uint hssSpeaker_maxChannelMusics(IntPtr speaker);

[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_maxChannelSounds")]
	public static extern uint hssSpeaker_maxChannelSounds(IntPtr speaker);

[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_playingChannelMusics")]
	public static extern uint hssSpeaker_playingChannelMusics(IntPtr speaker);

[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_playingChannelSounds")]
	public static extern uint hssSpeaker_playingChannelSounds(IntPtr speaker);

/// <summary>
/// sndfx is the handle from Sound.unmanagedObject. channelAndFlags is Const.HSS_PLAY_FREE when
/// Speaker.playSound gets no second argument.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_playSound")]
	public static extern int hssSpeaker_playSound(IntPtr speaker, IntPtr sndfx, uint channelAndFlags);
/// <summary>
/// The group stop, pause and unpause calls take only the speaker handle and no channel number.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_stopSounds")]
	public static extern void hssSpeaker_stopSounds(IntPtr speaker);
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_pauseSounds")]
	public static extern void hssSpeaker_pauseSounds(IntPtr speaker);
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_unpauseSounds")]
	public static extern void hssSpeaker_unpauseSounds(IntPtr speaker);

/// <summary>
/// Mirrors hssSpeaker_playSound but takes a Music handle from Music.unmanagedObject.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_playMusic")]
	public static extern int hssSpeaker_playMusic(IntPtr speaker, IntPtr mod, uint channelAndFlags);
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_stopMusics")]
	public static extern void hssSpeaker_stopMusics(IntPtr speaker);
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_pauseMusics")]
	public static extern void hssSpeaker_pauseMusics(IntPtr speaker);
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_unpauseMusics")]
	public static extern void hssSpeaker_unpauseMusics(IntPtr speaker);

/// <summary>
/// Sound volume and music volume use separate entry point pairs, called by Speaker.volumeSounds and
/// Speaker.volumeMusics.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_setVolumeSounds")]
	public static extern void hssSpeaker_setVolumeSounds(IntPtr speaker, uint v);
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_getVolumeSounds")]
	public static extern uint hssSpeaker_getVolumeSounds(IntPtr speaker);
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_setVolumeMusics")]
	public static extern void hssSpeaker_setVolumeMusics(IntPtr speaker, uint v);
/// <summary>
/// This is the last declaration. A wrapper class can call a new native function only after it is
/// given its own DllImport here with a matching EntryPoint.
/// </summary>
[DllImport("hssdesktop.d", EntryPoint="hssSpeaker_getVolumeMusics")]
	public static extern uint hssSpeaker_getVolumeMusics(IntPtr speaker);

 }

}
