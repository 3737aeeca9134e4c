using System.Collections;

namespace Dbasic
{
	/// <summary>
	/// The program's controls and objects by name; an unknown name gives null.
	/// </summary>
	public class CHtControls : Hashtable
	{
	}

	/// <summary>
	/// The type of b4p.numbersCompare.
	/// </summary>
	public class CCompareNumbers
	{
	}

	/// <summary>
	/// A stream that the program opened, closed by CloseProgram.
	/// </summary>
	public interface IStream
	{
		void Close();
	}
}
