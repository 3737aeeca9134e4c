/*
 * Exercises the hssNET sound wrapper against WAV files it builds itself. Wav writes a silent PCM
 * image, LoadedSound saves it to a temp folder and loads it as a Sound, and each test opens the
 * shared speaker with its own counts of music and sound channels before playing. Channel indexes
 * run over the music channels first, then the sound channels. xUnit makes a new instance for each
 * test, so each test gets its own speaker, disposed by Dispose; a test may also close or dispose
 * it itself.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using hssNET;
using Xunit;

namespace Tests
{
	public class HssNetTests : IDisposable
	{
		readonly Speaker speaker = new Speaker();
		/// <summary>
		/// Every test writes into this one temp folder, and LoadedSound overwrites the same s.wav
		/// on each call.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "hss-tests");

		public HssNetTests()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			speaker.Dispose();
		}

		/// <summary>
		/// A silent 16-bit mono WAV image.
		/// </summary>
		static byte[] Wav(int rate, int samples)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter w = new BinaryWriter(stream);
			// Writes a 44-byte header, then zeroed samples, all little-endian. The RIFF size
			// counts everything after its own field: 36 header bytes plus 2 bytes a sample. With
			// 80000 samples that gives 160036, and the file is 160044 bytes.
			w.Write("RIFF".ToCharArray()); w.Write(36 + samples * 2); w.Write("WAVEfmt ".ToCharArray());
			// The fmt chunk is 16 bytes long: PCM format 1, one channel, the rate, a byte rate of
			// rate * 2, a block align of 2 and 16 bits a sample.
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
			w.Write("data".ToCharArray()); w.Write(samples * 2); w.Write(new byte[samples * 2]);
			return stream.ToArray();
		}

		/// <summary>
		/// The defaults give 80000 samples at 8000 Hz, which is ten seconds of sound, so a channel
		/// stays playing through the tests' short sleeps.
		/// </summary>
		Sound LoadedSound(int rate = 8000, int samples = 80000)
		{
			Sound sound = new Sound();
			File.WriteAllBytes(Path.Combine(dir, "s.wav"), Wav(rate, samples));
			Assert.Equal(Const.HSS_OK, sound.load(dir + "\\s.wav"));
			return sound;
		}

		[Fact]
		public void H1_SpeakerOpensWithItsChannelCountsAndBufferLength()
		{
			// Opens two music channels and four sound channels; a second open on the same speaker
			// reports HSS_ERR_ALLOCATED.
			Assert.Equal(Const.HSS_OK, speaker.open(44100, 16, true, 2, 4));
			Assert.Equal(2u, speaker.maxChannelMusics());
			Assert.Equal(4u, speaker.maxChannelSounds());
			Assert.Equal(Const.HSS_ERR_ALLOCATED, speaker.open(44100, 16, true, 2, 4));
			Assert.Equal(Const.HSS_OK, speaker.bufferLength(250));
			// A zero length is refused, and the length stays at 250.
			Assert.Equal(Const.HSS_ERR_BUFFERLENGTH, speaker.bufferLength(0));
			Assert.Equal(250, speaker.bufferLength());
			Channel channel = speaker.channel(speaker.playSound(LoadedSound()));
			// While the speaker is suspended, the channel's position must not move over 50 ms;
			// after resume it must have moved past that position.
			speaker.suspend();
			uint held = channel.position();
			Thread.Sleep(50);
			Assert.Equal(held, channel.position());
			speaker.resume();
			Thread.Sleep(50);
			Assert.True(channel.position() > held);
			Assert.Equal(Const.HSS_OK, speaker.close());
			// After close, no channel is found, not even index 0.
			Assert.Null(speaker.channel(0));
			speaker.Dispose(); // and again by the test's Dispose
		}

		[Fact]
		public void H2_SoundsAndMusicsLoadFromFileOrMemory()
		{
			Sound sound = LoadedSound(11025, 500);
			Assert.Equal(11025u, sound.frequency());
			// The same Sound is reloaded: a missing file and a file without a WAV header give
			// different errors.
			Assert.Equal(Const.HSS_ERR_FILE_NOTFOUND, sound.load(dir + "\\missing.wav"));
			File.WriteAllText(Path.Combine(dir, "text.wav"), "not a sound at all");
			Assert.Equal(Const.HSS_ERR_FILE_FORMAT, sound.load(Path.Combine(dir, "text.wav")));
			byte[] image = Wav(22050, 300);
			IntPtr memory = Marshal.AllocHGlobal(image.Length);
			Marshal.Copy(image, 0, memory, image.Length);
			Music music = new Music();
			Assert.Equal(Const.HSS_OK, music.load(memory));
			Assert.Equal(22050u, music.frequency());
			// Spoiling the first byte of the RIFF tag makes the image unreadable to a later load.
			// The music keeps what it already loaded: after the memory is freed, it still plays on
			// channel 0 with its 300 samples.
			Marshal.WriteByte(memory, 0, (byte)'X');
			Assert.Equal(Const.HSS_ERR_FILE_FORMAT, sound.load(memory));
			Marshal.FreeHGlobal(memory);
			speaker.open(44100, 16, true, 1, 1);
			Assert.Equal(0, speaker.playMusic(music));
			Assert.Equal(300u, speaker.channel(0).length());
			// Disposing inside the using blocks makes each Dispose run twice, and the second call
			// must not throw.
			using (sound)
			using (music)
			{
				sound.Dispose();
				music.Dispose();
			}
		}

		[Fact]
		public void H3_PlayingPutsSoundsOnChannelsDrivenAloneOrByGroup()
		{
			Sound sound = LoadedSound();
			// Before open there are no channels, so playing gives a negative result.
			Assert.True(speaker.playSound(sound) < 0);
			speaker.open(44100, 16, true, 2, 3);
			sound.volume(77);
			sound.loop(true);
			// With two music channels, the first sound channel is index 2. The volume and loop set
			// on the sound are carried over to the channel.
			int first = speaker.playSound(sound);
			Assert.Equal(2, first);
			Channel channel = speaker.channel(first);
			Assert.True(channel.playing());
			Assert.Equal(77u, channel.volume());
			Assert.True(channel.loop());
			Assert.Equal(80000u, channel.length());
			// HSS_PLAY_PAUSED with a channel number in the flags puts the sound on channel 4,
			// paused at position 0. The next plain play then takes the free channel 3, and the one
			// after that finds no channel.
			Assert.Equal(4, speaker.playSound(sound, Const.HSS_PLAY_PAUSED | 4));
			Assert.True(speaker.channel(4).paused());
			Assert.Equal(0u, speaker.channel(4).position());
			Assert.Equal(3, speaker.playSound(sound));
			Assert.True(speaker.playSound(sound) < 0);
			Music music = new Music();
			music.load(dir + "\\s.wav");
			Assert.Equal(0, speaker.playMusic(music));
			// The paused channel 4 still counts as playing, which gives three.
			Assert.Equal(3u, speaker.playingChannelSounds());
			speaker.pauseSounds();
			Assert.True(channel.paused());
			speaker.unpauseSounds();
			Assert.False(speaker.channel(4).paused());
			channel.stop();
			Assert.Equal(2u, speaker.playingChannelSounds());
			speaker.stopSounds();
			Assert.Equal(0u, speaker.playingChannelSounds());
			Assert.Equal(1u, speaker.playingChannelMusics());
			speaker.stopMusics();
			Assert.Equal(0u, speaker.playingChannelMusics());
			// Indexes run from 0 to 4 for 2 + 3 channels, so index 5 has no channel.
			Assert.Null(speaker.channel(5));
		}

		[Fact]
		public void ASoundEndsAtItsLengthUnlessItLoops()
		{
			// 80 samples at 8000 Hz last 10 ms, well inside the 60 ms sleep below.
			speaker.open(44100, 16, true, 0, 2);
			Sound shortSound = LoadedSound(8000, 80);
			Channel once = speaker.channel(speaker.playSound(shortSound));
			// Loop is read from the sound when it is played, so the first channel stays one-shot.
			shortSound.loop(true);
			Channel looped = speaker.channel(speaker.playSound(shortSound));
			Thread.Sleep(60);
			Assert.False(once.playing());
			Assert.True(looped.playing());
			Assert.InRange(looped.position(), 0u, 79u);
			// The one-shot channel 0 has ended, so it is free again and is handed out first.
			Assert.Equal(0, speaker.playSound(shortSound));
		}

		[Fact]
		public void Channel1DrivesTheChannelItIsGiven()
		{
			speaker.open(44100, 16, true, 0, 1);
			// Channel1 wraps the Channel held in Value. Its Volume, Pause, ResumeChannel and
			// StopChannel act on that same channel, seen here through speaker.channel(0).
			Channel1 channel = new Channel1 { Value = speaker.channel(speaker.playSound(LoadedSound())) };
			channel.Volume = 12;
			Assert.Equal(12u, speaker.channel(0).volume());
			channel.Pause();
			Assert.True(channel.Paused);
			channel.ResumeChannel();
			Assert.False(channel.Paused);
			channel.StopChannel();
			Assert.False(channel.Playing);
		}
	}
}
