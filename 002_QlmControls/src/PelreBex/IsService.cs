using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using PelreBex;

namespace PelreBex
{
    public partial class IsService
    {
        const string csUtilityName = "IsService";

        /// <summary>
        /// Mirrors the native query-config structure field by field. Marshal.PtrToStructure maps by
        /// order and size, so fields must not be reordered, removed or retyped.
        /// </summary>
        private struct ServiceInfoInternal
        {
            public int serviceType;
            public int startType;
            public int errorControl;
            public IntPtr binaryPathName;
            public IntPtr loadOrderGroup;
            public int tagID;
            public IntPtr dependencies;
            public IntPtr startName;
            public IntPtr displayName;
        }

        /// <summary>
        /// Managed copy of the service configuration, with strings already copied out. It does not
        /// depend on any native buffer.
        /// </summary>
        public struct ServiceInfo
        {
            public int serviceType;
            public int startType;
            public int errorControl;
            public string binaryPathName;
            public string loadOrderGroup;
            public int tagID;
            public string dependencies;
            public string startName;
            public string displayName;
        }

        #region public enumerations

        /// <summary>
        /// ServiceType enumerated type. Used for specifying the
        /// type of service for Service Information (status / config)
        /// </summary>
        public enum ServiceType : int
        {
            ServiceKernelDriver = 0x00000001,
            ServiceFileSystemDriver = 0x00000002,
            ServiceWin32OwnProcess = 0x00000010,
            ServiceWin32ShareProcess = 0x00000020,
            ServiceInteractiveProcess = 0x00000100,
            ServiceNoChange = -1,
        }

        public enum ServiceStart : int
        {
            Boot = 0x00000000,	// A device driver that is loaded by the boot loader.
            System = 0x00000001, // A device driver that is started during kernel initialization.
            Automatic = 0x00000002,  // A service that automatically starts each time the computer is restarted and runs even if no one logs on to the computer.
            Manual = 0x00000003,    // A service that must be started manually—by a user, by a dependent service, or by an application.
            Disabled = 0x00000004   // A service that cannot be started.         
        }
        #endregion public enumerations

        #region Private data structures and enumerations

        private enum SCManagerAccess : int
        {
            GenericAll = 0x10000000,
        }

        private enum ServiceAccessRights : int
        {
            QueryConfig = 0x00000001,
            ChangeConfig = 0x00000002,
        }

        public struct ServiceDescription
        {
            public String description;
        }

        public struct ServiceFailureActions
        {
            public int resetPeriod;
            public string rebootMsg;
            public string command;
            public int nActions;
            public int actions;
        }
        #endregion Private data structures and enumerations

        #region Native Imports

        /// <summary>
        /// CharSet.Auto resolves to the Unicode entry points on Windows NT systems. This matches
        /// PtrToStringAuto used when reading the configuration.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "OpenSCManager", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr OpenSCManager([MarshalAs(UnmanagedType.LPTStr)] string machineName, [MarshalAs(UnmanagedType.LPTStr)] string databaseName, int desiredAccess);

