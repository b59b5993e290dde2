/*
 * Looks up switches in an argument array. Matching ignores case and stops at the first hit. The
 * value of a switch is the element right after it. The typed getters wrap GetCommandLineValue and
 * fall back to the caller's default when the value is empty or fails to convert.
 */
using System;

namespace PelreBex
{
	public class IsCommandLineParser
	{
		private IsCommandLineParser() { }

		public static string GetCommandLineArgument(string[] args, string strArg, out int nIndex)
		{
			int nArg;
			nIndex = -1;
			if (args != null)
			{
				if (args.Length > 0)
				{
					for (nArg = 0; nArg < args.Length; nArg++)
					{
						// A case-insensitive match, so "/DEBUG" finds "/debug"; later duplicates
						// are ignored.
						if (string.Compare(args[nArg], strArg, true) == 0)
						{
							nIndex = nArg;
							return args[nArg];
						}
					}
				}
			}

			return "";
		}

		public static string GetCommandLineValue(string[] args, string strArg, out int nIndex)
		{
			int nArg;
			nIndex = -1;
			if (args.Length > 0)
			{
				for (nArg = 0; nArg < args.Length; nArg++)
				{
					if (string.Compare(args[nArg], strArg, true) == 0)
					{
						// nIndex points at the value slot. If the switch is the last element,
						// nIndex equals args.Length and an empty string is returned.
						nIndex = nArg + 1;
						if (nIndex < args.Length)
						{
							return args[nIndex];
						}
						else
						{
							return "";
						}						
					}
				}
			}
			return string.Empty;
		}

		public static int GetIntCommandLineValue(string[] args, string strArg, int defaultVal, out int nIndex)
		{
			string str;
			int retval = defaultVal;
			nIndex = -1;
            str = GetCommandLineValue(args, strArg, out nIndex);
			if (string.IsNullOrEmpty(str) == false)
			{
				try
				{
					// Text that is not an integer, such as "abc", leaves defaultVal.
					retval = Convert.ToInt32(str);
				}
				catch
				{
				}
			}
			return retval;
		}

		public static bool GetBoolCommandLineValue(string[] args, string strArg, bool defaultVal, out int nIndex)
		{
			string str;
			bool retval = defaultVal;
			nIndex = -1;			
			str = GetCommandLineValue(args, strArg, out nIndex);
			if (string.IsNullOrEmpty(str) == false)
			{
				try
				{
					// Convert.ToBoolean accepts "true" or "false" in any case; text like "1" or
					// "yes" keeps defaultVal.
					retval = Convert.ToBoolean(str);
				}
				catch
				{
				}
			}
			return retval;
		}

		public static string GetCommandLineArgs(string[] args)
		{
			string strAll = string.Empty;
			if (args.Length > 0)
			{
				for (int nArg = 0; nArg < args.Length; nArg++)
				{
					// Each argument gets a leading "|", so {"a","b"} yields "|a|b" and an empty
					// array yields "".
					strAll = strAll + "|" + args[nArg];
				}
			}

			return strAll;
		}
	}
}
