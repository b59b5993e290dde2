/*
 * Reads licensing settings out of existing configuration files and upgrades an XML config file in
 * place. The extract methods each load one file (JSON through JsonNode, XML through XmlDocument
 * and XPath) and report through out parameters. They return true when at least one value was found
 * and turn any exception into a false result, with the error text in the message where they have
 * one. UpgradeWebConfigProfileProperties loads a config file, adds missing profile property
 * entries, then runs EnsureProfileVersionSettings and AddAppSettingsEntries against the same
 * in-memory document. It writes the file back only when one of those steps reports a change.
 */
using Google.Apis.Auth.OAuth2;
using QlmLicenseLib;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Security.Claims;
using System.Text.Json;
using System.Text.Json.Nodes;
using PelreBex;

namespace PelreBex
{
    public partial class IsSetupUpgrade
    {
        private const string DefaultJwtSecretKey = "YOUR_JWT_SECRET_KEY";

        /// <summary>
        /// Reads appsettings.json via JsonObject and extracts WebServiceUrl from Settings.
        /// </summary>
        public static bool TryExtractWebServiceUrlFromAppSettings(string appSettingsPath, out string webServiceUrl)
        {
            // The out value is assigned before any early return, so callers always get an empty
            // string rather than null when the method returns false.
            webServiceUrl = string.Empty;
            // A missing or blank path returns false without touching the file system further and
            // without throwing.
            if (string.IsNullOrWhiteSpace(appSettingsPath) || !File.Exists(appSettingsPath))
                return false;

            // Any failure in reading or parsing the file is swallowed into a false result, so
            // callers cannot tell a malformed file from a missing URL.
            try
            {
                var json = System.IO.File.ReadAllText(appSettingsPath);
                // Comments are skipped and trailing commas are accepted, so hand-edited
                // appsettings files that strict JSON would reject still parse.
                var documentOptions = new JsonDocumentOptions
                {
                    CommentHandling = JsonCommentHandling.Skip,
                    AllowTrailingCommas = true
                };

                // JsonNode.Parse returns null only for a literal JSON null document, which is
                // treated as "no URL".
                var root = JsonNode.Parse(json, documentOptions: documentOptions);
                if (root == null)
                    return false;

                // If the root is not a JSON object, this string indexer throws, and the catch
                // below turns that into false.
                var settingsNode = root["Settings"];
                // The `as` cast yields null when Settings is absent or is an array or scalar, so
                // the lookup under Settings is skipped.
                var settings = settingsNode as JsonObject;
                if (settings != null)
                {
                    // The `??` chain only moves on when a key is missing or JSON null, not when
                    // its value is empty. For {"Settings":{"QlmLicenseServerUrl":"u"}},
                    // WebServiceUrl is missing, so the result is "u". A non-string value makes
                    // GetValue throw, which ends up in the catch.
                    webServiceUrl = settings["WebServiceUrl"]?.GetValue<string>()
                        ?? settings["QlmLicenseServerUrl"]?.GetValue<string>()
                        ?? settings["QLMManagementServerUrl"]?.GetValue<string>()
                        ?? string.Empty;
                }

                // This fallback to root-level keys also covers an empty string found under
                // Settings. It checks only two key names, not the third one tried under Settings.
                if (string.IsNullOrWhiteSpace(webServiceUrl))
                {
                    var rootObject = root as JsonObject;
                    webServiceUrl = rootObject?["WebServiceUrl"]?.GetValue<string>()
                        ?? rootObject?["QlmLicenseServerUrl"]?.GetValue<string>()
                        ?? string.Empty;
                }

                // Whitespace-only values count as not found even though they were assigned to the
                // out parameter.
                return !string.IsNullOrWhiteSpace(webServiceUrl);
            }
            catch (Exception)
            {
                // The out value may already hold a partially read URL at this point.
                return false;
            }
        }

