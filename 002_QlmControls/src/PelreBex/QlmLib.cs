using System;
using System.Threading;

namespace PelreBex
{
	public class QlmLib
	{
		public static bool LibHandleException(Exception e, int eventID, string module)
		{
			return IsApp.WriteException(e, eventID, module);
		}
	}

	public class LibSystem
	{
		public static void Sleep(int milliseconds)
		{
			Thread.Sleep(milliseconds);
		}
	}

	public class ExceptionLogger
	{
		public static bool Log(Exception e, int eventID, string module)
		{
			return IsApp.WriteException(e, eventID, module);
		}
	}
}
