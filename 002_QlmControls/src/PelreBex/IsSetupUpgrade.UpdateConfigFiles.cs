/*
 * Moves settings from a legacy XML web.config into a JSON appsettings file for two web
 * applications, and pushes shared values into several appsettings files. Each migration method
 * first checks that both files exist and loads the XML and JSON. It stops if
 * QuickLicenseManager.IsTablesEnabled is already true. Otherwise it copies string, boolean and
 * integer values from the appSettings "add" entries, read through ReadXmlAttributeValue, into JSON
 * properties through UpdateJsonProperty. It rewrites the JSON file only when some update call
 * returned true, and then sets IsTablesEnabled so that a repeat run stops early.
 * UpdateAppSettingsFiles derives the shared values once and applies them to four fixed appsettings
 * paths under a root folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelreBex
{
    public partial class IsSetupUpgrade
    {
        /// <summary>
        /// Returns true only when at least one update reported a change and the JSON file was
        /// saved. False covers a missing file, an already-migrated file, nothing to migrate and any
        /// exception; message is assigned on every one of these paths so the caller can tell them
        /// apart.
        /// </summary>
        public static bool MigrateCustomerSiteWebConfigToAppSettings(string webConfigFile, string appSettingsFile, bool includeConnectionSettings, ref string message)
        {
            bool settingsChanged = false;

            // Both files must already exist, because the JSON file is parsed and rewritten in
            // place and is never created here.
            if (!File.Exists(webConfigFile))
            {
                message = string.Format("The '{0}' file could not be found.", webConfigFile);
                return false;
            }

            if (!File.Exists(appSettingsFile))
            {
                message = string.Format("The '{0}' file could not be found.", appSettingsFile);
                return false;
            }

            try
            {
                var configDoc = new XmlDocument();
                configDoc.Load(webConfigFile);

                // The QuickLicenseManager object is added in memory when it is missing, so later
                // updates have a target; it reaches disk only if something changes.
                var jsonObject = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(appSettingsFile));
                if (jsonObject["QuickLicenseManager"] == null)
                    jsonObject["QuickLicenseManager"] = new Newtonsoft.Json.Linq.JObject();

                var jsonSubObject = (Newtonsoft.Json.Linq.JObject)jsonObject["QuickLicenseManager"];
                // IsTablesEnabled works as the "already migrated" marker. This method sets it to
                // true whenever it saves, so a second run on the same file returns false here
                // without touching anything.
                if (jsonSubObject["IsTablesEnabled"] != null && jsonSubObject["IsTablesEnabled"].Value<bool>())
                {
                    message = string.Format("The '{0}' did not need to be migrated because it is configured with QLM Tables enabled (meaning that QLM Server shares the same customer sites databases).", appSettingsFile);
                    return false;
                }

                // The CustomerSite object only receives the CustomerPortal URL from the ORAHCM_IDM
                // section further down.
                if (jsonObject["CustomerSite"] == null)
                    jsonObject["CustomerSite"] = new Newtonsoft.Json.Linq.JObject();

                var jsonCustomerSiteObject = (Newtonsoft.Json.Linq.JObject)jsonObject["CustomerSite"];

                // The XPath is relative to the root element, so only an appSettings element that
                // is a direct child of the root is read. If there is none, this whole block is
                // skipped and only the ORAHCM_IDM section can produce changes.
                var customerSiteNode = configDoc.DocumentElement.SelectSingleNode("appSettings");
                if (customerSiteNode != null)
                {
                    // In each mapping the dictionary key is the JSON property written under
                    // QuickLicenseManager, and the value is the web.config "add" key that is read.
                    var appSettingKeysToReplace = new Dictionary<string, string>
                    {
                        {"DBPassword", "DBPassword"},
                        {"DBUser", "DBUser"},
                        {"DBName", "DBName"},
                        {"DBMySQLSocket", "DBMySQLSocket"},
                        {"DBMySQLPort", "DBMySQLPort"},
                        {"DatabaseType", "DatabaseType"},
                        {"AdminKey", "AdminKey"},
                        {"AdminEncryptionKeyOLD", "AdminEncryptionKeyOLD" },
                        {"AdminEncryptionKey", "AdminEncryptionKey" },
                        {"PermitEmailLogin", "PermitEmailLogin" },
                        {"NoDataAppName", "NoDataAppName" },
                        {"ActivationCachedDaysLimit", "ActivationCachedDaysLimit" },
                        {"ActivationCachedProductsLimit", "ActivationCachedProductsLimit" },
                        {"TokenExpiryDaysLimit", "TokenExpiryDaysLimit" },
                        {"ActivationReturnCodeDaysLimit", "ActivationReturnCodeDaysLimit" }
                    };

                    // The names differ only for the legacy entries. For example, JSON
                    // ConnectionSetting2 is filled from the web.config key
                    // LegacyConnectionSetting2. Dictionary.Add throws on a duplicate key, so these
                    // keys must not also appear in the initializer above.
                    if (includeConnectionSettings)
                    {
                        appSettingKeysToReplace.Add("ConnectionSetting1", "ConnectionSetting1");
                        appSettingKeysToReplace.Add("ConnectionSetting2", "LegacyConnectionSetting2");
                        appSettingKeysToReplace.Add("ConnectionSetting3", "LegacyConnectionSetting3");
                        appSettingKeysToReplace.Add("ConnectionSetting4", "LegacyConnectionSetting4");
                        appSettingKeysToReplace.Add("ConnectionSetting5", "ConnectionSetting5");
                    }

                    // Values are parsed with bool.TryParse, which accepts "true" or "False" in any
                    // case. Values such as "1" or "yes" fail and are skipped, leaving the JSON
                    // property as it was.
                    var booleanAppSettingKeysToReplace = new Dictionary<string, string>
                    {
                        {"AddNewDefaultWebSettings", "AddNewDefaultWebSettings" },
                        {"IsAzure","IsAzure" },
                        {"GoToLoginScreenOnLogout", "GoToLoginScreenOnLogout" },
                        {"BooleanSetting4", "BooleanSetting4" },
                        {"BooleanSetting5", "BooleanSetting5" },
                        {"BooleanSetting6", "BooleanSetting6" },
                        {"BooleanSetting7", "BooleanSetting7" },
                        {"BooleanSetting8", "BooleanSetting8" },
                        {"BooleanSetting9", "BooleanSetting9" },
                        {"BooleanSetting10", "BooleanSetting10" },
                        {"BooleanSetting11", "BooleanSetting11" },
                        {"BooleanSetting12", "BooleanSetting12" },
                        {"BooleanSetting13", "BooleanSetting13" },
                        {"BooleanSetting14", "BooleanSetting14" },
                        {"BooleanSetting15", "BooleanSetting15" },
                        {"BooleanSetting16", "BooleanSetting16" },
                        {"BooleanSetting17", "BooleanSetting17" },
                        {"BooleanSetting18", "BooleanSetting18" },
                        {"BooleanSetting19", "BooleanSetting19" },
                        {"BooleanSetting20", "BooleanSetting20" },
                        {"BooleanSetting21", "BooleanSetting21" },
                        {"BooleanSetting22", "BooleanSetting22" },
                        {"BooleanSetting23", "BooleanSetting23" },
                        {"BooleanSetting24", "BooleanSetting24" },
                        {"BooleanSetting25", "BooleanSetting25" },
                        {"BooleanSetting26", "BooleanSetting26" }
                    };

                    // Values must parse as Int32. For example, "30" is written as the number 30,
                    // while "abc" or "3000000000" (above Int32.MaxValue) fails and is skipped.
                    var numericAppSettingKeysToReplace = new Dictionary<string, string>
                    {
                        {"ActionCode", "ActionCode" },
                        {"ChallengeCodeOLD","ChallengeCodeOLD" },
                        {"NumericSetting3", "NumericSetting3" },
                        {"NumericSetting4", "NumericSetting4" }
                    };

                    foreach (var appSetting in appSettingKeysToReplace)
                    {
                        // Only DBPassword goes through QlmEncryption.EncodeV6, and this happens
                        // before the empty check below.
                        var keysToEncryptAppSettingKeys = new List<string>
                        {
                            "DBPassword"
                        };

                        string newAppSettingValue = ReadXmlAttributeValue(customerSiteNode, appSetting.Value);
                        if (keysToEncryptAppSettingKeys.Contains(appSetting.Value))
                        {
                            newAppSettingValue = QlmLicenseLib.QlmEncryption.EncodeV6(newAppSettingValue);
                        }

                        // Missing or empty entries are skipped, so existing JSON values are kept
                        // rather than cleared.
                        if (!string.IsNullOrEmpty(newAppSettingValue))
                        {
                            // The |= keeps settingsChanged true once any update call has returned
                            // true; a later false cannot reset it.
                            settingsChanged |= UpdateJsonProperty(jsonSubObject, appSetting.Key, newAppSettingValue);
                        }
                    }

                    foreach (var booleanAppSettingKeyToReplace in booleanAppSettingKeysToReplace)
                    {
                        string booleanAppSettingValue = ReadXmlAttributeValue(customerSiteNode, booleanAppSettingKeyToReplace.Value);
                        if (!string.IsNullOrEmpty(booleanAppSettingValue))
                        {
                            bool booleanAppSetting = false;
                            if (bool.TryParse(booleanAppSettingValue, out booleanAppSetting))
                            {
                                settingsChanged |= UpdateJsonProperty(jsonSubObject, booleanAppSettingKeyToReplace.Key, booleanAppSetting);
                            }
                        }
                    }

                    foreach (var numericAppSettingKeyToReplace in numericAppSettingKeysToReplace)
                    {
                        string numericAppSettingValue = ReadXmlAttributeValue(customerSiteNode, numericAppSettingKeyToReplace.Value);
                        if (!string.IsNullOrEmpty(numericAppSettingValue))
                        {
                            int numericAppSetting = 0;
                            if (int.TryParse(numericAppSettingValue, out numericAppSetting))
                            {
                                settingsChanged |= UpdateJsonProperty(jsonSubObject, numericAppSettingKeyToReplace.Key, numericAppSetting);
                            }
                        }
                    }

                    // This runs whenever appSettings exists and comes after the loops, so
                    // ConnectionSetting1 ends up as the literal "MigratedValue" even if a value
                    // was copied into it above.
                    settingsChanged |= UpdateJsonProperty(jsonSubObject, "ConnectionSetting1", "MigratedValue");
                }

                // Here the ORAHCM_IDM section is read whatever includeConnectionSettings is,
                // unlike in the portal migration below.
                var integrationNode = configDoc.DocumentElement.SelectSingleNode("ORAHCM_IDM");
                if (integrationNode != null)
                {
                    // A LicenseManagerWsUrl setting wins, and SoapApi is used only when it is
                    // absent. The attribute is "Value" with a capital V, unlike the lowercase
                    // "value" on appSettings "add" entries.
                    var apiInnerNode = integrationNode.SelectSingleNode("Setting[@Name=\"LicenseManagerWsUrl\"]") ??
                                       integrationNode.SelectSingleNode("Setting[@Name=\"SoapApi\"]");
                    if (apiInnerNode != null)
                    {
                        var apiSetting = apiInnerNode.Attributes["Value"]?.Value;
                        if (!string.IsNullOrEmpty(apiSetting))
                        {
                            // The URL passes through xmlHelper.RemoveEmptyValues and is then
                            // stored as CustomerSite.CustomerPortal.
                            apiSetting = xmlHelper.RemoveEmptyValues(apiSetting);
                            settingsChanged |= UpdateJsonProperty(jsonCustomerSiteObject, "CustomerPortal", apiSetting);
                        }
                    }
                }

                // Setting the marker before writing means the saved file always carries
                // IsTablesEnabled = true. The document is re-serialised with indentation, so its
                // original layout is not kept.
                if (settingsChanged)
                {
                    jsonSubObject["IsTablesEnabled"] = true;

                    File.WriteAllText(appSettingsFile, jsonObject.ToString(Newtonsoft.Json.Formatting.Indented));

                    message = string.Format("The '{0}' was migrated to '{1}'.", webConfigFile, appSettingsFile);
                }
                else
                {
                    message = "No settings needed to be migrated.";
                }
            }
            catch (Exception ex)
            {
                message = string.Format("An error occurred while migrating. {0}", ex.GetAllMessages());
                return false;
            }

            return settingsChanged;
        }

        /// <summary>
        /// Follows the same flow, early exits and return rules as the customer-site migration, with
        /// a smaller key set and the differences noted below.
        /// </summary>
        public static bool MigrateCustomerPortalApiWebConfigToAppSettings(string webConfigFile, string appSettingsFile, bool includeConnectionSettings, ref string message)
        {
            bool settingsChanged = false;

            if (!File.Exists(webConfigFile))
            {
                message = string.Format("The '{0}' file could not be found.", webConfigFile);
                return false;
            }

            if (!File.Exists(appSettingsFile))
            {
                message = string.Format("The '{0}' file could not be found.", appSettingsFile);
                return false;
            }

            try
            {
                var configDoc = new XmlDocument();
                configDoc.Load(webConfigFile);

                var jsonObject = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(appSettingsFile));
                if (jsonObject["QuickLicenseManager"] == null)
                    jsonObject["QuickLicenseManager"] = new Newtonsoft.Json.Linq.JObject();

                var jsonSubObject = (Newtonsoft.Json.Linq.JObject)jsonObject["QuickLicenseManager"];
                if (jsonSubObject["IsTablesEnabled"] != null && jsonSubObject["IsTablesEnabled"].Value<bool>())
                {
                    message = string.Format("The '{0}' did not need to be migrated because it is configured with QLM Tables enabled (meaning that QLM Server shares the same customer sites databases).", appSettingsFile);
                    return false;
                }

                // The CustomerPortal JSON object receives the API endpoint URL, and only when
                // includeConnectionSettings is true.
                if (jsonObject["CustomerPortal"] == null)
                    jsonObject["CustomerPortal"] = new Newtonsoft.Json.Linq.JObject();

                var jsonCustomerPortalObject = (Newtonsoft.Json.Linq.JObject)jsonObject["CustomerPortal"];

                var customerPortalNode = configDoc.DocumentElement.SelectSingleNode("appSettings");
                if (customerPortalNode != null)
                {
                    // Same convention as above: the key is the JSON name and the value is the
                    // web.config key. The connection block here also adds ConnectionSetting6.
                    var appSettingKeysToReplace = new Dictionary<string, string>
                    {
                        {"DBPassword", "DBPassword"},
                        {"DBUser", "DBUser"}
                    };

                    if (includeConnectionSettings)
                    {
                        appSettingKeysToReplace.Add("ConnectionSetting1", "ConnectionSetting1");
                        appSettingKeysToReplace.Add("ConnectionSetting2", "LegacyConnectionSetting2");
                        appSettingKeysToReplace.Add("ConnectionSetting3", "LegacyConnectionSetting3");
                        appSettingKeysToReplace.Add("ConnectionSetting4", "LegacyConnectionSetting4");
                        appSettingKeysToReplace.Add("ConnectionSetting5", "ConnectionSetting5");
                        appSettingKeysToReplace.Add("ConnectionSetting6", "ConnectionSetting6");
                    }

                    var numericAppSettingKeysToReplace = new Dictionary<string, string>
                    {
                        {"ActionCode", "ActionCode" }
                    };

                    var booleanAppSettingKeysToReplace = new Dictionary<string, string>
                    {
                        {"AddNewDefaultWebSettings", "AddNewDefaultWebSettings" },
                        {"BooleanSetting2", "BooleanSetting2" }
                    };

                    foreach (var appSetting in appSettingKeysToReplace)
                    {
                        var keysToEncryptAppSettingKeys = new List<string>
                        {
                            "DBPassword"
                        };

                        string newAppSettingValue = ReadXmlAttributeValue(customerPortalNode, appSetting.Value);
                        if (keysToEncryptAppSettingKeys.Contains(appSetting.Value))
                        {
                            newAppSettingValue = QlmLicenseLib.QlmEncryption.EncodeV6(newAppSettingValue);
                        }

                        if (!string.IsNullOrEmpty(newAppSettingValue))
                        {
                            // The encoded DBPassword is written at the root of the JSON document,
                            // while every other string setting goes under QuickLicenseManager.
                            if (appSetting.Value == "DBPassword")
                            {
                                settingsChanged |= UpdateJsonProperty(jsonObject, appSetting.Key, newAppSettingValue);
                            }
                            else
                            {
                                settingsChanged |= UpdateJsonProperty(jsonSubObject, appSetting.Key, newAppSettingValue);
                            }
                        }
                    }

                    // The integer and boolean loops touch different keys, so their order does not
                    // change the result.
                    foreach (var numericAppSettingKeyToReplace in numericAppSettingKeysToReplace)
                    {
                        string numericAppSettingValue = ReadXmlAttributeValue(customerPortalNode, numericAppSettingKeyToReplace.Value);
                        if (!string.IsNullOrEmpty(numericAppSettingValue))
                        {
                            int numericAppSetting = 0;
                            if (int.TryParse(numericAppSettingValue, out numericAppSetting))
                            {
                                settingsChanged |= UpdateJsonProperty(jsonSubObject, numericAppSettingKeyToReplace.Key, numericAppSetting);
                            }
                        }
                    }

                    foreach (var booleanAppSettingKeyToReplace in booleanAppSettingKeysToReplace)
                    {
                        string booleanAppSettingValue = ReadXmlAttributeValue(customerPortalNode, booleanAppSettingKeyToReplace.Value);
                        if (!string.IsNullOrEmpty(booleanAppSettingValue))
                        {
                            bool booleanAppSetting = false;
                            if (bool.TryParse(booleanAppSettingValue, out booleanAppSetting))
                            {
                                settingsChanged |= UpdateJsonProperty(jsonSubObject, booleanAppSettingKeyToReplace.Key, booleanAppSetting);
                            }
                        }
                    }

                    // As in the site migration, ConnectionSetting1 is set to "MigratedValue" last
                    // whenever appSettings exists, replacing any copied value.
                    settingsChanged |= UpdateJsonProperty(jsonSubObject, "ConnectionSetting1", "MigratedValue");
                }

                // The endpoint is migrated only when connection settings are requested.
                if (includeConnectionSettings)
                {
                    var integrationNode = configDoc.DocumentElement.SelectSingleNode("ORAHCM_IDM");
                    if (integrationNode != null)
                    {
                        // The lookups are tried in order, and the first Setting element found
                        // wins, with ApiEndpoint and then LicenseServerWebApiEndpoint as
                        // fallbacks. The value is stored as CustomerPortal.CustomerPortal as is,
                        // without the RemoveEmptyValues step used by the site migration.
                        var apiInnerNode = integrationNode.SelectSingleNode("Setting[@Name=\"LicenseManagerWsUrl\"]") ??
                                           integrationNode.SelectSingleNode("Setting[@Name=\"LicenseManagerWsUrl\"]") ??
                                           integrationNode.SelectSingleNode("Setting[@Name=\"ApiEndpoint\"]") ??
                                           integrationNode.SelectSingleNode("Setting[@Name=\"LicenseServerWebApiEndpoint\"]");
                        if (apiInnerNode != null)
                        {
                            var apiSetting = apiInnerNode.Attributes["Value"]?.Value;
                            if (!string.IsNullOrEmpty(apiSetting))
                            {
                                settingsChanged |= UpdateJsonProperty(jsonCustomerPortalObject, "CustomerPortal", apiSetting);
                            }
                        }
                    }
                }

                if (settingsChanged)
                {
                    jsonSubObject["IsTablesEnabled"] = true;

                    File.WriteAllText(appSettingsFile, jsonObject.ToString(Newtonsoft.Json.Formatting.Indented));

                    message = string.Format("The '{0}' was migrated to '{1}'.", webConfigFile, appSettingsFile);
                }
                else
                {
                    message = "No settings needed to be migrated.";
                }
            }
            catch (Exception ex)
            {
                message = string.Format("An error occurred while migrating. {0}", ex.GetAllMessages());
                return false;
            }

            return settingsChanged;
        }

        /// <summary>
        /// Returns the value attribute of the first "add" child whose key attribute equals key. It
        /// returns null when there is no such element or it has no value attribute. The key is
        /// placed inside double quotes in the XPath, and callers here pass fixed literal names.
        /// </summary>
        private static string ReadXmlAttributeValue(XmlNode appSettingsNode, string key)
        {
            var appSettingNode = appSettingsNode.SelectSingleNode(string.Format("add[@key=\"{0}\"]", key));
            if (appSettingNode == null)
                return null;

            var appSettingValue = appSettingNode.Attributes["value"];
            return appSettingValue?.Value;
        }

        /// <summary>
        /// Applies database credentials, keys and URLs to four appsettings.json files. Returns true
        /// if any file update reported true; messages gets exactly one entry per file, in
        /// processing order.
        /// </summary>
        public static bool UpdateAppSettingsFiles(string rootFolder, string dbServer, string dbName, string dbUser, string dbPassword, string communicationEncryptionKey, string adminEncryptionKey, string webServiceUrl, bool azureService, string customerPortalAppUrl, out List<string> messages)
        {
            messages = new List<string>();

            var returnValue = false;
            // The password value is prepared once from the server, database, user, password and
            // Azure flag, and the same result is passed to all four files.
            string encodedDBPassword = xmlHelper.GetSecretValue(dbServer, dbName, dbUser, dbPassword, azureService);
            string customerPortalBaseUrl = string.Empty;

            // GetLeftPart(Authority) keeps only the scheme, host and port and drops the path and
            // query. A relative or malformed URL throws in the Uri constructor; that is swallowed
            // and leaves the base URL empty.
            if (!string.IsNullOrEmpty(customerPortalAppUrl))
            {
                try
                {
                    // Get base URL
                    customerPortalBaseUrl = new Uri(customerPortalAppUrl).GetLeftPart(UriPartial.Authority);
                }
                catch { }
            }

            // Relative paths are resolved against rootFolder and processed in a fixed order:
            // CustomerPortalAPI, CustomerSite, API, then _QlmLicenseLibrary.
            var appSettingsFiles = new string[] { xmlHelper.GetFullFilename(rootFolder, "v6\\CustomerPortalAPI\\appsettings.json"), xmlHelper.GetFullFilename(rootFolder, "v6\\CustomerSite\\appsettings.json"), xmlHelper.GetFullFilename(rootFolder, "v6\\API\\appsettings.json"), xmlHelper.GetFullFilename(rootFolder, "_QlmLicenseLibrary\\appsettings.json") };
            // One message variable is shared by reference across the loop. Each list entry is
            // whatever the call left in it, so if a call leaves it unassigned, the previous file's
            // text is added again.
            string message = null;
            for (int fileIndex = 0; fileIndex < appSettingsFiles.Length; fileIndex++)
            {
                bool fileUpdated = UpdateAppSettingsFile(appSettingsFiles[fileIndex], rootFolder, encodedDBPassword, communicationEncryptionKey, adminEncryptionKey, webServiceUrl, azureService, customerPortalBaseUrl, ref message);
                messages.Add(message);
                // One file returning false does not stop the loop; the remaining files are still
                // processed and their results OR-ed in.
                returnValue |= fileUpdated;
            }

            return returnValue;
        }
    }
}
