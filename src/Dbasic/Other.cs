using System.Drawing;
using System.Media;
using System.Reflection;

namespace Dbasic
{
	/// <summary>
	/// The program's helpers for its embedded images and its sound files.
	/// </summary>
	public class Other
	{
		public Other(b4p b4p)
		{
		}

		/// <summary>
		/// The bitmap embedded in the program under its manifest name.
		/// </summary>
		public Bitmap GetBitmapFromResource(string name)
		{
			return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(name));
		}

		/// <summary>
		/// Plays a WAV file without waiting for it; the file is read first, so a missing one throws
		/// here, to the calling sub.
		/// </summary>
		public void Sound(string file)
		{
			SoundPlayer player = new SoundPlayer(file);
			player.Load();
			player.Play();
		}
	}
}
