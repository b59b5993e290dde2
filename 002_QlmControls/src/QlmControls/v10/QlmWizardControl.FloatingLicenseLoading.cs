/*
 * Runs the wizard's floating-license steps. It checks a license database path, opens it through an
 * Access, SQL or XML floating-license backend, loads the floating key and records the activation
 * state. It also holds small UI handlers for navigation, help, button layout and the license-info
 * page. TryLoadFloatingLicense first calls TryImportLicense to check and possibly redirect the
 * path, then opens a backend into the shared floatingLicense field and saves the path in
 * floatingLicenseDbPath, which ValidateFloatingLicense reuses later. Failures are reported by
 * putting a message in inc and calling RefreshStatus, often together with a message box and the
 * out errorMessage.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.Serialization;
using QlmLicenseLib;
using System.Web;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.Management;
using System.Runtime.InteropServices;

#pragma warning disable 618

namespace QlmControls.v10
{
	public partial class QlmWizardControl
	{
		void MinimizeHost(object sender, EventArgs e)
		{
			// Any exception is swallowed, so a control with no parent form (FindForm returning
			// null) does nothing instead of throwing.
			try
			{
				FindForm().WindowState = FormWindowState.Minimized;
			}
			catch { }
		}

		void HandlePageChange(object sender, EventArgs e)
		{
			// An active page whose PageState is 0 is activated again instead of moving back; in
			// every other case, including no active page, navigation goes to the previous page.
			if (activePage != null)
			{
				if (activePage.PageState == 0)
				{
					activePage.Activate();
					return;
				}
			}
			GoPreviousPage(sender, e);
		}

		/// <summary>
		/// Returns true whenever the license is not floating or no floating license has been
		/// opened. For an open floating license, the activation key is saved only while
		/// IsActivated2 is false, but the computer list is updated on every call using the path
		/// stored by TryLoadFloatingLicense.
		/// </summary>
		bool ValidateFloatingLicense()
		{
			if (IsFloatingLicense)
			{
				if (floatingLicense != null)
				{
					if (!IsActivated2)
					{
						IsActivated2 = floatingLicense.SaveActivationKey(activationKey, computerKey, QlmSecureSettings.GetStoredCryptoKey(this, computerKey));
					}

					floatingLicense.UpdateComputerList(QlmUtils.ConvertLicenseTypeToString(license), activationKey, floatingLicenseDbPath);
					return IsActivated2;
				}
			}
			return true;
		}

		/// <summary>
		/// Gate run before any backend is opened. An empty path fails with a message asking for the
		/// database path. Paths that are not file databases pass without further checks.
		/// </summary>
		bool TryImportLicense(string fullPathToKey, out string errorMessage)
		{
			errorMessage = string.Empty;

			bool ret = true;

			if (string.IsNullOrEmpty(fullPathToKey))
			{
				errorMessage = QlmResourceStrings.QSetBackupRestoreLicenseDatabasePath;
				return false;
			}

			// Environment variables are expanded before the comparisons and lookups below, so they
			// see the real path.
			fullPathToKey = QlmSecureSettings.ExpandEnvVars(fullPathToKey);

			if (Misc.IsFileDatabase(this, fullPathToKey))
			{
				if (!string.Equals(fullPathToKey, StringResolver.jxd(28912)))
				{
					string oldPath = string.Empty;
					// A failed lookup is treated the same as having no stored path.
					try
					{
						oldPath = QlmSecureSettings.GetStoredDatabasePath(this, fullPathToKey);
					}
					catch
					{
					}
					// With no stored path the user must confirm connecting a different database;
					// answering No fails. A stored path replaces the requested one.
					if (string.IsNullOrEmpty(oldPath))
					{
						if (QlmMessageBox.Show(this, QlmResourceStrings.QlmWizardConnectDifferentDatabase, QlmResourceStrings.QlmLicenseWizardCaption,
							MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
						{
							inc = QlmResourceStrings.QlmWizardConnectDifferentDatabase;
							RefreshStatus(null, null);
							return false;
						}
					}
					else
					{
						fullPathToKey = oldPath;
					}
				}

				// Tested after the possible redirect, so this checks the stored path when one
				// replaced the requested path.
				if (!File.Exists(fullPathToKey))
				{
					string message = string.Format(QlmResourceStrings.FloatingDatabaseNotFound, fullPathToKey);
					inc = message;
					RefreshStatus(null, null);
					QlmMessageBox.Show(this, message, QlmResourceStrings.QlmLicenseWizardCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return false;
				}
			}

			return ret;
		}

		internal bool TryLoadFloatingLicense(string fullPathToKey, out string errorMessage)
		{
			bool ret = false;

			// Reset first so every early return leaves the pending flag false.
			IsActivationPending = false;
			QlmLicenseLogger.Write(4, 180, "QlmWizardControl", string.Format(StringResolver.jxd(29029), fullPathToKey));
			errorMessage = string.Empty;

			if (!TryImportLicense(fullPathToKey, out errorMessage))
			{
				return false;
			}

			//Use floating license model
			if (Misc.IsAccessDatabase(this, fullPathToKey))
			{
				floatingLicense = QlmFloatingAccess.FloatingLicenseOpen(fullPathToKey, floatingDbPassword, QlmSecureSettings.GetStoredComputerID(this, fullPathToKey), license, computerID);
			}
			else
			{
				if (!File.Exists(fullPathToKey))
				{
					try
					{
						QlmSql.CreateFloatingLicenseDatabase(Misc.GetDSNConnectionString(), fullPathToKey);
						QlmLicenseLogger.Write(4, 185, "QlmWizardControl",
							String.Format("Created floating license database \"{0}\"", fullPathToKey));
					}
					catch (Exception exp)
					{
						errorMessage = Utils.GetExceptionMessage(exp);
						QlmMessageBox.Show(this, Utils.GetExceptionMessage(exp), QlmFloatingSql.MsgBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
				floatingLicense = QlmFloatingSql.FloatingLicenseOpen(computerID, fullPathToKey, string.Empty, license);
			}
			// The upgrade is applied to whichever backend opened the license.
			QlmLicense.FloatingLicenseUpgrade(floatingLicense, false);

			floatingLicenseDbPath = fullPathToKey; //Save this variable for later.

			string loadError = string.Empty;
			try
			{
				// forceIssue starts from the stored setting and becomes true when the pool reports
				// no issue activation key.
				bool forceIssue = QlmSecureSettings.LoadValue(this);

				string issueActivationKey, computerName, company, customer, email, monthlyFeesApplies;
				if (QlmLicense.GetFloatingPoolCapabilities(floatingLicense, out issueActivationKey, out computerName, out company, out customer,
					out email, out monthlyFeesApplies))
				{
					// Activation counts as restored only when both company and customer are
					// present; otherwise the floating error is shown but loading still continues.
					if (!string.IsNullOrEmpty(company) && !string.IsNullOrEmpty(customer))
					{
						IsActivated2 = true;
						QlmLicenseLogger.Write(4, 190, "QlmWizardControl", string.Format("License features valid for restored to computer \"{1}\" by \"{0}\"", company, computerName));
					}
					else
					{
						QlmLicenseLogger.Write(4, 190, "QlmWizardControl", string.Format("Could not delete computer \"{0}\". Company or customer is null", computerName));
						ShowFloatingError(true);
					}

					if (!string.IsNullOrEmpty(issueActivationKey))
					{
						IsActivationPending = true;
					}
					else
					{
						forceIssue = true;
					}
				}

				if (IsActivated2)
				{
					if (IsActivationPending)
					{
						QlmSecureSettings.LoadValue(this);
					}
				}

				bool keyIssued;
				// keyIssued reports that a new key was issued, so activationKey is refreshed from
				// the pool only in that case.
				if (QlmLicense.LoadFloatingKey(floatingLicense, fullPathToKey, floatingDbPassword, forceIssue,
					out keyIssued, out loadError))
				{
					if (keyIssued)
					{
						activationKey = QlmLicense.GetFloatingActivationKey(floatingLicense);
					}

					// Registry settings are written only when the stored setting reads true.
					if (QlmSecureSettings.LoadValue(this))
					{
						QlmControlBase.WriteRegistrySettingsOnRefresh(this);
					}
					ret = true;

					errorMessage = QlmFloatingBase.ExceptionPropertyMissingDuringConstruction();
					inc = errorMessage;
					IsActivationPending = ret;
					RefreshStatus(null, null);
				}
				else
				{
					errorMessage = QlmResourceStrings.FloatingKeyLoadError + loadError;
					inc = errorMessage;
					RefreshStatus(null, null);
				}
			}
			catch (Exception exp)
			{
				inc = Utils.GetExceptionMessage(exp);
				RefreshStatus(null, null);
				QlmMessageBox.Show(this, Utils.GetExceptionMessage(exp), QlmResourceStrings.QlmLicenseWizardCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				errorMessage = Utils.GetExceptionMessage(exp);
			}

			// On every path that reaches here, IsActivationPending ends equal to the return value.
			IsActivationPending = ret;
			return ret;
		}

		/// <summary>
		/// Lighter open with no import checks, no database creation and no prompts. It uses only
		/// the Access or XML backend and never forces key issue. Success also requires
		/// IsFloatingLicenseValid to accept the loaded key.
		/// </summary>
		internal bool TryOpenFloatingLicense(string fullPathToKey, out string errorMessage)
		{
			bool ret = false;

			try
			{
				errorMessage = string.Empty;

				// An empty path returns false with an empty errorMessage and shows nothing.
				if (string.IsNullOrEmpty(fullPathToKey))
				{
					return false;
				}

				fullPathToKey = QlmSecureSettings.ExpandEnvVars(fullPathToKey);

				if (Misc.IsAccessDatabase(this, fullPathToKey))
				{
					//Use floating license model
					floatingLicense = QlmFloatingAccess.FloatingLicenseOpen(fullPathToKey, floatingDbPassword,
						QlmSecureSettings.GetStoredComputerID(this, fullPathToKey), license, computerID);
				}
				else
				{
					// The XML backend is opened without the path, which only reaches
					// LoadFloatingKey below.
					floatingLicense = QlmFloatingXml.FloatingLicenseOpen(computerID, license);
				}

				bool keyIssued;
				if (QlmLicense.LoadFloatingKey(floatingLicense, fullPathToKey, floatingDbPassword, false, out keyIssued, out errorMessage))
				{
					ret = QlmLicense.IsFloatingLicenseValid(floatingLicense);
				}
			}
			catch (Exception exp)
			{
				inc = Utils.GetExceptionMessage(exp);
				RefreshStatus(null, null);
				QlmMessageBox.Show(this, Utils.GetExceptionMessage(exp), QlmResourceStrings.QlmLicenseWizardCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				errorMessage = Utils.GetExceptionMessage(exp);
			}
			return ret;
		}

		QlmActivationStatus GetActivationStatus(out string emailKey)
		{
			emailKey = String.Empty;
			// Relies on floatingLicense having been set by one of the open methods above.
			return floatingLicense.GetActivationState(computerID, out emailKey);
		}

		bool IsNetworkLocation(string path)
		{
			try
			{
				// The location is classified by the lowercased file extension; any exception
				// during the check yields false.
				string val = Utils.ExtractExtension(path).ToLowerInvariant();
				if (string.Equals(val, ".sqlite") || string.Equals(val, StringResolver.jxd(100830)))
				{
					return true;
				}
			}
			catch { }
			return false;
		}

		bool IsLocalLocation(string path)
		{
			// Unlike the two neighbouring checks, exceptions from extracting the extension are not
			// caught here.
			if (string.Equals(Utils.ExtractExtension(path).ToLowerInvariant(), StringResolver.jxd(100808)))
			{
				return true;
			}
			return false;
		}

		bool IsSharedLocation(string path)
		{
			try
			{
				string val = Utils.ExtractExtension(path).ToLowerInvariant();
				// Besides two extensions, the whole lowercased path is also compared against one
				// fixed value.
				if (string.Equals(val, StringResolver.jxd(101937))
					|| string.Equals(val, StringResolver.jxd(101928))
					|| string.Equals(path.ToLowerInvariant(), StringResolver.jxd(101905)))
				{
					return true;
				}
			}
			catch { }
			return false;
		}

		string GetPlatformName(string path)
		{
			string str = string.Empty;

			if (Misc.IsFileDatabase(this, path))
			{
				// IntPtr.Size * 8 is 64 in a 64-bit process and 32 otherwise, so file databases
				// get a name that depends on process bitness. Non-file databases get a single
				// name.
				if (IntPtr.Size * 8 == 64)
				{
					str = StringResolver.jxd(101993);
				}
				else
				{
					str = StringResolver.jxd(99293);
				}
			}
			else
			{
				str = StringResolver.jxd(98361);
			}

			return str;
		}

		string ReadSecureText(string connectionString)
		{
			string ret = null;
			IntPtr ptrStr = IntPtr.Zero;
			try
			{
				int len = 0;
				// Two-call pattern. The first call must return 234 and fills len; any other result
				// is thrown as an ODBC exception.
				int result = QlmOdbcDllCs.SQLGetInstalledDrivers(connectionString, 1, new IntPtr(IntPtr.Size), ref len);
				if (result != 234)
				{
					throw QlmOdbcDllCs.CreateOdbcException(result);
				}
				// The buffer is one pointer-sized header plus two bytes per UTF-16 character; for
				// example, len 10 in a 64-bit process gives 8 + 20 = 28 bytes.
				ptrStr = Marshal.AllocHGlobal(IntPtr.Size + len * 2);
				result = QlmOdbcDllCs.SQLGetInstalledDrivers(connectionString, 1, ptrStr, ref len);
				if (result != 0)
				{
					throw QlmOdbcDllCs.CreateOdbcException(result);
				}
				// Reading starts after the pointer-sized header, and the text is cut at the first
				// null character.
				ret = Marshal.PtrToStringUni(new IntPtr(ptrStr.ToInt64() + IntPtr.Size), len);
				ret = ret.Substring(0, ret.IndexOf('\0'));
			}
			finally
			{
				// Frees the buffer even when an ODBC error is thrown after allocation.
				Marshal.FreeHGlobal(ptrStr);
			}
			return ret;
		}

		void OnHelpClicked(object sender, EventArgs e)
		{
			ShowQlmHelpForm();
		}

		void UpdateButtonStates()
		{
			// When both buttons are visible both are scaled. When only Cancel is visible it is
			// also anchored top-left and auto-sized.
			if (FinishButton.Visible && CancelButton.Visible)
			{
				ScaleButton(FinishButton, 1d);
				ScaleButton(CancelButton, 1d);
				return;
			}

			if (FinishButton.Visible)
			{
				ScaleButton(FinishButton, 1d);
				return;
			}

			if (CancelButton.Visible)
			{
				ScaleButton(CancelButton, 1d);
				CancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
				CancelButton.AutoSize = true;
			}
		}

		void OnShowLicenseInfo(object sender, EventArgs e)
		{
			// Without a URL nothing opens, but OnLicenseInfoShown still runs at the end.
			if (!string.IsNullOrEmpty(LicenseInfoUrl))
			{
				try
				{
					if (UseEmbeddedBrowser)
					{
						string sessionId = string.Empty;
						string url = LicenseInfoUrl;
						// A new GUID is appended to the URL so that, after the modal browser
						// closes, the license info for this session can be fetched.
						if (UseSessionId)
						{
							sessionId = Guid.NewGuid().ToString();
							url = url + sessionId;
						}

						// A browser failure is only logged; the session lookup below still runs.
						try
						{
							QlmLicenseLogger.Write(4, 165, StringResolver.jxd(98335),
									string.Format("Creating a QLM00432 browser. URL: {0}", url));

							using (QlmBrowserFrm frmBrowser = new QlmBrowserFrm(this, BrowserTitle, url, BrowserSize, BrowserCloseCaption))
							{
								frmBrowser.Icon = FindForm().Icon;
								CenterForms.CenterFormInForm(frmBrowser, this);
								frmBrowser.ShowDialog(this);
							}
						}
						catch (Exception exp)
						{
							QlmLicenseLogger.Write(1, 170, StringResolver.jxd(98335),
									string.Format("Exception while attempting to create a QLM00432 browser. Error: {0}", Utils.GetExceptionMessage(exp)));
						}

						if (UseSessionId)
						{
							QlmLicenseLogger.Write(4, 95, StringResolver.jxd(98335), string.Format(StringResolver.jxd(98437), sessionId));

							string licenseInfoXml;
							license.GetLicenseInfo(string.Empty, sessionId, out licenseInfoXml);
							QlmLicenseLogger.Write(4, 100, StringResolver.jxd(98335), licenseInfoXml);

							ILicenseInfo licenseInfo = new LicenseInfo();
							string message = string.Empty;
							if (license.ParseResults(licenseInfoXml, ref licenseInfo, ref message))
							{
								// When the server returns an activation key, license state is
								// reset, and the key is stored and set in formatted form before
								// the wizard jumps to the floating license page.
								if (!string.IsNullOrEmpty(licenseInfo.ActivationKey))
								{
									QlmLicenseLogger.Write(4, 105, StringResolver.jxd(98335), string.Format(StringResolver.jxd(98508), licenseInfo.ActivationKey));
									ResetLicenseState();
									string formattedKey = Utils.FormatKey(licenseInfo.ActivationKey, 5, 5);
									ActivationKey = formattedKey;
									license.StoreKeys(string.Empty, licenseInfo.ActivationKey, string.Empty, ref message);
									QlmLicenseLogger.Write(4, 110, StringResolver.jxd(98335), string.Format(StringResolver.jxd(98570)));
									GoToPage(FloatingLicensePageIndex);
								}
								else
								{
									QlmLicenseLogger.Write(4, 115, StringResolver.jxd(98335), StringResolver.jxd(98663));
								}
							}
							else
							{
								QlmLicenseLogger.Write(4, 120, StringResolver.jxd(98335), StringResolver.jxd(98733));
							}
						}
						else
						{
							QlmLicenseLogger.Write(4, 125, StringResolver.jxd(98335), StringResolver.jxd(98711));
						}
					}
					else
					{
						// Without the embedded browser, the URL is opened through the shell.
						ProcessStartInfo startInfo = new ProcessStartInfo();
						startInfo.FileName = LicenseInfoUrl;
						startInfo.UseShellExecute = true;
						Process.Start(startInfo);
					}
				}
				catch { }
			}
			OnLicenseInfoShown(sender, e);
		}

		void OnNavigateNext(object sender, EventArgs e)
		{
			// Busy state is set before navigation. With ReturnToWelcomePage, an activated, expired
			// or invalid license jumps to the welcome page instead of the next page.
			SetBusy(true);
			if (ReturnToWelcomePage)
			{
				if (IsActivated || IsLicenseExpired || IsLicenseInvalid)
				{
					welcomePage.Activate();
					return;
				}
			}
			GoNextPage(sender, e);
		}

		/// <summary>
		/// Has no body; calling it has no effect.
		/// </summary>
		public void BeginInit()
		{
		}

		void ShowMessage(string message)
		{
			// Messages are dropped silently when DisplayMessages is false.
			if (DisplayMessages)
			{
				QlmMessageBox.Show(this, message, QlmResourceStrings.QlmLicenseWizardCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
	}
}
