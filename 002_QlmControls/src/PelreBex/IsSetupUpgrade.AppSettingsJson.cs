/*
 * Rewrites settings in a fixed set of JSON configuration files under an install directory during
 * an upgrade, using names and fragments looked up through IsResourceManager. UpdateAllAppSettings
 * is the entry point. It builds each file path and passes the path to UpdateAppSettingsJsonFile,
 * UpdateJwtSecretKeyIfRequired or UpdateAuthorityUrls. Each of these reads the file from disk,
 * edits a JsonNode tree through the case-insensitive helpers SetJsonPropertyValue and
 * GetJsonPropertyNode, and writes the tree back indented. Every step appends progress text to one
 * shared messages list and reports success as a bool, so one file's failure does not stop the
 * others.
 */
using QlmLicenseLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace PelreBex
{
    public partial class IsSetupUpgrade
    {
            // Utility used by QLM upgrade flows to update settings in known appsettings.json locations.
            // - Updates connection string when a new setup connection string is provided.

            public static bool UpdateAllAppSettings(
                string mainDirectory,
                string connectionString,
                string communicationEncryptionKey,
                string adminEncryptionKey,
                string webServiceUrl,
                out List<string> messages)
            {
                // The list is always created here, so the callees below never get null, although
                // they still check for it.
                messages = new List<string>();
                // The flag only ever moves from true to false. Each file is attempted even after
                // an earlier one failed, and the caller sees the combined result.
                bool isSuccess = true;

                // Only exceptions thrown outside the callees land in the catch below, such as
                // those from path building or resource lookups. The callees catch their own
                // exceptions and return false instead.
                try
                {
                    // The platform token is spliced between fixed resource fragments to build the
                    // PathBase value that each file gets below.
                    string osPlatform = IsUtility.GetOperatingSystemPlatform(IsUtility.GetCentralEndDirectories(mainDirectory));
                    // The connection string is reshaped once here, and that same value is handed
                    // to every file.
                    connectionString = IsUtility.GetExtractedArray(connectionString);

                    // QlmEmailAgent
                    string emailAgentPath = Path.Combine(mainDirectory, IsResourceManager.GetString("EmailAgentFile"));
                    // Each file gets its own PathBase, made of the shared prefix, the platform
                    // token and a suffix specific to that file.
                    string platformFile = string.Concat(IsResourceManager.GetString("PlatformFile"), osPlatform, IsResourceManager.GetString("AppSettingsFile"));
                    // `!X == true` is `(!X) == true`, so this branch runs when the update returns
                    // false. An empty webServiceUrl is passed here, so this file keeps its
                    // WebServiceUrl and agent settings untouched.
                    if (!UpdateAppSettingsJsonFile(emailAgentPath, pathBase: platformFile, connectionString: connectionString, communicationEncryptionKey: communicationEncryptionKey, adminEncryptionKey: adminEncryptionKey, webServiceUrl: string.Empty, messages: messages) == true)
                    {
                        // Marks overall failure but falls through, so the remaining files are
                        // still processed.
                        isSuccess = false;
                    }

                    // WebService
                    string webAgentPath = Path.Combine(mainDirectory, IsResourceManager.GetString("WebServiceFile"));
                    // Same pattern as above, with the suffix for this file.
                    platformFile = string.Concat(IsResourceManager.GetString("PlatformFile"), osPlatform, IsResourceManager.GetString("AppSettingsFrameworkFile"));
                    if (!UpdateAppSettingsJsonFile(webAgentPath, pathBase: platformFile, connectionString: connectionString, communicationEncryptionKey: communicationEncryptionKey, adminEncryptionKey: adminEncryptionKey, webServiceUrl: webServiceUrl, messages: messages) == true)
                    {
                        // Failure here does not block the web agent, config or login files that
                        // follow.
                        isSuccess = false;
                    }

                    // QlmWebAgent
                    string agentPath = Path.Combine(mainDirectory, IsResourceManager.GetString("QlmWebAgentFile"));
                    // The JWT step below targets this same path.
                    platformFile = string.Concat(IsResourceManager.GetString("PlatformFile"), osPlatform, IsResourceManager.GetString("AppSettingsWebAgentFile"));
                    if (!UpdateAppSettingsJsonFile(agentPath, pathBase: platformFile, connectionString: connectionString, communicationEncryptionKey: communicationEncryptionKey, adminEncryptionKey: adminEncryptionKey, webServiceUrl: webServiceUrl, messages: messages) == true)
                    {
                        // Continues to the JWT step even on failure. That step re-reads the file
                        // from disk on its own.
                        isSuccess = false;
                    }

                    // Ensure the JwtSettings SecretKey is replaced if it is empty or still a sample value.
                    if (!UpdateJwtSecretKeyIfRequired(agentPath, messages))
                    {
                        // Both steps read from disk, so the JWT key change lands on top of the
                        // settings just written. The backup made by the earlier step holds the
                        // file as it was before either change.
                        isSuccess = false;
                    }

                    // This file takes only authority URLs derived from webServiceUrl. It gets no
                    // connection string, keys or PathBase.
                    string webServiceConfigPath = Path.Combine(mainDirectory, IsResourceManager.GetString("WebServiceConfigFile"));
                    // UpdateAuthorityUrls treats an empty or unusable URL as a skip and returns
                    // true, so it counts as success here.
                    if (!UpdateAuthorityUrls(webServiceConfigPath, webServiceUrl, messages) == true)
                    {
                        // Recorded as failure, and processing goes on to the login file.
                        isSuccess = false;
                    }

                    // WebLogin
                    string webLoginPath = Path.Combine(mainDirectory, IsResourceManager.GetString("WebLoginFile"));
                    // Last file in the sequence, built with the same PathBase pattern.
                    platformFile = string.Concat(IsResourceManager.GetString("PlatformFile"), osPlatform, IsResourceManager.GetString("AppSettingsWebLoginFile"));
                    if (!UpdateAppSettingsJsonFile(webLoginPath, pathBase: platformFile, connectionString: connectionString, communicationEncryptionKey: communicationEncryptionKey, adminEncryptionKey: adminEncryptionKey, webServiceUrl: webServiceUrl, messages: messages) == true)
                    {
                        // After this, isSuccess reflects every file step above.
                        isSuccess = false;
                    }

                }
                catch (Exception ex)
                {
                    // The single error message replaces any per-file outcome not yet reached,
                    // because processing stops at the exception.
                    messages.Add(IsResourceManager.GetString("Error") + IsMessages.GetErrorMessages(ex));
                    // Returns false directly, even if all earlier files succeeded.
                    return false;
                }

                // True only when no step reported failure. Missing files count as success.
                return isSuccess;
            }


            /// <summary>
            /// Applies the optional values to one settings file. An empty argument leaves its
            /// property alone. The file is written only if some property was set, after copying the
            /// original to a backup name. It returns false only when parsing fails or an exception
            /// occurs.
            /// </summary>
            public static bool UpdateAppSettingsJsonFile(
                string appSettingsPath,
                string pathBase,
                string connectionString,
                string communicationEncryptionKey,
                string adminEncryptionKey,
                string webServiceUrl,
                List<string> messages)
            {
                // A missing path is not an error and produces only a skip message.
                if (File.Exists(appSettingsPath) == false)
                {
                    // Callers other than UpdateAllAppSettings may pass null to suppress messages.
                    if (messages != null)
                    {
                        IsMessages.Append(messages, IsResourceManager.GetString("SkippingFileMessage") + appSettingsPath);
                    }

                    // Not every layout will include every project file (e.g., non-5.x installs).
                    // Treat a missing file as non-fatal so we don't break upgrades.
                    return true;
                }

                // Logged before parsing, so a parse failure message follows this one.
                if (messages != null)
                {
                    IsMessages.Append(messages, IsResourceManager.GetString("UpdatingFileMessage") + appSettingsPath);
                }

                // Any exception below, from I/O, malformed JSON or a section that is not an
                // object, is turned into a false return with a message.
                try
                {
                    // Reads the whole file into memory, because the tree is rebuilt and written
                    // back in full.
                    var jsonText = File.ReadAllText(appSettingsPath);

                    // Comments and trailing commas are tolerated when reading. Skipped comments
                    // are not kept in the node tree, so the rewritten file has none, while the
                    // backup still has them.
                    var documentOptions = new JsonDocumentOptions
                    {
                        CommentHandling = JsonCommentHandling.Skip,
                        AllowTrailingCommas = true,
                    };

                    // Null nodeOptions keeps the default case-sensitive lookup for the root
                    // indexers below, unlike the helper methods.
                    JsonNode? root = JsonNode.Parse(jsonText, nodeOptions: null, documentOptions);
                    // Parsing the literal `null` yields a null root, which is reported as a parse
                    // failure.
                    if (root == null)
                    {
                        if (messages != null)
                        {
                            IsMessages.Append(messages, IsResourceManager.GetString("FailedToParseAppSettings") + appSettingsPath);
                        }
                        // Nothing has been written at this point, so the file is unchanged.
                        return false;
                    }

                    // Set whenever any property assignment is reached. SetJsonPropertyValue
                    // returns true in every case.
                    bool isChanged = false;

                    // The connection string is written only when non-empty and only if a
                    // ConnectionStrings section already exists. No section is created.
                    if (IsUtility.IsNotEmpty(connectionString))
                    {
                        // AsObject throws if the section is not a JSON object, and the outer catch
                        // turns that into a false return.
                        var connectionStrings = root[IsResourceManager.GetString("ConnectionStrings")]?.AsObject();
                        if (connectionStrings != null)
                        {
                            // The stored value is the encrypted form, not the plain string passed
                            // in.
                            var encryptedConnectionString = new Encryption(Encryption.GetGuid()).Encrypt(connectionString);
                            // The entry is matched case-insensitively, so an existing key with
                            // different casing is overwritten rather than duplicated.
                            if (SetJsonPropertyValue(connectionStrings, IsResourceManager.GetString("DefaultConnection"), encryptedConnectionString) == true)
                            {
                                isChanged = true;
                            }
                        }
                    }

                    // Like ConnectionStrings, this section must already exist. When it is absent,
                    // none of the four values below is applied.
                    var appSettingsNode = root[IsResourceManager.GetString("AppSettings")]?.AsObject();
                    if (appSettingsNode != null)
                    {
                        // `&&` short-circuits, so an empty value never reaches
                        // SetJsonPropertyValue and the existing setting survives.
                        if (IsUtility.IsNotEmpty(pathBase) == true && SetJsonPropertyValue(appSettingsNode, IsResourceManager.GetString("PathBase"), pathBase) == true)
                        {
                            isChanged = true;
                        }

                        // The same guard applies to each key, so callers can update a subset by
                        // passing empty strings for the rest.
                        if (IsUtility.IsNotEmpty(communicationEncryptionKey) == true && SetJsonPropertyValue(appSettingsNode, IsResourceManager.GetString("CommunicationEncryptionKey2"), communicationEncryptionKey) == true)
                        {
                            isChanged = true;
                        }

                        // Only the given keys are touched. Other properties in the section are
                        // left as they were.
                        if (IsUtility.IsNotEmpty(adminEncryptionKey) == true && SetJsonPropertyValue(appSettingsNode, IsResourceManager.GetString("AdminEncryptionKey2"), adminEncryptionKey) == true)
                        {
                            isChanged = true;
                        }

                        // For the email agent path this is always skipped, because
                        // UpdateAllAppSettings passes an empty URL there.
                        if (IsUtility.IsNotEmpty(webServiceUrl) == true && SetJsonPropertyValue(appSettingsNode, IsResourceManager.GetString("WebServiceUrl"), webServiceUrl) == true)
                        {
                            isChanged = true;
                        }
                    }

                    // This runs independently of the AppSettings section, so it applies even when
                    // that section is missing.
                    if (IsUtility.IsNotEmpty(webServiceUrl))
                    {
                        // The root indexer is case-sensitive, so the top-level property must exist
                        // with this exact casing.
                        if (root[IsResourceManager.GetString("WebServiceAgentSettings")] != null)
                        {
                            try
                            {
                                // Throws UriFormatException for relative or malformed text, and
                                // the empty catch absorbs it.
                                var uri = new Uri(webServiceUrl);
                                string originalServiceForWebAgent = uri.Scheme + IsResourceManager.GetString("WorkUrl") + uri.Authority;
                                // The helper's case-insensitive match may find the same key or one
                                // with other casing, and it writes a plain string value there.
                                if (SetJsonPropertyValue(root.AsObject(), IsResourceManager.GetString("WebServiceAgentSettings"), originalServiceForWebAgent) == true)
                                {
                                    // Reaching here means the file will be rewritten and backed up
                                    // below.
                                    isChanged = true;
                                }
                            }
                            catch
                            {
                                // If the URL is malformed, keep existing values.
                            }
                        }
                    }

                    // With no change, the file and any earlier backup are left untouched.
                    if (isChanged == true)
                    {
                        // The original is copied to the backup name before it is rewritten.
                        var backupFile = Path.ChangeExtension(appSettingsPath, IsResourceManager.GetString("BackupFileExtension"));
                        // Overwrite is true, so a backup from an earlier run is replaced by the
                        // current pre-change contents.
                        File.Copy(appSettingsPath, backupFile, true);
                        if (messages != null)
                        {
                            // Logged before the write, so a failed write still leaves this message
                            // and the backup in place.
                            IsMessages.Append(messages, IsResourceManager.GetString("SavedFileMessage") + backupFile);
                        }

                        // The output is re-serialized with indentation, so the original formatting
                        // and property spacing are not preserved.
                        var options = new JsonSerializerOptions { WriteIndented = true };
                        // Serializes the in-memory tree that was edited above.
                        var jsonOut = root.ToJsonString(options);

                        // Overwrites in place. If this throws, the backup already holds the
                        // original.
                        File.WriteAllText(appSettingsPath, jsonOut);
                        if (messages != null)
                        {
                            // The final success message for this file.
                            IsMessages.Append(messages, IsResourceManager.GetString("UpdatedFileMessage") + appSettingsPath);
                        }
                    }

                    // Also returned when nothing needed changing.
                    return true;
                }
                catch (Exception ex)
                {
                    if (messages != null)
                    {
                        // Appends the path and the error text. The file may already be backed up
                        // if the failure came during the write.
                        IsMessages.Append(messages, IsResourceManager.GetString("FailedToUpdateFile") + appSettingsPath + IsResourceManager.GetString("BecauseError") + IsMessages.GetErrorMessages(ex));
                    }
                    // Returned for read, parse, shape or write errors alike.
                    return false;
                }
            }

        /// <summary>
        /// Replaces JwtSettings.SecretKey with a freshly generated key when the key is missing,
        /// null, empty, or equal to the fixed string compared below. Any other value is kept.
        /// </summary>
        public static bool UpdateJwtSecretKeyIfRequired(string appSettingsPath, List<string>? messages)
        {
            // Same tolerance for missing files as the other updaters.
            if (File.Exists(appSettingsPath) == false)
            {
                if (messages != null)
                {
                    IsMessages.Append(messages, IsResourceManager.GetString("SkippingFileMessage") + appSettingsPath);
                }
                // A missing file counts as success.
                return true;
            }

            // Any read, parse or write exception is caught below and reported as failure.
            try
            {
                // Reads the file from disk again, so the result includes what
                // UpdateAppSettingsJsonFile wrote earlier.
                var jsonText = File.ReadAllText(appSettingsPath);

                // Same lenient parsing as UpdateAppSettingsJsonFile, so comments are dropped on
                // rewrite.
                var documentOptions = new JsonDocumentOptions
                {
                    CommentHandling = JsonCommentHandling.Skip,
                    AllowTrailingCommas = true,
                };

                // Null nodeOptions gives the default node settings. The lookups below use
                // GetJsonPropertyNode instead.
                JsonNode? root = JsonNode.Parse(jsonText, nodeOptions: null, documentOptions);
                // A null root means the file holds only `null`.
                if (root == null)
                {
                    if (messages != null)
                    {
                        IsMessages.Append(messages, IsResourceManager.GetString("FailedToParseAppSettings") + appSettingsPath);
                    }
                    // Reported as failure, and the file is left unchanged.
                    return false;
                }

                // Case-insensitive lookup. AsObject throws if JwtSettings is not an object.
                var jwtSettings = GetJsonPropertyNode(root.AsObject(), IsResourceManager.GetString("JwtSettings"))?.AsObject();
                if (jwtSettings == null)
                {
                    // Files without a JwtSettings section need no key and are left unchanged.
                    return true;
                }

                // Null when the key is absent or holds JSON null. Both cases fall through to
                // generating a new key.
                JsonNode? secretNode = GetJsonPropertyNode(jwtSettings, IsResourceManager.GetString("SecretKey"));
                // GetValue<string> throws for a number or an object here, which ends in the catch
                // and a false return.
                string? secretText = secretNode?.GetValue<string>();
                if (string.IsNullOrEmpty(secretText) == false && string.Equals(secretText, "D7E2F9B4C6A19F4E8BD3A7C9F2E61B48AC9D630EF7A5B2C81F94D3E706B5CA9F20A6C4B8E9D2F71C3A5E0B6F8D1C9A2E7F4B6D0A9C3E5F7B1D8;", StringComparison.Ordinal) == false)
                {
                    // No change needed; the installation already points to a custom key.
                    return true;
                }

                // A new random value is produced on each call, so every install gets its own key.
                string newKey = GenerateSecretKey();
                // Keeps the existing key's casing when one matches case-insensitively.
                SetJsonPropertyValue(jwtSettings, IsResourceManager.GetString("SecretKey"), newKey);

                if (messages != null)
                {
                    // Only this message is added here. This method itself copies no file.
                    IsMessages.Append(messages, IsResourceManager.GetString("SavedFileMessage") + Path.ChangeExtension(appSettingsPath, IsResourceManager.GetString("BackupFileExtension")));
                }

                // The whole tree is rewritten with indentation, so other JwtSettings values stay
                // as parsed.
                var writeOptions = new JsonSerializerOptions { WriteIndented = true };
                string updatedJson = root.ToJsonString(writeOptions);
                // The file is overwritten in place.
                File.WriteAllText(appSettingsPath, updatedJson);
                if (messages != null)
                {
                    // Logged only after a successful write.
                    IsMessages.Append(messages, IsResourceManager.GetString("UpdatedFileMessage") + appSettingsPath);
                }

                // Success covers both the replaced-key path and the early returns above.
                return true;
            }
            catch (Exception ex)
            {
                if (messages != null)
                {
                    // The failure message carries the path and the exception text.
                    IsMessages.Append(messages, IsResourceManager.GetString("FailedToUpdateFile") + appSettingsPath + IsResourceManager.GetString("BecauseError") + IsMessages.GetErrorMessages(ex));
                }
                // Reported as failure to UpdateAllAppSettings.
                return false;
            }
        }

        /// <summary>
        /// Returns a URL-safe Base64 string of 48 random bytes.
        /// </summary>
        private static string GenerateSecretKey()
        {
            // 48 bytes encode to exactly 64 Base64 characters with no padding, since 48 is a
            // multiple of 3.
            var keyBytes = new byte[48];
            using (var rng = RandomNumberGenerator.Create())
            {
                // Fills the buffer from a cryptographic random source, not System.Random.
                rng.GetBytes(keyBytes);
            }

            // Replacing '+' and '/' gives the URL-safe alphabet. TrimEnd has no '=' to strip at
            // this length.
            return Convert.ToBase64String(keyBytes).Replace('+', '-').Replace('/', '_').TrimEnd('=');
        }

        /// <summary>
        /// Derives authority URLs from webServiceUrl by appending fixed resource suffixes. It
        /// writes three top-level keys and two keys inside an existing section.
        /// </summary>
        private static bool UpdateAuthorityUrls(string appSettingsPath, string webServiceUrl, List<string> messages)
        {
            // A missing file is skipped and counts as success.
            if (File.Exists(appSettingsPath) == false)
            {
                if (messages != null)
                {
                    IsMessages.Append(messages, IsResourceManager.GetString("SkippingFileMessage") + appSettingsPath);
                }
                return true;
            }

            // Logged before the URL is checked, so an unusable URL message follows this one.
            if (messages != null)
            {
                IsMessages.Append(messages, IsResourceManager.GetString("UpdatingFileMessage") + appSettingsPath);
            }

            // A parse, shape or write failure below returns false with a message.
            try
            {
                // Returns null or empty input unchanged, which the next check treats as nothing to
                // do.
                string baseUrl = NormalizeUrlList(webServiceUrl);
                if (IsUtility.IsNotEmpty(baseUrl) == false)
                {
                    if (messages != null)
                    {
                        IsMessages.Append(messages, IsResourceManager.GetString("UrlNotFoundMessage") + webServiceUrl);
                    }
                    // Returns true, so an absent URL is not counted as failure by
                    // UpdateAllAppSettings.
                    return true;
                }

                // Stripping trailing '/' keeps the joins below from producing a double slash when
                // suffixes start with one.
                baseUrl = baseUrl.TrimEnd('/');
                // Parsed without document options, so comments or trailing commas in this file
                // throw and lead to a false return.
                JsonNode? root = JsonNode.Parse(File.ReadAllText(appSettingsPath));
                // The file held only `null`.
                if (root == null)
                {
                    if (messages != null)
                    {
                        IsMessages.Append(messages, IsResourceManager.GetString("FailedToParseAppSettings") + appSettingsPath);
                    }
                    // The file is left unchanged.
                    return false;
                }

                // Throws if the root is not an object, which the catch turns into a false return.
                var rootObject = root.AsObject();
                // Becomes true on the first set below, since SetJsonPropertyValue always returns
                // true.
                bool isChanged = false;

                // The three top-level keys are created if absent, unlike the section keys below.
                string firstUrl = baseUrl + IsResourceManager.GetString("AuthorityUrlSuffix1");
                if (SetJsonPropertyValue(rootObject, IsResourceManager.GetString("AuthorityUrlKey1"), firstUrl) == true)
                {
                    isChanged = true;
                }

                // Same base URL with a different suffix.
                string secondUrl = baseUrl + IsResourceManager.GetString("AuthorityUrlSuffix2");
                if (SetJsonPropertyValue(rootObject, IsResourceManager.GetString("AuthorityUrlKey2"), secondUrl) == true)
                {
                    isChanged = true;
                }

                // Third top-level key, built the same way.
                string thirdUrl = baseUrl + IsResourceManager.GetString("AuthorityUrlSuffix3");
                if (SetJsonPropertyValue(rootObject, IsResourceManager.GetString("AuthorityUrlKey3"), thirdUrl) == true)
                {
                    isChanged = true;
                }

                // The section must already exist. The fourth suffix is written to two keys inside
                // it.
                string sectionUrl = baseUrl + IsResourceManager.GetString("AuthorityUrlSuffix4");
                // Case-insensitive lookup. The result is null when the section is missing or holds
                // JSON null.
                JsonNode? sectionNode = GetJsonPropertyNode(rootObject, IsResourceManager.GetString("AuthoritySection"));
                if (sectionNode != null)
                {
                    // AsObject throws rather than returning null if the section is not an object.
                    JsonObject section = sectionNode.AsObject();
                    if (section != null)
                    {
                        // Both keys inside the section receive the same URL.
                        if (SetJsonPropertyValue(section, IsResourceManager.GetString("AuthorityUrlKey4"), sectionUrl) == true)
                        {
                            isChanged = true;
                        }

                        // The second key gets the same sectionUrl value as the first.
                        if (SetJsonPropertyValue(section, IsResourceManager.GetString("AuthorityUrlKey5"), sectionUrl) == true)
                        {
                            isChanged = true;
                        }
                    }
                }

                // Always true by this point, because the top-level sets above always run.
                if (isChanged == true)
                {
                    // Only the backup name is computed here. This method copies no file before
                    // writing.
                    var backupFile = Path.ChangeExtension(appSettingsPath, IsResourceManager.GetString("BackupFileExtension"));
                    if (messages != null)
                    {
                        IsMessages.Append(messages, IsResourceManager.GetString("SavedFileMessage") + backupFile);
                    }

                    // Indented output, matching the other updaters.
                    var options = new JsonSerializerOptions { WriteIndented = true };
                    var updatedJson = root.ToJsonString(options);

                    // The file is overwritten in place.
                    File.WriteAllText(appSettingsPath, updatedJson);
                    if (messages != null)
                    {
                        // Logged only after a successful write.
                        IsMessages.Append(messages, IsResourceManager.GetString("UpdatedFileMessage") + appSettingsPath);
                    }
                }

                // Success also covers the skip paths above.
                return true;
            }
            catch (Exception ex)
            {
                if (messages != null)
                {
                    // The message carries the path and the exception text.
                    IsMessages.Append(messages, IsResourceManager.GetString("FailedToUpdateFile") + appSettingsPath + IsResourceManager.GetString("BecauseError") + IsMessages.GetErrorMessages(ex));
                }

                // Returned for any exception caught above.
                return false;
            }
        }

        /// <summary>
        /// Sets a string property, matching the key case-insensitively. It returns true in every
        /// case, whether or not the value actually changed.
        /// </summary>
        private static bool SetJsonPropertyValue(JsonObject jsonObject, string key, string newValue)
        {
            // Holds the key's existing spelling so the file keeps its casing. For example, key
            // "PathBase" matching "pathbase" writes to "pathbase".
            string? existingKey = null;
            // The first case-insensitive match wins if the object has several keys that differ
            // only in case.
            foreach (var pair in jsonObject)
            {
                if (string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    existingKey = pair.Key;
                    // Exits the loop before assigning, because changing a JsonObject while
                    // enumerating it would throw.
                    break;
                }
            }

            if (existingKey != null)
            {
                // Replaces the whole value, whatever its JSON type was, with a string.
                jsonObject[existingKey] = JsonValue.Create(newValue);
            }
            else
            {
                // With no match, a new property is added using the caller's casing.
                jsonObject[key] = JsonValue.Create(newValue);
            }

            // Callers use this to mark the document as changed.
            return true;
        }

        /// <summary>
        /// Case-insensitive property lookup that returns the first match. It returns null both for
        /// a missing key and for a key holding JSON null.
        /// </summary>
        private static JsonNode? GetJsonPropertyNode(JsonObject parent, string key)
        {
            foreach (var pair in parent)
            {
                if (string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase) == true)
                {
                    return pair.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Prepares a ';'-separated URL text for use as a base URL by appending a fixed suffix
        /// unless a terminator fragment is already present. Lists containing the marker fragment
        /// are also split on ';', trimmed, stripped of empty items and rejoined with the resource
        /// separator.
        /// </summary>
        private static string NormalizeUrlList(string urls)
        {
            if (IsUtility.IsNotEmpty(urls) == false)
            {
                // Null or empty input is passed back unchanged for the caller to detect.
                return urls;
            }

            // Without the marker, the text is not split, only suffixed.
            if (urls.IndexOf(IsResourceManager.GetString("UrlListMarker"), StringComparison.OrdinalIgnoreCase) < 0)
            {
                if (urls.IndexOf(IsResourceManager.GetString("UrlListTerminator"), StringComparison.OrdinalIgnoreCase) < 0)
                {
                    // Trailing ';' is removed first so the suffix is not separated by an empty
                    // entry.
                    urls = urls.TrimEnd(';') + IsResourceManager.GetString("UrlListSuffix");
                }
                return urls;
            }

            // RemoveEmptyEntries drops items between adjacent semicolons. Whitespace-only items
            // are removed by the check below.
            string[] parts = urls.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            var items = new List<string>();
            foreach (string part in parts)
            {
                // Trimming means " a ; b " yields the items "a" and "b".
                string item = part.Trim();
                if (IsUtility.IsNotEmpty(item))
                {
                    items.Add(item);
                }
            }

            // The separator comes from resources, so the output delimiter may differ from the ';'
            // used for splitting.
            string result = string.Join(IsResourceManager.GetString("UrlListSeparator"), items);
            // The terminator check is repeated on the rejoined text, because joining can change
            // where fragments appear.
            if (result.IndexOf(IsResourceManager.GetString("UrlListTerminator"), StringComparison.OrdinalIgnoreCase) < 0)
            {
                result = result.TrimEnd(';') + IsResourceManager.GetString("UrlListSuffix");
            }

            // The result is non-empty here, since the input was non-empty and a suffix is added
            // unless the terminator is present.
            return result;
        }
    }
}
