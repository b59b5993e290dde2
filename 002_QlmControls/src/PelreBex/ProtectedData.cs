using System;
using System.Security.Cryptography;
using System.Text;

namespace PelreBex
{
	public class ProtectedData
	{
		/// <summary>
		/// A value protected for the current user (Base64 of the protected bytes) in plain text; a
		/// value that is not protected comes back as it is.
		/// </summary>
		public static string Unprotect(string value)
		{
			try
			{
				return Encoding.UTF8.GetString(System.Security.Cryptography.ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser));
			}
			catch (FormatException)
			{
				return value;
			}
			catch (CryptographicException)
			{
				return value;
			}
		}
	}
}
