using System;
using System.IO;

namespace PelreBex
{
	public class IOUtils
	{
		/// <summary>
		/// The folder that holds the path, without a trailing separator.
		/// </summary>
		public static string ProperDirectory(string path)
		{
			// Returns null for a root such as "C:\" and empty text for a bare file name.
			return Path.GetDirectoryName(path);
		}

		public static string ProperPath(string path, string name)
		{
			return Path.Combine(path, name);
		}

		public static bool IOExists(string path)
		{
			return Directory.Exists(path) || File.Exists(path);
		}

		public static string GetSpecialFolderPath(Environment.SpecialFolder folder)
		{
			return Environment.GetFolderPath(folder);
		}

		public static void CreateDirectory(string path)
		{
			// Creates any missing parent folders and does nothing if the folder already exists.
			Directory.CreateDirectory(path);
		}

		public static string CurrentDirectory()
		{
			return Directory.GetCurrentDirectory();
		}

		public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share)
		{
			return File.Open(path, mode, access, share);
		}
	}
}
