using System;

namespace PelreBex
{
	/// <summary>
	/// Outcome of a send through the Gmail or Graph mail API.
	/// </summary>
	public class SoSendMailResult
	{
		public bool result;
		public string errorMessage;
	}

	/// <summary>
	/// How the images of an HTML body are sent.
	/// </summary>
	public enum ImagesEmbedding
	{
		InlineContentId
	}

	public class keyval
	{
		/// <summary>
		/// A setting value as text: empty for null.
		/// </summary>
		public static string ToString(string value)
		{
			return value ?? string.Empty;
		}
	}
}
