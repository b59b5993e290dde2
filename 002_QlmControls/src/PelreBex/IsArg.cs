using System;

namespace PelreBex
{
	public class IsArg
	{
		/// <summary>
		/// The value of a NAME=value argument (NAME in any case, with or without a leading / or -);
		/// empty, with errcode 1, when no argument has that name.
		/// </summary>
		public static string GetCommandArg(string[] args, string strName, ref int errcode)
		{
			foreach (string arg in args)
			{
				string strArg = arg.TrimStart('/', '-');
				int nPos = strArg.IndexOf('=');
				if (nPos > 0 && String.Compare(strArg.Substring(0, nPos), strName, true) == 0)
				{
					errcode = 0;
					return strArg.Substring(nPos + 1);
				}
			}
			errcode = 1;
			return string.Empty;
		}
	}
}
