using System;
using System.Windows.Forms;

namespace PelreBex
{
	public class SystemParameters
	{
		public static bool IsWindowsNT()
		{
			return Environment.OSVersion.Platform == PlatformID.Win32NT;
		}

		public static bool IsTerminalServer()
		{
			return SystemInformation.TerminalServerSession;
		}

		public static string ProcessorArchitecture()
		{
			return Environment.Is64BitOperatingSystem ? "x64" : "x86";
		}

		public static string GetOSName()
		{
			return Environment.OSVersion.VersionString;
		}
	}
}
