using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace PelreBex
{
    /// <summary>
    /// Utilities for IS Setup upgrades
    /// </summary>
    public partial class IsSetupUpgrade
    {
        /// <summary>
        /// Extract base URL from a web service URL (removing the web path)
        /// </summary>
        /// <param name="webServiceUrl">Full web service URL</param>
        /// <returns>Base URL with matching protocol</returns>
        public static string ExtractBaseUrlFromWebServiceUrl(string webServiceUrl)
        {
            if (string.IsNullOrEmpty(webServiceUrl))
                return string.Empty;

            try
            {
                var uri = new Uri(webServiceUrl);
                var segments = uri.Segments;

                // Collect the path up to the web path
                string path = "";
                for (int i = 0; i < segments.Length; i++)
                {
                    if (segments[i].TrimEnd('/').Equals("WebAPI", StringComparison.OrdinalIgnoreCase))
                        break;
                    path += segments[i];
                }

                // Authority keeps a non-default port, and the trailing slash is trimmed so a
                // root-only URL yields no slash after the host.
                return uri.Scheme + "://" + uri.Authority + path.TrimEnd('/');
            }
            catch
            {
                // Relative or malformed addresses make the Uri constructor throw; callers get an
                // empty string instead.
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Get IIS site name from web service URL
        /// </summary>
        public static string GetIISSiteNameFromUrl(string webServiceUrl)
        {
            // Null, empty or unparsable input falls back to the default site name rather than
            // failing.
            if (string.IsNullOrEmpty(webServiceUrl))
                return "Default Web Site";

            try
            {
                var uri = new Uri(webServiceUrl);
                var hostname = uri.Host;
                
                // Only plain host names (no localhost, domain names or IP addresses) are used as site names
                if (!hostname.Equals("localhost", StringComparison.OrdinalIgnoreCase) && 
                    !hostname.Contains(".") && // Skip domain names
                    !IPAddress.TryParse(hostname, out _)) // Skip IP addresses
                {
                    // A single-label host such as "licsrv" is taken as the site name as it stands.
                    return hostname;
                }
                
                // Default to "Default Web Site" for localhost, IP addresses, and domain names
                return "Default Web Site";
            }
            catch
            {
                return "Default Web Site";
            }
        }

        /// <summary>
        /// Copy a file to a time-stamped copy in the same folder
        /// </summary>
        /// <param name="filePath">File to copy</param>
        /// <returns>Path of the copy</returns>
        private static string WriteTimestampedValue(string filePath)
        {
            string folder = Path.GetDirectoryName(filePath);
            // GetDirectoryName returns null for a root path or null input, so the current folder
            // is used instead.
            if (folder == null)
                folder = ".";
            string name = Path.GetFileNameWithoutExtension(filePath);
            string extension = Path.GetExtension(filePath);
            // Second resolution only; two copies within the same second share a name and the later
            // one overwrites the earlier, because File.Copy is called with overwrite set.
            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            // Example: "C:\cfg\web.config" copied at 14:05:09 on a given day becomes
            // "web.20240102140509.config" style, keeping the original extension last.
            string copyName = name + "." + timestamp + extension;
            string copyPath = Path.Combine(folder, copyName);
            File.Copy(filePath, copyPath, true);
            return copyPath;
        }
        
        /// <summary>
        /// Create IIS application pools for LicenseServerWebAPI and SSELicensing
        /// </summary>
        /// <param name="poolNamePrefix">Optional prefix for pool names (for side-by-side installations)</param>
        /// <param name="messages">List to add informational messages to</param>
        /// <returns>True if pools were created or already exist, false on error</returns>
        public static bool CreateIISPools(string poolNamePrefix, out List<string> messages)
        {
			bool isSuccess = true;
			messages = new List<string>();

			// All four pools are attempted even after a failure, so the messages cover every pool.
			string[] poolNames = new string[] { "LicenseServerWebAPI", "LicenseServerWebAPIv2", "SSELicensing", "SSELicensingv2" };
			foreach(string poolName in poolNames)
			{
				// The prefix is joined with no separator.
				string currentPool = string.IsNullOrEmpty(poolNamePrefix) ? poolName: poolNamePrefix + poolName;
				if (!IsSetupUpgrade.CreateIISPool(currentPool, messages))
				{
					isSuccess = false;
				}
			}

			if (!isSuccess)
			{
				messages.Add("One or more application pools could not be created automatically. You may need to create them manually in IIS Manager.");
			}

			return isSuccess;
		}

		/// <summary>
		/// Create IIS application pool if it doesn't exist
		/// </summary>
		/// <param name="poolName">Application pool name</param>
		/// <param name="messages">Optional list to add messages to</param>
		public static bool CreateIISPool(string poolName, List<string> messages = null)
		{
			if (messages != null)
				messages.Add("Creating IIS application pool " + poolName);

			try
			{
				// Only works where IIS is installed
				if (!File.Exists(AppCmdPath))
				{
					if (messages != null)
						messages.Add("Skipping IIS configuration (IIS only available on Windows)");
					// Returning false here makes CreateIISPools report failure and add the
					// manual-creation hint.
					return false;
				}

				// Check if pool already exists
				var poolCheck = RunAppCmd("list apppool /name:" + poolName);
				// Contains is a substring test, so an existing pool whose name contains this one
				// also counts as existing.
				if (poolCheck.Item1 == 0 && poolCheck.Item2.Contains(poolName))
				{
					if (messages != null)
						messages.Add("App pool " + poolName + " already exists");
					// An existing pool is still reconfigured, so rerunning the setup restores its
					// settings.
					return IsSetupUpgrade.ValidateIISConfiguration(poolName, messages);
				}

				var result = RunAppCmd("add apppool /name:" + poolName);
				if (result.Item1 != 0)
				{
					if (messages != null)
						messages.Add("ERROR: Failed to create app pool: " + result.Item3);
					return false;
				}

				return IsSetupUpgrade.ValidateIISConfiguration(poolName, messages);
			}
			catch (Exception ex)
			{
				if (messages != null)
					messages.Add("ERROR checking/creating app pool: " + PelreBex.IsCommonApp.ExMessage(ex));
				return false;
			}
		}

		/// <summary>
		/// Apply the required settings to an IIS application pool
		/// </summary>
		/// <param name="poolName">Application pool name</param>
		/// <param name="messages">Optional list to add messages to</param>
		private static bool ValidateIISConfiguration(string poolName, List<string> messages)
		{
			try
			{
				// An empty managed runtime version means no managed code in the pool. Only this
				// and the pipeline mode decide the success message; the start mode and idle
				// timeout results are ignored.
				var runtimeResult = RunAppCmd("set apppool /apppool.name:" + poolName + " /managedRuntimeVersion:\"\"");
				var pipelineResult = RunAppCmd("set apppool /apppool.name:" + poolName + " /managedPipelineMode:Integrated");
				RunAppCmd("set apppool /apppool.name:" + poolName + " /startMode:OnDemand");
				RunAppCmd("set apppool /apppool.name:" + poolName + " /processModel.idleTimeout:00:20:00");

				if (runtimeResult.Item1 == 0 && pipelineResult.Item1 == 0)
				{
					if (messages != null)
						messages.Add("App pool " + poolName + " configured successfully");
					return true;
				}

				if (messages != null)
					messages.Add("WARNING: Some app pool settings could not be applied");
				// Partial configuration still counts as success; only an exception returns false.
				return true;
			}
			catch (Exception ex)
			{
				if (messages != null)
					messages.Add("ERROR configuring app pool: " + PelreBex.IsCommonApp.ExMessage(ex));
				return false;
			}
		}

		/// <summary>
		/// Remove an IIS application pool
		/// </summary>
		/// <param name="poolName">Name of the application pool to remove</param>
		/// <param name="messages">Optional list to add messages to</param>
		/// <returns>True if pool was removed, false on error</returns>
		public static bool DeleteIISPool(string poolName, List<string> messages = null)
		{
			if (messages != null)
				messages.Add("Removing IIS application pool " + poolName);

			try
			{
				// Nothing to remove where IIS is not installed
				if (!File.Exists(AppCmdPath))
				{
					// With no appcmd there is nothing to remove, so this counts as success.
					return true;
				}
				
				// A pool that does not exist makes appcmd fail, so this returns false for it.
				return RunAppCmd("delete apppool /apppool.name:" + poolName).Item1 == 0;
			}
			catch (Exception ex)
			{
				if (messages != null)
					messages.Add("Error removing IIS Application pool: " + PelreBex.IsCommonApp.ExMessage(ex));
				return false;
			}
		}

		/// <summary>
		/// Create the parent IIS applications of a nested application path
		/// </summary>
		/// <param name="siteName">IIS site name</param>
		/// <param name="appPath">Application path within the site</param>
		/// <param name="physicalRoot">Physical folder of the site root</param>
		/// <param name="poolName">Application pool for the created applications</param>
		/// <param name="messages">Optional list to add messages to</param>
		private static bool EnsureIISApplicationPath(string siteName, string appPath, string physicalRoot, string poolName, List<string> messages)
		{
			string[] parts = appPath.Trim('/').Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			// A single-segment or empty path has no parents; only the segments before the last are
			// created here, the last is left to the caller.
			if (parts.Length <= 1)
				return true;

			string currentPath = "";
			string currentFolder = physicalRoot;
			// Parents are walked from the outermost inward because IIS needs each parent before a
			// nested application.
			for (int i = 0; i < parts.Length - 1; i++)
			{
				var filter = new PathLineFilter();
				currentPath = currentPath + "/" + parts[i];
				currentFolder = Path.Combine(currentFolder, parts[i]);
				// The full app list is re-read on each level so the previous iteration's additions
				// are seen.
				var appList = RunAppCmd("list app");
				filter.ExpectedName = "APP \"" + siteName + currentPath + "\"";

				bool appExists = appList.Item1 == 0
					&& !string.IsNullOrWhiteSpace(appList.Item2)
					&& appList.Item2.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Any(filter.Matches);

				if (appExists)
				{
					if (messages != null)
						messages.Add("Application " + siteName + currentPath + " already exists");
				}
				else
				{
					// A virtual directory with the same path would clash with the new application,
					// so it is removed first; a failed removal is only warned about and creation
					// is still attempted.
					string vdirName = siteName + currentPath + "/";
					var vdirList = RunAppCmd("list vdir \"" + vdirName + "\"");
					bool vdirExists = vdirList.Item1 == 0
						&& !string.IsNullOrWhiteSpace(vdirList.Item2)
						&& vdirList.Item2.IndexOf("VDIR \"" + vdirName + "\"", StringComparison.OrdinalIgnoreCase) >= 0;

					if (vdirExists)
					{
						if (messages != null)
							messages.Add("Virtual directory " + siteName + currentPath + " exists, converting it to an application");
						var vdirDelete = RunAppCmd("delete vdir \"" + vdirName + "\"");
						if (vdirDelete.Item1 != 0)
						{
							if (messages != null)
								messages.Add("WARNING: Failed to remove virtual directory: " + vdirDelete.Item3);
						}
					}

					// A folder creation failure is only a warning; the add app call below may then
					// fail on its own.
					if (!Directory.Exists(currentFolder))
					{
						try
						{
							Directory.CreateDirectory(currentFolder);
							if (messages != null)
								messages.Add("Created folder " + currentFolder);
						}
						catch (Exception ex)
						{
							if (messages != null)
								messages.Add("WARNING: Failed to create folder " + currentFolder + ": " + PelreBex.IsCommonApp.ExMessage(ex));
						}
					}

					if (!string.IsNullOrEmpty(poolName))
						IsSetupUpgrade.CreateIISPool(poolName, messages);

					// Without a pool name the application goes to DefaultAppPool, which is not
					// created here.
					string poolToUse = string.IsNullOrEmpty(poolName) ? "DefaultAppPool" : poolName;
					if (messages != null)
						messages.Add($"Creating application {siteName}{currentPath} (pool: {poolToUse})");

					var addResult = RunAppCmd($"add app /site.name:\"{siteName}\" /path:\"{currentPath}\" /physicalPath:\"{currentFolder}\" /applicationPool:\"{poolToUse}\"");
					if (addResult.Item1 != 0)
					{
						if (messages != null)
							messages.Add("ERROR: Failed to create application: " + addResult.Item3);
					}
					else
					{
						if (messages != null)
							messages.Add("Created application " + siteName + currentPath);
					}
				}
			}

			// Always true: failures are reported only through the messages.
			return true;
		}
    }
}
