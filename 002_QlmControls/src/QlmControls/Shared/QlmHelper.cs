using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace QlmControls
{
    /// <summary>
    /// Small helpers of the licensing controls: key text, status flags, design-time checks and the
    /// stored proxy settings.
    /// </summary>
    internal static class QlmHelper
    {
        public static string Trim(string text)
        {
            return (text ?? string.Empty).Trim();
        }

        /// <summary>
        /// True when all bits of flag are set in status.
        /// </summary>
        public static bool CheckStatus(Control control, int status, int flag)
        {
            return (status & flag) == flag;
        }

        public static bool IsFormInDesign(Control control)
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return true;
            for (Control c = control; c != null; c = c.Parent)
                if (c.Site != null && c.Site.DesignMode)
                    return true;
            return false;
        }

        /// <summary>
        /// Groups a key: ("ABCDEFGHIJ", 5, 25) gives "ABCDE-FGHIJ". A key already holding dashes
        /// keeps them, and one longer than groupSize * maxGroupSize characters is left as it is.
        /// </summary>
        public static string FormatLicenseKey(string key, int groupSize, int maxGroupSize)
        {
            if (string.IsNullOrEmpty(key) || groupSize < 1 || key.IndexOf('-') >= 0)
                return key ?? string.Empty;
            if (maxGroupSize > 0 && key.Length > groupSize * maxGroupSize)
                return key;
            return QlmBaseControl.ControlsBase.FormatKey(key, groupSize, "-");
        }

        /// <summary>
        /// The text of the proxy settings file, or "" when there is none.
        /// </summary>
        public static string ReadProxySettings(string path)
        {
            return QlmBaseControl.ControlsBase.ReadSetting(path);
        }

        public static string GetProxyKeySource()
        {
            return QlmBaseControl.ControlsBase.ProxyKeySource;
        }

        public static byte[] GetProxyKey(string source)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(source ?? string.Empty));
        }

        public static byte[] GetProxySalt()
        {
            return QlmBaseControl.ControlsBase.GetProxyIV();
        }

        /// <summary>
        /// Decrypts the base64 AES text of the proxy settings file.
        /// </summary>
        public static string DecodeProxySettings(string data, byte[] key, byte[] salt)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = salt;
                byte[] bytes = Convert.FromBase64String(data);
                using (ICryptoTransform dec = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        /// <summary>
        /// Inflates base64 deflated text.
        /// </summary>
        public static string InflateString(string text)
        {
            byte[] bytes = Convert.FromBase64String(text ?? string.Empty);
            using (MemoryStream input = new MemoryStream(bytes))
            using (DeflateStream inflater = new DeflateStream(input, CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(inflater, Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }

    /// <summary>
    /// Small string, file and process helpers of the dialogs.
    /// </summary>
    internal static partial class Utils
    {
        public static string AppendStrings(string first, string second)
        {
            return string.Concat(first, second);
        }

        /// <summary>
        /// The last path segment of a URL without its query: "http://h/a/setup.exe?x=1" gives "setup.exe".
        /// </summary>
        public static string GetFileNameFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return string.Empty;
            Uri uri;
            string path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.AbsolutePath : url.Split('?')[0];
            return Path.GetFileName(Uri.UnescapeDataString(path));
        }

        public static bool ProcessStart(string fileName, string arguments, bool waitForExit, ProcessWindowStyle windowStyle, bool useShellExecute)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(fileName, arguments ?? string.Empty);
                psi.WindowStyle = windowStyle;
                psi.UseShellExecute = useShellExecute;
                using (Process process = Process.Start(psi))
                {
                    if (waitForExit && process != null)
                        process.WaitForExit();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
