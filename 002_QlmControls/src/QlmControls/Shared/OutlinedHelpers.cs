using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

using QlmLicenseLib;

// The project's small outlined helpers that the controls and dialogs call under short names: the
// express control's messages, a grid's set-up and a folder from the settings. They are partial so
// that the wizard's files can add the members they call.

namespace QlmControls
{
    // ------------------------------------------------------------------ texts and values

    internal static partial class ExceptionFormatter
    {
        public static string Format(Exception ex) { return ex.Message; }
    }

    internal static partial class MessageFormatter2
    {
        public static string Join(string first, string separator, string second)
        {
            return string.Concat(first, separator, second);
        }
    }

    /// <summary>QlmExpressLicenseValidationControl's result messages.</summary>
    internal static partial class EnterKeyMessage
    {
        public static string GetMessage() { return "Please enter a license key."; }
    }

    internal static partial class ValidKeyMessage
    {
        public static string GetMessage() { return "The license key is valid."; }
    }

    internal static partial class InvalidKeyMessage
    {
        public static string GetMessage() { return "The license key is not valid."; }
    }

    internal static partial class SingletonHolder539
    {
        /// <summary>True when the evaluation period of the licence is over.</summary>
        public static bool ply(QlmLicense license) { return license.DaysLeft <= 0; }
    }

    internal static partial class LicenseStatusMessage
    {
        /// <summary>The message for the status that the licence reports for a key.</summary>
        public static string DescribeStatus(QlmLicense license, string licenseKey, int status)
        {
            if ((status & (8 | 16 | 32 | 128 | 256)) != 0)
                return InvalidKeyMessage.GetMessage();
            if ((status & 64) == 64)
                return "The license has expired.";
            if ((status & 512) == 512)
                return "The license must be activated.";
            if ((status & 4) == 4)
                return string.Format("Evaluation license: {0} days left.", license.DaysLeft);
            return ValidKeyMessage.GetMessage();
        }
    }

    internal static partial class QlmDesign
    {
        /// <summary>Repaints the drop-down after its value changed.</summary>
        public static void updateHRBSettings(Control control) { control.Invalidate(); }
    }

    internal static partial class ConfigureManager
    {
        /// <summary>A read-only grid: no adding, deleting or resizing of rows, whole rows selected.</summary>
        public static void ConfigureDataGrid(DataGridView grid, bool readOnly)
        {
            grid.ReadOnly = readOnly;
            grid.AllowUserToAddRows = !readOnly;
            grid.AllowUserToDeleteRows = !readOnly;
            grid.AllowUserToResizeRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
        }
    }

    internal static partial class AppSettingsFolder
    {
        /// <summary>A folder from the application's settings ("Updates" + "Folder"), else the default.</summary>
        public static object Get(string section, string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[section + key];
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