        /// <summary>
        /// Extract QLM-related settings from the legacy root Web.config (PT): CommunicationEncryptionKey,
        /// AdminEncryptionKey (if present), and fullDBPackageialConnectionString.
        /// </summary>
        public static bool ExtractQlmSettingsFromWebConfig(
            string webConfigPath,
            out string communicationEncryptionKey,
            out string adminEncryptionKey,
            out string connectionString,
            out string message)
        {
            // All outputs start empty, so a key that is not in the file stays as an empty string
            // instead of null.
            communicationEncryptionKey = string.Empty;
            adminEncryptionKey = string.Empty;
            connectionString = string.Empty;
            message = string.Empty;
            try
            {
                // A missing file is reported through message and false, not by throwing.
                if (string.IsNullOrEmpty(webConfigPath) || !File.Exists(webConfigPath))
                {
                    message = $"Web.config not found at \"{webConfigPath}\". Leaving values unset.";
                    return false;
                }

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(webConfigPath);

                // XPath is evaluated from the document node, so the first step must name the root
                // element; here the root has to be `configuration`.
                var commEncryptKeyAppSpec = xmlDoc.SelectSingleNode(@"configuration/appSettings/add[@key='CommunicationEncryptionKey']");
                if (commEncryptKeyAppSpec != null)
                    communicationEncryptionKey = commEncryptKeyAppSpec.Attributes["value"].Value;

                var adminEncryptKeyAppSpec = xmlDoc.SelectSingleNode(@"configuration/appSettings/add[@key='AdminEncryptionKey']");
                if (adminEncryptKeyAppSpec != null)
                    adminEncryptionKey = adminEncryptKeyAppSpec.Attributes["value"].Value;

                // The connection string is matched by its name attribute and read from the
                // connectionString attribute, unlike the keyed appSettings entries above.
                var qlmMgmtConnStrAppSpec = xmlDoc.SelectSingleNode(@"configuration/connectionStrings/add[@name='fullDBPackageialConnectionString']");
                if (qlmMgmtConnStrAppSpec != null)
                    connectionString = qlmMgmtConnStrAppSpec.Attributes["connectionString"].Value;

                // The summary echoes every extracted value, including the keys, verbatim into the
                // message.
                message = $"Extracted from \"{webConfigPath}\":\r\n" +
                          $"CommunicationEncryptionKey=\"{communicationEncryptionKey}\"\r\n" +
                          $"AdminEncryptionKey=\"{adminEncryptionKey}\"\r\n" +
                          $"ConnectionString=\"{connectionString}\"\r\n";
                // One non-blank value is enough for success. For example, a file with only the
                // connection string returns true with both keys left empty.
                return !string.IsNullOrWhiteSpace(communicationEncryptionKey) || !string.IsNullOrWhiteSpace(adminEncryptionKey) || !string.IsNullOrWhiteSpace(connectionString);
            }
            catch (Exception e)
            {
                // An error replaces the message entirely, so no partially extracted values are
                // reported even if some out parameters were already set.
                message = $"Error extracting QLM settings from Web.config: {ErrorOutput.ErrorString(e)}";
                return false;
            }
        }

