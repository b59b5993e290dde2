/*
 * Updates a JSON configuration file during setup and upgrade, and collects settings from legacy
 * configuration files. UpdateConfigurationJsonDat loads the file and changes a connection string
 * inside a nested object. It then writes several settings through the UpdateJsonValue overloads,
 * which add missing properties or replace differing ones and report whether anything changed. The
 * file is saved, indented, only when at least one change was reported. ExtractLegacySettings looks
 * in the main directory for legacy, application and web configuration files, gathering a
 * connection string, two keys and a web service URL, and logs each step to a message list. The URL
 * and path helpers catch any exception and return an empty string.
 */
using adminClasses.Json;
using adminClasses.KeyGenerators;
using PelreBex.Network;
using Newtonsoft.Json.Linq;
using QlmLicenseLib;
using QLMLicenseLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using adminClasses;

namespace PelreBex
{
    public partial class IsSetupUpgrade
    {
        #region Private Methods for json.dat update

        /// <summary>
        /// Mise à jour de la configuration dans le fichier JSON
        /// </summary>
        private static bool UpdateConfigurationJsonDat(string jsonFilePath, string installFolder, string connectionString, string communicationEncryptionKey,
            string adminEncryptionKey, string webServiceUrl, bool isLocalhost, string machinesExportFolder, out string message)
        {
            // Declared up front but only assigned in the non-localhost branch of step 2.
            string installFolderPath = null;
            string relativePath = null;

            // Initialiser le paramètre out avant tout retour anticipé
            message = string.Empty;

            // This flag both decides the save and is the return value. A successful run that found
            // nothing to change therefore returns false, just like a missing file or an error, so
            // callers must read message to tell these apart.
            bool configurationChanged = false;

            // Vérifier si le fichier existe
            if (IsFileTasks.FileExists(jsonFilePath) == false)
            {
                // Missing file: the message is a resolved prefix followed by the path, and nothing
                // is read or written.
                message = StringResolver.jxd(32255) + jsonFilePath;
                return false;
            }

            // Any exception from reading, parsing, the JObject casts or writing reaches the catch
            // below, which returns false with an error message.
            try
            {
                // Charger le fichier JSON
                var jsonText = IsFileTasks.ReadAllText(jsonFilePath);
                // The parsed root is handled as a JObject, since every lookup below goes through
                // GetJsonProperty on it.
                var jsonObject = JsonHelper.Parse(jsonText);

                // 1. Modifier la chaîne de connexion si fournie
                var connectionStringsProp = GetJsonProperty(jsonObject, StringResolver.jxd(32226));
                // If this top-level section is absent, the connection string is left alone and
                // nothing is added, unlike the settings below, which are created when missing.
                if (connectionStringsProp != null)
                {
                    // A blank connectionString means keep the stored value.
                    if (IsStringTasks.StringIsNullOrWhiteSpace(connectionString) == false)
                    {
                        // The cast throws InvalidCastException when the section value is not a
                        // JSON object, and the catch below handles it.
                        var connectionStringProp = GetJsonProperty((JObject)connectionStringsProp.Value, StringResolver.jxd(32212));
                        if (connectionStringProp != null)
                        {
                            // Compares by ordinal string equality, so an equal value flags no
                            // change and avoids a needless rewrite.
                            if (connectionStringProp.Value.Value<string>() != connectionString)
                            {
                                // The value is replaced only when the inner property already
                                // exists; a missing inner property is not created.
                                connectionStringProp.Value = JsonHelper.CreateStringValue(connectionString);
                                configurationChanged = true;
                            }
                        }
                    }
                }

                // 2. Mettre à jour les paramètres
                var settingsProp = GetJsonProperty(jsonObject, StringResolver.jxd(32198));
                if (settingsProp != null)
                {
                    // Same cast rule as above: a non-object settings value throws into the catch.
                    var settingsObject = (JObject)settingsProp.Value;

                    // bool |= evaluates the right side every time, so every setting is still
                    // applied after an earlier one reports a change. These values are not checked
                    // for blanks, so an empty key or URL overwrites the stored one.
                    configurationChanged |= UpdateJsonValue(settingsObject, StringResolver.jxd(29184), communicationEncryptionKey);
                    configurationChanged |= UpdateJsonValue(settingsObject, StringResolver.jxd(29216), adminEncryptionKey);
                    configurationChanged |= UpdateJsonValue(settingsObject, StringResolver.jxd(29234), webServiceUrl);
                    // bool.ToString() yields "True" or "False", so this goes through the string
                    // overload and is stored as a JSON string, not a JSON boolean.
                    configurationChanged |= UpdateJsonValue(settingsObject, StringResolver.jxd(29205), isLocalhost.ToString());

                    if (isLocalhost)
                    {
                        // For localhost, the folder setting is set to an empty string, or added
                        // empty if it is missing.
                        configurationChanged |= UpdateJsonValue(settingsObject, StringResolver.jxd(29293), "");
                    }
                    else
                    {
                        // The remote case derives the folder value from the URL and from the JSON
                        // file's location relative to the install folder. A null installFolder
                        // makes Split throw, and the catch below handles it.
                        var customerFolder = FileNameExtractor.nqz(webServiceUrl);
                        installFolderPath = StringArrayJoiner.lin(installFolder.Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }));
                        relativePath = FileKeyReader.nrb(jsonFilePath, installFolderPath);

                        // When customerFolder is blank, the stored value is relativePath alone;
                        // otherwise both are combined through the resolved template.
                        var folderValue = IsStringTasks.StringIsNullOrWhiteSpace(customerFolder)
                            ? relativePath
                            : MessageFormatter2.ljh(StringResolver.jxd(29284), customerFolder, relativePath);
                        configurationChanged |= UpdateJsonValue(settingsObject, StringResolver.jxd(29293), folderValue);
                    }
                }

