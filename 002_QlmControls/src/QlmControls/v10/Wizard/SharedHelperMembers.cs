using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using QlmLicenseLib;

// Members that the wizard and its pages call on the shared outlined helpers and resource classes
// of the controls (QlmControls/Shared), under the names the wizard's files use.

namespace QlmControls
{
    internal static partial class FileChecker
    {
        public static bool IsEmpty(string text) { return string.IsNullOrEmpty(text); }
    }

    internal static partial class ExceptionFormatter
    {
        /// <summary>The messages of the exception and of each inner exception, one a line.</summary>
        public static string FlattenException(Exception ex)
        {
            var text = new StringBuilder();
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (text.Length > 0)
                    text.AppendLine();
                text.Append(e.Message);
            }
            return text.ToString();
        }
    }

    internal static partial class SingletonHolder539
    {
        public static bool ShouldNotify(QlmLicense license) { return ply(license); }
    }

    internal static partial class EncodingProvider
    {
        public static Encoding kme() { return Encoding.UTF8; }
    }

    /// <summary>The wizard's user-registration image, which the wizard can replace.</summary>
    internal partial class QlmControlResources
    {
        private static Image userImage = new Bitmap(32, 32);

        internal static Image user
        {
            get { return userImage; }
            set { userImage = value; }
        }
    }

    /// <summary>General helpers of the wizard.</summary>
    internal static partial class Utils
    {
        public static string GetExceptionMessage(Exception ex) { return ExceptionFormatter.FlattenException(ex); }

        /// <summary>The extension of a file path, with its dot.</summary>
        public static string ExtractExtension(string path) { return Path.GetExtension(path) ?? string.Empty; }

        /// <summary>The key in groups, as the controls format it.</summary>
        public static string FormatKey(string key, int groupSize, int maxGroupSize)
        {
            return QlmHelper.FormatLicenseKey(key, groupSize, maxGroupSize);
        }
    }
}

namespace QlmControls.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap Minimize { get { return Blank(16, 16); } }
        internal static Bitmap EulaIcon { get { return Blank(32, 32); } }
        internal static Bitmap DatabaseStatus { get { return Blank(32, 32); } }
        internal static Bitmap FloatingLicense { get { return Blank(32, 32); } }
        internal static Bitmap PrivacyPolicy { get { return Blank(32, 32); } }
        internal static string Retry { get { return "Retry"; } }
        internal static string Finish { get { return "Finish"; } }
        internal static string Next { get { return "Next"; } }
        internal static string SelectDatabaseFolder { get { return "Select the folder of the floating license database"; } }
    }
}
