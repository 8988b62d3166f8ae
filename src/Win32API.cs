using System.Runtime.InteropServices;

namespace zentaLix.Forms
{
	/// <summary>
	/// Summary description for Win32API.
	/// </summary>
	public class Win32API
	{
		/// <summary>
		/// GetKeyState returns a negative value while the key is down, because the high bit is set.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetKeyState", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern short GetKeyState(int keyCode);

	}//public class Win32API
}