        /// <summary>
        /// Same as ExtractQlmSettingsFromWebConfig but for a customer site; also reads WebServiceUrl.
        /// </summary>
        public static bool ExtractQlmSettingsFromCustomerSiteWebConfig(
            string webConfigPath,
            string applicationName,
            out string communicationEncryptionKey,
            out string adminEncryptionKey,
            out string connectionString,
            out string webServiceUrl,
            out string message)
        {
            // Same initialisation pattern as the root Web.config reader, with WebServiceUrl added.
            communicationEncryptionKey = string.Empty;
            adminEncryptionKey = string.Empty;
            connectionString = string.Empty;
            webServiceUrl = string.Empty;
            message = string.Empty;
            try
            {
                // Despite the message text, the file is loaded below as XML, not JSON.
                if (string.IsNullOrEmpty(webConfigPath) || !File.Exists(webConfigPath))
                {
                    message = $"appsettings.json not found at \"{webConfigPath}\". Leaving values unset.";
                    return false;
                }

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(webConfigPath);

                // applicationName is the first XPath step, so it must equal the root element name.
                // An empty or null name produces a path starting with "/", which is evaluated from
                // the document root instead.
                var commEncryptKeyAppSpec = xmlDoc.SelectSingleNode(applicationName + @"/Settings/add[@key='CommunicationEncryptionKey']");
                if (commEncryptKeyAppSpec != null)
                {
                    communicationEncryptionKey = commEncryptKeyAppSpec.Attributes["value"].Value;
                }

                var adminEncryptKeyAppSpec = xmlDoc.SelectSingleNode(applicationName + @"/Settings/add[@key='AdminEncryptionKey']");
                if (adminEncryptKeyAppSpec != null)
                {
                    adminEncryptionKey = adminEncryptKeyAppSpec.Attributes["value"].Value;
                }

                var webServiceUrlAppSpec = xmlDoc.SelectSingleNode(applicationName + @"/Settings/add[@key='WebServiceUrl']");
                if (webServiceUrlAppSpec != null)
                {
                    webServiceUrl = webServiceUrlAppSpec.Attributes["value"].Value;
                }

                // The application-specific ConnectionStrings section wins. The standard
                // configuration/connectionStrings entry is consulted only when it is absent.
                var qlmMgmtConnStrAppSpec = xmlDoc.SelectSingleNode(applicationName + @"/ConnectionStrings/add[@name='fullDBPackageialConnectionString']");
                if (qlmMgmtConnStrAppSpec != null)
                {
                    connectionString = qlmMgmtConnStrAppSpec.Attributes["connectionString"].Value;
                }
                else
                {
                    // With applicationName "App", a file holding only
                    // configuration/connectionStrings still yields a connection string through
                    // this fallback.
                    qlmMgmtConnStrAppSpec = xmlDoc.SelectSingleNode(@"configuration/connectionStrings/add[@name='fullDBPackageialConnectionString']");
                    if (qlmMgmtConnStrAppSpec != null)
                    {
                        connectionString = qlmMgmtConnStrAppSpec.Attributes["connectionString"].Value;
                    }
                }

                message = $"Extracted from \"{webConfigPath}\":\r\n" +
                          $"CommunicationEncryptionKey=\"{communicationEncryptionKey}\"\r\n" +
                          $"AdminEncryptionKey=\"{adminEncryptionKey}\"\r\n" +
                          $"WebServiceUrl=\"{webServiceUrl}\"\r\n" +
                          $"ConnectionString=\"{connectionString}\"\r\n";

                // Success needs any one of the four values to be non-blank, the same rule as the
                // root Web.config reader with WebServiceUrl added.
                var hasAnyValue = !string.IsNullOrWhiteSpace(communicationEncryptionKey)
                    || !string.IsNullOrWhiteSpace(adminEncryptionKey)
                    || !string.IsNullOrWhiteSpace(connectionString)
                    || !string.IsNullOrWhiteSpace(webServiceUrl);
                return hasAnyValue;
            }
            catch (Exception e)
            {
                // As in the other readers, the error replaces the message and the return is false
                // regardless of what was read before the failure.
                message = $"Error extracting QLM settings from customer site appsettings.json: {ErrorOutput.ErrorString(e)}";
                return false;
            }
        }

        /// <summary>
        /// Reads QLM settings from the portal Web.config: CommunicationEncryptionKey, AdminEncryptionKey,
        /// WebServiceUrl and the fullDBPackageialConnectionString connection string.
        /// </summary>
        public static bool ExtractQlmSettingsFromPortalWebConfig(
            string webConfigPath,
            out string communicationEncryptionKey,
            out string adminEncryptionKey,
            out string connectionString,
            out string webServiceUrl,
            out string message)
        {
            // Outputs start empty so absent entries come back as empty strings.
            communicationEncryptionKey = string.Empty;
            adminEncryptionKey = string.Empty;
            connectionString = string.Empty;
            webServiceUrl = string.Empty;
            message = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(webConfigPath) || !File.Exists(webConfigPath))
                {
                    message = $"Web.config not found at \"{webConfigPath}\". Leaving values unset.";
                    return false;
                }

