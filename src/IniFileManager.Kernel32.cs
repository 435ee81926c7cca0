/*
 * Bridges the ref-string calling style used across IniFileManager to the ANSI kernel32 INI
 * functions.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace MyFunc
{
	public partial class IniFileManager
	{
		// Windows' INI functions in kernel32, in the form that VB's Declare gives them: every string by ref,
		// the value written into the caller's buffer string, which keeps its length.
		[DllImport("kernel32", CharSet = CharSet.Ansi)]
		private static extern int GetPrivateProfileStringA(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

		[DllImport("kernel32", CharSet = CharSet.Ansi)]
		private static extern int WritePrivateProfileStringA(string lpAppName, string lpKeyName, string lpString, string lpFileName);

		/// <summary>
		/// Reads into a new StringBuilder of nSize characters, then refills the caller's buffer as
		/// value, NUL and spaces up to its old length, returning the value length. Example: a
		/// 1024-space buffer and value Abc give Abc, NUL, 1020 spaces and 3; callers cut it with
		/// Strings.Left.
		/// </summary>
		private static int GetPrivateProfileString(ref string lpAppName, ref string lpKeyName, ref string lpDefault, ref string lpReturnedString, int nSize, ref string lpFileName)
		{
			var Puffer = new StringBuilder(nSize);
			GetPrivateProfileStringA(lpAppName, lpKeyName, lpDefault, Puffer, nSize, lpFileName);
			string Wert = Puffer.ToString();
			lpReturnedString = (Wert + "\0").PadRight(lpReturnedString.Length, ' ');
			return Wert.Length;
		}

		/// <summary>
		/// Forwards only; no ref string is changed.
		/// </summary>
		private static int WritePrivateProfileString(ref string lpAppName, ref string lpKeyName, ref string lpString, ref string lpFileName)
		{
			return WritePrivateProfileStringA(lpAppName, lpKeyName, lpString, lpFileName);
		}
	}
}
