using System;
using System.Text.RegularExpressions;

namespace PelreBex
{
	public class IsStringUtil
	{
		/// <summary>
		/// Replaces every occurrence of oldValue, ignoring case. A null text stays null.
		/// </summary>
		public static string ReplaceIgnoreCase(string text, string oldValue, string newValue)
		{
			if (text == null)
				return null;
			return Regex.Replace(text, Regex.Escape(oldValue), newValue.Replace("$", "$$"), RegexOptions.IgnoreCase);
		}
	}
}