                var xmlDoc = new XmlDocument();
                xmlDoc.Load(webConfigPath);

                // These paths are relative to the document node, so their first step must be the
                // root element's name; a file whose root is `configuration` will not match them.
                var commEncryptKeyAppSpec = xmlDoc.SelectSingleNode(@"appSettings/add[@key='CommunicationEncryptionKey']");
                if (commEncryptKeyAppSpec != null)
                    communicationEncryptionKey = commEncryptKeyAppSpec.Attributes["value"].Value;

                var adminEncryptKeyAppSpec = xmlDoc.SelectSingleNode(@"appSettings/add[@key='AdminEncryptionKey']");
                if (adminEncryptKeyAppSpec != null)
                    adminEncryptionKey = adminEncryptKeyAppSpec.Attributes["value"].Value;

                // The value is read from the QlmLicenseServerUrl key but returned as
                // webServiceUrl.
                var webServiceUrlAppSpec = xmlDoc.SelectSingleNode(@"appSettings/add[@key='QlmLicenseServerUrl']");
                if (webServiceUrlAppSpec != null)
                    webServiceUrl = webServiceUrlAppSpec.Attributes["value"].Value;

                // This path likewise needs `connectionStrings` as the root element to match.
                var qlmMgmtConnStrAppSpec = xmlDoc.SelectSingleNode(@"connectionStrings/add[@name='fullDBPackageialConnectionString']");
                if (qlmMgmtConnStrAppSpec != null)
                    connectionString = qlmMgmtConnStrAppSpec.Attributes["connectionString"].Value;

                message = $"Extracted from \"{webConfigPath}\":\r\n" +
                          $"CommunicationEncryptionKey=\"{communicationEncryptionKey}\"\r\n" +
                          $"AdminEncryptionKey=\"{adminEncryptionKey}\"\r\n" +
                          $"WebServiceUrl=\"{webServiceUrl}\"\r\n" +
                          $"ConnectionString=\"{connectionString}\"\r\n";

