using System;
using Microsoft.Win32;

namespace PelreBex
{
	public class WinRegUtils
	{
		/// <summary>
		/// The value as text, or empty when the key or the value is missing.
		/// </summary>
		public static string ReadKey(RegistryKey root, string keyName, string valueName)
		{
			using (RegistryKey key = root.OpenSubKey(keyName))
			{
				object value = key == null ? null : key.GetValue(valueName);
				return value == null ? string.Empty : value.ToString();
			}
		}

		public static void WriteKey(RegistryKey key, string valueName, string value)
		{
			key.SetValue(valueName, value);
		}
	}
}
