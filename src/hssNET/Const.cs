namespace hssNET
{
	/// <summary>
	/// Return codes are zero for success and negative for each failure, with a different magnitude
	/// per error group.
	/// </summary>
	public class Const
	{
		// return codes
		public const int HSS_OK = 0;
		/// <summary>
		/// Each group gets its own power of ten, so -1 to -4 are output setup and -100 to -300 are
		/// file errors.
		/// </summary>
		public const int HSS_ERR_OUTPUT_FORMAT	= -1;
		public const int HSS_ERR_ALLOCATED		= -2;
		public const int HSS_ERR_THREAD		= -3;
		public const int HSS_ERR_DRIVER		= -4;
		public const int HSS_ERR_MEMORY		= -10;
		public const int HSS_ERR_FILE_FORMAT	= -100;
		public const int HSS_ERR_FILE_NOTFOUND	= -200;
		public const int HSS_ERR_FILE_BAD		= -300;
		public const int HSS_ERR_PLAY		= -1000;
		public const int HSS_ERR_BUFFERLENGTH	= -10000;

		// playing flags
		public const uint HSS_PLAY_FREE		= 0x10000000; // free to use when it finishes playing
		/// <summary>
		/// Flags use the high bits 0x10000000 and 0x20000000, leaving the low bits free to be ORed
		/// with a channel number.
		/// </summary>
		public const uint HSS_PLAY_PAUSED		= 0x20000000; // start as paused
	}
}
