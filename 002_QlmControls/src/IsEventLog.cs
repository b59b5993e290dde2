/*
 * Routes application messages to the process-wide Trace listeners and, optionally, the Windows
 * event log, filtered by a bit-flag log level. The constructors store the file name and log name,
 * build a TraceSwitch and derive its level from the flags. The Write* methods test that switch,
 * build exception text through WriteExceptionEvent and end in WriteNTEvent. WriteNTEvent sends one
 * formatted line to every Trace listener and writes the raw text to the event log when one is
 * open. Setting LogToFile registers a text listener on the LogFilename path, and ClearLog
 * recreates that file once it reaches MaxLogSize kilobytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Reflection;

public partial class IsEventLog : IDisposable
{
	#region member variables
	private bool			m_bLogToFile = false;
	/// <summary>
	/// Size limit in kilobytes; ClearLog multiplies it by 1024, so the default of 1 means 1024
	/// bytes.
	/// </summary>
	private int				m_nMaxLogSize = 1;
	private bool			m_bLogToNTEventLog = true;
	private string			m_strError;
	private bool			m_bIsError = false;
	private int				m_nLogLevel = 0;
	private string			m_strEventLogName;
	private string			m_strFilename;
	private string			m_strApplicationName;
	/// <summary>
	/// Stays null after construction even though m_bLogToNTEventLog starts true, so nothing reaches
	/// the Windows event log until LogToNTEventLog is assigned.
	/// </summary>
	private EventLog		m_eventLog = null;
	private bool			m_bLogFileCleared = true;
	private TraceSwitch		m_traceSwitch;
	private TextWriterTraceListener	m_myTextWriterTraceListener;
	private EventLogTraceListener	m_myEventLogTraceListener;
	private const string    cstLOGFILE = "C:\\pb2.log";
	#endregion

	#region properties
	
	public string	Error
	{
		get{return(m_strError);}
		set{m_strError = value;}
	}
	
	public bool	IsError
	{
		get{return(m_bIsError);}
		set{m_bIsError = value;}
	}
	
	public int	LogLevel
	{
		get{return(m_nLogLevel);}
		set{
			// Maps the flags onto the switch by testing bits in rising order, so the highest set
			// bit wins. For example, 3 (Error and Warning) ends at Warning, while 4 alone skips
			// the first two tests and ends at Verbose, which also lets warnings and errors
			// through.
			m_nLogLevel = value;
			// Needs m_traceSwitch to exist, which is why InitialiseFromConfig creates it before
			// assigning LogLevel.
			m_traceSwitch.Level = TraceLevel.Off;
			if (IsGreater(m_nLogLevel, ELogLevel.Error)==true)
				m_traceSwitch.Level = TraceLevel.Error;
			if (IsGreater(m_nLogLevel, ELogLevel.Warning)==true)
				m_traceSwitch.Level = TraceLevel.Warning;
			if (IsGreater(m_nLogLevel, ELogLevel.Information)==true)
				m_traceSwitch.Level = TraceLevel.Verbose;
		}
	}
	private void InitialiseFromConfig(string appName, string logName, int logLevel)
	{
        Assembly assembly = null;
        try
        {
            m_strEventLogName = logName;
            // The first constructor argument becomes the log file name used later by LogToFile,
            // not the application name.
            m_strFilename = appName;
            // The log name serves as both the switch's display name and its description.
            m_traceSwitch = new TraceSwitch(logName, logName);
            LogLevel = logLevel;
            // The entry assembly can be null when running under an unmanaged host, hence the
            // fallback to the assembly holding this code.
            assembly = Assembly.GetEntryAssembly();

            if (assembly == null)
            {
                assembly = Assembly.GetExecutingAssembly();
            }
            // Only the file name of the assembly is kept; it is added to each formatted message
            // and to event-log text when a module is given.
            m_strApplicationName = System.IO.Path.GetFileName(assembly.Location);
        }
        catch { }
    }
	#endregion

	#region constructors/dispose
    private string m_strLogFilePath = string.Empty;
	public IsEventLog(string eventLogFileName, string eventLogName, int nLogLevel)
	{
		InitialiseFromConfig(eventLogFileName, eventLogName, nLogLevel);
	}

	public IsEventLog(string eventLogFileName, string eventLogName, int nLogLevel, bool clear)
	{
		InitialiseFromConfig(eventLogFileName, eventLogName, nLogLevel);
		if (clear)
		{
			ClearLog();
		}
	}

  public void Dispose()
    {
    // Only the file listener is released here; an open EventLog object is left as it is.
    if (m_myTextWriterTraceListener!=null)
        {
        Trace.Listeners.Remove(m_myTextWriterTraceListener);
        m_myTextWriterTraceListener.Dispose();
        }
    }
	#endregion

	#region public:properties
    public bool LogToFile
    {
        get { return (m_bLogToFile); }
        set
        {
            try
            {
                m_bLogToFile = value;
                if (value == true)
                {
                    // Resolves a relative LogFilename against the current directory, so
                    // LogFilename must be set before LogToFile is set to true.
                    string strFileName = Path.GetFullPath(m_strFilename);
                    // Three cases follow: create a listener on first use, re-register one that was
                    // removed from Trace.Listeners, or replace it when the resolved path differs
                    // from the recorded one (compared case-insensitively).
                    if (m_myTextWriterTraceListener == null)
                    {
                        m_myTextWriterTraceListener = new TextWriterTraceListener(strFileName);
                        // The path is recorded so later calls can detect a changed file name and
                        // so ClearLog knows which file to check and delete.
                        m_strLogFilePath = strFileName;
                        Trace.Listeners.Add(m_myTextWriterTraceListener);
                    }
                    else if (!Trace.Listeners.Contains(m_myTextWriterTraceListener))
                    {
                        Trace.Listeners.Add(m_myTextWriterTraceListener);
                    }
                    else if (String.Compare(strFileName, m_strLogFilePath, true) != 0)
                    {
                        Trace.Listeners.Remove(m_myTextWriterTraceListener);
                        m_myTextWriterTraceListener.Dispose();
                        m_myTextWriterTraceListener = new TextWriterTraceListener(strFileName);
                        m_strLogFilePath = strFileName;
                        Trace.Listeners.Add(m_myTextWriterTraceListener);
                    }
                }
                else if (m_myTextWriterTraceListener != null)
                {
                    // Removing the listener stops file output, but the field keeps its reference.
                    Trace.Listeners.Remove(m_myTextWriterTraceListener);
                    m_myTextWriterTraceListener.Dispose();
                }
            }
            catch (Exception e)
            {
                // Failures such as an invalid path are only sent to debug output; the flag has
                // already been updated.
                Debug.WriteLine(e.Message);
            }
        }
    }
	
	public bool	LogToNTEventLog
	{
		get{return(m_bLogToNTEventLog);}
		set{
			// Setting false clears m_eventLog, so WriteNTEvent stops writing to it.
			m_bLogToNTEventLog = value;
			if (value==false)
				m_eventLog = null;
			if (value==true)
			{
				// The EventLog object is created before the existence check so its Source can be
				// set in either branch.
				m_eventLog = new EventLog(m_strEventLogName);
				// When the log is missing, a source with the same name is registered and it
				// creates the log; that usually needs administrative rights, and failures only set
				// IsError and Error.
				if (EventLog.Exists(m_strEventLogName)==false)
				{
					try
					{
						EventLog.CreateEventSource(m_strEventLogName, m_strEventLogName);
						m_eventLog.Source = m_strEventLogName;
					}
					catch (System.ArgumentException)
					{
						IsError = true;
						Error = "An error occurred trying to work with NT event log";
					}
					catch (Exception)
					{
						IsError = true;
						Error = "Cannot write to Event Log " + m_strEventLogName;
					}
				}
				else
					m_eventLog.Source = m_strEventLogName;
			}				
		}
	}
	
	public string	LogFilename
	{
		get{return(m_strFilename);}
		set{m_strFilename = value;}
	}
	
	public bool		ClearLogFile
	{
		get{return(m_bLogFileCleared);}
		set{
			// The stored flag is not consulted by ClearLog; any assignment triggers a size check.
			m_bLogFileCleared = value;
			// Without forcing, the file is recreated only once it has reached MaxLogSize
			// kilobytes.
			ClearLog(false);
		}
	}

	
	public int MaxLogSize
	{
		get{return(m_nMaxLogSize);}
		set{m_nMaxLogSize = value;}
	}
	
	public EventLog WindowsEventLog
	{
		get{return(m_eventLog);}
		set{m_eventLog = value;}
	}
	#endregion

	#region public:methods
	public void ClearLog(bool bForce)
	{
       try
       {
        bool bRecreate = false;
        // Unforced: all of these must hold to rotate: a recorded path, an existing file, and a
        // size at least the limit. For example, MaxLogSize 50 gives 51200 bytes.
        if (bForce == false)
        {
            if (m_strLogFilePath.Length > 0)
            {
                if (File.Exists(m_strLogFilePath) == true)
                {
                    System.IO.FileInfo fi = new FileInfo(m_strLogFilePath);
                    int filesize = m_nMaxLogSize * 1024;
                    if (fi.Length >= filesize)
                    {
                        bRecreate = true;
                    }
                }
            }
        }
        else
        {
            bRecreate = true;
        }
        if (bRecreate == true)
        {
            // The listener is detached and disposed first so its file handle is released before
            // the delete; the new listener reopens the same path empty. Any exception here is
            // swallowed.
            Trace.Listeners.Remove(m_myTextWriterTraceListener);
            m_myTextWriterTraceListener.Dispose();
            File.Delete(m_strLogFilePath);
            m_myTextWriterTraceListener = new TextWriterTraceListener(m_strLogFilePath);
            Trace.Listeners.Add(m_myTextWriterTraceListener);
       }
      }
      catch { }
    }

    public string GetEventLogEntries(int maxEntries)
    {
        string strEntries = string.Empty;
        try
        {
            if (IsValidEventLog() == true)
            {
                StringBuilder sb = new StringBuilder();
                int cnt = 0;
                // Entries are read in the order the log's collection returns them.
                foreach (EventLogEntry ent in m_eventLog.Entries)
                {
                    sb.Append(ent.EntryType.ToString() + ": " + ent.TimeGenerated.ToString() + ", " + ent.Message + " [" + ent.InstanceId.ToString() + "]\r\n");
                    cnt++;
                    // A value of -1 reads every entry. Any other value is checked only after an
                    // entry is appended, so 0 still returns one line.
                    if (maxEntries != -1 && cnt >= maxEntries)
                    {
                        break;
                    }
                }
                strEntries = sb.ToString();
            }
            else
            {
                SetLogMissingError();
            }
        }
        catch { }
        return (strEntries);
    }
	
	
	#endregion

	#region IsEventLog: write - write an event log entry
	private bool WriteNTEvent(string strText, EventLogEntryType type)
		{
		  return(WriteNTEvent(strText, type, 0, String.Empty));
		}

    private bool WriteNTEvent(string strText, EventLogEntryType type, int eventID, string module)
    {
        IsError = false;
        try
        {
            // The placeholders are used out of order, giving "type: [time] eventID (app, module):
            // text". For example: "Warning: [time] 0 (app.exe, ): disk low".
            string message = string.Format("{0}: [{1}] {3} ({4}): {2}", type, System.DateTime.Now.ToString(), strText, eventID.ToString(), m_strApplicationName + ", " + module);
            // Goes to every registered Trace listener, including the file listener when LogToFile
            // is on.
            Trace.WriteLine(message);

            if (m_eventLog != null)
            {
                if (module.Length > 0)
                {
                    // The module and application name reach the event-log text only when a module
                    // is given; the short overloads pass an empty string.
                    strText = strText + " - " + m_strApplicationName + ", " + module;
                }
                // The static WriteEntry call uses only the source name of m_eventLog, so that
                // source must be registered.
                EventLog.WriteEntry(m_eventLog.Source, strText, type, eventID);
            }
            
          }
		catch(System.ArgumentException e)
		{
			// Could not write to the event log
            IsError = true;
            Error = "Could not write to the event log '" + e.Message;
		}
		catch(System.InvalidOperationException)
		{
			// Could not write to the event log
            IsError = true;
            Error = "Could not write to the event log";
		}
		catch(System.ComponentModel.Win32Exception e)
		{
			//Could not open the event log
            IsError = true;
            Error = "Could not open the event log '" + e.Message;
		}
		catch(SystemException)
		{
			//not on windows platform
            IsError = true;
            Error = "Not on windows platform";
		}
		catch(Exception)
		{
			// Some other type not handled
            IsError = true;
            Error = "Unhandled error writing to the event log";
		}
		// IsError was reset at entry, so the result and Error describe only this call.
		if (IsError==true)
			return(false);
		return(true);			
	}

	#region write
	public bool WriteInformation(string information)
		{
		// With the levels LogLevel can set, information passes only at Verbose. A filtered message
		// still returns true, so true means no failure, not that something was written.
		if (m_traceSwitch.TraceInfo == false)
			if (m_traceSwitch.TraceVerbose == false)
				return(true); // no need to continue
		return(WriteNTEvent(information, EventLogEntryType.Information));
		}

    public bool WriteInformation(System.Exception e, string strComment)
		{
		if (m_traceSwitch.TraceInfo == false)
			if (m_traceSwitch.TraceVerbose == false)
				return(true); // no need to continue
		return(WriteExceptionEvent(e, strComment, EventLogEntryType.Information));		
		}	
	
	public bool WriteWarning(string warning)
		{
		// Warning and Verbose levels both pass here; Error alone filters warnings out.
		if (m_traceSwitch.TraceWarning == false)
			return(true); // no need to continue
		return(WriteNTEvent(warning, EventLogEntryType.Warning));
	
		}
	
    public bool WriteWarning(System.Exception e, string strComment)
		{
		if (m_traceSwitch.TraceWarning == false)
			return(true); // no need to continue
		return(WriteExceptionEvent(e, strComment, EventLogEntryType.Warning));
		}	

    public bool WriteWarning(System.Exception e)
		{
		if (m_traceSwitch.TraceWarning == false)
			return(true); // no need to continue
		return(WriteExceptionEvent(e, String.Empty, EventLogEntryType.Warning));
		}			

	public bool WriteError(string error)
		{
		if (m_traceSwitch.TraceError == false)
			return(true); // no need to continue
		return(WriteNTEvent(error, EventLogEntryType.Error));
	
		}
	
    public bool WriteException(System.Exception e, string strComment)
		{
		if (m_traceSwitch.TraceError == false)
			return(true); // no need to continue
					return(WriteExceptionEvent(e, strComment, EventLogEntryType.Error));
		}

    public bool WriteException(System.Exception e)
		{
		if (m_traceSwitch.TraceError == false)
			return(true); // no need to continue
					return(WriteExceptionEvent(e, String.Empty, EventLogEntryType.Error));
		}

	
    /// <summary>
    /// Public and not gated by the trace switch, so a direct call writes at any log level.
    /// </summary>
    public bool WriteExceptionEvent(System.Exception e, string strComment, EventLogEntryType eType)
		{
		StringBuilder sb = new StringBuilder();
		if (strComment.Length>0)
			{
			sb.Append(strComment);
			sb.Append ("\r\n");
			}
		sb.Append(e.Message);
		// Message, stack trace and source are joined with no separator; only the comment gets its
		// own line.
		sb.Append(e.StackTrace);
		sb.Append(e.Source);
		return(WriteNTEvent(sb.ToString(), eType));
		}
	#endregion


	#region write
	public bool WriteInformation(string information, int eventID, string module)
	{
		if (m_traceSwitch.TraceInfo == false)
			if (m_traceSwitch.TraceVerbose == false)
				return(true); // no need to continue
		return(WriteNTEvent(information, EventLogEntryType.Information, eventID, module));
	}

    public bool WriteInformation(System.Exception e, string strComment, int eventID, string module)
	{
		if (m_traceSwitch.TraceInfo == false)
			if (m_traceSwitch.TraceVerbose == false)
				return(true); // no need to continue
		return(WriteExceptionEvent(e, strComment, EventLogEntryType.Information, eventID, module));		
	}	
	
	public bool WriteWarning(string warning, int eventID, string module)
	{
		if (m_traceSwitch.TraceWarning == false)
			return(true); // no need to continue
		return(WriteNTEvent(warning, EventLogEntryType.Warning, eventID, module));
	
	}
	
    public bool WriteWarning(System.Exception e, string strComment, int eventID, string module)
	{
		if (m_traceSwitch.TraceWarning == false)
			return(true); // no need to continue
		return(WriteExceptionEvent(e, strComment, EventLogEntryType.Warning, eventID, module));
	}	

    public bool WriteWarning(System.Exception e, int eventID, string module)
	{
		if (m_traceSwitch.TraceWarning == false)
			return(true); // no need to continue
		return(WriteExceptionEvent(e, String.Empty, EventLogEntryType.Warning, eventID, module));
	}			

	public bool WriteError(string error, int eventID, string module)
	{
		if (m_traceSwitch.TraceError == false)
			return(true); // no need to continue
		return(WriteNTEvent(error, EventLogEntryType.Error, eventID, module));
	
	}
	
    public bool WriteException(System.Exception e, string strComment, int eventID, string module)
	{
		if (m_traceSwitch.TraceError == false)
			return(true); // no need to continue
		return(WriteExceptionEvent(e, strComment, EventLogEntryType.Error, eventID, module));
	}

    public bool WriteException(System.Exception e, int eventID, string module)
	{
		if (m_traceSwitch.TraceError == false)
			return(true); // no need to continue
		return(WriteExceptionEvent(e, String.Empty, EventLogEntryType.Error, eventID, module));
	}

	
    /// <summary>
    /// Same text layout as the shorter overload, but it passes the event ID and module through so
    /// they appear in the formatted line and the event-log text.
    /// </summary>
    public bool WriteExceptionEvent(System.Exception e, string strComment, EventLogEntryType eType, int eventID, string module)
		{
		StringBuilder sb = new StringBuilder();
		if (strComment.Length>0)
			{
			sb.Append(strComment);
			sb.Append ("\r\n");
			}
		sb.Append(e.Message);
		sb.Append(e.StackTrace);
		sb.Append(e.Source);
		return(WriteNTEvent(sb.ToString(), eType, eventID, module));
		}
	#endregion
	
	#region clearlog: clear an event log entries
	public bool ClearIsEventLog()
	{
		// Only resets the error state; no log is touched, and the method returns true.
		IsError = false;
		if (IsError==true)
			{
			return(false);
			}
		return(true);
	}

	public bool DeleteIsEventLog()
	{
		// Like ClearIsEventLog, this resets IsError and returns true without acting on any log.
		IsError = false;
		if (IsError==true)
			{
			return(false);
			}
		return(true);
	}
	
	#endregion

	#endregion

	#region methods

    private bool IsGreater(int level, ELogLevel value)
		{
		// Despite the name, this is a bit test rather than a comparison. For example, level 6 with
		// Warning (2): 6 & 2 = 2, so it is true.
		if ((level & (int)value) == (int)value)
				return(true);
		return(false);
		}
	
	/// <summary>
	/// Values are single bits meant to be combined in LogLevel; only the highest set bit decides
	/// the switch level.
	/// </summary>
	public enum ELogLevel
		{
		None			= 0,                            // no log entries will be created
		Error			= 0x01,							// only errors will create entries
		Warning			= 0x02,							// both warnings and errors will create entries
		Information		= 0x04,							// all entries will be logged
		}
		#endregion
}
