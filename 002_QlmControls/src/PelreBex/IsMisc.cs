using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using System.Text;
using System.Web;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Collections.Generic;

using PelreBex;

namespace PelreBex
{
    /// <summary>
    /// This class contains miscellaneous utility functions
    /// </summary>
    public class IsMisc
    {
        const string fwf = "IsMisc";

        /// <summary>
        /// This function validates that the string is a valid IP Address
        /// </summary>
        /// <param name="strIP">IP Address to be validated</param>
        /// <returns>True = Valid Ip Address</returns>
        public static bool IsIPAddress(string strIP)
        {
            bool bValid = false;

            // A null or unparsable string throws and yields false. IPv6 text and short IPv4 forms
            // such as "1" also parse and count as valid.
            try
            {
                System.Net.IPAddress.Parse(strIP);
                // If we made it here then we had a valid Ip Address
                bValid = true;
            }
            catch
            {
                // If an exception occured then we did not have a valid IP Address then we will return the
                // default value = false
            }
            return bValid;
        }

        /// <summary>
        /// This function accepts two file verion strings and compares them.
        /// </summary>
        /// <param name="ver1">First version to compare</param>
        /// <param name="ver2">Second version to compare</param>
        /// <param name="sep">What the separator between the numerical verion components is</param>
        /// <returns>If they are equal than it returns 0, if ver1 is greater than ver2 than 1, otherwise -1</returns>
        public static int CompareFileVersion(string ver1, string ver2, char sep)
        {
            char[] delim = new char[] { sep };
            string[] p1 = ver1.Split(delim);
            string[] p2 = ver2.Split(delim);
            int num1 = 0, num2 = 0, num3 = 0, num4 = 0, num5 = 0, num6 = 0;

            if (p1.Length > 0)
            {
                num1 = Convert.ToInt32(p1[0]);
            }
            if (p2.Length > 0)
            {
                num2 = Convert.ToInt32(p2[0]);
            }
            if (num1 != num2)
            {
                return (num1 - num2);
            }

            if (p1.Length > 1)
            {
                num3 = Convert.ToInt32(p1[1]);
            }
            if (p2.Length > 1)
            {
                num4 = Convert.ToInt32(p2[1]);
            }
            if (num3 != num4)
            {
                return (num3 - num4);
            }

            if (p1.Length > 2)
            {
                num5 = Convert.ToInt32(p1[2]);
            }
            if (p2.Length > 2)
            {
                num6 = Convert.ToInt32(p2[2]);
            }
            return (num5 - num6);
        }

