using System;
using System.IO;

namespace PelreBex
{
	public class QlmLicenseWizard
	{
		/// <summary>
		/// The resource folder below the program's folder; a library loaded from it has its install
		/// folder one level up.
		/// </summary>
		public static string RESOURCE_DIR = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
	}
}