        [DllImport("advapi32.dll", EntryPoint = "OpenService", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr OpenService(IntPtr scManager, [MarshalAs(UnmanagedType.LPTStr)] string serviceName, int desiredAccess);

        [DllImport("advapi32.dll", EntryPoint = "ChangeServiceConfig", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int ChangeServiceConfig(IntPtr service, int serviceType, int startType, int errorControl, [MarshalAs(UnmanagedType.LPTStr)] string binaryPathName, [MarshalAs(UnmanagedType.LPTStr)] string loadOrderGroup, IntPtr tagID, [MarshalAs(UnmanagedType.LPTStr)] string dependencies, IntPtr startName, [MarshalAs(UnmanagedType.LPTStr)] string password, [MarshalAs(UnmanagedType.LPTStr)] string displayName);



        /// <summary>
        /// No CharSet is given, so the default Ansi applies, and the description string in
        /// ServiceDescription is marshalled as ANSI text to match.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "ChangeServiceConfig2")]
        public static extern int ChangeServiceConfig2(
            IntPtr service,
            InfoLevel dwInfoLevel,
            [MarshalAs(UnmanagedType.Struct)] ref ServiceDescription lpInfo);

        [DllImport("advapi32.dll", EntryPoint = "ChangeServiceConfig2")]
        public static extern int ChangeServiceConfig2(
            IntPtr service,
            InfoLevel dwInfoLevel,
            [MarshalAs(UnmanagedType.Struct)] ref ServiceFailureActions lpInfo);


        /// <summary>
        /// The values are the info-level codes passed straight to ChangeServiceConfig2. They select
        /// which structure lpInfo is read as.
        /// </summary>
        public enum InfoLevel : int
        {
            ServiceConfigDescription = 0x00000001,
            ServiceConfigFailureActions = 0x00000002,
        }

        [DllImport("advapi32.dll", EntryPoint = "QueryServiceConfig", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int QueryServiceConfig(IntPtr service, IntPtr queryServiceConfig, int bufferSize, ref int bytesNeeded);

        #endregion


        /// <summary>
        /// Retrieves detailed info about the service.
        /// </summary>
        /// <param name="ServiceName">Short name of the service.</param>
        /// <returns>If successful, it returns the info</returns>
        public static ServiceInfo GetServiceInfo(String ServiceName)
        {
            // Only the empty string is caught here. Any other name that is not installed fails
            // later at OpenService.
            if (ServiceName == "")    // Quick exit
                throw new Exception(@"Unable to get service info. No service name provided");

            ServiceInfoInternal infoInternal;

            IntPtr ptrServiceConfig;

            IntPtr scmHandle = OpenSCManager(null, null, (int)SCManagerAccess.GenericAll);
            // The native calls return a zero handle on failure. Win32Exception with no arguments
            // picks up the last error, which SetLastError = true preserves.
            if (scmHandle == IntPtr.Zero)
                throw new System.ComponentModel.Win32Exception();

            IntPtr serviceHandle = OpenService(scmHandle, ServiceName, (int)ServiceAccessRights.QueryConfig);
            if (serviceHandle == IntPtr.Zero)
                throw new System.ComponentModel.Win32Exception();

            // query the service configuration (inc. service type)
            int cbBufSize = 0;
            // Probe call with no buffer. It is expected to fail while still writing the needed
            // size into cbBufSize, so only a size that stays zero is treated as an error.
            if (QueryServiceConfig(serviceHandle, IntPtr.Zero, 0, ref cbBufSize) == 0 && cbBufSize == 0)
                throw new System.ComponentModel.Win32Exception();
            // The buffer holds the fixed structure and the strings it points to. Every pointer
            // read below refers into this block, so it must stay allocated until all strings have
            // been copied out.
            ptrServiceConfig = Marshal.AllocHGlobal(cbBufSize);
            if (QueryServiceConfig(serviceHandle, ptrServiceConfig, cbBufSize, ref cbBufSize) == 0)
                throw new System.ComponentModel.Win32Exception();

            infoInternal.binaryPathName = IntPtr.Zero;
            // This reads the fixed-size head of the buffer into the layout above. The IntPtr
            // fields still point into ptrServiceConfig.
            infoInternal =
                  (ServiceInfoInternal)
                    Marshal.PtrToStructure(ptrServiceConfig, typeof (ServiceInfoInternal));

            ServiceInfo info;
            info.serviceType = infoInternal.serviceType;
            info.startType = infoInternal.startType;
            info.errorControl = infoInternal.errorControl;
            // PtrToStringAuto copies each string into managed memory here. This is what makes it
            // possible to free the buffer at the end without leaving ServiceInfo pointing at
            // released memory.
            info.binaryPathName = Marshal.PtrToStringAuto(infoInternal.binaryPathName);
            info.loadOrderGroup = Marshal.PtrToStringAuto(infoInternal.loadOrderGroup);
            info.tagID = infoInternal.tagID;
            info.dependencies = PtrToMultiString(infoInternal.dependencies);
            info.startName = Marshal.PtrToStringAuto(infoInternal.startName);
            info.displayName = Marshal.PtrToStringAuto(infoInternal.displayName);

            // Freed only after every string copy above. Moving this earlier would make the string
            // pointers read released memory.
            Marshal.FreeHGlobal(ptrServiceConfig);
            return info;
        }


        private static string PtrToMultiString(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
                return null;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            long offset = 0;
            while (true)
            {
                string s = Marshal.PtrToStringAuto(new IntPtr(ptr.ToInt64() + offset));
                if (string.IsNullOrEmpty(s))
                    break;
                sb.Append(s).Append('\0');
                offset += (long)(s.Length + 1) * Marshal.SystemDefaultCharSize;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Change the statup type of an already installed service. The service need not be running.
        /// </summary>
        /// <param name="ServiceName">Short name of the service.</param>
        /// <param name="start">One of the items from the enum ServiceStart.</param>
        /// 
        public static void ChangeStartupType(String ServiceName, ServiceStart start)
        {
            // Reads the current configuration first, because ChangeServiceConfig takes every field
            // and the existing ones are resent unchanged. This also throws if the service is not
            // installed.
            ServiceInfo info = GetServiceInfo(ServiceName);

            IntPtr scm = OpenSCManager(
                null, null,
                (int)SCManagerAccess.GenericAll);

            if (scm == IntPtr.Zero)
                throw new System.ComponentModel.Win32Exception();

            IntPtr service = OpenService(
                scm, ServiceName, (int)ServiceAccessRights.ChangeConfig);

            if (service == IntPtr.Zero)
                throw new System.ComponentModel.Win32Exception();

            // Every field except the start type is passed back with the values just read, so only
            // the startup type changes. IntPtr.Zero is passed for the tag and account name.
            int ret = ChangeServiceConfig(
                service,
                info.serviceType,
                (int)start,
                info.errorControl,
                info.binaryPathName,
                info.loadOrderGroup,
                IntPtr.Zero,
                info.dependencies,
                IntPtr.Zero,
                "",
                info.displayName);

            if (ret == 0)
                throw new System.ComponentModel.Win32Exception();
        }

        /// <summary>
        /// Change the description field of an already installed service. 
        /// The service need not be running.
        /// </summary>
        /// <param name="strServiceName">Short name of the service.</param>
        /// <param name="strDescription">The new description for the service.</param>
        public static void ChangeDescription(string strServiceName, string strDescription)
        {
            // fails if service not installed
            ServiceInfo info = GetServiceInfo(strServiceName);

            IntPtr scm = OpenSCManager(
                null, null,
                (int)SCManagerAccess.GenericAll);

            if (scm == IntPtr.Zero)
                throw new System.ComponentModel.Win32Exception();

            IntPtr service = OpenService(
                scm, strServiceName, (int)ServiceAccessRights.ChangeConfig);

            if (service == IntPtr.Zero)
                throw new System.ComponentModel.Win32Exception();

            // The struct holds only the string. Marshalling passes it as a pointer to text, which
            // is the layout the description info level expects.
            ServiceDescription sd;
            sd.description = strDescription;

            int ret = ChangeServiceConfig2(service, InfoLevel.ServiceConfigDescription, ref sd);

            if (ret == 0)
                throw new System.ComponentModel.Win32Exception();
        }

        /// <summary>
        /// Makes service interact or not with desktop. Service need not to be running.
        /// </summary>
        /// <param name="strServiceName">Short service name</param>
        /// <param name="bInteractWithDesktop">Does service interact with desktop?</param>
        public static void ChangeInteractWithDesktop(string strServiceName, bool bInteractWithDesktop)
        {
            // this fails if service not installed
            ServiceInfo info = GetServiceInfo(strServiceName);

            IntPtr scm = OpenSCManager(
                null, null,
                (int)SCManagerAccess.GenericAll);

            if (scm == IntPtr.Zero)
                throw new System.ComponentModel.Win32Exception();

            IntPtr service = OpenService(
                scm, strServiceName, (int)ServiceAccessRights.ChangeConfig);

            if (service == IntPtr.Zero)
                throw new System.ComponentModel.Win32Exception();

            // caclulate new service type
            int nServiceType = info.serviceType;
            // Only the interactive bit (0x100) is toggled and the other type bits are kept. For
            // example, an own-process service 0x10 becomes 0x110 when set, and 0x110 becomes 0x10
            // when cleared.
            if (bInteractWithDesktop)
                nServiceType |= ((int)ServiceType.ServiceInteractiveProcess);
            else
                nServiceType &= (~((int)ServiceType.ServiceInteractiveProcess));

            int ret = ChangeServiceConfig(
                service,
                nServiceType,
                (int)ServiceType.ServiceNoChange,
                info.errorControl,
                info.binaryPathName,
                info.loadOrderGroup,
                IntPtr.Zero,
                info.dependencies,
                IntPtr.Zero,	// no change
                "",				// of password
                info.displayName);
            if (ret == 0)
                throw new System.ComponentModel.Win32Exception();
        }


        #region Start/Stop/Query Status


        /// <summary>
        /// Start the service and waits for it to reach the
        /// running status.
        /// </summary>
        /// <param name="sc">System.ServiceProcess.ServiceController pointing to a service</param>
        /// <param name="serviceName">Name of the service</param>
        /// <param name="ts">Timeout time</param>
        /// <returns>returns true if the service is running</returns>
        private static bool StartBase(ServiceController sc, String serviceName, TimeSpan ts)
        {

            bool bRet = false;

            // Every exception is caught and logged, so this method never throws. Callers see only
            // true or false.
            try
            {
                // Each log call carries its own number, so every outcome can be told apart in the
                // event log.
                EventLogger.Log("Starting service " + serviceName, 5, csUtilityName);


                // Start throws if the service is already starting or running. That exception is
                // logged below and yields false, and the caller then re-checks Status.
                sc.Start();
                // WaitForStatus throws a timeout exception when ts elapses. It falls into the
                // general catch, so a slow start is reported as false, not thrown.
                sc.WaitForStatus(ServiceControllerStatus.Running, ts);
                // Status is read again after the wait so the result reflects the actual state.
                bRet = sc.Status == ServiceControllerStatus.Running;
            }
            catch (System.ComponentModel.Win32Exception w32ex)
            {
                EventLogger.Log(w32ex,
                    string.Format("A IsService.StartBase Win32 exception occurred starting service '{0}' - Error code: {1}",
                        serviceName, w32ex.NativeErrorCode),
                    10,
                    csUtilityName);
            }
            catch (System.InvalidOperationException ioex)
            {
                EventLogger.Log(ioex,
                    "A IsService.StartBase invalid operation exception occurred starting service '" + serviceName + "'",
                    15,
                    csUtilityName);
            }
            catch (Exception ex)
            {
                EventLogger.Log(ex, "A IsService.StartBase exception occurred starting service '" + serviceName + "'", 20, csUtilityName);
            }

            sc.Refresh();
            return bRet;
        }

        /// <summary>
        /// http://stackoverflow.com/questions/962474/writing-a-servicecontroller-extension
        /// 
        /// Starts the Service "serviceName", will wait up to timeOut seconds and 
        /// will check if the service started every "timeIncrement" seconds
        /// </summary>
        /// <param name="serviceName">Name of Service</param>
        /// <param name="timeOut">Maximum wait time</param>
        /// <param name="timeIncrement">Time between waiting for status</param>
        /// <returns>bool</returns>
        public static bool StartService(string serviceName, int timeOut, int timeIncrement)
        {

            bool retVal = false;
            try
            {
                ServiceController service = new ServiceController(serviceName);

                // A service that is already running returns true at once, with no start attempt
                // and no log entry.
                if (service.Status == ServiceControllerStatus.Running)
                    return true;

                // try to start the service, increment timeout as required
                TimeSpan ts = new TimeSpan(0, 0, timeIncrement);


                int totWait = 0;

                // One attempt is made first. Then the loop sleeps timeIncrement seconds and tries
                // again until totWait reaches timeOut or the service is running. With timeOut 30
                // and timeIncrement 10, there are at most three retries, and each can also wait up
                // to 10 s inside WaitForStatus. totWait grows only by timeIncrement, so the loop
                // ends at timeOut only when that value is positive.
                if (!StartBase(service, serviceName, ts))
                {
                    // Status is read again on each pass, so a service that reaches Running between
                    // attempts ends the loop without another Start call.
                    for (totWait = 0; (totWait < timeOut) && (service.Status != ServiceControllerStatus.Running);
                        totWait += timeIncrement)
                    {
                        // ts stays fixed at timeIncrement for every attempt. Only the outer
                        // totWait counts toward timeOut.
                        System.Threading.Thread.Sleep(timeIncrement * 1000);                // Do not increment ts for every loop
                        if (StartBase(service, serviceName, ts))
                            break;
                    }
                }

                // The final result is taken from the live Status, not from the last StartBase
                // result. A start that completes after the last attempt still counts as success.
                if (service.Status == ServiceControllerStatus.Running)
                {
                    retVal = true;
                    EventLogger.Log("Service '" + serviceName + "' started successfully", 25, csUtilityName);
                }
                else
                {
                    EventLogger.LogWarning("Unable to start service '" + serviceName + "'", 30, csUtilityName);
                }
            }

            catch (Exception exc)
            {
                // Exceptions from creating or querying the ServiceController end up here, and the
                // method returns false.
                RecordException(exc,
                    "A IsService.StartService exception occurred starting service '" + serviceName + "'",
                    35,
                    csUtilityName);

            }

            return retVal;
        }



        /// <summary>
        /// Stop the service and waits for it to reach the
        /// stopped status.
        /// </summary>
        /// <param name="sc">System.ServiceProcess.ServiceController pointing to a service</param>
        /// <param name="serviceName">Name of the service</param>
        /// <param name="ts">Timeout time</param>
        /// <returns>returns true if the service is stopped</returns>
        private static bool StopBase(ServiceController sc, String serviceName, TimeSpan ts)
        {
            bool bRet = false;

            try
            {
                EventLogger.Log("Stopping service " + serviceName, 40, csUtilityName);
                // Stop throws if the service cannot accept a stop request at this moment. That
                // exception is logged below and reported as false.
                sc.Stop();

                sc.WaitForStatus(
                    ServiceControllerStatus.Stopped,
                    ts);

                // Status is read again after the wait so the result reflects the actual state.
                bRet = sc.Status == ServiceControllerStatus.Stopped;
            }
            catch (System.ComponentModel.Win32Exception w32ex)
            {
                EventLogger.Log(w32ex,
                    string.Format("Error stopping service: {0} - Error code: {1}", serviceName, w32ex.NativeErrorCode),
                    45,
                    csUtilityName);
            }
            catch (System.InvalidOperationException ioex)
            {
                EventLogger.Log(ioex,
                    "Error stopping service '" + serviceName + "'",
                    50,
                    csUtilityName);
            }
            catch (Exception ex)
            {
                EventLogger.Log(ex, "Exception stopping service '" + serviceName + "'", 55, csUtilityName);
            }

            sc.Refresh();
            return bRet;
        }



        /// <summary>
        /// Stops the Service "serviceName", will wait up to timeOut seconds and 
        /// will check if the service stopped every "timeIncrement" seconds
        /// </summary>
        /// <param name="serviceName">Name of Service</param>
        /// <param name="timeOut">Maximum wait time</param>
        /// <param name="timeIncrement">Time between waiting for status</param>
        /// <returns>bool</returns>
        public static bool StopService(string serviceName, int timeOut, int timeIncrement)
        {

            bool retVal = false;

            try
            {
                ServiceController service = new ServiceController(serviceName);

                // A service that is already stopped returns true at once, with no stop attempt and
                // no log entry.
                if (service.Status == ServiceControllerStatus.Stopped)
                    return true;

                // try to stop the service, increment timeout as required
                TimeSpan ts = new TimeSpan(0, 0, timeIncrement);


                int totWait = 0;

                // Same retry scheme as StartService. With timeOut 20 and timeIncrement 5, there
                // are up to four further stop attempts, 5 s apart.
                if (!StopBase(service, serviceName, ts))
                {
                    for (totWait = 0; (totWait < timeOut) && (service.Status != ServiceControllerStatus.Stopped);
                        totWait += timeIncrement)
                    {
                        // ts is not increased between attempts, so each StopBase waits at most
                        // timeIncrement seconds.
                        System.Threading.Thread.Sleep(timeIncrement * 1000);                // Do not increment ts for every loop
                        if (StopBase(service, serviceName, ts))
                            break;
                    }
                }

                // Success is decided by the live Status after all attempts, not by the last
                // StopBase result.
                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    retVal = true;
                    EventLogger.Log("Service '" + serviceName + "' stopped successfully", 60, csUtilityName);
                }
                else
                {
                    EventLogger.LogWarning("Unable to stop service '" + serviceName + "'", 65, csUtilityName);
                }
            }

            catch (Exception exc)
            {
                // Errors outside StopBase, such as a service name that does not exist, are
                // recorded here, and the method returns false.
                RecordException(exc,
                    "A IsService.StopService exception occurred stopping service '" + serviceName + "'",
                    70,
                    csUtilityName);


            }

            return retVal;
        }

        #endregion


    }
}
