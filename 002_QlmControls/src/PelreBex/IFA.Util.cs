using System;
using System.IO;

namespace IFA
{
	public class Util
	{
		public static byte[] ReadFileBytes(string fileName)
		{
			// Loads the whole file at once; a missing or locked file throws.
			return File.ReadAllBytes(fileName);
		}
	}
}