        /// <summary>
        /// This function compares two integer values to see if they are basically equal (AND)
        /// Zero is expected to be IsTrue as long as the other value is zero, that is why we do
        /// the extra checks
        /// </summary>
        /// <param name="nVal1">Value 1 to compare</param>
        /// <param name="nVal2">Value 2 to compare</param>
        /// <returns>True if all in nVal1 is present in nVal2, otherwise false</returns>
        public static bool IsTrue(int nVal1, int nVal2)
        {
            if ((nVal1 == 0 || nVal2 == 0) && (nVal1 != nVal2))
            {
                return false;
            }
            // Now test to see if either bit is present
            if ((nVal1 & nVal2) == nVal1)
            {
                return true;
            }
            // Check the other way
            if ((nVal1 & nVal2) == nVal2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This function saves the Window positions
        /// </summary>
        /// <param name="strKey">SubKey where you want to store the values</param>
        /// <param name="strNamePrefix">Prefix to prepend when loading or storing</param>
        /// <param name="nLeft">The left side of the window</param>
        /// <param name="nTop">The top side of the window</param>
        /// <param name="nWidth">The width of the window</param>
        /// <param name="nHeight">The height of the window</param>
        public static void StoreWindowPosition(string strKey, string strNamePrefix,
            int nLeft, int nTop, int nWidth, int nHeight)
        {
            // Always writes under HKEY_CURRENT_USER; CreateSubKey creates the subkey when it does
            // not exist yet.
            SetRegistryValue(Registry.CurrentUser, strKey,
                strNamePrefix + "Left", nLeft);
            SetRegistryValue(Registry.CurrentUser, strKey,
                strNamePrefix + "Top", nTop);
            SetRegistryValue(Registry.CurrentUser, strKey,
                strNamePrefix + "Width", nWidth);
            SetRegistryValue(Registry.CurrentUser, strKey,
                strNamePrefix + "Height", nHeight);
        }

        /// <summary>
        /// This function loads the Window positions
        /// </summary>
        /// <param name="nLeft">The left side of the window</param>
        /// <param name="nTop">The top side of the window</param>
        /// <param name="nWidth">The width of the window</param>
        /// <param name="nHeight">The height of the window</param>
        public static void LoadWindowPosition(RegistryKey topKey, string strKey, 
            string strNamePrefix, ref int nLeft, ref int nTop, 
            ref int nWidth, ref int nHeight)
        {
            nLeft = (int)(GetRegistryValue(topKey, strKey,
                strNamePrefix + "Left", nLeft));
            nTop = (int)(GetRegistryValue(topKey, strKey,
                strNamePrefix + "Top", nTop));
            nWidth = (int)(GetRegistryValue(topKey, strKey,
                strNamePrefix + "Width", nWidth));
            nHeight = (int)(GetRegistryValue(topKey, strKey,
                strNamePrefix + "Height", nHeight));
        }

        private static void SetRegistryValue(RegistryKey topKey, string strKey, string name, object value)
        {
            using (RegistryKey key = topKey.CreateSubKey(strKey))
            {
                key.SetValue(name, value);
            }
        }

        private static int GetRegistryValue(RegistryKey topKey, string strKey, string name, int defaultValue)
        {
            using (RegistryKey key = topKey.OpenSubKey(strKey))
            {
                if (key == null)
                {
                    return defaultValue;
                }
                // A value stored with another registry type, such as a string, is not an int, so
                // the caller's default is returned instead of throwing.
                object value = key.GetValue(name, defaultValue);
                return value is int intValue ? intValue : defaultValue;
            }
        }

        /// <summary>
        /// This function sets the working set, note you will need to add the 
        /// <PropertyGroup>
        ///    <TargetFramework>net60-windows</TargetFramework>
        ///    <RuntimeIdentifier>win-x86</RuntimeIdentifier>
        ///    <UseWindowsForms>true</UseWindowsForms>
        ///    <UseWPF>true</UseWPF>
        ///  </PropertyGroup>
        /// This function does not work very well
        /// </summary>
        /// <param name="lnMinSize">Minimum working set</param>
        /// <param name="lnMaxSize">Maximum working set</param>
        public static void SetWorkingSet(int lnMinSize, int lnMaxSize)
        {
            try
            {
                Process myProcess = Process.GetCurrentProcess();
                IsLogger.Info($"{myProcess.MinWorkingSet}", 5, "IsMisc");

                // Sizes are in bytes, and zero or negative leaves that limit untouched. Every
                // exception below is only logged, so callers cannot tell whether the limits took
                // effect.
                if (lnMinSize > 0)
                {
                    myProcess.MinWorkingSet = (IntPtr)lnMinSize;
                }

                if (lnMaxSize > 0)
                {
                    myProcess.MaxWorkingSet = (IntPtr)lnMaxSize;
                }
                IsLogger.Info($"{myProcess.MinWorkingSet}:{myProcess.MaxWorkingSet}", 10, fwf);
            }
            catch (PlatformNotSupportedException e)
            {
                IsLogger.Exception(e, 15, fwf);
            }
            catch (NotSupportedException e)
            {
                IsLogger.Exception(e, 20, fwf);
            }
            catch (InvalidOperationException e)
            {
                IsLogger.Exception(e, 25, fwf);
            }
            catch (Exception e)
            {
                IsLogger.Exception(e, 30, fwf);
            }
        }

        /// <summary>
        /// This function takes a connection string and strips out the password
        /// (in the format Password=***;)
        /// so that it is not displayed
        /// </summary>
        /// <param name="connectionString">Connection String to hide the password</param>
        /// <returns>Modified connection String without the password</returns>
        public static string HideConnectionStringPassword(string connectionString)
        {
            string strPW = "Password=";
            if (connectionString.IndexOf(strPW) != -1)
            {
                int iStart = connectionString.IndexOf(strPW) + strPW.Length;
                int iEnd = connectionString.IndexOf(";", iStart);
                if (iEnd != -1)
                {
                    iStart = connectionString.IndexOf(strPW) + strPW.Length;
                }
                int iLength = connectionString.Length - iStart;

                if (iEnd != -1)
                {
                    iLength = iEnd - iStart;
                }

                var returnValue = new StringBuilder(connectionString);
                for (int i = iStart; i < iStart + iLength; i++)
                {
                    returnValue[i] = '*';
                }
                return returnValue.ToString();
            }

            return connectionString;
        }

        /// <summary>
        /// This function deletes a whole directory and all its files and child directories
        /// </summary>
        /// <param name="baseDir">Directory to delete</param>
        public static void RecursiveDelete(DirectoryInfo baseDir)
        {
            int dirIndex;

            try
            {
                if (!baseDir.Exists)
                {
                    return;
                }

                // Children go first because baseDir.Delete below is non-recursive and fails while
                // anything remains inside.
                foreach (var dir in baseDir.EnumerateDirectories())
                {
                    RecursiveDelete(dir);
                }
                FileInfo[] files = baseDir.GetFiles();
                for (dirIndex = 0; dirIndex < files.Length; dirIndex++)
                {
                    FileInfo file = files[dirIndex];
                    try
                    {
                        // Delete refuses read-only files, so the flag is cleared first.
                        file.IsReadOnly = false;
                        file.Delete();

                    }
                    catch
                    {
                        /* Continue to erase the rest of files and directories
                        if there is a problem deleting a single file */
                    }
                }
                // If any file or subfolder survived, this throws and is swallowed, leaving this
                // directory in place. The caller gets no signal of a partial delete.
                baseDir.Delete();
            }
            catch
            {
                /* Continue to erase the rest of files and directories
                if there is a problem deleting a whole directory */
            }
        }

        /// <summary>
        /// This function calculates a MD5 Hash of a string
        /// </summary>
        /// <param name="input">String to be hashed</param>
        /// <returns>MD5 hash of the string</returns>
        public static string CalculateMd5Hash(string input)
        {
            StringBuilder sb = new StringBuilder();
            byte[] hash;
            int index;

            // Use input string to calculate MD5 hash
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                // Characters outside ASCII become '?' before hashing, so strings differing only in
                // such characters hash the same.
                byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
                hash = md5.ComputeHash(inputBytes);
            }
            // Convert the byte array to hexadecimal string
            for (index = 0; index < hash.Length; index++)
            {
                // Uppercase hex, two digits per byte: always 32 characters for the 16-byte digest.
                sb.Append(hash[index].ToString("X2")); //  "X2" is a String.Format() string
            }

            // Return the hexadecimal string.
            return sb.ToString();
        
        }

        /// <summary>
        /// True when at least one security product survives the filters; it shares every rule and
        /// failure case of DetectAntivirusApps.
        /// </summary>
        public static bool IsAntivirusInstalled(List<String> filters)
        {
            return DetectAntivirusApps(filters).Count > 0;
        }

        /// <summary>
        /// Queries the local SecurityCenter2 WMI namespace for antivirus, antispyware and firewall
        /// products, in that order. Each entry reads like "FirewallProduct: SomeName, state=...".
        /// Any exception stops the whole scan but still returns the entries collected so far, so a
        /// partial list is possible.
        /// </summary>
        public static List<String> DetectAntivirusApps(List<String> filters)
        {
            // Retrieve and display the names of all installed antivirus applications.
            List<String> names = new List<string>();
            string wmipathstr = @"\\" + Environment.MachineName + @"\root\SecurityCenter2";
            try
            {
                var searcher = new ManagementObjectSearcher(wmipathstr, "SELECT * FROM AntiVirusProduct");
                foreach (ManagementObject instance in searcher.Get())
                {
                    DetectAvApp(names, "AntiVirusProduct", instance, filters);
                }
                searcher = new ManagementObjectSearcher(wmipathstr, "SELECT * FROM AntiSpywareProduct");
                foreach (ManagementObject instance in searcher.Get())
                {
                    DetectAvApp(names, "AntiSpywareProduct", instance, filters);
                }
                searcher = new ManagementObjectSearcher(wmipathstr, "SELECT * FROM FirewallProduct");
                foreach (ManagementObject instance in searcher.Get())
                {
                    DetectAvApp(names, "FirewallProduct", instance, filters);
                }

            }
            catch (Exception e)
            {
                IsLogger.Error(IsException.GetMessage(e));
            }
            return names;
        }

        private static void DetectAvApp(List<String> names, String str, ManagementObject instance, List<String> filters)
        {
            string nameStr = string.Empty;
            object name = instance.GetPropertyValue("displayName");
            if (name != null)
            {
              nameStr = (string)name;
            }
            // Filter out for exception names
            bool bUse = true;
            // A null or empty filter list keeps every product. Otherwise a product is kept only if
            // its name contains one of the filters (ordinal, case-sensitive). An empty filter
            // string matches any name.
            if (filters != null && filters.Count() > 0)
            {
                bUse = false;
                foreach (string nameFilter in filters)
                {
                    if (nameStr.IndexOf(nameFilter) != -1)
                    {
                        bUse = true;
                        break;
                    }
                }
            }
            if (!bUse)
            {
                return;
            }

            // The cast to uint throws if productState is missing. That exception reaches the catch
            // in DetectAntivirusApps and ends the scan for every remaining product.
            string state = GetAvState((uint)instance.GetPropertyValue("productState"));
            string msg = IsLogger.Format("{0}: {1}, state={2}", str, nameStr, state);
            names.Add(msg);
        }
        
        /// <summary>
        /// Known productState values map to an on/off and up-to-date text. Any other value still
        /// returns the raw number with empty texts, e.g. "123 ( - )", so no product is ever dropped
        /// here.
        /// </summary>
        private static string GetAvState(uint productState)
        {
            string state = String.Empty;
            string str = String.Empty;

            switch (productState)
            {
                    case 262144u:
                    state = "Off";
                    str = "Up to date";
                    break;
                case 262160u:
                    state = "Off";
                    str = "Out of date";
                    break;
                case 266240u:
                    state = "On";
                    str = "Up to date";
                    break;
                case 266256u:
                       state = "On";
                       str = "Out of date";
                       break;
                case 393216u:
                   state = "Off";
                   str = "Up to date";
                   break;
                case 393232u:
                   state = "Off";
                   str = "Out of date";
                   break;
                case 393472u:
                   state = "Off";
                   str = "Up to date";
                   break;
                case 397312u:
                   state = "On";
                   str = "Up to date";
                   break;
                case 397568u:
                   state = "On";
                   str = "Up to date";
                   break;
                case 397584u:
                   state = "On";
                   str = "Out of date";
                   break;
                case 397328u:
                   state = "On";
                   str = "Out of date";
                   break;
                case 393488u:
                   state = "Off";
                   str = "Out of date";
                   break;
                case 462848u:
                   state = "Off";
                   str = "Out of date";
                   break;
                case 270336:
                   state = "Off";
                   str = "Up to date";
                   break;
                default:
                    break;
            }
            return string.Format("{0} ({1} - {2})", productState, state, str);
        }

    }
}
