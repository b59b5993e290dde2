using System;
using System.Text;

namespace PelreBex
{
	/// <summary>
	/// RC4 of UTF-8 text with a text key; the cipher text is Base64.
	/// </summary>
	public class IsCryptography
	{
		public static string Rc4Encrypt(string text, string key)
		{
			return Convert.ToBase64String(Rc4(Encoding.UTF8.GetBytes(text), Encoding.UTF8.GetBytes(key)));
		}

		public static string Rc4Decrypt(string text, string key)
		{
			// Text that is not valid Base64 throws FormatException.
			return Encoding.UTF8.GetString(Rc4(Convert.FromBase64String(text), Encoding.UTF8.GetBytes(key)));
		}

		/// <summary>
		/// RC4 is symmetric: the same routine both encrypts and decrypts.
		/// </summary>
		private static byte[] Rc4(byte[] data, byte[] key)
		{
			byte[] s = new byte[256];
			for (int i = 0; i < 256; i++)
				s[i] = (byte)i;
			for (int i = 0, j = 0; i < 256; i++)
			{
				// An empty key makes i % key.Length divide by zero and throw.
				j = (j + s[i] + key[i % key.Length]) & 0xFF;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
			}
			byte[] result = new byte[data.Length];
			for (int n = 0, i = 0, j = 0; n < data.Length; n++)
			{
				i = (i + 1) & 0xFF;
				j = (j + s[i]) & 0xFF;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
				result[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 0xFF]);
			}
			return result;
		}
	}
}
