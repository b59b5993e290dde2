// Stand-in for the licensing library (QlmLicenseLib): its small helpers (logging, string and
// stream tools, resources, the connection test, encoding of settings values).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace QlmLicenseLib
{
    public static class QlmConstants
    {
        public const string LogCategory = "QlmLicense";
    }

    public static class QlmLicenseLogger
    {
        /// <summary>
        /// Writes a log entry to the trace listeners.
        /// </summary>
        public static void Write(int level, int id, string category, string message)
        {
            Trace.WriteLine(string.Format("{0:o} [{1}] {2} {3}: {4}", DateTime.Now, level, id, category, message));
        }
    }

    public static class ExceptionReport
    {
        /// <summary>
        /// Reports an exception that the caller handled, to the trace listeners.
        /// </summary>
        public static void ReportHandledException(Exception ex, string message, int id, string source)
        {
            QlmLicenseLogger.Write(1, id, source, message + " " + QlmLicense.ExceptionMessage(ex));
        }
    }

    /// <summary>
    /// Raised for a fault that the licensing code wants a debugger to see.
    /// </summary>
    public class QlmExceptionDebugger : Exception
    {
        public QlmExceptionDebugger(string message)
            : base(message)
        {
        }
    }

    public static class QlmWebTools
    {
        /// <summary>
        /// Tests the connection to the licence server, which refuses.
        /// </summary>
        public static bool TestConnection(string webServiceUrl, string message, int timeout, ref bool checkServer, ref bool ignoreFailure, ref string errorMessage)
        {
            errorMessage = LicenseServer.Refuse(webServiceUrl);
            return false;
        }
    }

    public static class QlmStringUtils
    {
        public static bool IsEqual(string a, string b)
        {
            return string.Equals(a, b, StringComparison.Ordinal);
        }
    }

    public static class QlmStringTools
    {
        public static string ToUnsecureString(SecureString value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }

    public static class QlmLibraryUtil
    {
        public static void ExtractStreamClose(Stream stream)
        {
            stream.Close();
        }
    }

    public static class QmLicenseKey
    {
        /// <summary>
        /// There is no key generator and no licensed key, so there is no key to give.
        /// </summary>
        public static string GetLicenseKey()
        {
            return string.Empty;
        }
    }

    public static class Qlm3ControlUtils
    {
        /// <summary>
        /// Opens a resource of the assembly: an embedded resource whose name ends with the name,
        /// else a file of that name beside the assembly; null when there is neither.
        /// </summary>
        public static Stream GetAppResourceStream(Assembly assembly, string name)
        {
            string resource = assembly.GetManifestResourceNames()
                .FirstOrDefault(r => r.EndsWith(name, StringComparison.OrdinalIgnoreCase));
            if (resource != null)
            {
                return assembly.GetManifestResourceStream(resource);
            }
            string file = Path.Combine(QlmLicense.AssemblyPath(assembly), name);
            return File.Exists(file) ? File.OpenRead(file) : null;
        }
    }

    public static class QlmEncryption
    {
        private const string V6Prefix = "v6:";

        /// <summary>
        /// Encodes a settings value: AES with a key derived from the library's own passphrase and
        /// a random IV, written as "v6:" and Base64 of the IV and the cipher text.
        /// </summary>
        public static string EncodeV6(string value)
        {
            if (string.IsNullOrEmpty(value) || value.StartsWith(V6Prefix, StringComparison.Ordinal))
            {
                return value;
            }
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(typeof(QlmEncryption).FullName + ".V6"));
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(value);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    return V6Prefix + Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }
        }
    }

    public static class QlmOdbcDllCs
    {
        private const int Success = 0;
        private const int ErrorFileNotFound = 2;
        private const int ErrorMoreData = 234;

        /// <summary>
        /// Lists the installed ODBC drivers (the sections of unixODBC's odbcinst.ini), each ended
        /// by a NUL, into the buffer after its first pointer-sized slot. With a buffer too small
        /// for them, sets length to the bytes needed and returns 234.
        /// </summary>
        public static int SQLGetInstalledDrivers(string iniFile, int flags, IntPtr buffer, ref int length)
        {
            string file = string.IsNullOrEmpty(iniFile) || !File.Exists(iniFile) ? "/etc/odbcinst.ini" : iniFile;
            if (!File.Exists(file))
            {
                return ErrorFileNotFound;
            }
            string drivers = string.Concat(File.ReadAllLines(file)
                .Select(l => l.Trim())
                .Where(l => l.StartsWith("[") && l.EndsWith("]") && !string.Equals(l, "[ODBC]", StringComparison.OrdinalIgnoreCase))
                .Select(l => l.Substring(1, l.Length - 2) + "\0")
                .ToArray()) + "\0";
            byte[] bytes = Encoding.Unicode.GetBytes(drivers);
            int needed = IntPtr.Size + bytes.Length;
            if (length < needed)
            {
                length = needed;
                return ErrorMoreData;
            }
            Marshal.Copy(new byte[IntPtr.Size], 0, buffer, IntPtr.Size);
            Marshal.Copy(bytes, 0, new IntPtr(buffer.ToInt64() + IntPtr.Size), bytes.Length);
            length = drivers.Length;
            return Success;
        }

        public static Exception CreateOdbcException(int code)
        {
            return new System.ComponentModel.Win32Exception(code);
        }
    }
}
