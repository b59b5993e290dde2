/*
 * Reads installed setup, HTML, JSON and XML configuration files and brings them forward to a newer
 * settings layout. GetSetupVersion pulls a version number out of a file name in a setup folder,
 * and the customer portal helpers point an HTML index file at a base URL and add missing API URLs
 * to a JSON settings file. The two Migrate methods load an XML web config and copy chosen app
 * settings and one attribute into JSON sections of an appsettings file, never overwriting
 * properties that already exist. After a successful copy they set a flag property in the target
 * section, so a later call that finds the flag true returns false without copying again; results
 * go back through the bool return and the ref message.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using QlmLicense;
using System.Text.RegularExpressions;

namespace PelreBex {
    public partial class IsSetupUpgrade {

        /// <summary>
        /// Returns the version text found between setupIniSetupFile and a delimiter in the first
        /// matching file name, or null. For example, with the marker at index 10 with length 6 and
        /// the delimiter at index 21, the substring starts at 16 and has length 21 - 10 - 6 = 5.
        /// </summary>
        static Version GetSetupVersion(string setupFolder, string filePattern, string setupIniSetupFile) {
            Version setupVersion = null;
            string versionText = "";
            int index = -1;
            int endIndex = -1;
            string patternLower = filePattern.ToLower();

            if (System.IO.Directory.Exists(setupFolder)) {
                string[] files = System.IO.Directory.GetFiles(setupFolder);
                if (files != null) {
                    foreach (string file in files) {
                        // GetFiles returns full paths, so the folder path is part of the text
                        // tested here. This pattern test ignores case, but the marker search below
                        // is case-sensitive.
                        if (file.ToLower().Contains(patternLower)) {
                            index = file.IndexOf(setupIniSetupFile, 0);
                            if (index == -1) {
                                continue;
                            }
                            // The delimiter is looked for only after the start of the marker, so
                            // an earlier delimiter in the path is not picked up.
                            endIndex = file.IndexOf(StringResolver.GetString(1708), index + 1);
                            versionText = file.Substring(index + setupIniSetupFile.Length, endIndex - index - setupIniSetupFile.Length);
                            if (!string.IsNullOrEmpty(versionText)) {
                                // The first file that yields non-empty text ends the scan, so the
                                // result depends on the order GetFiles returns.
                                setupVersion = new Version(versionText);
                                break;
                            }
                        }
                    }
                }
            }

            // Stays null when the folder is missing, no name matches, or no matching name contains
            // the marker.
            return setupVersion;
        }

        public static void UpdateCustomerPortalIndexFile(string indexFile, string baseUrl) {
            HtmlAgilityPack.HtmlDocument doc =  new HtmlAgilityPack.HtmlDocument();
            HtmlAgilityPack.HtmlNode node = null;
            bool changed = false;

            doc.Load(indexFile);

            // Only the first matching element in document order is edited; later elements with the
            // same name keep their values.
            node = doc.DocumentNode.Descendants(StringResolver.GetString(1827)).First();

            if (node != null) {
                var attr = node.Attributes[StringResolver.GetString(1805)];
                if (attr != null) {
                    attr.Value = baseUrl;
                    changed = true;
                }
            }

            // The file is rewritten only when the attribute existed and was set; an element
            // without it leaves the file untouched.
            if (changed) {
                doc.Save(indexFile);
            }

        }

        public static void UpdateCustomerPortalAppSettings(string filename, string licenseServerUrl) {
            if (!File.Exists(filename)) {
                // A missing file throws, with the file name passed as the parameter name, instead
                // of returning a status.
                throw new ArgumentException(StringResolver.GetString(1884), filename);
            }

            // The whole URL is lowercased before the replacement, so both derived URLs below come
            // out in lowercase apart from their fixed suffixes.
            string baseApiUrl = licenseServerUrl.ToLower().Replace(StringResolver.GetString(1945), StringResolver.GetString(2034));
            string issueApiKeyUrl = baseApiUrl + StringResolver.GetString(1996);
            string licensePortalUrl = baseApiUrl + StringResolver.GetString(1138);

            // With a JSON object at the root this yields a JObject, whose indexer returns null for
            // an absent property; the checks below rely on that.
            dynamic content = JsonConvert.DeserializeObject(File.ReadAllText(filename));

            bool changed = false;

            // Only missing properties are filled in; an existing value is kept even if it differs
            // from the computed URL.
            if (content[StringResolver.GetString(1187)] == null) {
                content[StringResolver.GetString(1187)] = issueApiKeyUrl;
                changed = true;
            }

            if (content[StringResolver.GetString(5878)] == null) {
                content[StringResolver.GetString(5878)] = licensePortalUrl;
                changed = true;
            }

            // The file is written back with indented formatting only when a property was added,
            // and the user is told either way.
            if (changed) {
                File.WriteAllText(filename, JsonConvert.SerializeObject(content, Newtonsoft.Json.Formatting.Indented));
                QlmData.ShowInfoMessage(filename + StringResolver.GetString(5838));
            }
            else {
                QlmData.ShowInfoMessage(filename + StringResolver.GetString(6008));
            }
        }

        private static string RemovePreloadModule(string w) {
            // The same resolved string serves as a plain substring test and then as a regular
            // expression pattern, so any regex metacharacters in it are treated as pattern syntax.
            // Input without a match is returned as it came in.
            if (w.IndexOf(StringResolver.GetString(10332), StringComparison.OrdinalIgnoreCase) >= 0) {
                w = Regex.Replace(w, StringResolver.GetString(10332), StringResolver.GetString(10410), RegexOptions.IgnoreCase); 
            }

            return w;
        }

        public static bool MigrateWebConfigToAppSettings(string webConfigFile, string appSettingsFile, ref string message) {
            // Missing files are reported through message with a false return rather than an
            // exception.
            if (!File.Exists(webConfigFile)) {
                message = StringResolver.GetString(10539) + webConfigFile + StringResolver.GetString(10526);
                return false;
            }

            if (!File.Exists(appSettingsFile)) {
                message = StringResolver.GetString(8825) + appSettingsFile + StringResolver.GetString(10526);
                return false;
            }

            try {
                XmlDocument config = new XmlDocument();
                // Clearing the resolver stops the loader from fetching external DTDs or entities
                // referenced by the file.
                config.XmlResolver = null;
                config.Load(webConfigFile);

                dynamic content = JsonConvert.DeserializeObject(File.ReadAllText(appSettingsFile));

                // The section is created when absent so that the cast to JObject below has an
                // object to work on.
                if (content[StringResolver.GetString(8802)] == null) {
                    content[StringResolver.GetString(8802)] = new JObject();
                }

                JObject ctrLicenseKeyServer = (JObject)content[StringResolver.GetString(8802)];

                // A true flag means this file was migrated before; the method then stops without
                // writing anything.
                if (ctrLicenseKeyServer[StringResolver.GetString(8798)] != null) {
                    if (ctrLicenseKeyServer[StringResolver.GetString(8798)].Value<bool>()) {
                        message = StringResolver.GetString(8774) + appSettingsFile + StringResolver.GetString(8861);
                        return false;
                    }
                }

                if (content[StringResolver.GetString(8835)] == null) {
                    content[StringResolver.GetString(8835)] = new JObject();
                }

                JObject ctrLicenseKeyServerSettings = (JObject)content[StringResolver.GetString(8835)];

                bool changed = false;
                XmlNode appSettingsNode;
                XmlNode serverSettingsNode;

                appSettingsNode = config.SelectSingleNode(StringResolver.GetString(8949));
                if (appSettingsNode != null) {
                    string[] keys = new string[] {
                        StringResolver.GetString(9021),
                        StringResolver.GetString(8998),
                        StringResolver.GetString(8971),
                        StringResolver.GetString(9081),
                        StringResolver.GetString(9047),
                        StringResolver.GetString(9108)};

                    // This fixed property counts as a change when it is added, so a first run can
                    // write the file even if no app setting below has a value.
                    changed |= QlmData.SetJObjectPropertyIfMissing(ctrLicenseKeyServer, StringResolver.GetString(9173), StringResolver.GetString(9164));

                    // Each listed key is read from the XML app settings; keys that are absent or
                    // empty are skipped, and the JSON name is the key converted by ToPascalCase.
                    foreach (string w in keys) {
                        string value = "";
                        value = QlmData.GetXMLAppSettingValue(appSettingsNode, w);

                        if (!string.IsNullOrEmpty(value)) {
                            string k = QlmData.ToPascalCase(w);

                            //try to convert value to appropriate type
                            if (w == StringResolver.GetString(8971)) {
                                bool boolValue;
                                if (bool.TryParse(value, out boolValue)) {
                                    changed |= QlmData.SetJObjectPropertyIfMissing(ctrLicenseKeyServer, k, boolValue);
                                }
                                continue;
                            }

                            changed |= QlmData.SetJObjectPropertyIfMissing(ctrLicenseKeyServer, k, value);
                        }
                    }
                }

                // The signature algorithm attribute is normalized through
                // GetStandardSignatureAlgorithm before it is copied into the settings section.
                serverSettingsNode = config.SelectSingleNode(StringResolver.GetString(9158));
                if (serverSettingsNode != null) {
                    XmlNode softwareKeySecurityNode = serverSettingsNode.SelectSingleNode(StringResolver.GetString(14902));
                    if (softwareKeySecurityNode != null) {
                        XmlAttribute attr = softwareKeySecurityNode.Attributes.GetNamedItem(StringResolver.GetString(15008)) as XmlAttribute;
                        string fileSoftwareKeySignatureAlgorithm = attr == null ? null : attr.Value;
                        if (!string.IsNullOrEmpty(fileSoftwareKeySignatureAlgorithm)) {
                            fileSoftwareKeySignatureAlgorithm = QlmData.GetStandardSignatureAlgorithm(fileSoftwareKeySignatureAlgorithm);
                            changed |= QlmData.SetJObjectPropertyIfMissing(ctrLicenseKeyServerSettings, StringResolver.GetString(14433), fileSoftwareKeySignatureAlgorithm);
                        }
                    }
                }

                if (changed) {
                    // The flag is set only when something was added, so a run that copies nothing
                    // leaves it unset and can be repeated.
                    ctrLicenseKeyServer[StringResolver.GetString(8798)] = true;

                    // The entire JSON document, including the sections created above, is
                    // serialized back with indented formatting.
                    File.WriteAllText(appSettingsFile, JsonConvert.SerializeObject(content, Newtonsoft.Json.Formatting.Indented));
                    message = StringResolver.GetString(14423) + webConfigFile + StringResolver.GetString(14635) + appSettingsFile + StringResolver.GetString(14638);
                    return true;
                }
                else {
                    message = StringResolver.GetString(14624);
                }

            }
            catch (Exception ex) {
                // Any failure while loading, parsing, casting or writing becomes a false return,
                // with the nested exception messages in message.
                message = StringResolver.GetString(14683) + QlmData.GetDeepExceptionMessage(ex);
                return false;
            }

            // Reached only when nothing changed; message already holds the no-change text.
            return false;
        }

        static string GetConfigurationSectionAttributes(XmlNode node, string attributeName) {
            // Builds an XPath by placing attributeName between two fixed pieces. XmlNode.Value is
            // null for element nodes, so a non-null result needs the expression to select an
            // attribute or text node.
            XmlNode configNode = node.SelectSingleNode(StringResolver.GetString(16219) + attributeName + StringResolver.GetString(15654));
            return configNode == null ? null : configNode.Value;
        }

        /// <summary>
        /// Only two inputs are mapped to different strings; the next four return the same text they
        /// were given, and any other value falls through unchanged.
        /// </summary>
        static string GetStandardCacheLogicType(string logicType) {
            if (logicType == StringResolver.GetString(14161)) {
                return StringResolver.GetString(17978);
            }
            if (logicType == StringResolver.GetString(14261)) {
                return StringResolver.GetString(17959);
            }
            if (logicType == StringResolver.GetString(14246)) {
                return StringResolver.GetString(14246);
            }
            if (logicType == StringResolver.GetString(14228)) {
                return StringResolver.GetString(14228);
            }
            if (logicType == StringResolver.GetString(14306)) {
                return StringResolver.GetString(14306);
            }
            if (logicType == StringResolver.GetString(16857)) {
                return StringResolver.GetString(16857);
            }

            return logicType;
        }

        public static bool MigratePortalWebConfigToAppSettings(string webConfigFile, string appSettingsFile, ref string message) {
            if (!File.Exists(webConfigFile)) {
                message = StringResolver.GetString(17932) + webConfigFile + StringResolver.GetString(18001);
                return false;
            }

            if (!File.Exists(appSettingsFile)) {
                message = StringResolver.GetString(17985) + appSettingsFile + StringResolver.GetString(18001);
                return false;
            }

            try {
                XmlDocument config = new XmlDocument();
                config.XmlResolver = null;
                config.Load(webConfigFile);

                dynamic content = JsonConvert.DeserializeObject(File.ReadAllText(appSettingsFile));
                if (content[StringResolver.GetString(18090)] == null) {
                    content[StringResolver.GetString(18090)] = new JObject();
                }

                JObject ctrLicenseKeyPortal = (JObject)content[StringResolver.GetString(18090)];

                if (ctrLicenseKeyPortal[StringResolver.GetString(18086)] != null) {
                    if (ctrLicenseKeyPortal[StringResolver.GetString(18086)].Value<bool>()) {
                        message = StringResolver.GetString(18174) + appSettingsFile + StringResolver.GetString(22617);
                        return false;
                    }
                }

                if (content[StringResolver.GetString(22607)] == null) {
                    content[StringResolver.GetString(22607)] = new JObject();
                }

                JObject ctrLicenseKeyPortalSettings = (JObject)content[StringResolver.GetString(22607)];

                bool changed = false;
                XmlNode appSettingsNode;
                XmlNode serverSettingsNode;

                appSettingsNode = config.SelectSingleNode(StringResolver.GetString(22705));

                if (appSettingsNode != null) {
                    // Maps each XML app setting key to its JSON property name, and three of them
                    // keep the same name. Add throws if two resolved keys are equal, and the catch
                    // below turns that into a failure message.
                    Dictionary<string, string> appKeys = new Dictionary<string, string>();

                    appKeys.Add(StringResolver.GetString(22703), StringResolver.GetString(22664));
                    appKeys.Add(StringResolver.GetString(22773), StringResolver.GetString(22746));
                    appKeys.Add(StringResolver.GetString(24301), StringResolver.GetString(24301));
                    appKeys.Add(StringResolver.GetString(24257), StringResolver.GetString(24257));
                    appKeys.Add(StringResolver.GetString(24366), StringResolver.GetString(24366));

                    foreach (KeyValuePair<string, string> kvp in appKeys) {
                        // The lowercased key is used only for the comparison; the XML lookup still
                        // uses the original kvp.Key.
                        string key = kvp.Key.ToLower();

                        string value = string.Empty;
                        if (key == StringResolver.GetString(24339)) {
                            // This one setting is decrypted before it is stored, so the JSON file
                            // receives the decrypted value.
                            value = QlmData.Decrypt(QlmData.GetXMLAppSettingValue(appSettingsNode, kvp.Key));    //get value
                        }
                        else {
                            value = QlmData.GetXMLAppSettingValue(appSettingsNode, kvp.Key);    //get value
                        }

                        if (!string.IsNullOrEmpty(value)) {
                            // Values are stored under the mapped name from the dictionary, not
                            // through ToPascalCase as in the server migration.
                            changed |= QlmData.SetJObjectPropertyIfMissing(ctrLicenseKeyPortal, kvp.Value, value);
                        }
                    }
                }

                serverSettingsNode = config.SelectSingleNode(StringResolver.GetString(24321));
                if (serverSettingsNode != null) {
                    XmlNode cachingProviderNode = serverSettingsNode.SelectSingleNode(StringResolver.GetString(24437));
                    if (cachingProviderNode != null) {
                        XmlAttribute attr = cachingProviderNode.Attributes.GetNamedItem(StringResolver.GetString(23566)) as XmlAttribute;
                        string fileCachingProviderType = attr == null ? null : attr.Value;
                        // The caching provider type is copied as written in the file, with no
                        // normalization step.
                        if (!string.IsNullOrEmpty(fileCachingProviderType)) {
                            changed |= QlmData.SetJObjectPropertyIfMissing(ctrLicenseKeyPortalSettings, StringResolver.GetString(20804), fileCachingProviderType);
                        }
                    }
                }

                if (changed) {
                    // As in the server migration, the flag marks the portal section migrated only
                    // when at least one value was added.
                    ctrLicenseKeyPortal[StringResolver.GetString(18086)] = true;

                    File.WriteAllText(appSettingsFile, JsonConvert.SerializeObject(content, Newtonsoft.Json.Formatting.Indented));
                    message = $"{StringResolver.GetString(21712)}{webConfigFile}{StringResolver.GetString(21772)}{appSettingsFile}{StringResolver.GetString(21862)}";
                    return true;
                }
                else {
                    message = StringResolver.GetString(27366);
                }

            }
            catch (Exception ex) {
                // Errors are reported through message with a false return; the appsettings file is
                // written only at the end of the try block.
                message = StringResolver.GetString(27430) + QlmData.GetDeepExceptionMessage(ex);
                return false;
            }

            return false;
        }
    }
}
