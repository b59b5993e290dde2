using System;
using System.Diagnostics;

namespace PelreBex
{
	public class IsProcess
	{
		/// <summary>
		/// Starts the file, document or link (through the shell when bUseShellExecute) and, when
		/// bWait, waits for it to end.
		/// </summary>
		public static void Start(string fileName, string arguments, bool bWait, ProcessWindowStyle windowStyle, bool bUseShellExecute)
		{
			ProcessStartInfo info = new ProcessStartInfo(fileName, arguments);
			info.WindowStyle = windowStyle;
			info.UseShellExecute = bUseShellExecute;
			using (Process process = Process.Start(info))
			{
				if (bWait && process != null)
					process.WaitForExit();
			}
		}
	}
}
