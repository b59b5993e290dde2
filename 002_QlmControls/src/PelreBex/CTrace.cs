using System;
using System.Diagnostics;

namespace PelreBex
{
	public class CTrace
	{
		public static void Write(string message)
		{
			// Compiled only when TRACE is defined; output reaches only registered listeners.
			Trace.WriteLine(message);
		}
	}
}
