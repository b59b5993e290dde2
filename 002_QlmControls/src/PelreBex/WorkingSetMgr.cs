namespace PelreBex;
using System;
using System.Threading;
/// <summary>
/// Manage application memory so that the working set
/// maximum of the process is periodically restricted.
/// </summary>
public class WorkingSetMgr : MarshalByRefObject
{
    private const string _debugTraceCatagoryWorkingSet = "WorkingSetMgr";
    #region Internal Properties
    private int m_proposedMaximum;
    private Thread m_reduceThread = null;
    private System.Diagnostics.Process m_appProcess;
    private System.Timers.Timer m_timer;
    private static object m_locker = new object();
    #endregion

    private double m_interval = 10000; //10-seconds

    /// <summary>
    /// Initiate the lower working set
    /// </summary>
    /// <param name="targetProcess">Target process to lower memory usage for</param>
    /// <param name="proposedMaximum">Maximum to restrict the app to when inactive.</param>
    public WorkingSetMgr(System.Diagnostics.Process targetProcess, int proposedMaximum)
    {
        m_appProcess = targetProcess;
        m_proposedMaximum = proposedMaximum;
    }
    public WorkingSetMgr(int proposedMaximum) : this(System.Diagnostics.Process.GetCurrentProcess(), proposedMaximum) { }
    #region Internal Methods
    /// <summary>
    /// Timed intervals to check for working set reduction timing.
    /// </summary>
    private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        lock (m_locker)
        {
            // A new thread starts only when none exists or the previous one has stopped or never
            // started, so overlapping ticks never run two reductions at once. The lock is static,
            // so this check is serialized across every instance.
            if (m_reduceThread == null || ((m_reduceThread.ThreadState & (ThreadState.Stopped | ThreadState.Unstarted)) > 0))
            {
                m_reduceThread = new Thread(ReduceWorkingSet);
                m_reduceThread.IsBackground = true;
                m_reduceThread.Priority = ThreadPriority.BelowNormal;
                m_reduceThread.Start();
            }
        }
    }
    #endregion
    #region Public Properties
    /// <summary>
    /// Interval, in milliseconds, at which the working set reduction is triggered
    /// </summary>
    /// <remarks>Uses System.Timers.Timer internally. Can be adjusted dynamically through the Interval property.</remarks>
    public double Interval { get { if(m_timer != null) { if( m_interval != m_timer.Interval) { 
                        // The timer's interval wins over the stored value, so a change made
                        // directly on the timer is picked up here.
                        m_interval = m_timer.Interval; } } //Make sure we are synced with the timer
                    return m_interval; } 
        set { m_interval = value; if(m_timer != null) { if( m_interval != m_timer.Interval) { 
                        m_timer.Interval = value; } } } }
    #endregion
    #region Public Methods
    /// <summary>
    /// Call the API to reduce the current assemblies working set. Sets the maximum
    /// restriction on physical memory usage.
    /// </summary>
    public void ReduceWorkingSet()
    {
        try
        {
            // Nothing is done if the process has exited.
            if (m_appProcess != null && !m_appProcess.HasExited)
            {
                // ToInt32 on a value above int.MaxValue throws on a 64-bit process, and that throw
                // lands in the general catch below.
                if (m_proposedMaximum < m_appProcess.MinWorkingSet.ToInt32())
                {
                    // The cap is never set below the current minimum working set: a smaller
                    // proposal is raised to one byte above it. For example, a proposal of 200000
                    // against a current minimum of 1413120 becomes 1413121. The raised value is
                    // kept for later ticks.
                    m_proposedMaximum = m_appProcess.MinWorkingSet.ToInt32() + 1;
                }
                m_appProcess.MaxWorkingSet = (IntPtr)m_proposedMaximum;
            }
        }
        catch (System.PlatformNotSupportedException ex2)
        {
            TraceLogger.WriteExceptionMessageLine(ex2.Message, TraceEventType.Warning, _debugTraceCatagoryWorkingSet);
        }
        catch (System.NotSupportedException ex3)
        {
            TraceLogger.WriteExceptionMessageLine(ex3.Message, TraceEventType.Error, _debugTraceCatagoryWorkingSet);
        }
        catch (System.InvalidOperationException ex4)
        {
            TraceLogger.WriteExceptionMessageLine(ex4.Message, TraceEventType.Critical, _debugTraceCatagoryWorkingSet);
        }
        catch (System.Exception ex5)
        {
            TraceLogger.WriteExceptionMessageLine(ex5.Message, TraceEventType.Else, _debugTraceCatagoryWorkingSet);
        }
    }
    /// <summary>
    /// Start management of the working set
    /// </summary>
    public void Start()
    {
        // Each call creates a new timer without disposing an existing one, and the old timer keeps
        // raising Elapsed until Stop or collection.
        m_timer = new System.Timers.Timer();
        m_timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
        m_timer.Interval = m_interval;
        m_timer.AutoReset = true;
        m_timer.Enabled = true;
    }
    /// <summary>
    /// Stop management of working set
    /// </summary>
    /// <remarks>Should be called at the application termination time for proper resource clean up.</remarks>
    public void Stop()
    {
        if (m_timer != null)
        {
            // After disposal no new ticks start a thread, but a reduction already running
            // finishes.
            m_timer.Dispose();
            m_timer = null;
        }
    }
    #endregion
}
