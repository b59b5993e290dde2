using System;

namespace PelreBex
{
	/// <summary>
	/// Log entries of the mail senders, written to the application's event log (IsApp.m_evtLog).
	/// </summary>
	public class ErrorLogger
	{
		public static bool LogToEventLog(string information, int eventID, string module)
		{
			return IsApp.WriteInformation(information, eventID, module);
		}
	}

	public class ErrorLogger2
	{
		public static bool LogErrorToEventLog(Exception e, string strComment, int eventID, string module)
		{
			return IsApp.WriteException(e, strComment, eventID, module);
		}
	}

	public class EventLogWriter
	{
		public static bool LogErrorToEventLog(string error, int eventID, string module)
		{
			return IsApp.WriteError(error, eventID, module);
		}
	}
}
