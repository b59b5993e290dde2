using System;

public partial class IsEventLog
{
	/// <summary>
	/// Starts the log file anew.
	/// </summary>
	public void ClearLog()
	{
		ClearLog(true);
	}

	private bool IsValidEventLog()
	{
		return m_eventLog != null;
	}

	private void SetLogMissingError()
	{
		IsError = true;
		Error = "The event log '" + m_strEventLogName + "' is not open";
	}
}
