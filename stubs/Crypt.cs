// Stand-in for the program's string decoder, which is not part of this source. The code hides some of
// its own strings on purpose; this stand-in decodes nothing and always returns "" (never null, never a
// throw, since CConfiguration.Init calls it outside any try and hands the result to OpenSubKey).
namespace WTS
{
	public class Crypt
	{
		public static string Decrypt(string sText, string sKey)
		{
			return "";
		}
	}
}
