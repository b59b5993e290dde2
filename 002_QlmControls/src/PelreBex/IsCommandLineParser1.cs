/*
 * Looks up a switch in an argument array by whole-element, case-insensitive match and returns
 * either the switch itself or the element after it. The int and bool readers build on
 * GetCommandLineValue and return the caller's default when the value is missing, blank or fails to
 * convert. Each lookup stops at the first match; nIndex stays -1 when nothing matches.
 */
using System;

namespace PelreBex
{
    /// <summary>
    /// Consolidated command line parser
    /// </summary>
    public class IsCommandLineParser1
    {
        /// <summary>
        /// The private constructor prevents creating instances, since every member is static.
        /// </summary>
        private IsCommandLineParser1()
        {

        }

        /// <summary>
        /// Gets the command line argument
        /// </summary>
        /// <param name="args"></param>
        /// <param name="strArg"></param>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        public static string GetCommandLineArgument(string[] args, string strArg, out int nIndex)
        {
            nIndex = -1;
            // Check the arguments
            if (args != null && args.Length > 0)
            {
                for (int n = 0; n < args.Length; n++)
                {
                    // Passing true ignores case, so "/Key" matches "/KEY", but "/Key=5" does not
                    // match "/Key".
                    if (0 == string.Compare(args[n], strArg, true))
                    {
                        nIndex = n;
                        return args[n];
                    }
                }
            }
            return string.Empty;
        }

        public static string GetCommandLineValue(string[] args, string strArg, out int nIndex)
        {
            nIndex = -1;
            // Check the arguments
            if (args.Length > 0)
            {
                for (int n = 0; n < args.Length; n++)
                {
                    if (0 == string.Compare(args[n], strArg, true))
                    {
                        // nIndex points at the value slot even when the switch is the last
                        // element, so it can equal args.Length while an empty string is returned.
                        // For example, args {"-n","5"} with "-n" gives nIndex 1 and returns "5".
                        nIndex = n + 1;
                        return (nIndex < args.Length) ? args[nIndex] : string.Empty;
                    }
                }
            }
            return string.Empty;
        }

        public static int GetIntCommandLineValue(string[] args, string strArg, int defaultVal, out int nIndex)
        {
            string strValue = GetCommandLineValue(args, strArg, out nIndex);
            int nRet = defaultVal;
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                try
                {
                    // Non-numeric or out-of-range text throws here and is swallowed, so "abc"
                    // returns defaultVal.
                    nRet = Convert.ToInt32(strValue);
                }
                catch { }
            }
            return nRet;
        }

        public static bool GetBoolCommandLineValue(string[] args, string strArg, bool defaultVal, out int nIndex)
        {
            string strValue = GetCommandLineValue(args, strArg, out nIndex);
            bool bRet = defaultVal;
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                try
                {
                    // Convert.ToBoolean accepts "true" or "false" in any case; text such as "1" or
                    // "yes" throws, and defaultVal is kept.
                    bRet = Convert.ToBoolean(strValue);
                }
                catch { }
            }
            return bRet;
        }

        public static string GetCommandLineArgs(string[] args)
        {
            string strRet = string.Empty;
            if (args.Length > 0)
            {
                for (int n = 0; n < args.Length; n++)
                {
                    strRet = string.Concat(strRet, args[n]);
                    if (n < args.Length)
                        strRet = string.Concat(strRet, " ");
                }
            }
            return strRet;
        }
    }
}