                // Success means any one of the four values is non-blank.
                var hasAnyValue = !string.IsNullOrWhiteSpace(communicationEncryptionKey)
                    || !string.IsNullOrWhiteSpace(adminEncryptionKey)
                    || !string.IsNullOrWhiteSpace(connectionString)
                    || !string.IsNullOrWhiteSpace(webServiceUrl);
                return hasAnyValue;
            }
            catch (Exception e)
            {
                message = $"Error extracting QLM settings from Portal Web.config: {ErrorOutput.ErrorString(e)}";
                return false;
            }
        }

        /// <summary>
        /// Errors and skips are reported by overwriting message. On success, message is changed
        /// only if EnsureProfileVersionSettings fails to find its parent node.
        /// </summary>
        public static void UpgradeWebConfigProfileProperties(string configFile, ref string message)
        {
            // A missing file is not an error here; it just produces the skip message and no
            // changes.
            if (!string.IsNullOrEmpty(configFile) && File.Exists(configFile))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(configFile);

                    // Tracks whether any step modified the document, so an unchanged file is never
                    // rewritten.
                    bool fileChanged = false;

                    // Without a profile section, the property checks are skipped, but the version
                    // and appSettings steps below still run.
                    var profileNode = xmlDoc.SelectSingleNode(@"configuration/system.web/profile");

                    if (profileNode != null)
                    {

                        // Each of the six blocks adds a property only when KeyAttribute reports
                        // the key is not yet present, so rerunning the upgrade does not duplicate
                        // entries.
                        if (!XmlHelpers.KeyAttribute("QlmLicServerPathAndPort", profileNode))
                        {
                            // The node returned by FirstPropertyNode receives the key and a
                            // System.String type, the same for every property added here.
                            XmlNode firstPropertyNode = XmlHelpers.FirstPropertyNode(xmlDoc, profileNode);
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "key", "QlmLicServerPathAndPort");
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "type", "System.String");

                            fileChanged = true;
                        }



                        if (!XmlHelpers.KeyAttribute("CustomerAppRequestUrl", profileNode))
                        {
                            XmlNode firstPropertyNode = XmlHelpers.FirstPropertyNode(xmlDoc, profileNode);
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "key", "CustomerAppRequestUrl");
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "type", "System.String");

                            fileChanged = true;
                        }


                        if (!XmlHelpers.KeyAttribute("LangID", profileNode))
                        {
                            XmlNode firstPropertyNode = XmlHelpers.FirstPropertyNode(xmlDoc, profileNode);
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "key", "LangID");
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "type", "System.String");

                            fileChanged = true;
                        }

                        if (!XmlHelpers.KeyAttribute("MRUMySubscriptionsAdded", profileNode))
                        {
                            XmlNode firstPropertyNode = XmlHelpers.FirstPropertyNode(xmlDoc, profileNode);
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "key", "MRUMySubscriptionsAdded");
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "type", "System.String");

                            fileChanged = true;
                        }

                        if (!XmlHelpers.KeyAttribute("MRUMySubscriptionsFound", profileNode))
                        {
                            XmlNode firstPropertyNode = XmlHelpers.FirstPropertyNode(xmlDoc, profileNode);
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "key", "MRUMySubscriptionsFound");
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "type", "System.String");

                            fileChanged = true;
                        }

                        // This key comes from StringResolver, so it must resolve to the same
                        // string in both the check and the add, or the entry would be added on
                        // every run.
                        if (!XmlHelpers.KeyAttribute(StringResolver.Get(41743), profileNode))
                        {
                            XmlNode firstPropertyNode = XmlHelpers.FirstPropertyNode(xmlDoc, profileNode);
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "key", StringResolver.Get(41743));
                            XmlHelpers.AddXmlAttribute(xmlDoc, firstPropertyNode, "type", "System.String");

                            fileChanged = true;
                        }

                    }


                    // `|=` always evaluates the right side, so both helpers run even when an
                    // earlier step already set fileChanged. If the resolved text is not a valid
                    // version string, the Version constructor throws and the catch below reports
                    // it.
                    fileChanged |= EnsureProfileVersionSettings(xmlDoc, new Version(StringResolver.Get(41846)), ref message);
                    fileChanged |= AddAppSettingsEntries(xmlDoc, ref message);

                    // Saving only on change leaves the file's timestamp and formatting untouched
                    // when the config is already up to date.
                    if (fileChanged)
                    {
                        XmlHelpers.SaveXmlDoc(xmlDoc, configFile);
                    }
                }
                catch (Exception e)
                {
                    // The exception text replaces any message set earlier, and nothing is saved
                    // because SaveXmlDoc is not reached.
                    message = $"Error attempting to upgrade file {configFile}: {ErrorOutput.ErrorString(e)}";
                }
            }
            else
            {
                // The skip case gives no other signal besides this message, since the method
                // returns void.
                message = $"... WebClientfiles not found: {configFile}, skipped upgrade.";
            }
        }

        /// <summary>
        /// Adds one element under appSettings when the lookup finds no matching XmlElement. It
        /// returns true only when it appended that element; an existing match is left as is and not
        /// updated. The message parameter is not assigned here.
        /// </summary>
        private static bool AddAppSettingsEntries(XmlDocument xmlDoc, ref string message)
        {
            bool changed = false;

            XmlNode configurationNode = xmlDoc.SelectSingleNode(StringResolver.Get(48329));
            if (configurationNode == null)
            {
                // A missing configuration node is only logged, and the method reports no change.
                LogWriter.Write(StringResolver.Get(48438));
                return false;
            }

            // An absent appSettings section is not created; the method returns false silently.
            XmlNode appSettingsNode = configurationNode.SelectSingleNode(StringResolver.Get(48396));
            if (appSettingsNode == null)
            {
                return false;
            }

            XmlElement entryNode = appSettingsNode.SelectSingleNode(StringResolver.Get(46167)) as XmlElement;
            if (entryNode == null)
            {
                // The new element gets exactly two attributes and is appended as the last child of
                // appSettings.
                entryNode = xmlDoc.CreateElement(StringResolver.Get(52474));
                entryNode.SetAttribute(StringResolver.Get(52469), StringResolver.Get(52457));
                entryNode.SetAttribute(StringResolver.Get(52420), StringResolver.Get(52534));
                appSettingsNode.AppendChild(entryNode);

                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Ensures a section, a settings element and a versioned element exist under the resolved
        /// parent node, creating them or updating their attributes. It returns true if anything was
        /// added or changed. The version argument is applied only when existing elements are
        /// updated.
        /// </summary>
        private static bool EnsureProfileVersionSettings(XmlDocument xmlDoc, Version version, ref string message)
        {
            bool changed = false;

            XmlNode parentNode = xmlDoc.SelectSingleNode(StringResolver.Get(49856));
            if (parentNode == null)
            {
                // Setting message here overwrites whatever the caller passed in, and nothing is
                // created.
                message = StringResolver.Get(49925);
                return false;
            }

            XmlNode sectionNode = parentNode.SelectSingleNode(StringResolver.Get(50081));
            if (sectionNode == null)
            {
                // The created section is appended to the document's root element, not to the
                // parent node found above.
                sectionNode = xmlDoc.CreateElement(StringResolver.Get(50081));
                xmlDoc.DocumentElement.AppendChild(sectionNode);
                changed = true;
            }

            XmlNode settingsNode = sectionNode.SelectSingleNode(StringResolver.Get(50050));
            if (settingsNode == null)
            {
                // A newly created settings element gets four fixed attribute values. The fourth is
                // a resolved string rather than the version argument.
                XmlElement newSettingsNode = xmlDoc.CreateElement(StringResolver.Get(50050));
                newSettingsNode.SetAttribute(StringResolver.Get(49246), StringResolver.Get(55313));
                newSettingsNode.SetAttribute(StringResolver.Get(49166), StringResolver.Get(49265));
                newSettingsNode.SetAttribute(StringResolver.Get(55534), StringResolver.Get(55497));
                newSettingsNode.SetAttribute(StringResolver.Get(55305), StringResolver.Get(55406));
                sectionNode.AppendChild(newSettingsNode);
                changed = true;
            }
            else
            {
                // Each UpdateAttribute result is ORed in, so one changed attribute is enough to
                // mark the document changed.
                changed |= UpdateAttribute(settingsNode, StringResolver.Get(49246), StringResolver.Get(55313));
                changed |= UpdateAttribute(settingsNode, StringResolver.Get(49166), StringResolver.Get(49265));
                changed |= UpdateAttribute(settingsNode, StringResolver.Get(55534), StringResolver.Get(55497));
                // On existing elements, only this attribute is driven by the version argument
                // passed in from the caller.
                changed |= UpdateVersionAttribute(settingsNode, StringResolver.Get(55305), version);
            }

            // The versioned element follows the same create-or-update pattern as the settings
            // element, using the same version attribute name.
            XmlNode versionedNode = sectionNode.SelectSingleNode(StringResolver.Get(55594));
            if (versionedNode == null)
            {
                XmlElement newVersionedNode = xmlDoc.CreateElement(StringResolver.Get(55594));
                newVersionedNode.SetAttribute(StringResolver.Get(55565), StringResolver.Get(55681));
                newVersionedNode.SetAttribute(StringResolver.Get(55807), StringResolver.Get(55797));
                newVersionedNode.SetAttribute(StringResolver.Get(55305), StringResolver.Get(55406));
                sectionNode.AppendChild(newVersionedNode);
                changed = true;
            }
            else
            {
                // Here only the version attribute is updated; the element's other two attributes
                // are left as they are.
                changed |= UpdateVersionAttribute(versionedNode, StringResolver.Get(55305), version);
            }

            // True means the caller must save the document for these additions and updates to
            // reach the file.
            return changed;
        }
    }
}
