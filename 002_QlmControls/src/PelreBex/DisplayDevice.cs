using System;

namespace PelreBex
{
    public class IsUIBool : IsBool
    {
        public IsUIBool(int value)
            : base(value)
        {
        }

        public static implicit operator IsUIBool(System.Windows.Forms.CheckState x)
        {
          // Indeterminate, and any value outside the three named states, falls through the switch
          // and keeps 0.
          IsUIBool isUIBool = new IsUIBool(0);
          switch (x)
          {
            case System.Windows.Forms.CheckState.Checked:
              isUIBool = new IsUIBool(1);
              break;
            case System.Windows.Forms.CheckState.Unchecked:
              isUIBool = new IsUIBool(-1);
              break;
          }
          return isUIBool;
        }

        public static explicit operator System.Windows.Forms.CheckState(IsUIBool x)
        {
          // Any value equal to neither IsTrue nor IsFalse becomes Indeterminate.
          return x == IsBool.IsTrue ? System.Windows.Forms.CheckState.Checked : (x == IsBool.IsFalse ? System.Windows.Forms.CheckState.Unchecked : System.Windows.Forms.CheckState.Indeterminate);
        }

        /// <summary>
        /// Same mapping as the explicit operator, but it accepts any IsBool, not only an IsUIBool.
        /// </summary>
        public static System.Windows.Forms.CheckState ConvertToCheckState(IsBool x)
        {
            return x == IsBool.IsTrue ? System.Windows.Forms.CheckState.Checked : (x == IsBool.IsFalse ? System.Windows.Forms.CheckState.Unchecked : System.Windows.Forms.CheckState.Indeterminate);
        }
    }

    /// <summary>
    /// Several bits can be set at once, so test a member with a mask rather than equality. None
    /// means no bit is set.
    /// </summary>
    [Flags]
    public enum DISPLAY_DEVICE_StateFlags : uint
    {
        None = 0x00000000,
        /// <summary>The device is part of the desktop.</summary>
        DISPLAY_DEVICE_ATTACHED_TO_DESKTOP = 0x00000001,
        DISPLAY_DEVICE_MULTI_DRIVER = 0x00000002,
        /// <summary>The primary desktop is on the device.</summary>
        DISPLAY_DEVICE_PRIMARY_DEVICE = 0x00000004,
        /// <summary>Represents a pseudo device used to mirror application drawing for remoting or other purposes.</summary>
        DISPLAY_DEVICE_MIRRORING_DRIVER = 0x00000008,
        /// <summary>The device is VGA compatible.</summary>
        DISPLAY_DEVICE_VGA_COMPATIBLE = 0x00000010,
        /// <summary>The device is removable; it cannot be the primary display.</summary>
        DISPLAY_DEVICE_REMOVABLE = 0x00000020,
        /// <summary>The device has more display modes than its output devices support.</summary>
        DISPLAY_DEVICE_MODESPRUNED = 0x08000000,
        DISPLAY_DEVICE_REMOTE = 0x04000000,
        DISPLAY_DEVICE_DISCONNECT = 0x02000000
    }
}
