/*
 * Static helpers for editing configuration files, masking connection strings, converting strings,
 * bytes and gzip data, reading HTTP request details, matching IP addresses and parsing email
 * recipients. The class holds only constants, so calls share no state and can run in any order.
 * Config edits go two ways: the appSettings helpers load and save raw XML with XmlDocument, while
 * UpdateConnectionString and UpdateConfigSettings open the file through System.Configuration and
 * build entries with AddConnectionString and SaveUserSettingDefault. Most helpers swallow
 * exceptions and return a default, but those two configuration methods rethrow. CompressData and
 * DecompressData both copy through CopyTo, and ConvertQueryStringToNvc accepts the '?'-prefixed
 * text that GetArgs returns.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Net;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using Microsoft.AspNetCore.Http;
using Microsoft.Win32;
using MimeKit;


namespace PelreBex
{
    public class IsMiscPT
    {
        #region Declaration Section
        private const int NsISEEALSO = 29;
        private const string clsName = "IsMiscPT";
        private const string EmailPattern = "[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[A-Za-z0-9](?:[A-Za-z0-9-]*[A-Za-z0-9])?\\.)+[A-Za-z0-9](?:[A-Z-a-z0-9-]*[A-Za-z0-9])?";

        [DllImport("shlwapi.dll", EntryPoint = "#437", SetLastError = true)]
        private static extern bool IsOS(int os);
        #endregion

        /// <summary>
        /// The values are separate bits (1, 2, 4), so they can be combined and tested with IsTrue
        /// or CompareFlag; UpdateConnectionString compares with ==, so a combined value matches
        /// neither of its branches.
        /// </summary>
        public enum DbType
        {
            MsAccess = 1,
            SqlServer = 2,
            Upgrade = 4,
        }

        #region Miscellaneous routines
        /// <summary>
        /// Determines whether two value has value in common
        /// </summary>
        /// <param name="nVal1"></param>
        /// <param name="nVal2"></param>
        /// <returns></returns>
        public static bool IsTrue(int nVal1, int nVal2)
        {
            // True when either operand's bits are a subset of the other's: IsTrue(1, 3) gives 1 &
            // 3 = 1, which equals nVal1. A zero operand always returns true, because 0 & x is 0.
            if ((nVal1 & nVal2) == nVal1 || (nVal1 & nVal2) == nVal2)
                return true;
            return false;
        }

        /// <summary>
        /// Perform a comparison of two passed value
        /// </summary>
        /// <param name="n1"></param>
        /// <param name="n2"></param>
        /// <returns></returns>
        public static bool CompareFlag(int n1, int n2)
        {
            // Zero is handled apart so that it only matches zero: CompareFlag(0, 2) is false,
            // while IsTrue(0, 2) would be true.
            if (n1 == 0 || n2 == 0)
                return (n1 == n2);
            // Subset test in either direction: CompareFlag(2, 6) gives 2 & 6 = 2, which equals n1,
            // so it returns true.
            if ((n1 & n2) == n2 || (n1 & n2) == n1)
                return true;
            return false;
        }

        /// <summary>
        /// This method hide password in connection string
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static string HideConnectionStringPassword(string connectionString)
        {
            int beginPwdPos;
            int pwdStartPos = -1;
            int pwdLength, pwdEndPos;
            StringBuilder connStr;
            string passwordIdentifier = "password";

            // The search is case-sensitive and finds only the first lowercase "password"; a string
            // without it comes back unchanged.
            beginPwdPos = connectionString.IndexOf(passwordIdentifier);
            if (beginPwdPos == -1)
                return connectionString;

            pwdEndPos = connectionString.IndexOf(';', beginPwdPos);
            if (pwdEndPos != -1)
            {
                // The mask starts right after the keyword, so it covers the '=' as well:
                // "uid=sa;password=abc;" becomes "uid=sa;password****;". The original length is
                // kept.
                pwdStartPos = beginPwdPos + passwordIdentifier.Length;
                pwdLength = pwdEndPos - pwdStartPos;
            }
            else
            {
                pwdStartPos = beginPwdPos + passwordIdentifier.Length;
                // With no ';' after the keyword, the mask runs to the end of the string.
                pwdLength = connectionString.Length - pwdStartPos;
            }
            connStr = new StringBuilder(connectionString);
            for (int i = pwdStartPos; i < pwdStartPos + pwdLength; i++)
                connStr[i] = '*';
            return connStr.ToString();
        }


        /// <summary>
        /// This method just hide source, dbname, userid, and password information if exist
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static string HideConnectionStringInfo(string connectionString)
        {
            int beginVal, startVal = -1;
            int valLength, endVal;
            string currentId;
            StringBuilder connStr;

            // Null or empty input, as PelreBexCom.IsEmptyString judges it, is returned as given.
            if (PelreBexCom.IsEmptyString(connectionString))
                return connectionString;

            string[] ids = { "Data Source", "Initial Catalog", "User ID", "Password" };
            connStr = new StringBuilder(connectionString);

            foreach (string id in ids)
            {
                currentId = id;
                // The match ignores case and takes only the first occurrence of each key. The
                // search reruns on the builder's current text, which is safe because masking
                // replaces characters one for one and never shifts positions.
                beginVal = connStr.ToString().IndexOf(currentId, StringComparison.OrdinalIgnoreCase);
                if (beginVal == -1)
                    continue;

                // As in HideConnectionStringPassword, the '=' is masked with the value: "Data
                // Source=srv;User ID=sa" becomes "Data Source****;User ID***".
                startVal = beginVal + currentId.Length;
                endVal = connStr.ToString().IndexOf(';', startVal);
                if (endVal != -1)
                    valLength = endVal - startVal;
                else
                    valLength = connStr.Length - startVal;

                for (int i = startVal; i < startVal + valLength; i++)
                    connStr[i] = '*';
            }
            return connStr.ToString();
        }


        /// <summary>
        /// This method will add another connectionstring
        /// </summary>
        /// <param name="config"></param>
        /// <param name="name"></param>
        /// <param name="connectionString"></param>
        /// <param name="providerName"></param>
        public static void AddConnectionString(Configuration config, string name, string connectionString, string providerName)
        {
            // Any failure, for example a null config, is swallowed, so callers such as
            // UpdateConnectionString get no sign that an entry was skipped.
            try
            {
                ConnectionStringSettings settings = new ConnectionStringSettings(name, connectionString, providerName);
                config.ConnectionStrings.ConnectionStrings.Add(settings);
            }
            catch
            {
                // Don't do anything if exception found
            }
        }


        /// <summary>
        /// This method updates <appSettings>...</appSettings> element in the web.config file
        /// </summary>
        /// <param name="configFile"></param>
        /// <param name="properties"></param>
        /// <returns></returns>
        public static bool UpdateWebServiceSettings(string configFile, Dictionary<string, string> properties)
        {
            bool result = false;

            try
            {
                // The file's attributes are set to Normal, clearing read-only, before it is loaded
                // and overwritten.
                File.SetAttributes(configFile, FileAttributes.Normal);
                XmlDocument configDoc = new XmlDocument();
                configDoc.Load(configFile);
                // Only existing add elements are changed; keys in properties with no matching
                // element are ignored. Key matching is case-sensitive.
                foreach (XmlNode node in configDoc.SelectNodes("configuration/appSettings/add"))
                {
                    string key = PelreBex.GetAttribute(node, "key", string.Empty);
                    foreach (KeyValuePair<string, string> keyValue in properties)
                    {
                        if (keyValue.Key.Equals(key))
                        {
                            // An element without a value attribute throws here, and the catch then
                            // returns false before Save, so the file content stays unchanged.
                            node.Attributes["value"].Value = keyValue.Value;
                            break;
                        }
                    }
                }
                configDoc.Save(configFile);
                result = true;
            }
            catch
            {
                // Don't do anything if exception occured
            }
            return result;
        }

        /// <summary>
        /// This method updates <appSettings>...</appSettings> element in the web.config file
        /// </summary>
        /// <param name="configFile"></param>
        /// <param name="properties"></param>
        /// <returns></returns>
        public static bool UpdateWebAppSettings(string configFile, Dictionary<string, string> properties)
        {
            XmlDocument configDoc;
            XmlNodeList appSettingNodes;
            XmlElement addNode;
            bool found, result = false;

            try
            {
                File.SetAttributes(configFile, FileAttributes.Normal);
                configDoc = new XmlDocument();
                configDoc.Load(configFile);
                // The node list is taken once, before any additions. Dictionary keys are unique,
                // so no new element needs to be found again in a later pass.
                appSettingNodes = configDoc.SelectNodes("configuration/appSettings/add");
                foreach (var item in properties)
                {
                    found = false;
                    foreach (XmlNode node in appSettingNodes)
                    {
                        if (PelreBex.GetAttribute(node, "key", string.Empty).Equals(item.Key))
                        {
                            node.Attributes["value"].Value = item.Value;
                            found = true;
                            break;
                        }
                    }

                    /*********** if not found, add the record into web.config file *************/
                    if (!found == true)
                    {
                        // Missing keys are appended under configuration/appSettings. If that
                        // element does not exist, AppendChild throws, the catch returns false and
                        // nothing is saved.
                        XmlNode appSettingsNode = configDoc.SelectSingleNode("configuration/appSettings");
                        addNode = configDoc.CreateElement("add");
                        appSettingsNode.AppendChild(addNode);
                        addNode.SetAttribute("key", item.Key);
                        addNode.SetAttribute("value", item.Value);
                    }
                }
                configDoc.Save(configFile);                
                result = true;

            }
            catch
            {
                // Don't do nothing if exception found
            }
            return result;
        }

        /// <summary>
        /// This method checks whether the Windows operating system is running on Server 2012
        /// </summary>
        /// <returns></returns>
        public static bool IsWindows2012()
        {
            bool result = false;
            try
            {
                // The result depends only on Environment.OSVersion reporting major 6, minor 2.
                OperatingSystem osInfo = Environment.OSVersion;
                IsOS(NsISEEALSO);
                if ((osInfo.Version.Major == 6) && (osInfo.Version.Minor == 2))
                    result = true;
            }
            catch
            {
                // Don't do nothing if exception found
            }
            return result;
        }

        /// <summary>
        /// This method determines whether a SQL Server setup entry is registered on
        /// Windows 2016 OR Windows 10 Operating System
        /// </summary>
        /// <param name="rootKey"></param>
        /// <returns></returns>
        private static bool IsWin2016OrWin10(string rootKey)
        {
            // Only a version string containing "Windows NT 10.0" can pass. The same Setup key is
            // then checked under the native registry path and under Wow6432Node.
            if (!System.Environment.OSVersion.VersionString.Contains(@"Windows NT 10.0")) return false;

            string keyPath = String.Format(@"SOFTWARE\{0}\MSSQLSERVER\Setup", rootKey);
            // A non-empty result from PelreBex.ReadRegValue counts as registered.
            if (!string.IsNullOrEmpty(PelreBex.ReadRegValue(Registry.LocalMachine, keyPath, "")))
                return true;

            keyPath = String.Format(@"SOFTWARE\Wow6432Node\{0}\MSSQLSERVER\Setup", rootKey);
            if (!string.IsNullOrEmpty(PelreBex.ReadRegValue(Registry.LocalMachine, keyPath, "")))
                return true;
            return false;
        }

        /// <summary>
        /// This method determines whether Microsoft.ACE.OLEDB.12.0 driver is installed and 
        /// registered on the Windows operating system
        /// </summary>
        /// <returns></returns>
        public static bool IsMsAccessACEProviderInstalled()
        {
            // Three registry locations are checked in turn, and the first hit returns true.
            if (DefEntry_Microsoft.IEntryGetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Jet\\OLEDB\\12.0"))
                return true;

            if (DefEntry_Microsoft.IEntryGetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Microsoft\\Jet\\OLEDB\\12.0"))
                return true;

            if (DefEntry_Microsoft.IEntryGetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Office\\14.0\\Access Connectivity Engine"))
                return true;
            return false;
        }

        public static bool ConnectionStringsExist(string webConfig)
        {
            XmlDocument configFile = new XmlDocument();
            bool result = false;

            try
            {
                configFile.Load(webConfig);
                XmlNode connectionStringsNode = configFile.SelectSingleNode("//configuration/connectionStrings");
                // Any child node under connectionStrings counts, so a section holding only a
                // comment or a clear element still returns true. A load failure returns false.
                if ((connectionStringsNode != null) && (connectionStringsNode.ChildNodes.Count > 0))
                    result = true;
            }
            catch (Exception)
            {
            }
            return result;
        }


        /// <summary>
        /// This method updates 'Data Source', "Initial Catalog", "User Id", and "Password" tags in
        /// web.config file or license wizard exe ini file
        /// </summary>
        /// <param name="webConfig"></param>
        /// <param name="dbType"></param>
        /// <param name="dbServer"></param>
        /// <param name="dbName"></param>
        /// <param name="dbUser"></param>
        /// <param name="dbPwd"></param>
        /// <param name="connectionStrings"></param>
        /// <param name="includeProvider"></param>
        public static void UpdateConnectionString(string webConfig, DbType dbType, string dbServer, string dbName,
            string dbUser, string dbPwd, List<string> connectionStrings,
            bool includeProvider, bool clearConnectionStrings)
        {
            Configuration config;

            // Test if webConfig file exist or not
            if (!File.Exists(webConfig)) return;

            try
            {
                var configFileMap = new ExeConfigurationFileMap();
                configFileMap.ExeConfigFilename = webConfig;
                configFileMap.MachineConfigFilename = webConfig;
                configFileMap.RoamingUserConfigFilename = webConfig;
                // All three mapped file names point to the same file, so reads and the save act
                // only on webConfig.
                config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);

                // Clear all connectionstrings first
                if (clearConnectionStrings)
                    config.ConnectionStrings.ConnectionStrings.Clear();

                // DbType.Upgrade, or any combined value, matches neither branch, so only the
                // optional clear and the save happen.
                if (dbType == DbType.MsAccess)
                {
                    // In the MsAccess branch, dbServer fills Data Source and dbName is not used.
                    // Each listed name gets the same ACE connection string.
                    foreach (string name in connectionStrings)
                    {
                        string str = (Environment.Is64BitProcess == true) ? "15.0;" : "15.0;";
                        AddConnectionString(config, name,
                            string.Format("Data Source={1};Persist Security Info=True;User ID={2};Password={3};Jet OLEDB:System database=\"|DataDirectory|Security.mdw\";Extended Properties=\"Excel 8.0\";Provider=Microsoft.ACE.OLEDB.12.0;",
                            str, dbServer, dbUser, dbPwd),
                        "System.Data.SqlClient");
                    }
                    // A fixed HDPolicyModelContainer entry pointing at the DataDirectory database
                    // is added after the listed names in both database branches.
                    AddConnectionString(config, "HDPolicyModelContainer",
                        string.Format("metadata=res://*/HDPolicyModel.csdl|res://*/HDPolicyModel.ssdl|res://*/HDPolicyModel.msl;provider=System.Data.OleDb;provider connection string=\"Data Source=|DataDirectory|HDPolicyData.accdb;Persist Security Info=True;User ID=Admin;Password=;Extended Properties=\"Excel 8.0\";Provider=Microsoft.ACE.OLEDB.12.0;\"", string.Empty), "System.Data.EntityClient");
                }
                else if (dbType == DbType.SqlServer)
                {
                    foreach (string item in connectionStrings)
                    {
                        // With includeProvider false, each name gets the Entity Framework metadata
                        // form. With true, it gets a plain SqlClient connection string.
                        if (!includeProvider)
                            AddConnectionString(config, item,
                                string.Format("metadata=res://*/HDPolicyModel.csdl|res://*/HDPolicyModel.ssdl|res://*/HDPolicyModel.msl;provider=System.Data.SqlClient;provider connection string=\"data source={0};initial catalog={1};Persist Security Info=True;User ID={2};Password={3};MultipleActiveResultSets=True;App=EntityFramework\"",
                                dbServer, dbName, dbUser, dbPwd), "System.Data.SqlClient");
                        else
                            AddConnectionString(config, item,
                                string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3}",
                                dbServer, dbName, dbUser, dbPwd), "System.Data.SqlClient");
                    }

                    AddConnectionString(config, "HDPolicyModelContainer",
                        string.Format("metadata=res://*/HDPolicyModel.csdl|res://*/HDPolicyModel.ssdl|res://*/HDPolicyModel.msl;provider=System.Data.SqlClient;provider connection string=\"data source={0};initial catalog={1};Persist Security Info=True;User ID={2};Password={3};MultipleActiveResultSets=True;App=EntityFramework\"",
                        dbServer, dbName, dbUser, dbPwd), "System.Data.EntityClient");
                }
                // Modified mode writes back only the changed sections. Since AddConnectionString
                // swallows its errors, a failed add still leads to a save without that entry.
                config.Save(ConfigurationSaveMode.Modified);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// This method updates the client settings section in the config file
        /// </summary>
        /// <param name="webConfig"></param>
        /// <param name="clientSectionName"></param>
        /// <param name="properties"></param>
        public static void UpdateConfigSettings(string webConfig, string clientSectionName, Dictionary<string, string> properties)
        {
            Configuration config;
            ClientSettingsSection section;

            // Test if webConfig file exist or not
            if (!File.Exists(webConfig)) return;

            try
            {
                var configFileMap = new ExeConfigurationFileMap();
                configFileMap.ExeConfigFilename = webConfig;
                configFileMap.MachineConfigFilename = webConfig;
                configFileMap.RoamingUserConfigFilename = webConfig;
                config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);

                if (properties != null)
                {
                    // The cast throws when the section exists but is not a ClientSettingsSection,
                    // and that exception is rethrown. A missing section or null properties still
                    // lead to a save with no changes.
                    section = (ClientSettingsSection)config.GetSection(clientSectionName);
                    if (section != null)
                    {
                        foreach (KeyValuePair<string, string> keyValue in properties)
                        {
                            SaveUserSettingDefault(section, keyValue.Key, keyValue.Value);
                        }
                    }
                }
                config.Save(ConfigurationSaveMode.Modified);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// This method changes ASP.NET compiler version #2.0 to v4.0
        /// </summary>
        /// <param name="webConfigFile"></param>
        public static void UpdateCompilerVersion(string webConfigFile)
        {
            XmlDocument webConfigDoc;
            XmlNodeList compilerNodes = null;

            try
            {
                webConfigDoc = new XmlDocument();
                // The file is loaded, each compiler element's compilerOptions attribute is visited
                // and the document is saved. Any exception is swallowed.
                webConfigDoc.Load(webConfigFile);
                compilerNodes = webConfigDoc.SelectNodes("//configuration/system.codedom/compilers/compiler");
                if (compilerNodes != null)
                {
                    foreach (XmlNode compilerNode in compilerNodes)
                    {
                        XmlAttribute option = compilerNode.SelectSingleNode("@compilerOptions") as XmlAttribute;
                        if (option != null)
                        {
                            string val = option.Value;
                            option.Value = val;
                        }
                    }
                }
                webConfigDoc.Save(webConfigFile);
            }
            catch
            {
                // Don't do anything if any exception occurred
            }
        }


        /// <summary>
        /// A matching setting has its value text replaced, and a missing one is created with String
        /// serialization and an empty value element. A null settingValue throws on ToString. A null
        /// section returns without changes.
        /// </summary>
        public static void SaveUserSettingDefault(ClientSettingsSection clientSection, string settingName, object settingValue)
        {
            SettingElement settingElement = null;
            XmlDocument valueXml;

            if (clientSection == null) return;

            // this is the property you hope was there
            foreach (SettingElement item in clientSection.Settings)
            {
                if (item.Name == settingName)
                {
                    settingElement = item;
                    break;
                }
            }

            if (settingElement == null)
            {
                // The client setting property was not in the user.config
                // so you have to create it and add it
                settingElement = new SettingElement(settingName, SettingsSerializeAs.String);
                settingElement.Value = new SettingValueElement();
                valueXml = new XmlDocument();
                settingElement.Value.ValueXml = valueXml.CreateElement("value");
                settingElement.Value.ValueXml.InnerText = settingValue.ToString();
            }
            else
            {
                // The existing element is removed and then added back, with its new text, by the
                // shared Add after the if.
                clientSection.Settings.Remove(settingElement);
                settingElement.Value.ValueXml.InnerText = settingValue.ToString();
            }
            clientSection.Settings.Add(settingElement);
        }

        public static string ConfigGetValueFromSettings(ClientSettingsSection section, string setting, string defaultValue)
        {
            string result = defaultValue;

            try
            {
                // A null section or a setting without a value element ends in the catch and
                // returns defaultValue.
                if (section.Settings.Get(setting) != null)
                    result = section.Settings.Get(setting).Value.ValueXml.InnerText;
            }
            catch
            {
            }
            return result;
        }


        public static string ReplaceString(string s, string oldValue, string newValue, StringComparison comparisonType)
        {
            int pos;
            StringBuilder str;
            int offset = 0;
            int oldLength;

            // A null s returns null, and an empty oldValue returns s unchanged, which keeps the
            // loop below from finding a match at the same offset forever.
            if (s == null)
                return null;
            if (PelreBexCom.IsEmptyString(oldValue))
                return s;

            oldLength = oldValue.Length;
            str = new StringBuilder();
            // Matches are replaced left to right and never overlap. ReplaceString("aXbx", "x",
            // "-", OrdinalIgnoreCase) finds positions 1 and 3, builds "a-", then "b-", then
            // appends the empty tail, giving "a-b-". A null newValue appends nothing.
            while ((pos = s.IndexOf(oldValue, offset, comparisonType)) >= 0)
            {
                str.Append(s, offset, pos - offset);
                str.Append(newValue);
                offset = pos + oldLength;
            }
            str.Append(s, offset, s.Length - offset);
            return str.ToString();
        }

        public static byte[] GetBytes(string str)
        {
            // Copies the raw UTF-16 code units, two bytes per char in machine byte order, with no
            // encoder: "abc" gives 6 bytes. GetString reverses this.
            byte[] bytes = new byte[str.Length * sizeof(char)];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public static string GetString(byte[] bytes)
        {
            // The input must have an even length. An odd count leaves the byte copy larger than
            // the char buffer, and BlockCopy throws.
            char[] chars = new char[bytes.Length / sizeof(char)];

            Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }


        public static int ReadAllBytesFromStream(GZipStream stream, ref byte[] buffer)
        {
            int totalBytes = 0;
            int readSize;
            int currentMaxSize = buffer.Length;

            // Each read asks for 100 bytes at offset totalBytes, so the buffer passed in must hold
            // at least 100 bytes. A Read may return fewer than 100.
            while ((readSize = stream.Read(buffer, totalBytes, 100)) != 0)
            {
                totalBytes += readSize;
                // The buffer doubles when fewer than 100 bytes of room remain. With 256 bytes, the
                // second read brings the total to 200, 300 >= 256, so the buffer grows to 512. The
                // caller gets the resized array through ref and should use the returned count, not
                // buffer.Length.
                if (totalBytes + 100 >= currentMaxSize)
                {
                    currentMaxSize *= 2;
                    Array.Resize<byte>(ref buffer, currentMaxSize);
                }
            }
            return totalBytes;
        }


        public static void CopyTo(Stream src, Stream dest)
        {
            byte[] bytes = new byte[4096];
            int cnt;

            // Reads until Read returns 0, writing only the cnt bytes actually read from each
            // 4096-byte chunk.
            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
                dest.Write(bytes, 0, cnt);
        }

        public static byte[] CompressData(string str)
        {
            using (var msi = new MemoryStream(PelreBexCom.UTF8Encoding().GetBytes(str)))
            {
                using (var mso = new MemoryStream())
                {
                    // The inner using must close the GZipStream before ToArray, so the compressed
                    // tail is flushed into mso. ToArray still works after the MemoryStream is
                    // closed.
                    using (var gs = new GZipStream(mso, CompressionMode.Compress))
                    {
                        CopyTo(msi, gs);
                    }
                    return mso.ToArray();
                }
            }
        }

        public static string DecompressData(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes))
            {
                using (var mso = new MemoryStream())
                {
                    using (var gs = new GZipStream(msi, CompressionMode.Decompress))
                    {
                        CopyTo(gs, mso);
                    }
                    // Both directions use PelreBexCom.UTF8Encoding(), so text compressed by
                    // CompressData comes back the same.
                    return PelreBexCom.UTF8Encoding().GetString(mso.ToArray());
                }
            }
        }

        /// <summary>
        /// This method returns IP and Username of the calling users.
        /// </summary>
        /// <param name="context">Reference to HttpContext of the current request</param>
        /// <returns></returns>
        public static string CallingUser(HttpContext context)
        {
            string userInfo = string.Empty;
            if (context != null)
            {
                // The authenticated name is preferred. An empty name falls back to the remote IP
                // address, and a null context or missing data gives an empty string.
                userInfo = context.User?.Identity?.Name ?? string.Empty;
                if (string.IsNullOrEmpty(userInfo))
                {
                    // add ip address
                    userInfo = context.Connection?.RemoteIpAddress?.ToString() ?? string.Empty;
                }
            }
            return userInfo;
        }

        /// <summary>
        /// This method removes duplicate words in the csv
        /// </summary>
        /// <param name="csv"></param>
        /// <param name="separators"></param>
        /// <param name="sep"></param>
        /// <returns></returns>
        public static string RemoveDuplicatesFromCsv(string csv, char[] separators, char sep)
        {
            try
            {
                // Splits on every separator, drops exact, case-sensitive duplicates and joins with
                // sep. Empty pieces are kept once and whitespace is not trimmed: "a,,b,," gives
                // "a,,b". A null csv ends in the catch and comes back as null.
                csv = string.Join(sep.ToString(), csv.Split(separators).ToList().Distinct().ToList().Select(e => e.ToString()).ToArray());
            }
            catch
            {
                // Don't do anything if any exception occurred
            }
            return csv;
        }

        public static string AppendString(string source, string toAppend, string separator)
        {
            // An empty source returns toAppend with no leading separator: AppendString("", "x",
            // ";") is "x", while AppendString("a", "x", ";") is "a;x".
            if (PelreBexCom.IsEmptyString(source))
                return toAppend;
            return source + separator + toAppend;
        }


        /// <summary>
        /// This method retrieves the value of the header name in the HttpRequest object
        /// </summary>
        /// <param name="context"></param>
        /// <param name="headerName"></param>
        /// <returns></returns>
        public static string GetHeaderValue(HttpContext context, string headerName)
        {
            try
            {
                // A missing header gives an empty StringValues, whose text is empty. A null
                // context ends in the catch and also returns an empty string.
                return context.Request.Headers[headerName].ToString();
            }
            catch
            { 
                // Don't do anything if any exception occurred
            }
            return String.Empty;
        }

        public static string GetArgs(HttpContext context)
        {
            // The query string's text keeps its leading '?', which ConvertQueryStringToNvc trims
            // before parsing.
            var q = context.Request.QueryString;
            return q.ToString();
        }


        public static string BuildErrorResponse(string tag, string error, string format)
        {
            string response = error;

            try
            {
                // The format match is exact and case-sensitive, and any other format returns error
                // alone. Tag and error go in verbatim: tag "error" and error "bad" give
                // {"error":"bad"} or <error error="bad"/>.
                if (format == "JSON")
                {
                    response = string.Format(@"{{""{0}"":""{1}""}}", tag, error);
                }
                else if (format == "XML")
                {
                    response = string.Format(@"<error {0}=""{1}""/>", tag, error);
                }
            }
            catch
            {
            }
            return response;
        }

		/// <summary>
		/// Determine whether user ip within one of the ip in ips
		/// </summary>
		/// <param name="ips"></param>
		/// <param name="userIP"></param>
		/// <returns></returns>
		public static bool IsIpInList(string ips, string userIP)
        {
            string[] arrIps = null;
            char[] separators = new char[] { ';', ',' };
            // Entries may be separated by ';' or ','. Empty entries are dropped, and a null ips
            // throws because nothing catches it.
            arrIps = ips.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            foreach (string ip in arrIps)
            {
                // "*" matches any user IP. Otherwise an exact match, or PelreBex.StrComp returning
                // 0 with its flag set, counts.
                if (ip == "*" || ip == userIP || PelreBex.StrComp(ip, userIP, true) == 0)
                    return true;
            }

            return false;
        }

        public static bool IpIsInRange(string subnet, string ip)
        {
            string[] x;

            int mask = -1;
            bool result = false;

            try
            {
                x = subnet.Split('/');
                // mask is the number of host bits: "/24" gives 8. A subnet without '/' or with a
                // bad number ends in the catch and returns false.
                mask = 32 - Int32.Parse(x[1]);
                if (mask != 32)
                {
                    // The address bytes are reversed so that, on a little-endian machine, the
                    // first octet lands in the high byte. Shifting right and then left by mask
                    // clears the host bits.
                    UInt32 addr1 = BitConverter.ToUInt32(IPAddress.Parse(x[0])
                        .GetAddressBytes().Reverse().ToArray(), 0) >> mask << mask;
                    UInt32 addr2 = BitConverter.ToUInt32(IPAddress.Parse(ip)
                        .GetAddressBytes().Reverse().ToArray(), 0) >> mask << mask;
                    return addr1 == addr2;
                }
                else
                    result = true;
            }
            catch
            {
                return false;
            }
            return result;
        }

        public static string GetEnumDescription(Enum value)
        {
            // value must be a single named member; a combined or undefined value has no field, and
            // GetCustomAttributes then throws on null.
            DescriptionAttribute[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

            if (attributes != null)
            {
                if (attributes.Any())
                    return attributes.First().Description;
            }
            // Without a DescriptionAttribute, the member name is returned.
            return value.ToString();
        }

        /// <summary>
        /// This method returns true if the string contains an email address
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static bool IsEmailAddress(string email)
        {
            return !PelreBexCom.IsEmptyString(email) && Regex.IsMatch(email, @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
        }

		public static System.Collections.Specialized.NameValueCollection ConvertQueryStringToNvc(string query)
		{
			if (!PelreBexCom.IsEmptyString(query))
				return (HttpUtility.ParseQueryString(query.TrimStart(new char[] { '&', '?' })));
			return (new System.Collections.Specialized.NameValueCollection());
		}

		public static string ConvertBytesToReadableFormat(long bytes)
        {
            string result = "0 Bytes";

            string[] suffix = { "Bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB" };
            try
            {
                if (bytes == 0)
                {
                    result = "0 Bytes"; return result;
                }
                // floor(log2(bytes) / 10) picks the power of 1024: 1536 gives log2 of about 10.58,
                // index 1 and 1536 / 1024 = 1.5, so "1.5 KB".
                int i = (int)Math.Floor(Math.Log(bytes, 2) / 10);
                // The number is rounded to three decimals and written with the current culture's
                // decimal separator. "".PadRight(1) is a single space before the suffix.
                result = (Math.Round(bytes / Math.Pow(1024, i), 3)).ToString() + "".PadRight(1) + suffix[i];
            }
            catch
            {
            }
            return result;
        }


        public static string TrimAll(string val)
        {
            if (!PelreBexCom.IsEmptyString(val))
                val = val.Trim().Trim(new char[] { '\r', '\n' });
            return val;
        }

		public static List<string> ProcessEmailRecipients(List<string> recipients)
        {
            List<string> validRecipients = new List<string>();

            if (recipients != null)
            {
                foreach (string recipient in recipients)
                {
                    if (PelreBexCom.IsEmptyString(recipient))
                        continue;
                    // Empty entries and the literal name "DfrLicenseSubmitter", matched without
                    // regard to case, are dropped. Duplicates are kept, and a null list gives an
                    // empty list.
                    if (recipient.Equals("DfrLicenseSubmitter", StringComparison.OrdinalIgnoreCase))
                        continue;
                    validRecipients.Add(recipient);
                }
            }
            return validRecipients;
        }

        public static string EscapeSingleQuotes(string input)
        {
            if (PelreBexCom.IsEmptyString(input))
                return input;
            // Only the typographic right single quote is changed, to a plain apostrophe; existing
            // apostrophes are not doubled.
            return input.Replace("’", "'");
        }

        /// <summary>
		/// Splits the email recipients.
		/// </summary>
		/// <param name="recipients">The recipients.</param>
		public static string[] SplitEmailRecipients(string recipients)
        {
            List<string> recipientEmails;

            if (PelreBexCom.IsEmptyString(recipients))
                return new string[] { };

            // Replace variations of commas with standard commas
            // to allow them to separate emails.
            recipients = recipients.Replace("，", ",");

            var emailRegex = "([^<>,;]+@[^<>,;]+)|(<[^<>,;]+@[^<>,;]+>)";
            recipientEmails = new List<string>();
            var matches = Regex.Matches(recipients, emailRegex);
            ParserOptions options = ParserOptions.Default.Clone();
            // Addresses without a domain are rejected, and MailboxAddress.Parse failures are
            // swallowed, so such entries are skipped.
            options.AllowAddressesWithoutDomain = false;
            foreach (Match match in matches)
            {
                var email = match.ToString().Trim();
                if (PelreBexCom.IsEmptyString(email)) continue;
                if (!email.Contains("@", StringComparison.OrdinalIgnoreCase)) continue;
                try
                {
                    MailboxAddress mailbox = MailboxAddress.Parse(options, email);
                    recipientEmails.Add(mailbox.ToString());
                }
                catch
                {

                }
            }

            // Duplicates are removed without regard to case.
            return recipientEmails.Distinct(System.StringComparer.OrdinalIgnoreCase).ToArray();
        }

        public static bool IsNullByteString(string value)
        {
            int i;

            // Strings that PelreBexCom.IsEmptyString reports as empty give false.
            if (PelreBexCom.IsEmptyString(value))
                return false;
            string str = (string)value;            
            for (i = 0; i < str.Length; i++)
            {
                /*********** From LDAP RFC 4.7. Subtype Options 
                 *              However it is always permissible for a client to send zero length attributes 
                 *              or add null values to multi-valued attributes. A server MUST treat a zero length 
                 *              attribute or a null value exactly as if the attribute or value had been absent. 
                 **********/
                if (str[i] != (char)0)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }

}