                // 3. Ajouter le dossier d'export des machines si fourni
                if (IsStringTasks.StringIsNullOrWhiteSpace(machinesExportFolder) == false)
                {
                    // The export folder is written only when both FileFlagChecker.luv checks on
                    // the JSON file return true.
                    if (FileFlagChecker.luv(jsonFilePath, StringResolver.jxd(29286)))
                    {
                        if (FileFlagChecker.luv(jsonFilePath, StringResolver.jxd(29249)))
                        {
                            // Written on the root object, not the settings section, and created
                            // there if absent.
                            configurationChanged |= UpdateJsonValue(jsonObject, StringResolver.jxd(29374), machinesExportFolder);
                        }
                    }
                }

                // 4. Sauvegarder si des changements sont intervenus
                if (configurationChanged)
                {
                    // Only reached when some update reported a change, so an unchanged file is
                    // never rewritten.
                    IsFileTasks.WriteAllText(jsonFilePath, JsonHelper.ToString(jsonObject, Newtonsoft.Json.Formatting.Indented));
                    message = StringResolver.jxd(29359) + jsonFilePath;
                }
                else { message = StringResolver.jxd(29337) + jsonFilePath; }
            }
            catch (Exception ex)
            {
                // Replaces any earlier message with one built from the path and the exception
                // text.
                message = ErrorFormatter.lbs(StringResolver.jxd(29325), jsonFilePath, StringResolver.jxd(29437), ex.GetMessage());
                return false;
            }
            // True only when the file was actually saved.
            return configurationChanged;
        }

        /// <summary>
        /// Obtient une propriété JSON par son nom
        /// </summary>
        private static JProperty GetJsonProperty(JObject jsonObject, string propertyName)
        {
            // Exact, case-sensitive match on direct children only; nested properties are not
            // searched. Returns null when the name is absent.
            var property = jsonObject.Properties().FirstOrDefault(p => p.Name == propertyName);
            return property;
        }

        /// <summary>
        /// Met à jour une valeur JSON
        /// </summary>
        private static bool UpdateJsonValue(JObject jsonObject, string propertyName, string registerValue)
        {
            // All three overloads follow the same rule: a missing property is added and returns
            // true, a differing value is replaced and returns true, and an equal value returns
            // false.
            var property = GetJsonProperty(jsonObject, propertyName);
            if (property != null)
            {
                // Value<string>() converts the stored token; a token that cannot convert throws to
                // the caller's catch.
                if (property.Value.Value<string>() != registerValue)
                {
                    property.Value = JsonHelper.CreateStringValue(registerValue);
                    return true;
                }
            }
            else
            {
                // Add appends the property at the end of the object. It is only reached when the
                // name is absent, so it cannot hit a duplicate name.
                jsonObject.Add(propertyName, JsonHelper.CreateStringValue(registerValue));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Met à jour une valeur JSON booléenne
        /// </summary>
        private static bool UpdateJsonValue(JObject jsonObject, string propertyName, bool registerValue)
        {
            var property = GetJsonProperty(jsonObject, propertyName);
            if (property != null)
            {
                // Value<bool>() converts the stored token before comparing; a failed conversion
                // throws to the caller.
                if (property.Value.Value<bool>() != registerValue)
                {
                    property.Value = JsonHelper.CreateBoolValue(registerValue);
                    return true;
                }
            }
            else
            {
                jsonObject.Add(propertyName, JsonHelper.CreateBoolValue(registerValue));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Met à jour une valeur JSON entière
        /// </summary>
        private static bool UpdateJsonValue(JObject jsonObject, string propertyName, int registerValue)
        {
            var property = GetJsonProperty(jsonObject, propertyName);
            if (property != null)
            {
                // Value<int>() converts the stored token before comparing; a failed conversion
                // throws to the caller.
                if (property.Value.Value<int>() != registerValue)
                {
                    property.Value = JsonHelper.CreateIntValue(registerValue);
                    return true;
                }
            }
            else
            {
                jsonObject.Add(propertyName, JsonHelper.CreateIntValue(registerValue));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Construit une chaîne de connexion
        /// </summary>
        private static string BuildConnectionString(string server, string database, string userId, string password, bool integratedSecurity)
        {
            // A blank server or database returns an empty string rather than a partial connection
            // string.
            if (IsStringTasks.StringIsNullOrWhiteSpace(server) || IsStringTasks.StringIsNullOrWhiteSpace(database))
            {
                return string.Empty;
            }

            // Only this fragment depends on integratedSecurity; userId and password are appended
            // in both cases.
            string security = integratedSecurity ? StringResolver.jxd(29441) : StringResolver.jxd(29494);

            // The pieces are joined in a fixed order: prefix, security, server, database, user,
            // password, suffix. In C#, a null userId or password concatenates as an empty string.
            return StringResolver.jxd(29540) + security
                + StringResolver.jxd(29522) + server
                + StringResolver.jxd(29646) + database
                + StringResolver.jxd(29564) + userId
                + StringResolver.jxd(29614) + password
                + StringResolver.jxd(29599);
        }
        #endregion

        #region Extraction methods
        /// <summary>
        /// Chemin du dossier client extrait de l'url
        /// </summary>
        private static string ExtractCustomerFolderPathFromUrl(string webServiceUrl)
        {
            // A blank URL returns empty without building a Uri.
            if (webServiceUrl.StringIsNullOrWhiteSpace()) { return string.Empty; }

            string[] pathSegments;

            try
            {
                // new Uri throws on relative or malformed text, and the catch returns empty. For
                // an absolute URL with path /a/b/c, Segments is ["/", "a/", "b/", "c"], so
                // trailing slashes are trimmed before comparing.
                pathSegments = new Uri(webServiceUrl).Segments;

                for (int i = 0; i < pathSegments.Length; i++)
                {
                    if (string.Equals(pathSegments[i].Trim('/'), StringResolver.jxd(28772), StringComparison.OrdinalIgnoreCase))
                    {
                        // Index 0 is always the root "/", so a marker at index 1 has no folder
                        // before it. With the marker at index 2 ("b/"), index 1 gives "a".
                        if (i <= 1)
                        {
                            return string.Empty;
                        }

                        var customerFolder = pathSegments[i - 1].Trim('/');
                        // Only the first matching segment counts; its predecessor is returned with
                        // a resolved prefix.
                        return StringResolver.jxd(28747) + customerFolder;
                    }
                }
                return string.Empty;
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Folder name of an url path before the web service folder
        /// </summary>
        /// <returns></returns>
        public static string ExtractCustomerFolderFromUrl(string webServiceUrl)
        {
            if (webServiceUrl.StringIsNullOrWhiteSpace()) { return string.Empty; }

            string[] pathSeparator;

            try
            {
                pathSeparator = new Uri(webServiceUrl).Segments;

                for (int i = 0; i < pathSeparator.Length; i++)
                {
                    // Same scan as ExtractCustomerFolderPathFromUrl, with its own marker string;
                    // the first match wins.
                    if (string.Equals(pathSeparator[i].Trim('/'), StringResolver.jxd(28834), StringComparison.OrdinalIgnoreCase))
                    {
                        if (i <= 1)
                        {
                            return string.Empty;
                        }

                        var customerFolder = pathSeparator[i - 1].Trim('/');
                        // Returns the bare folder name with no prefix.
                        return customerFolder;
                    }
                }
                return string.Empty;
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Extract the path following the root folder from the passed file path
        /// </summary>
        /// <returns></returns>
        public static string ExtractPathAfterFolder(string filePath, string rootFolder)
        {
            if (filePath.StringIsNullOrWhiteSpace() || rootFolder.StringIsNullOrWhiteSpace())
            {
                return string.Empty;
            }

            string rootFolderPath;
            string[] pathSegments;
            List<string> trailingPathSegments;
            string pathAfterFolder;

            try
            {
                // The segments come from IsFileTasks.GetFilePathName(filePath), not from filePath
                // itself; a blank result returns empty.
                rootFolderPath = IsFileTasks.GetFilePathName(filePath);
                if (rootFolderPath.StringIsNullOrWhiteSpace())
                {
                    return string.Empty;
                }

                // RemoveEmptyEntries drops the empty pieces left by leading, doubled or trailing
                // separators, so "C:\a\\b\" gives ["C:", "a", "b"].
                pathSegments = rootFolderPath.Split(new char[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);

                var found = -1;
                for (int i = 0; i < pathSegments.Length; i++)
                {
                    // The first case-insensitive exact segment match wins; partial names do not
                    // match.
                    if (string.Compare(pathSegments[i], rootFolder, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = i;
                        break;
                    }
                }

                // When rootFolder is absent or is the last segment, there is no trailing path, so
                // the whole derived path is returned after the resolved prefix.
                if (found < 0 || found >= pathSegments.Length - 1)
                {
                    return StringResolver.jxd(28905) + StringArrayJoiner.lin(rootFolderPath);
                }

                // Example: with segments ["C:", "app", "data", "cfg"] and rootFolder "APP", found
                // is 1 and the trailing segments are ["data", "cfg"].
                trailingPathSegments = new List<string>(); for (int i = found + 1; i < pathSegments.Length; i++) { trailingPathSegments.Add(pathSegments[i]); }

                // The same resolved string is both the leading prefix and the joiner, so the
                // example yields prefix + "data" + joiner + "cfg".
                pathAfterFolder = StringResolver.jxd(28905) + string.Join(StringResolver.jxd(28905), trailingPathSegments);
                return pathAfterFolder;
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Extraire les paramètres de la configuration legacy à partir des anciens fichiers de configuration
        /// </summary>
        public static bool ExtractLegacySettings(string mainDirectory, out string connectionString, out string communicationEncryptionKey,
            out string adminEncryptionKey, out string webServiceUrl, out List<string> messages)
        {
            string localPath;
            string appConfigPath;
            string webConfigPath;
            string fileExtension;
            string configCommunicationKey = null;
            string configAdminKey = null;
            string configConnectionString = null;
            string configMessage = null;
            string extraValue1 = null;
            string extraValue2 = null;
            string extraValue3 = null;
            string appConfigWebServiceUrl = null;
            string appConfigMessage = null;
            string webConfigWebServiceUrl = null;
            string webConfigMessage = null;

            // The outputs start empty, so anything not found comes back as an empty string, never
            // null.
            connectionString = string.Empty;
            communicationEncryptionKey = string.Empty;
            adminEncryptionKey = string.Empty;
            webServiceUrl = string.Empty;

            // Initialiser la liste des messages
            messages = new List<string>();

            // extraire la configuration depuis le fichier de configuration legacy
            localPath = IsFilePath.PathCombineLastArg(mainDirectory, StringResolver.jxd(29114));
            // The first candidate file name is preferred; the second is tried only when the first
            // does not exist.
            if (IsFileTasks.FileExists(localPath) == false)
            {
                localPath = IsFilePath.PathCombineLastArg(mainDirectory, StringResolver.jxd(29082));
            }

            if (IsFileTasks.FileExists(localPath))
            {
                messages.Add(StringResolver.jxd(29177) + localPath);
                // The keys and connection string are copied only when the reader returns true; on
                // false, only its message is logged.
                if (LegacyConfigReader.nrp(localPath, ref configCommunicationKey, ref configAdminKey, ref configConnectionString, ref configMessage))
                {
                    communicationEncryptionKey = configCommunicationKey;
                    adminEncryptionKey = configAdminKey;
                    connectionString = configConnectionString;

                    messages.Add(StringResolver.jxd(29139) + configMessage);
                }
                else
                {
                    messages.Add(StringResolver.jxd(30251) + configMessage);
                }
            }

            // extraire l'url du web service depuis le fichier de configuration de l'application
            fileExtension = StringResolver.jxd(30245);
            // Each candidate path is paired with its own fileExtension value, and the fallback
            // updates both so the reader gets the value that matches the file probed.
            appConfigPath = IsFilePath.PathCombineLastArg(mainDirectory, StringResolver.jxd(30229));
            if (IsFileTasks.FileExists(appConfigPath) == false)
            {
                appConfigPath = IsFilePath.PathCombineLastArg(mainDirectory, StringResolver.jxd(30325));
                fileExtension = StringResolver.jxd(30391);
            }
            if (IsFileTasks.FileExists(appConfigPath))
            {
                messages.Add(StringResolver.jxd(30365) + appConfigPath);
                if (AppConfigReader.nrr(appConfigPath, fileExtension, ref extraValue1, ref extraValue2, ref extraValue3,
                    ref appConfigWebServiceUrl, ref appConfigMessage))
                {
                    // The URL is taken only when non-blank, and the reader's message is logged
                    // only on success.
                    if (IsStringTasks.StringIsNullOrWhiteSpace(appConfigWebServiceUrl) == false)
                    {
                        webServiceUrl = appConfigWebServiceUrl;
                    }
                    messages.Add(appConfigMessage);
                }
            }

            // sinon chercher l'url du web service dans le fichier de configuration web
            if (IsStringTasks.StringIsNullOrWhiteSpace(webServiceUrl))
            {
                // The web configuration is consulted only when the application configuration gave
                // no URL, so the application configuration wins.
                webConfigPath = IsFilePath.PathCombineLastArg(mainDirectory, StringResolver.jxd(30428));
                if (IsFileTasks.FileExists(webConfigPath))
                {
                    messages.Add(StringResolver.jxd(30403) + webConfigPath);
                    if (WebConfigReader.nrt(webConfigPath, ref extraValue3, ref extraValue2, ref extraValue1,
                        ref webConfigWebServiceUrl, ref webConfigMessage))
                    {
                        if (IsStringTasks.StringIsNullOrWhiteSpace(webConfigWebServiceUrl) == false)
                        {
                            webServiceUrl = webConfigWebServiceUrl;
                        }
                        messages.Add(webConfigMessage);
                    }
                }
            }

            // The URL does not affect the return value: success requires only the connection
            // string and both keys.
            if (IsStringTasks.StringIsNullOrWhiteSpace(webServiceUrl) == false)
            {
                // Only a URL containing the resolved substring, compared case-insensitively, is
                // passed through UrlNormalizer.nqj, and the new value is logged.
                if (webServiceUrl.Contains(StringResolver.jxd(30493), StringComparison.OrdinalIgnoreCase))
                {
                    webServiceUrl = UrlNormalizer.nqj(webServiceUrl);
                    messages.Add(StringResolver.jxd(30476) + webServiceUrl);
                }
            }

            // true si tous les paramètres ont été trouvés
            return IsStringTasks.StringIsNullOrWhiteSpace(connectionString) == false
                && IsStringTasks.StringIsNullOrWhiteSpace(communicationEncryptionKey) == false
                && IsStringTasks.StringIsNullOrWhiteSpace(adminEncryptionKey) == false;
        }
        #endregion

        #region Métier
        /// <summary>
        /// Corriger les chemins dans le FilePath
        /// </summary>
        private static string LinkerValueOverwritten(string filePath)
        {
            // A blank input is returned unchanged.
            if (IsStringTasks.StringIsNullOrWhiteSpace(filePath) == false)
            {
                // Both case-insensitive regex replacements use the same replacement string and run
                // in order, so the second one sees the output of the first.
                if (filePath.Contains(StringResolver.jxd(29702), StringComparison.OrdinalIgnoreCase))
                {
                    filePath = Regex.Replace(filePath, StringResolver.jxd(29805), StringResolver.jxd(29775), RegexOptions.IgnoreCase);
                    filePath = Regex.Replace(filePath, StringResolver.jxd(29861), StringResolver.jxd(29775), RegexOptions.IgnoreCase);
                }
            }
            return filePath;
        }
        #endregion
    }
}
