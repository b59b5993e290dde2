/*
 * Creates, inspects and removes IIS applications by running appcmd.exe from the system inetsrv
 * folder and parsing the text it prints. The three IIS methods make sure the application path
 * starts with "/", join it to the site name to form the name appcmd lists, and call RunAppCmd,
 * which starts the tool and captures its exit code and both output streams. Creation lists the
 * existing applications and then updates a match in place, deletes and re-adds it when forced, or
 * adds a new one; for a nested path it registers the first segment through a recursive call. These
 * three methods write progress to an optional messages list and catch exceptions, returning false
 * or null. GetJsonString is a separate helper that reads a string property from a JSON object.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;

#endregion

namespace PelreBex
{
	public partial class IsSetupUpgrade
	{
		/// <summary>
		/// Resolved once from the Windows System folder; every IIS method treats a missing file as
		/// IIS not being installed.
		/// </summary>
		private static readonly string AppCmdPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "inetsrv", "appcmd.exe");

		/// <summary>
		/// Returns true when the application already existed or was added, and false when appcmd is
		/// absent, the add command fails or an exception is caught.
		/// </summary>
		public static bool CreateIISApplication(string siteName, string applicationPath, string physicalPath, string poolName, List<string> messages = null, bool forceRecreate = false,
			string parentPoolName = null)
		{
			if (messages != null)
			{
				messages.Add($"\r\n--- Creating Application '{siteName}{applicationPath}' in '{physicalPath}' with a pool '{poolName}'\r\n");
			}

			try
			{
				if (!File.Exists(IsSetupUpgrade.AppCmdPath))
				{
					if (messages != null)
					{
						messages.Add("\r\n    --- IIS Not installed\r\n");
					}

					return false;
				}

				// A bare "api" becomes "/api", so with site "Default Web Site" the listed name to
				// match is "Default Web Site/api".
				if (IsStringUtils.Left(applicationPath, 1) != "/")
				{
					applicationPath = "/" + applicationPath;
				}

				var fullPath = DirectoryUtils.GetRealPath(physicalPath);

				if (fullPath == null)
				{
					fullPath = physicalPath;
				}

				var paths = applicationPath.Trim('/').Split('/', System.StringSplitOptions.RemoveEmptyEntries);

				// For "/a/b" with physicalPath "C:\www\a\b", paths is ["a","b"], the loop runs
				// once and fullPath becomes "C:\www\a".
				if (paths.Length > 1)
				{
					for (var i = 0; i < paths.Length - 1; i++)
					{
						// Trailing separators are trimmed first, otherwise "C:\www\a\b\" would
						// yield "C:\www\a\b" and the folder would not move up a level.
						var fullSubPath = Path.GetDirectoryName(fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));

						if (fullSubPath == null)
						{
							fullSubPath = fullPath;
						}

						fullPath = fullSubPath;
					}

					// For a nested path like "/a/b", the parent is registered first with
					// parentPoolName and without forceRecreate, so appcmd can add the child
					// beneath it. The parent call receives the first segment, whose folder lies
					// one level up for each segment below it.
					CreateIISApplication(siteName, "/" + paths[0], fullPath, parentPoolName, messages);
				}

				var appFullPath = siteName + applicationPath;

				// If the listing fails or prints nothing, no match is found and the code falls
				// through to adding the application.
				var (exitCode, stdOut, stdErr) = IsSetupUpgrade.RunAppCmd("list", "app");

				if (messages != null)
				{
					messages.Add($"--- Checking if the IIS application '{appFullPath}' alredy exists");
				}

				// Set to true when a listed line matches, meaning the application already exists.
				var create = false;

				if (exitCode == 0 && IsStringUtils.IsNoneBlank(stdOut))
				{
					// The closing quote in the pattern keeps "site/app" from matching a line for
					// "site/app2"; the match ignores case.
					var checkApp = $"APP \"{appFullPath}\"";

					foreach (var line in stdOut.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
					{
						if (line.Contains(checkApp, System.StringComparison.OrdinalIgnoreCase))
						{
							if (messages != null)
							{
								messages.Add($"    --- Application mapping exists: '{line}'");
							}

							create = true;

							break;
						}
					}
				}

				// A successful delete clears the flag so the code goes on to the add path; a
				// failed delete leaves it set, and the existing application is updated instead.
				if (create && forceRecreate)
				{
					if (messages != null)
					{
						messages.Add($"--- Deleting existing IIS application '{appFullPath}'");
					}

					var delete = IsSetupUpgrade.RunAppCmd("delete", "app", appFullPath);

					if (delete.ExitCode == 0)
					{
						if (messages != null)
						{
							messages.Add($"    --- Application '{appFullPath}' deleted");
						}

						create = false;
					}
					else if (messages != null)
					{
						messages.Add($"    --- Error deleting application: {delete.StdErr}");
					}
				}

				if (create)
				{
					if (messages != null)
					{
						messages.Add($"--- The IIS application '{appFullPath}' alredy exists");
					}

					var update = IsSetupUpgrade.RunAppCmd("set", "app", appFullPath, "/applicationPool:" + poolName);

					// A failed pool change is only logged; the method still returns true below.
					if (update.ExitCode != 0)
					{
						if (messages != null)
						{
							messages.Add($"    --- Error setting the application pool: {update.StdErr}");
						}
					}

					// The physical path is re-pointed to the folder, which is created first when it
					// is missing; a folder that could not be created leaves the vdir untouched.
					var error = Directory.Exists(physicalPath) ? string.Empty : DirectoryUtils.CreateDirectory(physicalPath);

					if (string.IsNullOrWhiteSpace(error))
					{
						// appcmd names an application's root virtual directory by the application
						// name followed by "/".
						var vdir = IsSetupUpgrade.RunAppCmd("set", "vdir", appFullPath + "/", "/physicalPath:" + physicalPath);

						if (vdir.ExitCode != 0)
						{
							if (messages != null)
							{
								messages.Add($"    --- Error setting the physical path: {vdir.StdErr}");
							}
						}
					}

					if (messages != null)
					{
						messages.Add($"--- a IIS application '{appFullPath}' SKIP");
					}

					return true;
				}

				if (messages != null)
				{
					messages.Add($"--- The IIS application '{appFullPath}' NOT EXISTS");
				}

				// A folder that cannot be created is only logged; the add command is still
				// attempted.
				if (!Directory.Exists(physicalPath))
				{
					if (DirectoryUtils.CreateDirectory(physicalPath) is { Length: > 0 })
					{
						if (messages != null)
						{
							messages.Add($"    Creation error: {physicalPath}");
						}
					}
				}

				// The new application is mapped to physicalPath as given, not to the resolved
				// fullPath.
				var add = IsSetupUpgrade.RunAppCmd("add", "app", "/site.name:" + siteName, "/path:" + applicationPath, "/physicalPath:" + physicalPath, "/applicationPool:" + poolName);

				if (add.ExitCode != 0)
				{
					if (messages != null)
					{
						messages.Add($"    --- ERROR: Command 'AppCmd.exe ADD application' failed: {add.StdErr}");
					}

					return false;
				}

				if (messages != null)
				{
					messages.Add($"--- a IIS application '{appFullPath}' created");
				}

				return true;
			}
			catch (System.Exception ex)
			{
				if (messages != null)
				{
					messages.Add($"    --- IIS creation error: {ex.UnfoldException()}");
				}

				return false;
			}
		}

		/// <summary>
		/// Returns the pool name from the listing and sets errorMessage to empty; on every failure
		/// it returns null with a reason in errorMessage.
		/// </summary>
		public static string GetIISApplicationPool(string siteName, string applicationPath, out string errorMessage)
		{
			try
			{
				if (!File.Exists(IsSetupUpgrade.AppCmdPath))
				{
					errorMessage = "IIS Not installed";

					return null;
				}

				if (IsStringUtils.Left(applicationPath, 1) != "/")
				{
					applicationPath = "/" + applicationPath;
				}

				var appFullPath = siteName + applicationPath;

				var (exitCode, stdOut, stdErr) = IsSetupUpgrade.RunAppCmd("list", "app");

				if (exitCode != 0 || stdOut is not { Length: > 0 })
				{
					errorMessage = $"Error listing IIS application '{stdErr}'";

					return null;
				}

				var checkApp = $"APP \"{appFullPath}\"";
				var lines = stdOut.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

				for (var idx = 0; idx < lines.Length; idx++)
				{
					var line = lines[idx];

					if (line.Contains(checkApp, System.StringComparison.OrdinalIgnoreCase))
					{
						// For a line reading APP "Default Web Site/api" (applicationPool:ApiPool)
						// the text between the marker and the next ")" yields "ApiPool"; an empty
						// name such as "(applicationPool:)" gives end == pos and the scan
						// continues.
						var pos = line.IndexOf("(applicationPool:", System.StringComparison.OrdinalIgnoreCase);

						if (pos >= 0)
						{
							pos += "(applicationPool:".Length;

							var end = line.IndexOf(')', pos);

							if (end > pos)
							{
								errorMessage = string.Empty;

								return line.Substring(pos, end - pos);
							}
						}
					}
				}

				errorMessage = $"Error finding application '{appFullPath}' in IIS";

				return null;
			}
			catch (System.Exception ex)
			{
				errorMessage = $"Error getting the application pool: {ex.UnfoldException()}";

				return null;
			}
		}

		/// <summary>
		/// A missing appcmd counts as success, since there is nothing to delete; otherwise the
		/// result is the delete command's exit code, and its error text is not logged.
		/// </summary>
		public static bool DeleteIISApplication(string siteName, string applicationPath, List<string> messages = null)
		{
			if (messages != null)
			{
				messages.Add($"\r\n--- Deleting Application {siteName}{applicationPath}");
			}

			try
			{
				if (!File.Exists(IsSetupUpgrade.AppCmdPath))
				{
					return true;
				}

				if (IsStringUtils.Left(applicationPath, 1) != "/")
				{
					applicationPath = "/" + applicationPath;
				}

				return IsSetupUpgrade.RunAppCmd("delete", "app", siteName + applicationPath).ExitCode == 0;
			}
			catch (System.Exception ex)
			{
				if (messages != null)
				{
					messages.Add($"    --- IIS deletion error: {ex.UnfoldException()}");
				}

				return false;
			}
		}

		private static (int ExitCode, string StdOut, string StdErr) RunAppCmd(params string[] arguments)
		{
			var psi = new ProcessStartInfo();

			psi.FileName = IsSetupUpgrade.AppCmdPath;

			// ArgumentList passes each value as one argument, so a site name containing spaces is
			// not split; null arguments become empty strings.
			foreach (var argument in arguments)
			{
				psi.ArgumentList.Add(argument ?? string.Empty);
			}

			psi.UseShellExecute = false;
			psi.RedirectStandardInput = true;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;

			using var appCmd = Process.Start(psi);

			if (appCmd == null)
			{
				// Process.Start returned no process, so a -1 exit code and a fixed message stand
				// in for the tool's own result.
				return (ExitCode: -1, StdOut: string.Empty, StdErr: "Error executing AppCmd.exe");
			}

			// Both streams are read to the end before waiting, so the returned tuple holds the
			// tool's complete output.
			var stdOut = appCmd.StandardOutput.ReadToEnd();
			var stdErr = appCmd.StandardError.ReadToEnd();

			appCmd.WaitForExit();

			return (ExitCode: appCmd.ExitCode, StdOut: stdOut, StdErr: stdErr);
		}

		/// <summary>
		/// An exact key match is tried first, then the first key equal to p ignoring case; a null
		/// object, a missing key or a JSON null all give null, and a matched value must be a JSON
		/// string for GetValue to succeed.
		/// </summary>
		internal static string GetJsonString(JsonObject o, string p)
		{
			if (o == null)
			{
				return null;
			}

			if (o.TryGetPropertyValue(p, out var value))
			{
				if (value == null)
				{
					return null;
				}

				return value.GetValue<string>();
			}

			foreach (var (key, optionValue) in o)
			{
				if (string.Equals(key, p, System.StringComparison.OrdinalIgnoreCase))
				{
					if (optionValue == null)
					{
						return null;
					}

					return optionValue.GetValue<string>();
				}
			}

			return null;
		}
	}
}
