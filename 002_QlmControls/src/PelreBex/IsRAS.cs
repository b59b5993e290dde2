/*
 * Wraps the Windows Remote Access Service API (rasapi32.dll), plus one wininet call, in a class
 * that lists phonebook entries, reports on active dial-up connections, dials and hangs up.
 * LoadEntries fills the entry-name array. LoadConnections copies the first active connection's
 * name, byte counts, duration and handle into fields, and the properties expose those fields only
 * while isConnected is true. GetActiveConnections is the shared enumeration step: FindConnection,
 * DisconnectAll and the name-based Disconnect all use it and then go through Disconnect(IntPtr,
 * bool), which hangs up and can poll status. DialUnattended and LoadConnections both store a
 * handle in rasHandle, which the parameterless Disconnect hangs up. GetErrorMessage turns RAS
 * codes into text.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using QlmLicenseLib;

namespace PelreBex
{
    /// <summary>
    /// Summary description for RAS.
    /// </summary>
    public class IsRAS
    {
        #region Structures

        /// <summary>
        /// Holds the credentials for one dial entry; ToString returns name, so a list control
        /// holding these objects shows the entry name.
        /// </summary>
        public class IsDialParams
        {
            public string name;
            public string user;
            public string password;
            public string domain;
        
            public override string ToString()
            {
                return name;
            }
        }

        /// <summary>
        /// A class rather than a struct, so RasGetConnectionStatistics fills the counters of the
        /// caller's instance in place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class RASSTATS
        {
            public int dwSize;
            public int dwBytesXmited;
            public int dwBytesRcved;
            public int dwFramesXmited;
            public int dwFramesRcved;
            public int dwCrcErr;
            public int dwTimeoutErr;
            public int dwAlignmentErr;
            public int dwHardwareOverrunErr;
            public int dwFramingErr;
            public int dwBufferOverrunErr;
            public int dwCompressionRatioIn;
            public int dwCompressionRatioOut;
            public int dwBps;
            public int dwConnectDuration;

            public RASSTATS()
            {
                // RAS checks dwSize against the layout it expects, so a new instance is ready to
                // pass without further setup.
                dwSize = Marshal.SizeOf(typeof(RASSTATS));
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct GUID
        {
            public UInt32 Data1;
            public UInt16 Data2;
            public UInt16 Data3;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] Data4;
        }

        /// <summary>
        /// Each ByValTStr size includes the terminating null, so 257 holds a 256-character entry
        /// name; the marshaled size depends on CharSet and Pack, which is why callers set dwSize
        /// from Marshal.SizeOf rather than a fixed number.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
        public struct RASCONN
        {
            /// <summary>
            /// Must be set to Marshal.SizeOf(RASCONN) on the first element before enumeration;
            /// GetActiveConnections and LoadConnections both do so.
            /// </summary>
            public int dwSize;
            /// <summary>
            /// Native connection handle, the value RasGetConnectionStatistics, RasGetConnectStatus
            /// and RasHangUp take.
            /// </summary>
            public IntPtr hrasconn;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPhonebook;
            public int dwSubEntry;
        }

        /// <summary>
        /// DialUnattended fills this and passes szPhoneNumber and szCallbackNumber as empty
        /// strings; an empty phone number makes RAS use the number stored in the phonebook entry.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
        public struct RASDIALPARAMS
        {
            public int dwSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szPhoneNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szCallbackNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szUserName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szPassword;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szDomain;
        };

        /// <summary>
        /// One element per phonebook entry returned by RasEnumEntries; the dwSize of every element
        /// has to be set before the call, as LoadEntries does.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct RASENTRYNAME
        {
            public int dwSize;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;
            public int dwFlags;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
            public string szPhonebookPath;
        }

        #endregion

        #region Structures

        /// <summary>
        /// Values that RAS return codes are compared against and buffers are sized with: NoError,
        /// PortUnavailableCode and InvalidStateCode are matched in GetActiveConnections, and
        /// PageSize sets BUFSIZE. Several members share a value (the three timeouts are all 200),
        /// so converting an int back to this enum does not pick out one name.
        /// </summary>
        internal enum RasConstants : int
        {
            SmallBufferSize = 16,
            MediumBufferSize = 128,
            MinimumCharCount = 15,
            ExtendedStatusCode = 21,
            LargeBufferSize = 256,
            PhoneNumberLength = 128,
            DeviceTypeLength = 128,
            PageSize = 4096,
            DoubleBufferSize = 8192,
            MagicPattern = 52429,
            TenCount = 10,
            SpaceCode = 32,
            TimeoutShort = 200,
            TimeoutMedium = 200,
            TimeoutLong = 200,
            KiloBufferSize = 1024,
            NameBufferSize = 256,
            PhonebookLimit = 256,
            UserNameLimit = 256,
            MaxRetryCount = 15,
            NoError = 0,
            ReadTimeoutTicks = 8,
            PendingCode = 600,
            PortUnavailableCode = 603,
            InvalidStateCode = 632,
        }

        #endregion

        #region DllImports

        /// <summary>
        /// This entry point is used by LoadConnections through a single struct, while
        /// GetActiveConnections uses the version with an array.
        /// </summary>
        [DllImport("Rasapi32.dll", EntryPoint = "RasEnumConnections", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int RasEnumConnectionsA(ref RASCONN r, ref int c, ref int p);

        /// <summary>
        /// The array is marshaled in and out, so elements RAS fills come back to the caller; lpcb
        /// is the buffer size in bytes on input and the required size on output.
        /// </summary>
        [DllImport("rasapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern uint RasEnumConnections([In, Out] RASCONN[] lpRasConn,
            [In, Out] ref int lpcb, out int lpcConnections);
      
        [DllImport("Rasapi32.dll", EntryPoint = "RasEnumConnectionsA", SetLastError = true)]
        internal static extern int EnumConnectionsAnsi([In, Out] RASCONN[] lpRasConn,
            [In, Out] ref int lpcb, out int lpcConnections);
        

        #pragma warning disable IDE1006
        /// <summary>
        /// Its return value, not the state field of the status, is what Disconnect compares and
        /// polls.
        /// </summary>
        [DllImport("RASAPI32", EntryPoint = "RasGetConnectStatus", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int RasGetConnectStatus(IntPtr hrasconn, ref ConnectStatus lprasconnstatus);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        internal static extern uint RasGetConnectionStatistics(IntPtr hRasConn,
            [In, Out] RASSTATS statistics);
        #pragma warning restore IDE1006

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasHangUp(IntPtr hrasconn);

        /// <summary>
        /// With IntPtr.Zero as the notifier the call is synchronous, and lphRasConn can receive a
        /// handle even when dialing fails, which is why DialUnattended hangs it up on error.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern int RasDial(
            IntPtr dummy,
            string lpszPhonebook,
            ref RASDIALPARAMS lpRasDialParams,
            int dwNotifierType,
            IntPtr lpvNotifier,
            ref IntPtr lphRasConn);

        /// <summary>
        /// lpcb is in/out in bytes; lpcEntries reports how many entries were written.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasEnumEntries(
            string reserved,
            string lpszPhonebook,
            [In, Out] RASENTRYNAME[] lprasentryname,
            ref int lpcb,
            out int lpcEntries);

        [DllImport("wininet.dll", CharSet = CharSet.Auto)]
        public static extern int InternetDial(
            IntPtr hwnd,
            [In] string lpszConnectoid,
            uint dwFlags,
            ref int lpdwConnection,
            uint dwReserved);

        /// <summary>
        /// Returns zero on success; GetErrorMessage treats any positive return as a failed lookup.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasGetErrorString(uint uErrorValue,
            StringBuilder lpszErrorString, [In] int cBufSize);

        [DllImport("user32.dll", EntryPoint = "FormatMessageA", CharSet = CharSet.Ansi)]
        private static extern int FormatMessage(int flags, IntPtr source, int messageId, int languageId, StringBuilder buffer, int size, int arguments);


        #endregion

        #region Enums, Types

        private enum DialState : int
        {
            Idle = 0,
            Starting = 1,
            Opening = 2,
            Closing = 3,
            Waiting = 4,
            Ready = 5,
            Paused = 6,
            Resumed = 7,
            Stopped = 8,
            Failed = 9,
            Retrying = 10,
            Connecting = 11,
            Negotiating = 12,
            Authenticating = 13,
            Dialing = 14,
            Answering = 15,
            Hanging = 16,
            Finished = 17,
            Cancelled = 18,
            ExtendedIdle = 4096,
            ExtendedStarting = 4097,
            ExtendedOpening = 4098,
            ExtendedClosing = 4099,
            AdvancedIdle = 8192,
            AdvancedStarting = 8193,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct ResultPair
        {
            private int first;
            private int second;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct ConnectStatus
        {
            public int size;
            public int state;
            public int errorCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string deviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string deviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string phonebookPath;
        }

        #endregion

        #region Variables

        private const string cLOG = "IsRAS";

        private int result = 6;
        private string durstr = null;
        private string connName = null;
        private const int BUFSIZE = (int)RasConstants.PageSize;
        private string[] entries = null;
        private double bytesSent;
        private double bytesRcved;
        private bool isConnected = false;
        private IntPtr rasHandle;

        #endregion

        #region Constructor

        public IsRAS()
        {
        }

        #endregion

        #region Methods

        #pragma warning disable IDE1006
        /// <summary>
        /// Makes two passes. A first call with room for one RASENTRYNAME learns entryCount and the
        /// required byte size. Only when more than one entry exists is the array reallocated to
        /// entryCount elements and the call repeated, with size already updated by the first call.
        /// Return codes are not checked. entries is sized to the final array length, so with no
        /// entries it holds one element and the copy loop is skipped, leaving that element null.
        /// </summary>
        public void LoadEntries()
        {
            RASENTRYNAME[] entries2 = null;
            int size = 0;
            int bytesNeeded = 0;
            int entryCount = 1;

            bytesNeeded = Marshal.SizeOf(typeof(RASENTRYNAME));
            size = entryCount * bytesNeeded;
            entries2 = new RASENTRYNAME[entryCount];

            // With a one-element array only this element needs dwSize.
            entries2[0].dwSize = bytesNeeded;
            RasEnumEntries(null, null, entries2, ref size, out entryCount);
            if (entryCount > 1)
            {
                entries2 = new RASENTRYNAME[entryCount];

                for (int i = 0; i < entries2.Length; i++)
                {
                    // Every element gets dwSize, since RAS reads the size of each slot.
                    entries2[i].dwSize = bytesNeeded;
                }
                RasEnumEntries(null, null, entries2, ref size, out entryCount);
            }

            // Grab the entry names
            entries = new string[entries2.Length];
            if (entryCount > 0)
            {
                for (int i = 0; i < entries.Length; i++)
                {
                    entries[i] = entries2[i].szEntryName;
                }
            }
        }

        /// <summary>
        /// Returns all active RAS connections, or a zero-length array when there are none, and
        /// raises exceptions for RAS errors. It starts with one element. When RAS answers 603 it
        /// has written the needed byte count into size; for example, three connections give size =
        /// 3 * Marshal.SizeOf(RASCONN), so the array grows to 3 elements and the call is repeated.
        /// </summary>
        public RASCONN[] GetActiveConnections()
        {
            RASCONN[] rasConnections = new RASCONN[1];
            rasConnections[0].dwSize = Marshal.SizeOf(typeof(RASCONN));
            int size = rasConnections[0].dwSize;
            int count = 0;
            uint ret = RasEnumConnections(rasConnections, ref size, out count);
            // The code treats 632 as RAS rejecting the dwSize it was given and stops at once.
            if (ret == (uint)RasConstants.InvalidStateCode)
            {
                throw new Exception("Invalid structure size");
            }
            if (ret == (uint)RasConstants.PortUnavailableCode)
            {
                // The initial size of 1 as been to small and now we know, how big it has to be
                if (size != 0)
                {
                    // The first element carries dwSize, which RAS reads, so it is copied into the
                    // new array before the second call.
                    RASCONN firstConnection = rasConnections[0];
                    rasConnections = new RASCONN[size / Marshal.SizeOf(typeof(RASCONN))];
                    rasConnections[0] = firstConnection;
                    ret = RasEnumConnections(rasConnections, ref size, out count);
                }
            }
            // Any code still nonzero, including a second 603, becomes an exception whose text
            // comes from GetErrorMessage.
            if (ret != (uint)RasConstants.NoError)
            {
                throw new Exception("SystemError: " + GetErrorMessage(ret));
            }
            if (count > rasConnections.Length)
            {
                throw new Exception("Buffer too small!");
            }
            // Without this, the one-element starting array with a zero handle would be returned;
            // callers that loop over the result would then act on that empty slot.
            if (count == 0)
            {
                rasConnections = new RASCONN[0];
            }
            return rasConnections;
        }

        /// <summary>
        /// Captures the first active connection through the single-struct RAS entry point.
        /// isConnected is set true up front and cleared on a nonzero return or when no connection
        /// is counted. In those cases the earlier durstr, connName, byte counts and rasHandle keep
        /// their old values, and the properties hide them by checking isConnected.
        /// </summary>
        public void LoadConnections()
        {
            RASCONN firstConnection;
            int size;
            int count;
            int retVal;
            isConnected = true;

            // The struct is passed by ref as the whole buffer, so dwSize is set and size matches
            // exactly one struct.
            firstConnection = new RASCONN();
            firstConnection.hrasconn = IntPtr.Zero;
            firstConnection.szEntryName = "";
            firstConnection.szDeviceName = "";
            firstConnection.szDeviceType = "";
            firstConnection.dwSubEntry = 0;
            firstConnection.dwSize = Marshal.SizeOf(typeof(RASCONN));

            count = 0;
            size = Marshal.SizeOf(typeof(RASCONN));
            retVal = RasEnumConnectionsA(ref firstConnection, ref size, ref count);
            if (retVal != (int)RasConstants.NoError)
            {
                isConnected = false;
                return;
            }
            if (count > 0)
            {
                RASSTATS stats;
                stats = new RASSTATS();
                RasGetConnectionStatistics(firstConnection.hrasconn, stats);
                

                // dwConnectDuration is in milliseconds. For example, 3,725,000 gives hours = 1,
                // minutes = 3725 / 60 - 60 = 2, and seconds = 3725 - 120 - 3600 = 5.
                int hours = (int)stats.dwConnectDuration / 1000 / 3600;
                int minutes = (int)stats.dwConnectDuration / 1000 / 60 - (hours * 60);
                int seconds = ((int)stats.dwConnectDuration / 1000) - (minutes * 60) - (hours * 3600);

                // No zero padding is applied, so that example yields "1:2:5".
                this.durstr = hours.ToString() + ":" + minutes.ToString() + ":" + seconds.ToString();

                this.connName = firstConnection.szEntryName;

                this.bytesRcved = stats.dwBytesRcved;
                this.bytesSent = stats.dwBytesXmited;

                // Kept so that Disconnect(bool) can later hang this connection up.
                this.rasHandle = firstConnection.hrasconn;

            }
            else
            {
                isConnected = false;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Empty unless the last LoadConnections found a connection.
        /// </summary>
        public string Duration
        {
            get
            {
                return this.isConnected ? durstr : "";
            }
        }

        /// <summary>
        /// Null until LoadEntries runs; the array itself is returned, so changes made by a caller
        /// affect this instance.
        /// </summary>
        public string[] Entries
        {
            get
            {
                return entries;
            }
        }

        /// <summary>
        /// Zero while not connected, whatever was recorded earlier.
        /// </summary>
        public double BytesTransmitted
        {
            get
            {
                return this.isConnected ? bytesSent : 0;
            }
        }

        public double BytesReceived
        {
            get
            {
                return this.isConnected ? bytesRcved : 0;
            }
        }

        public string ConnectionName
        {
            get
            {
                return this.isConnected ? connName : "";
            }
        }

        public bool IsConnected
        {
            get
            {
                return this.isConnected;
            }
        }

        #endregion

        #region public Methods

        /// <summary>
        /// Searches for a specific connection
        /// </summary>
        public bool FindConnection(string connectionName, ref RASCONN connection)
        {
            // The name match ignores case, and the first match in enumeration order wins;
            // connection is left untouched when false is returned. Exceptions from
            // GetActiveConnections go to QlmLib.LibHandleException and end in false, so a RAS
            // failure and "not found" look the same to the caller.
            RASCONN[] cons;
            try {
                cons = GetActiveConnections();
                if (cons != null)
                {
                    RASCONN con;
                    for (int i = 0; i < cons.Length; i++)
                    {
                        con = cons[i];
                        if (String.Compare(con.szEntryName, connectionName, true) == 0)
                        {
                            connection = con;
                            return true;
                        }

                    }
                }
            } catch (Exception _ex) {
                QlmLib.LibHandleException(_ex, 5, "IsRAS.FindConnection");
            }
            
            return false;
        }

        

        /// <summary>
        /// Dials a phonebook entry with the given credentials and returns the RAS code, 0 on
        /// success. errorMsg is written only on failure, and any handle created by a failed dial is
        /// hung up and cleared from rasHandle.
        /// </summary>
        public int DialUnattended(string connection, string userName,
                                  string password, string domain, ref string errorMsg)
        {
            IntPtr rasD = IntPtr.Zero;
            int retCode = 0;

            RASDIALPARAMS Params = new RASDIALPARAMS();
            Params.szCallbackNumber = String.Empty;
            Params.dwSize = Marshal.SizeOf(typeof(RASDIALPARAMS));
            Params.szEntryName = connection;
            Params.szUserName = userName;
            Params.szPhoneNumber = String.Empty;
            Params.szDomain = domain;
            Params.szPassword = password;
            // Cleared first, so a nonzero handle after the call can only come from this dial.
            this.rasHandle = IntPtr.Zero;
            // A null phonebook selects the default phonebook, and the zero notifier makes this
            // call block until dialing ends.
            retCode = RasDial(IntPtr.Zero, null, ref Params, -1, rasD, ref this.rasHandle);

            if (retCode != (int)RasConstants.NoError)
            {
                errorMsg = GetErrorMessage((uint)retCode);
                if (this.rasHandle != IntPtr.Zero)
                {
                    RasHangUp(this.rasHandle);
                    this.rasHandle = IntPtr.Zero;
                }
            }
            return retCode;
        }

        /// <summary>
        /// Passes dialing to InternetDial with flag value 2 and no owner window and returns its
        /// result; the connection number written to r is discarded.
        /// </summary>
        public int DialAttended(string connection)
        {
            int r = 0;
            return InternetDial(IntPtr.Zero, connection, 2, ref r, 0);

        }

        /// <summary>
        /// Hangs up each active connection in turn. With wait set, each hang-up can block up to 20
        /// seconds before the next starts. Exceptions from GetActiveConnections reach the caller
        /// here, unlike in FindConnection.
        /// </summary>
        public void DisconnectAll(bool wait)
        {
            RASCONN con;
            int i;
            RASCONN[] cons = this.GetActiveConnections();
            if (cons != null)
            {
                for (i = 0;i<cons.Length;i++)
                {
                    con = cons[i];
                    Disconnect(con.hrasconn, wait);
                }
            }
        }

        public void Disconnect(bool wait)
        {
            // rasHandle is IntPtr.Zero until DialUnattended or LoadConnections stores a handle.
            this.Disconnect(rasHandle, wait);

        }

        public void Disconnect(string connectionName, bool wait)
        {
            RASCONN con = default(RASCONN);

            // Does nothing when no entry matches or enumeration fails.
            if (FindConnection(connectionName, ref con))
            {
                this.Disconnect(con.hrasconn, wait);
            }
        }

        /// <summary>
        /// Reads the status first. If RasGetConnectStatus already returns the value held in result
        /// (6), nothing is hung up. Otherwise it calls RasHangUp, and when wait is true it polls
        /// once per loop until the status call returns result or 20,000 ms have been counted, which
        /// is at most 20 polls.
        /// </summary>
        public void Disconnect(IntPtr handle, bool wait)
        {
            int err;
            int maxtime;
            ConnectStatus status;

            status = new ConnectStatus();
            status.size = Marshal.SizeOf(typeof(ConnectStatus));
            err = RasGetConnectStatus(handle, ref status);
            maxtime = 20000; //20 seconds
            if (err != this.result)
            {
                RasHangUp(handle);
                try
                {
                    int elapsedTime = 0;
                    int waitTime = 1000;    // 1 second waiting time

                    // each loop, we wait for one second
                    while (wait && (err != this.result && elapsedTime < maxtime))
                    {
                        elapsedTime += waitTime;

                        // Reset before every call, since RAS reads size on each request.
                        status.size = Marshal.SizeOf(typeof(ConnectStatus));
                        LibSystem.Sleep(waitTime);
                        err = RasGetConnectStatus(handle, ref status);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion

        #region staticMethods

        /// <summary>
        /// Looks up text for a RAS code in a 512-character buffer. A failed lookup throws inside
        /// its own try, so the catch builds a fallback string instead; for example, code 691 with a
        /// failing lookup returns "[691]Ras-Error: Error while getting Error-Message". Lookup
        /// failures therefore come back as text rather than exceptions.
        /// </summary>
        internal static string GetErrorMessage(uint e)
        {
            string s = "";
            try
            {
                StringBuilder strBuf = new StringBuilder(512);
                if (RasGetErrorString(e, strBuf, strBuf.Capacity) > 0)
                {
                    throw new Exception("Error while getting Error-Message");
                }
                s = strBuf.ToString();
            }
            catch (Exception ex)
            {
                s = "[" + e + "]Ras-Error: " + ex.Message;
            }
            return s;
 
        }

        #endregion
        
    }
}
#pragma warning restore IDE1006
