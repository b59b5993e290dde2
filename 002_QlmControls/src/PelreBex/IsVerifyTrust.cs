using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PelreBex
{
	/// <summary>
	/// Authenticode / URL integrity checks for the product updater download.
	/// Uses WinVerifyTrust P/Invoke.
	/// </summary>
	public static class IsVerifyTrust
	{
		// WinTrust constants
		const uint WTD_UI_NONE = 2;
		const uint WTD_REVOKE_WHOLECHAIN = 1;
		const uint WTD_CHOICE_FILE = 1;
		const uint WTD_STATEACTION_VERIFY = 1;
		const uint WTD_STATEACTION_CLOSE = 2;
		const uint WTD_REVOCATION_CHECK_CHAIN = 0x40;

		[DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", CharSet = CharSet.Unicode, ExactSpelling = true)]
		static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref TrustData pWVTData);

		[StructLayout(LayoutKind.Sequential)]
		struct FileTrustInfo
		{
			public uint StructSize;
			[MarshalAs(UnmanagedType.LPWStr)] public string FilePath;
			public IntPtr FileHandle;
			public IntPtr KnownSubject;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct TrustData
		{
			public uint StructSize;
			public IntPtr PolicyCallbackData;
			public IntPtr SipClientData;
			public uint UiChoice;
			public uint RevocationChecks;
			public uint UnionChoice;
			public IntPtr FileInfo;
			public uint StateAction;
			public IntPtr StateData;
			public IntPtr UrlReference;
			public uint ProviderFlags;
			public uint UiContext;
		}

		/// <summary>
		/// True when the URL is a local file or a well-formed https URL.
		/// </summary>
		public static bool IsSecureUpdateUrl(string url)
		{
			if (string.IsNullOrWhiteSpace(url)) return false;
			try
			{
				var u = new Uri(url);
				// Local paths count as secure; any other scheme except https, including http,
				// returns false. An unparsable or relative string throws and also yields false.
				if (u.IsFile) return true;
				return u.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);
			}
			catch { return false; }
		}

		/// <summary>
		/// Reason a file failed verification.
		/// </summary>
		public enum VerifyFailure
		{
			None = 0,
			FileMissing,
			NotTrusted,
			PublisherMismatch,
		}

		/// <summary>
		/// Returns true when the file exists, is Authenticode-trusted and, when a
		/// publisher is pinned, is signed by that publisher.
		/// </summary>
		public static bool IsFileTrusted(string filePath, string pinnedPublisher, out VerifyFailure failureReason, out string detail)
		{
			failureReason = VerifyFailure.None;
			detail = string.Empty;
			// Checks run cheapest first, and each failure returns at once with its own reason, so
			// later checks only see files that passed earlier ones.
			if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
			{
				failureReason = VerifyFailure.FileMissing;
				return false;
			}

			// 1. Chain + signature trust (WinVerifyTrust).
			if (!IsAuthenticodeTrusted(filePath, out detail))
			{
				failureReason = VerifyFailure.NotTrusted;
				return false;
			}

			// 2. Pinned publisher (Authenticode signer subject contains pinned string).
			//    Fail closed: an unreadable signer subject -> mismatch, not trust.
			if (!string.IsNullOrWhiteSpace(pinnedPublisher))
			{
				if (!SignerSubjectMatchesPublisher(filePath, pinnedPublisher, out detail))
				{
					failureReason = VerifyFailure.PublisherMismatch;
					// On mismatch detail holds the pinned string, replacing any exception message
					// from the subject read.
					detail = pinnedPublisher;
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Verifies a downloaded file is Authenticode-signed and chains to a trusted
		/// root (WinVerifyTrust). The full gate including the publisher pin is IsFileTrusted.
		/// </summary>
		public static bool IsAuthenticodeTrusted(string filePath, out string statusCode)
		{
			// statusCode is empty on success and holds either the hex result or an exception
			// message on failure.
			statusCode = string.Empty;
			IntPtr pFileInfo = IntPtr.Zero;
			try
			{
				var fileInfo = new FileTrustInfo
				{
					StructSize = (uint)Marshal.SizeOf(typeof(FileTrustInfo)),
					FilePath = filePath,
					FileHandle = IntPtr.Zero,
					KnownSubject = IntPtr.Zero,
				};
				// The struct is copied into unmanaged memory because TrustData refers to it by
				// pointer; the finally block frees it on every path.
				pFileInfo = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(FileTrustInfo)));
				Marshal.StructureToPtr(fileInfo, pFileInfo, false);

				var trustData = new TrustData
				{
					StructSize = (uint)Marshal.SizeOf(typeof(TrustData)),
					PolicyCallbackData = IntPtr.Zero,
					SipClientData = IntPtr.Zero,
					UiChoice = WTD_UI_NONE,
					RevocationChecks = WTD_REVOKE_WHOLECHAIN,
					UnionChoice = WTD_CHOICE_FILE,
					FileInfo = pFileInfo,
					StateAction = WTD_STATEACTION_VERIFY,
					StateData = IntPtr.Zero,
					UrlReference = IntPtr.Zero,
					ProviderFlags = WTD_REVOCATION_CHECK_CHAIN,
					UiContext = 0,
				};

				// Zero means trusted; any other value, including revocation or untrusted-root
				// results, is treated as failure.
				int result = WinVerifyTrust(INVALID_HANDLE_VALUE, WINTRUST_ACTION_GENERIC_VERIFY_V2, ref trustData);

				// WinVerifyTrust always requires a CLOSE to release verifier state.
				trustData.StateAction = WTD_STATEACTION_CLOSE;
				WinVerifyTrust(INVALID_HANDLE_VALUE, WINTRUST_ACTION_GENERIC_VERIFY_V2, ref trustData);

				if (result != 0)
				{
					statusCode = "WinVerifyTrust failed, code=0x" + result.ToString("X8");
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				statusCode = ex.Message;
				return false;
			}
			finally
			{
				// The block is only freed after both WinVerifyTrust calls, since the verifier
				// reads it during each call.
				if (pFileInfo != IntPtr.Zero) Marshal.FreeCoTaskMem(pFileInfo);
			}
		}

		static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 =
			new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
		static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

		/// <summary>
		/// Checks that the Authenticode signer subject contains the pinned
		/// publisher string.
		/// false means mismatch OR subject read failure (fail closed).
		/// </summary>
		public static bool SignerSubjectMatchesPublisher(string filePath, string pinnedPublisher, out string error)
		{
			error = string.Empty;
			try
			{
				var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(
					System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromSignedFile(filePath));
				var subject = cert?.Subject ?? string.Empty;
				// This is a substring test on the full subject, so a short pin like "Co" matches
				// any subject containing those letters. An empty pin never reaches here from
				// IsFileTrusted.
				if (subject.IndexOf(pinnedPublisher, StringComparison.OrdinalIgnoreCase) >= 0)
					return true;
				error = pinnedPublisher;
				return false;
			}
			catch (Exception ex)
			{
				// Unsigned files or unreadable signatures throw here and are reported as a
				// mismatch, not as trust.
				error = ex.Message;
				return false;
			}
		}
	}
}
