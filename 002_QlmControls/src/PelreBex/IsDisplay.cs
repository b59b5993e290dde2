/*
 * Queries and changes Windows display settings through user32: it enumerates display adapters,
 * lists their modes, reads and sets the current resolution, and attaches or detaches a secondary
 * adapter as an extended desktop. Adapter records come back as a raw byte buffer that
 * DisplayDevice decodes at fixed offsets. Mode data comes back in a DEVMODE struct whose dmSize
 * must be set before each enumeration call. The static methods share no state; the adapter walkers
 * call EnumDisplayDevices with indices 0, 1, 2, ... until it returns false. Those walkers catch
 * exceptions and hand them to IsApp.m_evtLog, so callers get a partial list or false rather than
 * an exception.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PelreBex
{
    public partial class IsDisplay
    {
        private const string classname = "IsDisplay";
        /// <summary>
        /// Holds one display mode. GetDisplayModes fills width, height, freq and depth from a
        /// DEVMODE.
        /// </summary>
        public class DisplayInfo
        {
            public int width;
            public int height;
            public int freq;
            public int depth;
            public bool extended;

            /// <summary>
            /// This import takes an IntPtr so that IntPtr.Zero can be passed, which the ref DEVMODE
            /// overload below cannot express. Called with a null mode and flags 0, it applies
            /// display changes already stored in the registry, which is how ExtendDesktop commits
            /// its staged update.
            /// </summary>
            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            public static extern int ChangeDisplaySettings(IntPtr devMode, int flags);

            public override string ToString()
            {
                return String.Format("width:{0} height:{1} freq:{2} depth:{3}",
                                     width, height, freq, depth);
            }
        }

        /// <summary>
        /// Special mode indices for EnumDisplaySettings: -1 reads the mode in use now, and -2 reads
        /// the mode stored in the registry. Non-negative indices walk the list of supported modes.
        /// </summary>
        public const Int32 ENUM_CURRENT_SETTINGS = -1;
        public const Int32 ENUM_REGISTRY_SETTINGS = -2;

        /// <summary>
        /// CDS_TEST only checks whether a mode could be set and leaves the display alone.
        /// CDS_UPDATEREGISTRY applies the mode and also stores it.
        /// </summary>
        public const int CDS_UPDATEREGISTRY = 0x00000001;
        public const int CDS_TEST = 0x00000002;

        /// <summary>
        /// Of these codes only SUCCESSFUL (0) and RESTART (1) are non-negative, so SetResolution's
        /// rc &gt;= 0 test accepts exactly those two.
        /// </summary>
        public const int DISP_CHANGE_SUCCESSFUL = 0;
        public const int DISP_CHANGE_RESTART = 1;
        public const int DISP_CHANGE_FAILED = -1;
        public const int DISP_CHANGE_BADMODE = -2;
        public const int DISP_CHANGE_NOTUPDATED = -3;
        public const int DISP_CHANGE_BADFLAGS = -4;
        public const int DISP_CHANGE_BADPARAM = -5;
        public const int DISP_CHANGE_BADDUALVIEW = -6;

        /// <summary>
        /// With lpDevice null this fills the buffer with the adapter at index iDevNum, and it
        /// returns false once the index passes the last adapter. The buffer's cb field must already
        /// hold its size, which DisplayDevice's constructor sets.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool EnumDisplayDevices(string lpDevice, int iDevNum, byte[] lpDisplayDevice, int dwFlags);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int ChangeDisplaySettings(ref DEVMODE devMode, int flags);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int ChangeDisplaySettingsEx(string deviceName, ref DEVMODE devMode, IntPtr hwnd,
                                                         int flags, IntPtr lParam);

        /// <summary>
        /// Bits for DEVMODE.dmFields that mark which members ChangeDisplaySettingsEx should read;
        /// members whose bit is clear are ignored.
        /// </summary>
        [Flags()]
        public enum DEVMODE_Fields : uint
        {
            None = 0x0,
            DM_POSITION = 0x20,
            DM_BITSPERPEL = 0x40000,
            DM_PELSWIDTH = 0x80000,
            DM_PELSHEIGHT = 0x100000,
            DM_DISPLAYFLAGS = 0x200000,
            DM_DISPLAYFREQUENCY = 0x400000,
        }

        [Flags()]
        public enum ChangeDisplaySettings_Flags : uint
        {
            None = 0x0,
            CDS_UPDATEREGISTRY = 0x1,
            CDS_TEST = 0x2,
            CDS_FULLSCREEN = 0x4,
            CDS_GLOBAL = 0x8,
            CDS_SET_PRIMARY = 0x10,
            CDS_VIDEOPARAMETERS = 0x20,

            /// <summary>
            /// CDS_NORESET stores a change in the registry without applying it, so it can be
            /// applied later together with others. CDS_RESET makes the change take effect even when
            /// the settings are unchanged.
            /// </summary>
            CDS_RESET = 0x40000000,
            CDS_NORESET = 0x10000000
        }

        /// <summary>
        /// Bits of DisplayDevice.StateFlags; the methods below test only the attached-to-desktop
        /// bit and the primary bit.
        /// </summary>
        [Flags()]
        public enum DisplayDeviceState : int
        {
            DISPLAY_DEVICE_ATTACHED_TO_DESKTOP = 0x00000001,
            DISPLAY_DEVICE_MULTI_DRIVER = 0x00000002,
            DISPLAY_DEVICE_PRIMARY_DEVICE = 0x00000004,
            DISPLAY_DEVICE_MIRRORING_DRIVER = 0x00000008,
            DISPLAY_DEVICE_VGA_COMPATIBLE = 0x00000010,
            DISPLAY_DEVICE_REMOVABLE = 0x00000020,
            DISPLAY_DEVICE_MODESPRUNED = 0x08000000,
            DISPLAY_DEVICE_REMOTE = 0x04000000,
            DISPLAY_DEVICE_DISCONNECT = 0x02000000
        }


        /// <summary>
        /// Raw DISPLAY_DEVICE buffer read at fixed byte offsets. cb sits at 0 (4 bytes), DeviceName
        /// at 4 (32 UTF-16 chars, 64 bytes) and DeviceString at 68 (256 bytes). StateFlags is at
        /// 324, then DeviceID at 328 and DeviceKey at 584, each 256 bytes, so 584 + 256 = 840 bytes
        /// in all.
        /// </summary>
        public class DisplayDevice
        {
            private byte[] data;

            public byte[] Data { get { return data; } }

            public DisplayDevice()
            {
                // Setting cb to the 840-byte length tells EnumDisplayDevices which structure size
                // the buffer holds.
                data = new byte[840];
                cb = data.Length;
            }

            public int cb
            {
                get { return BitConverter.ToInt32(Data, 0); }
                set { BitConverter.GetBytes(value).CopyTo(Data, 0); }
            }

            public string DeviceName
            {
                // The native strings are fixed-width and NUL-padded, so trailing '\0' characters
                // are trimmed after decoding; an unused field decodes to an empty string.
                get { return System.Text.Encoding.Unicode.GetString(Data, 4, 64).TrimEnd('\0'); }
            }

            public string DeviceString
            {
                get { return System.Text.Encoding.Unicode.GetString(Data, 68, 256).TrimEnd('\0'); }
            }

            public DisplayDeviceState StateFlags
            {
                get { return (DisplayDeviceState)BitConverter.ToInt32(Data, 324); }
            }

            public string DeviceID
            {
                get { return System.Text.Encoding.Unicode.GetString(Data, 328, 256).TrimEnd('\0'); }
            }

            public string DeviceKey
            {
                get { return System.Text.Encoding.Unicode.GetString(Data, 584, 256).TrimEnd('\0'); }
            }

            public override string ToString()
            {
                return String.Format(":{0}\r\n:{1}", DeviceName, DeviceString);
            }
        }

        // class does not get instantiated
        private IsDisplay() { }

        /// <summary>
        /// Collects every mode that EnumDisplaySettings reports for one class of adapter. With
        /// primaryDevice true, only adapters whose StateFlags carry the primary bit count.
        /// Otherwise only adapters without that bit count, including those whose StateFlags are 0.
        /// Modes are added in enumeration order without removing repeats.
        /// </summary>
        public static ArrayList GetDisplayModes(Boolean primaryDevice)
        {
            ArrayList modes = new ArrayList();
            try
            {
                DisplayDevice disp_dev = new DisplayDevice();
                int devNum = 0;
                while (EnumDisplayDevices(null, devNum, disp_dev.Data, 0))
                {
                    devNum++;
                    int modeNum = 0;
                    DEVMODE dm = new DEVMODE();
                    // dmSize must hold the struct size for EnumDisplaySettings to accept dm. The
                    // same dm is then reused for every mode of this adapter.
                    dm.dmSize = (short)Marshal.SizeOf(dm);
                    bool isPrimaryAvailable = false;
                    isPrimaryAvailable = (disp_dev.StateFlags != 0) &&
                                         ((disp_dev.StateFlags & DisplayDeviceState.DISPLAY_DEVICE_PRIMARY_DEVICE) ==
                                            DisplayDeviceState.DISPLAY_DEVICE_PRIMARY_DEVICE);
                    // Mode indices 0, 1, 2, ... are read until the call returns 0. modeNum is
                    // advanced before either continue, so an adapter whose modes are skipped still
                    // reaches the end of its list.
                    while (EnumDisplaySettings(disp_dev.DeviceName, modeNum, ref dm) != 0)
                    {
                        modeNum++;
                        if (primaryDevice == true)
                        {
                            if (isPrimaryAvailable == false)
                            {
                                continue;
                            }
                            DisplayInfo info = new DisplayInfo();
                            info.depth = dm.dmBitsPerPel;
                            info.width = dm.dmPelsWidth;
                            info.height = dm.dmPelsHeight;
                            info.freq = dm.dmDisplayFrequency;
                            modes.Add(info);
                            continue;
                        }
                        if (isPrimaryAvailable == false)
                        {
                            DisplayInfo info = new DisplayInfo();
                            info.depth = dm.dmBitsPerPel;
                            info.width = dm.dmPelsWidth;
                            info.height = dm.dmPelsHeight;
                            info.freq = dm.dmDisplayFrequency;
                            modes.Add(info);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the modes gathered before the exception are returned.
                IsApp.m_evtLog.WriteErr(e, "GetDisplayModes", 5, "IsDisplay.cs");
            }

            return modes;
        }

        /// <summary>
        /// Attaches (bEnable true) or detaches the first adapter whose registry settings can be
        /// read and whose StateFlags are non-zero but lack the primary bit. When enabling, it
        /// places the new mode beside the primary desktop. Either way the change is written to the
        /// registry and then applied by the closing ChangeDisplaySettings call. Only one adapter is
        /// changed, because found ends the loop.
        /// </summary>
        public static void ExtendDesktop(uint extWidth, uint extHeight, uint extDepth, uint extFreq, bool bEnable, bool positionExtendedRight)
        {
            int devNum = 0;
            Boolean found = false;

            try
            {
                DisplayDevice disp_dev = new DisplayDevice();
                // EnumDisplayDevices is evaluated before found, so one more adapter is read after
                // the match before the loop stops.
                while (EnumDisplayDevices(null, devNum, disp_dev.Data, 0) && (found == false))
                {
                    devNum++;
                    DEVMODE dm = new DEVMODE();
                    dm.dmSize = (short)Marshal.SizeOf(dm);
                    // The stored registry mode is used as the base, so fields this code does not
                    // set, such as dmPosition.y, keep their stored values.
                    if (EnumDisplaySettings(disp_dev.DeviceName, ENUM_REGISTRY_SETTINGS, ref dm) != 0)
                    {
                        if ((disp_dev.StateFlags != 0)
                          && ((disp_dev.StateFlags & DisplayDeviceState.DISPLAY_DEVICE_PRIMARY_DEVICE) != DisplayDeviceState.DISPLAY_DEVICE_PRIMARY_DEVICE))
                        {
                            found = true;
                            if (bEnable)
                            {
                                Int32 x = 0;
                                Int32 y = 0;
                                Int32 width = 0;
                                Int32 height = 0;
                                // x, y, width and height receive the values
                                // EnumPrimaryDesktopBounds writes. For a primary at x 0 with width
                                // 1920, the right-hand placement gives dmPosition.x = 1920.
                                EnumPrimaryDesktopBounds(ref x, ref y, ref width, ref height);
                                if (positionExtendedRight)
                                {
                                    // With positionExtendedRight, x is set to the primary's right
                                    // edge. dmPosition.y is left as read from the registry.
                                    dm.dmPosition.x = x + width;
                                }
                                else
                                {
                                    // Placed to the left: with extWidth 1280, x = -1280, so the
                                    // adapter's right edge ends at 0, where the primary desktop
                                    // starts.
                                    dm.dmPosition.x = -(Int32)extWidth;
                                }
                                // These are unchecked casts from uint: a width above
                                // Int32.MaxValue would turn negative, and a depth above 32767
                                // wraps in the Int16 cast.
                                dm.dmPelsWidth = (Int32)extWidth;
                                dm.dmPelsHeight = (Int32)extHeight;
                                dm.dmBitsPerPel = (Int16)extDepth;
                                dm.dmDisplayFrequency = (Int32)extFreq;
                                // DM_POSITION must be among these bits for the new dmPosition.x to
                                // take effect.
                                dm.dmFields = (int)DEVMODE_Fields.DM_POSITION | (int)DEVMODE_Fields.DM_BITSPERPEL | (int)DEVMODE_Fields.DM_PELSWIDTH | (int)DEVMODE_Fields.DM_PELSHEIGHT | (int)DEVMODE_Fields.DM_DISPLAYFLAGS | (int)DEVMODE_Fields.DM_DISPLAYFREQUENCY;
                                // CDS_NORESET only stages the new mode in the registry; the call
                                // after this if/else applies it.
                                ChangeDisplaySettingsEx(disp_dev.DeviceName, ref dm, IntPtr.Zero, (int)(ChangeDisplaySettings_Flags.CDS_UPDATEREGISTRY | ChangeDisplaySettings_Flags.CDS_GLOBAL | ChangeDisplaySettings_Flags.CDS_NORESET), IntPtr.Zero);
                            }
                            else
                            {
                                // A width and height of 0 at position 0,0 removes the adapter from
                                // the desktop.
                                dm.dmPelsWidth = dm.dmPelsHeight = 0;
                                dm.dmPanningWidth = dm.dmPanningHeight = 0;
                                dm.dmPosition.x = dm.dmPosition.y = 0;
                                dm.dmFields = (int)DEVMODE_Fields.DM_POSITION;
                                dm.dmFields = (int)DEVMODE_Fields.DM_POSITION | (int)DEVMODE_Fields.DM_BITSPERPEL | (int)DEVMODE_Fields.DM_PELSWIDTH | (int)DEVMODE_Fields.DM_PELSHEIGHT | (int)DEVMODE_Fields.DM_DISPLAYFLAGS | (int)DEVMODE_Fields.DM_DISPLAYFREQUENCY;
                                ChangeDisplaySettingsEx(disp_dev.DeviceName, ref dm, IntPtr.Zero, (int)(ChangeDisplaySettings_Flags.CDS_UPDATEREGISTRY | ChangeDisplaySettings_Flags.CDS_GLOBAL | ChangeDisplaySettings_Flags.CDS_RESET), IntPtr.Zero);
                            }
                            // Applies everything staged in the registry; without it the enable
                            // path's CDS_NORESET change would stay pending.
                            DisplayInfo.ChangeDisplaySettings(IntPtr.Zero, 0);
                        }
                    }
                    // A fresh buffer for each adapter resets cb and clears fields left over from
                    // the previous adapter.
                    disp_dev = new DisplayDevice();
                }
            }
            catch (Exception e)
            {
                IsApp.m_evtLog.WriteErr(e, 10, "IsDisplay.cs");
            }
        }

        /// <summary>
        /// Returns true as soon as an adapter with readable registry settings is attached to the
        /// desktop and is not primary. It returns false when no adapter qualifies or after an
        /// exception is logged.
        /// </summary>
        public static Boolean IsExtendDesktop()
        {
            int devNum = 0;
            Boolean extended = false;

            try
            {
                DisplayDevice disp_dev = new DisplayDevice();
                while (EnumDisplayDevices(null, devNum, disp_dev.Data, 0))
                {
                    devNum++;
                    DEVMODE dm = new DEVMODE();
                    dm.dmSize = (short)Marshal.SizeOf(dm);
                    if (EnumDisplaySettings(disp_dev.DeviceName, ENUM_REGISTRY_SETTINGS, ref dm) != 0)
                    {
                        if ((disp_dev.StateFlags != 0)
                          && ((disp_dev.StateFlags & DisplayDeviceState.DISPLAY_DEVICE_ATTACHED_TO_DESKTOP) == DisplayDeviceState.DISPLAY_DEVICE_ATTACHED_TO_DESKTOP)
                          && ((disp_dev.StateFlags & DisplayDeviceState.DISPLAY_DEVICE_PRIMARY_DEVICE) != DisplayDeviceState.DISPLAY_DEVICE_PRIMARY_DEVICE))
                        {
                            extended = true;
                            break;
                        }
                    }
                    disp_dev = new DisplayDevice();
                }
            }
            catch (Exception e)
            {
                IsApp.m_evtLog.WriteErr(e, 15, "IsDisplay.cs");
            }

            return extended;
        }

        /// <summary>
        /// Reads the current mode (index -1) for a null device name. If that fails, width and
        /// height fall back to the Screen.PrimaryScreen bounds, while depth and freq keep whatever
        /// the caller passed in.
        /// </summary>
        public static void GetResolution(ref int width, ref int height, ref int depth, ref int freq)
        {
            DEVMODE dm = new DEVMODE();
            dm.dmDeviceName = new String(new char[32]);
            dm.dmFormName = new String(new char[32]);
            dm.dmSize = (short)Marshal.SizeOf(dm);
            if (0 != EnumDisplaySettings(null, -1, ref dm))
            {
                width = (Int32)dm.dmPelsWidth;
                height = (Int32)dm.dmPelsHeight;
                depth = (Int32)dm.dmBitsPerPel;
                freq = (Int32)dm.dmDisplayFrequency;
            }
            else
            {
                // this is an error
                Screen scr = Screen.PrimaryScreen;
                width = scr.Bounds.Width;
                height = scr.Bounds.Height;
            }
        }

        /// <summary>
        /// First tests the requested mode on top of the current settings, and only applies and
        /// stores it if the test passes. It returns true on success and sets bRequiresReboot when
        /// the answer is DISP_CHANGE_RESTART. It returns false without logging when the current
        /// settings can't be read, and false with a logged error when the test or the update fails.
        /// </summary>
        public static Boolean SetResolution(uint width, uint height, uint depth, uint freq, ref Boolean bRequiresReboot)
        {
            Boolean found = false;

            bRequiresReboot = false;

            DEVMODE dm = new DEVMODE();
            dm.dmDeviceName = new String(new char[32]);
            dm.dmFormName = new String(new char[32]);
            dm.dmSize = (short)Marshal.SizeOf(dm);
            if (EnumDisplaySettings(null, ENUM_CURRENT_SETTINGS, ref dm) != 0)
            {
                // Only the four mode members change; dmFields and everything else come from the
                // current settings as read.
                dm.dmPelsWidth = (Int32)width;
                dm.dmPelsHeight = (Int32)height;
                dm.dmBitsPerPel = (Int16)depth;
                dm.dmDisplayFrequency = (Int32)freq;
                // The test result gates the real change, so an unsupported mode never reaches the
                // CDS_UPDATEREGISTRY call.
                int rc = ChangeDisplaySettings(ref dm, CDS_TEST);
                if (rc >= DISP_CHANGE_SUCCESSFUL)
                {
                    /*
                     * DISP_CHANGE_FAILED 		-1	Indicates unsuccessful completion of the request.
                     * DISP_CHANGE_SUCCESSFUL	0	Indicates successful completion of the request.
                     * DISP_CHANGE_RESTART		1	Indicates that the computer must be restarted for the requested operation to succeed.
                     * DISP_CHANGE_BADDUALVIEW  -6  The lpszDeviceName and lpDevMode parameters are ignored, and mode changes are propagated to the desktop and all attached display devices.
                     * DISP_CHANGE_BADFLAGS     -4  
                     * DISP_CHANGE_BADMODE      -2  Indicates that the graphics mode is not supported.
                     * DISP_CHANGE_BADPARAM     -5  
                     * DISP_CHANGE_NOTUPDATED   -3  Windows NT/2000/XP: Indicates the settings were unable to be saved to the Registry.
                    */
                    rc = ChangeDisplaySettings(ref dm, CDS_UPDATEREGISTRY);
                    // Only 0 and 1 count as success here; any other result from the real change is
                    // logged and leaves found false.
                    if (rc == DISP_CHANGE_SUCCESSFUL)
                    {
                        IsApp.m_evtLog.WriteInfo("Display resolution changed", 25, "IsDisplay.cs");
                        found = true;
                    }
                    else if (rc == DISP_CHANGE_RESTART)
                    {
                        IsApp.m_evtLog.WriteInfo("Display resolution changed, restart required", 30, "IsDisplay.cs");
                        found = true;
                        bRequiresReboot = true;
                    }
                    else
                    {
                        IsApp.m_evtLog.WriteErr("Unknown return value from ChangeDisplaySettings", 35, "IsDisplay.cs");
                    }
                }
                else
                {
                    IsApp.m_evtLog.WriteErr("Screen does not support requested dmPelsWidth etc", 20, "IsDisplay.cs");
                }
            }
            return found;
        }

        /// <summary>
        /// Checks a rectangle's top-left point against the first screen whose DeviceName equals
        /// screenName. It is true only when X lies in [Bounds.X, Bounds.X + Width] and Y lies in
        /// [Bounds.Y, Bounds.Y + Height], both ends inclusive. The rectangle's size is not tested,
        /// and when no screen matches the name the result is false.
        /// </summary>
        public static Boolean IsOnScreen(Rectangle rectangle, string screenName)
        {
            Boolean active = false, available = false;

            Screen[] screens = Screen.AllScreens;

            for (int i = 0; i < screens.Length; i++)
            {
                Screen screen = screens[i];

                if (screen.DeviceName.Equals(screenName))
                {
                    // For a screen at X 1920 with width 1280, X values from 1920 through 3200 set
                    // active.
                    if (rectangle.X <= (screen.Bounds.X + screen.Bounds.Width))
                    {
                        if (rectangle.X >= screen.Bounds.X)
                        {
                            active = true;
                        }
                    }

                    // A Y outside the screen's range ends the search with available still false,
                    // so the result is false whatever active holds.
                    if (rectangle.Y > (screen.Bounds.Y + screen.Bounds.Height))
                    {
                        break;
                    }

                    if (rectangle.Y < screen.Bounds.Y)
                    {
                        break;
                    }

                    available = true;
                    break;
                }
            }

            return active && available;
        }

    }
}
