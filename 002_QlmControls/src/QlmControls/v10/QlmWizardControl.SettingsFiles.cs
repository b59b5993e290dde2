/*
 * Saves and restores the wizard control's settings as XML, in two parts. The main settings go
 * through XmlSerializer as a QlmWizardProperties2 object and are copied onto the control by
 * ApplyProperties. The display texts go in a separate per-locale file inside a subfolder named
 * after the locale, and ResolveLocalizedFile builds that file's path. LoadSettings captures
 * certain control values before applying the file and writes them back afterward, so the file
 * cannot override them. It then either initializes the wizard or shows a status message when
 * initialization is delayed. The img field is set to true during each load and cleared in finally
 * blocks.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using PelreBex;
using QlmLicenseLib;

namespace QlmControls.v10
{
    /// <summary>
    /// Represents a Quick License Manager Wizard Control for .NET.
    /// This control guides end user to specify computer key in order to activate a trial or full license.
    /// </summary>
    public partial class QlmWizardControl : UserControl, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Loads the settings from an xml.
        /// </summary>
        /// <param name="settingsXml">The settingsXml.</param>
        public void LoadSettingsXml(string settingsXml)
        {
            try
            {
                // img stays true for the whole load and is reset in the finally block, even when
                // parsing fails.
                img = true;
                // A null or empty string makes the method do nothing, apart from toggling img.
                if (!string.IsNullOrEmpty(settingsXml))
                {
                    // Decoding the UTF-8 preamble bytes yields the single byte-order-mark
                    // character, which is removed from the start of the string before it is
                    // parsed.
                    string preamble = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
                    if (settingsXml.StartsWith(preamble, StringComparison.Ordinal))
                    {
                        settingsXml = settingsXml.Remove(0, preamble.Length);
                    }
                    using (XmlReader Tr = XmlReader.Create(new StringReader(settingsXml)))
                    {
                        // The deserialized object is disposed when this block ends, after its
                        // Properties have been copied onto the control.
                        using (var wizard = (QlmWizardProperties2)new XmlSerializer(typeof(QlmWizardProperties2)).Deserialize(Tr))
                        {
                            Tr.Close();
                            ApplyProperties(wizard.Properties, this);
                        }
                    }
                    // ComputerID is read after ApplyProperties and written back after the license
                    // check, so the value left by the applied properties survives IsLicenseValid.
                    string computerId = ComputerID;
                    if (license != null)
                    {
                        hasValidLicense = IsLicenseValid(license);
                    }
                    ComputerID = computerId;
                    // The license model is reset and the definition marked dirty before
                    // InitializeAndValidate runs on the newly applied settings.
                    licenseModel = default;
                    licenseDefinitionDirty = true;
                    InitializeAndValidate();
                }
            }
            catch (XmlException x)
            {
                // A malformed document is reported in a dialog rather than thrown, so the caller
                // is not told that loading failed.
                MessageBox.Show(ExceptionFormatter.FlattenException(x), StringResolver.GetString(15255), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (InvalidOperationException o)
            {
                // XmlSerializer wraps deserialization errors in InvalidOperationException, so the
                // dialog shows the inner exception, which holds the actual cause.
                MessageBox.Show(ExceptionFormatter.FlattenException(o.InnerException), IsApp.PRODUCT_NAME,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                img = false;
            }
        }

        /// <summary>
        /// Loads the user interface settings and options from a file.
        /// </summary>
        /// <param name="filename">The name of the file containing the user interface settings and options.</param>
        /// <returns></returns>
        public bool LoadSettings(string filename)
        {
            // Uses an empty locale, so no localized text file is applied.
            return LoadSettings(filename, string.Empty);
        }

        /// <summary>
        /// Loads the user interface settings and options from a file.
        /// </summary>
        /// <param name="filename">The name of the file containing the user interface settings and options.</param>
        /// <param name="locale">The locale string.</param>
        /// <returns></returns>
        public bool LoadSettings(string filename, string locale)
        {
            // Initialization is not delayed, so InitializeAndValidate runs at the end of a
            // successful load.
            return LoadSettings(filename, locale, false);
        }

        /// <summary>
        /// Loads the user interface settings and options from a file.
        /// </summary>
        /// <param name="filename">The name of the file containing the user interface settings and options.</param>
        /// <param name="locale">The locale string.</param>
        /// <param name="delayInitialization">Whether to delay activation</param>
        /// <returns></returns>
        public bool LoadSettings(string filename, string locale, bool delayInitialization)
        {
            // Stays false on an empty file name and when applying the settings throws.
            bool loadedSettings = false;
            // After quotes and blanks are trimmed, an empty name returns false without reading
            // anything.
            filename = StringConvert.TrimBlanksAndQuotes(filename);
            if (!string.IsNullOrEmpty(filename))
            {
                PrepareEvaluationKey();
                QlmWizardProperties2 wizard = null;
                try
                {
                    img = true;
                    // The loaded path is kept in computerName, which LoadAllLocales later uses as
                    // the base for the per-locale files.
                    computerName = filename;
                    // StreamReader detects a byte-order mark itself, so no preamble stripping is
                    // needed here, unlike LoadSettingsXml.
                    using (TextReader Tr = new StreamReader(filename))
                    {
                        wizard = (QlmWizardProperties2)new XmlSerializer(typeof(QlmWizardProperties2)).Deserialize(Tr);
                        Tr.Close();
                    }
                }
                catch (XmlException)
                {
                    // Every read or deserialization error is rethrown to the caller. The finally
                    // block still refreshes the wizard and clears img, and the apply step below is
                    // skipped.
                    throw;
                }
                catch (InvalidOperationException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    RefreshWizard();
                    img = false;
                }

                try
                {
                    img = true;
                    PrepareEvaluationKey();
                    // These values are captured after PrepareEvaluationKey but before
                    // ApplyProperties, so they can be restored once the file's values are in
                    // place.
                    string computerId = ComputerID;
                    string activationKey = ActivationKey;
                    string computerKey = ComputerKey;
                    bool applyLicenseGuard = LicenseGuard;
                    bool useProxy = UseProxy;
                    bool useDefaultCredentials = ProxyUseDefaultCredentials;
                    bool bypassOnLocal = ProxyBypassOnLocal;
                    bool isRedistributable = IsRedistributable;
                    bool validateOnServer = ValidateOnServer;
                    string proxyServer = ProxyServerName;
                    ApplyProperties(wizard.Properties, this);
                    if (wizard != null)
                    {
                        wizard.Dispose();
                    }
                    // The locale must match an ESupportedLocales name exactly. A bad name, a
                    // missing localized file or any other error here is swallowed, leaving the
                    // main file's settings applied.
                    if (!string.IsNullOrEmpty(locale))
                    {
                        try
                        {
                            QlmLanguageCode = (ESupportedLocales)Enum.Parse(typeof(ESupportedLocales), locale);
                            string localizedFile = ResolveLocalizedFile(filename, locale, false);
                            // The localized texts are applied after the main properties, so they
                            // replace any text values the main file set.
                            ApplySettingsDocument(localizedFile, this);
                        }
                        catch
                        {
                            // ignore and continue if it fails.
                        }
                    }

                    if (license != null)
                    {
                        hasValidLicense = IsLicenseValid(license);
                    }
                    // Keys, computer ID and license guard always revert to their values from
                    // before the load.
                    ActivationKey = activationKey;
                    ComputerKey = computerKey;
                    ComputerID = computerId;
                    licenseModel = default;
                    LicenseGuard = applyLicenseGuard;
                    // DelayInitialization always follows the argument, whatever the settings file
                    // contained.
                    DelayInitialization = delayInitialization;
                    // The proxy and validation flags are restored only when a proxy server name
                    // was set before the load. Otherwise the file's values for them remain.
                    if (!string.IsNullOrEmpty(proxyServer))
                    {
                        UseProxy = useProxy;
                        ProxyUseDefaultCredentials = useDefaultCredentials;
                        ProxyBypassOnLocal = bypassOnLocal;
                        IsRedistributable = isRedistributable;
                        ValidateOnServer = validateOnServer;
                    }
                    licenseDefinitionDirty = true;
                    // With delayed initialization, only a status message is shown, and
                    // InitializeAndValidate is left to a later call.
                    if (delayInitialization)
                    {
                        ShowStatusMessage(StringResolver.GetString(15800));
                    }
                    else
                    {
                        InitializeAndValidate();
                    }
                    loadedSettings = true;
                }
                catch (Exception or)
                {
                    // Errors while applying are shown in a dialog and the method returns false.
                    // Read errors, by contrast, are thrown.
                    MessageBox.Show(ExceptionFormatter.FlattenException(or), StringResolver.GetString(15842), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    RefreshWizard();
                    img = false;
                }
            }
            return loadedSettings;
        }

        /// <summary>
        /// Saves the user interface settings and options to a file
        /// </summary>
        /// <param name="filename">The name of the file containing the user interface settings and options.</param>
        /// <param name="featuresDefinition">The definition of features to save into the settings file.</param>
        /// <param name="errorMessage">The error message if any during save process.</param>
        /// <returns>True if successful; otherwise false.</returns>
        public bool SaveSettings(string filename, string featuresDefinition, ref string errorMessage)
        {
            bool saved = false;
            try
            {
                // UTF-8 is written without a byte-order mark, and CloseOutput makes w.Close also
                // close the file.
                XmlWriterSettings ws = new()
                {
                    Indent = true,
                    IndentChars = StringResolver.GetString(13221),
                    Encoding = new UTF8Encoding(false),
                    CloseOutput = true
                };
                QlmWizardProperties2 wizard = BuildProperties(this);
                // The settings version and the caller's feature definition are stored with the
                // serialized properties.
                wizard.Version = GetSettingsVersion();
                wizard.FeaturesDefinition = featuresDefinition;
                XmlWriter w = XmlWriter.Create(filename, ws);
                new XmlSerializer(typeof(QlmWizardProperties2)).Serialize(w, wizard);
                w.Close();
                // create is true, so the locale subfolder is made if missing. The localized file
                // is then written beside the main one, under that folder.
                string source = ResolveLocalizedFile(filename, wizard.CurrentLocale.ToString(), true);
                WriteSettingsDocument(source, this);
                // Reached even when writing the localized file failed, because
                // WriteSettingsDocument and ResolveLocalizedFile report their errors in a dialog
                // instead of throwing.
                saved = true;
            }
            catch (XmlException x)
            {
                errorMessage = ExceptionFormatter.FlattenException(x);
                MessageBox.Show(ExceptionFormatter.FlattenException(x), IsApp.PRODUCT_NAME,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (InvalidOperationException x)
            {
                // errorMessage receives the full wrapped exception, while the dialog shows only
                // the inner cause.
                errorMessage = ExceptionFormatter.FlattenException(x);
                MessageBox.Show(ExceptionFormatter.FlattenException(x.InnerException), IsApp.PRODUCT_NAME,
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception x)
            {
                errorMessage = ExceptionFormatter.FlattenException(x);
                MessageBox.Show(ExceptionFormatter.FlattenException(x), IsApp.PRODUCT_NAME,
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return saved;
        }

        /// <summary>
        /// Builds the path of the locale-specific companion file. The result is empty when the
        /// locale equals a resolved name that means no localized file, or when the folder does not
        /// exist and was not created. For example, with "C:\app\settings.xml" and locale "fr", the
        /// folder is "C:\app\fr" and the result is "C:\app\fr\settings" plus a resolved separator,
        /// "fr" and ".xml".
        /// </summary>
        internal string ResolveLocalizedFile(string languageXml, string locale, bool create)
        {
            string ret = string.Empty;
            try
            {
                // The comparison ignores case. Returning empty here makes both the read and write
                // helpers skip the localized file.
                if (string.Compare(locale, StringResolver.GetString(12789), true) == 0)
                {
                    return string.Empty;
                }

                if (string.IsNullOrEmpty(locale))
                {
                    // An empty locale falls back to a resolved default locale name, so a folder
                    // name is always available.
                    locale = StringResolver.GetString(12765);
                }
                var extension = Path.GetExtension(languageXml);
                // For a bare file name with no directory part, GetDirectoryName returns an empty
                // string, so the folder is the locale name relative to the current directory.
                var dir = Path.Combine(Path.GetDirectoryName(languageXml), locale);
                if (!Directory.Exists(dir))
                {
                    if (create)
                    {
                        try
                        {
                            Directory.CreateDirectory(dir);
                        }
                        catch (Exception x)
                        {
                            // A failure to create the folder is only reported. The check below
                            // then finds no folder and leaves the result empty.
                            MessageBox.Show(ExceptionFormatter.FlattenException(x), IsApp.PRODUCT_NAME,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                // Checked again so that a folder just created, or one that already existed, yields
                // a path whether or not create was set.
                if (Directory.Exists(dir))
                {
                    ret = Path.Combine(dir, Path.GetFileNameWithoutExtension(languageXml));
                    ret = string.Concat(ret, StringResolver.GetString(12766), locale, extension);
                }
            }
            catch (Exception ex)
            {
                // Any path error is reported, and an empty string is returned, which the callers
                // treat as no localized file.
                MessageBox.Show(ExceptionFormatter.FlattenException(ex), IsApp.PRODUCT_NAME,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return ret;
        }

        /// <summary>
        /// Saves the language settings file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="wizard">The wizard.</param>
        private void WriteSettingsDocument(string filename, QlmWizardControl wizard)
        {
            try
            {
                if (!string.IsNullOrEmpty(filename))
                {
                    // A new document is built on each call, and Save overwrites any existing file,
                    // so elements in the old file that are not written here are lost.
                    XmlDocument d = new XmlDocument();
                    // With a null parent, the root element is created directly under the document.
                    XmlNode root = ChildNodeFinder.GetOrCreateChild(d, null, StringResolver.GetString(12752));
                    AttributeSetter.SetAttribute(d, root, StringResolver.GetString(13885), wizard.WriteKeysToFile.ToString());
                    SetNodeText(root, StringResolver.GetString(13869), wizard.WarningTextForDynamicSerialKey);
                    SetNodeText(root, StringResolver.GetString(13846), wizard.NoLicenseText);
                    SetNodeText(root, StringResolver.GetString(13937), wizard.ConnectionFailedText);
                    SetNodeText(root, StringResolver.GetString(13966), wizard.ConnectionSuccessText);
                    SetNodeText(root, StringResolver.GetString(14059), wizard.LookingForServerText);
                    SetNodeText(root, StringResolver.GetString(14046), wizard.OfflineActivationCode);
                    SetNodeText(root, StringResolver.GetString(14129), wizard.OfflineRequestCode);
                    SetNodeText(root, StringResolver.GetString(14104), wizard.OfflineRenewalCode);
                    SetNodeText(root, StringResolver.GetString(14096), wizard.FeatureRequestAlreadyExists);
                    SetNodeText(root, StringResolver.GetString(14081), wizard.FeatureRequestExpired);
                    SetNodeText(root, StringResolver.GetString(20287), wizard.FeatureRequestApprovalError);
                    SetNodeText(root, StringResolver.GetString(20257), wizard.FeatureRequestApproved);
                    SetNodeText(root, StringResolver.GetString(20230), wizard.FeatureRequestPending);
                    SetNodeText(root, StringResolver.GetString(20342), wizard.FeatureRequestDenied);
                    SetNodeText(root, StringResolver.GetString(20306), wizard.ForgotActivationCodeText);
                    SetNodeText(root, StringResolver.GetString(20402), wizard.TrialListDescription);
                    SetNodeText(root, StringResolver.GetString(19529), wizard.FeatureListDescription);
                    SetNodeText(root, StringResolver.GetString(19668), wizard.ProductEditionListDescription);
                    SetNodeText(root, StringResolver.GetString(19750), wizard.BuyNowCaptionText);
                    SetNodeText(root, StringResolver.GetString(18184), wizard.UpgradeLicenseCaptionText);
                    SetNodeText(root, StringResolver.GetString(18288), wizard.FeatureRequestCaptionText);
                    SetNodeText(root, StringResolver.GetString(18272), wizard.RenewMaintenanceCaptionText);
                    SetNodeText(root, StringResolver.GetString(18253), wizard.ActivationCaptionText);
                    SetNodeText(root, StringResolver.GetString(18352), wizard.CaptionText);
                    SetNodeText(root, StringResolver.GetString(18340), wizard.PleaseWaitText);
                    SetNodeText(root, StringResolver.GetString(18314), wizard.ServerConnectionMethodDisplayString);
                    SetNodeText(root, StringResolver.GetString(18427), wizard.ActivationMethodDisplayString);
                    SetNodeText(root, StringResolver.GetString(18393), wizard.TrialPeriodDisplayString);
                    SetNodeText(root, StringResolver.GetString(18374), wizard.FeaturesDisplayString);
                    SetNodeText(root, StringResolver.GetString(17443), wizard.ProductEditionsDisplayString);
                    SetNodeText(root, StringResolver.GetString(17418), wizard.LicenseStatusDisplayString);
                    SetNodeText(root, StringResolver.GetString(17523), wizard.ActivationMethodSubdisplayString);
                    // Each SetNodeText call catches its own errors, so one failing element does
                    // not stop the others or the save.
                    d.Save(filename);
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(ExceptionFormatter.FlattenException(x), IsApp.PRODUCT_NAME,
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// loads the language settings file.
        /// </summary>
        /// <param name="languageXml">The language XML.</param>
        /// <param name="parent">The parent.</param>
        internal void ApplySettingsDocument(string languageXml, QlmWizardControl parent)
        {
            XmlNode root = null;
            try
            {
                if (!string.IsNullOrEmpty(languageXml))
                {
                    // Load throws on a missing or malformed file. The catch below reports it, and
                    // the properties keep their current values.
                    XmlDocument d = new XmlDocument();
                    d.Load(languageXml);
                    root = d.SelectSingleNode(StringResolver.GetString(17493));
                    // ReadNodeText returns an empty string for a missing element, so any text
                    // absent from the file is blanked rather than kept.
                    parent.WarningTextForDynamicSerialKey = ReadNodeText(root, StringResolver.GetString(23155));
                    parent.NoLicenseText = ReadNodeText(root, StringResolver.GetString(23132));
                    parent.ConnectionFailedText = ReadNodeText(root, StringResolver.GetString(23285));
                    parent.ConnectionSuccessText = ReadNodeText(root, StringResolver.GetString(23268));
                    parent.LookingForServerText = ReadNodeText(root, StringResolver.GetString(17820));
                    parent.OfflineActivationCode = ReadNodeText(root, StringResolver.GetString(17795));
                    parent.OfflineRequestCode = ReadNodeText(root, StringResolver.GetString(17609));
                    parent.OfflineRenewalCode = ReadNodeText(root, StringResolver.GetString(17712));
                    parent.FeatureRequestAlreadyExists = ReadNodeText(root, StringResolver.GetString(23233));
                    parent.FeatureRequestExpired = ReadNodeText(root, StringResolver.GetString(23358));
                    parent.FeatureRequestApprovalError = ReadNodeText(root, StringResolver.GetString(17594));
                    parent.FeatureRequestApproved = ReadNodeText(root, StringResolver.GetString(17580));
                    parent.FeatureRequestPending = ReadNodeText(root, StringResolver.GetString(17728));
                    parent.FeatureRequestDenied = ReadNodeText(root, StringResolver.GetString(17840));
                    parent.ForgotActivationCodeText = ReadNodeText(root, StringResolver.GetString(17890));
                    parent.TrialListDescription = ReadNodeText(root, StringResolver.GetString(17858));
                    parent.FeatureListDescription = ReadNodeText(root, StringResolver.GetString(17556));
                    parent.ProductEditionListDescription = ReadNodeText(root, StringResolver.GetString(17653));
                    parent.BuyNowCaptionText = ReadNodeText(root, StringResolver.GetString(23324));
                    parent.UpgradeLicenseCaptionText = ReadNodeText(root, StringResolver.GetString(23311));
                    parent.FeatureRequestCaptionText = ReadNodeText(root, StringResolver.GetString(17704));
                    parent.RenewMaintenanceCaptionText = ReadNodeText(root, StringResolver.GetString(17688));
                    parent.ActivationCaptionText = ReadNodeText(root, StringResolver.GetString(23111));
                    parent.CaptionText = ReadNodeText(root, StringResolver.GetString(23210));
                    parent.PleaseWaitText = ReadNodeText(root, StringResolver.GetString(23198));
                    parent.ServerConnectionMethodDisplayString = ReadNodeText(root, StringResolver.GetString(23172));
                    parent.ActivationMethodDisplayString = ReadNodeText(root, StringResolver.GetString(17669));
                    parent.TrialPeriodDisplayString = ReadNodeText(root, StringResolver.GetString(17763));
                    parent.FeaturesDisplayString = ReadNodeText(root, StringResolver.GetString(23087));
                    parent.ProductEditionsDisplayString = ReadNodeText(root, StringResolver.GetString(23048));
                    parent.LicenseStatusDisplayString = ReadNodeText(root, StringResolver.GetString(23415));
                    parent.ActivationMethodSubdisplayString = ReadNodeText(root, StringResolver.GetString(23388));
                }
            }
            catch (Exception x)
            {
                // Errors are reported here and not rethrown, so LoadSettings carries on after a
                // bad localized file.
                MessageBox.Show(ExceptionFormatter.FlattenException(x), IsApp.PRODUCT_NAME,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Goes through the language files of all supported locales.
        /// </summary>
        private void LoadAllLocales()
        {
            // The text filled by LocaleFiles.Read is not used after the loop.
            string text = null;
            var set = Enum.GetNames(typeof(ESupportedLocales));
            // computerName is set by LoadSettings, so before any settings file has been loaded
            // this does nothing.
            if (!string.IsNullOrEmpty(computerName))
            {
                foreach (string locale in set)
                {
                    // One resolved locale name is skipped, and no file is read or deleted for it.
                    if (!string.Equals(locale, StringResolver.GetString(23486)))
                    {
                        // create is false, so no folders are made. A missing locale folder gives
                        // an empty path, and that locale is skipped.
                        string f = ResolveLocalizedFile(computerName, locale, false);
                        if (!string.IsNullOrEmpty(f))
                        {
                            LocaleFiles.Read(f, StringResolver.GetString(23477), ref text);
                            // Each localized file is read and then deleted. File.Delete does not
                            // throw when the file is already absent.
                            File.Delete(f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a text value into a child node of the given node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="name">The child node name.</param>
        /// <param name="value">The text.</param>
        private void SetNodeText(XmlNode parentNode, string name, string value)
        {
            try
            {
                // Reuses an existing child with this name or creates one, then replaces its text
                // with value. Errors are shown in a dialog, not thrown.
                ChildNodeFinder.GetOrCreateChild(parentNode.OwnerDocument, parentNode, name).InnerText = value;
            }
            catch (Exception e)
            {
                MessageBox.Show(ExceptionFormatter.FlattenException(e), IsApp.PRODUCT_NAME,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads the text of a child node of the given node.
        /// </summary>
        /// <param name="n">The node.</param>
        /// <param name="set">The child node name.</param>
        /// <returns>The string returned.</returns>
        private string ReadNodeText(XmlNode n, string set)
        {
            try
            {
                // The name is evaluated as an XPath expression relative to n, and the first match
                // is used.
                XmlNode r = n.SelectSingleNode(set);
                if (r != null)
                {
                    return r.InnerText;
                }
            }
            catch (Exception v)
            {
                MessageBox.Show(ExceptionFormatter.FlattenException(v), IsApp.PRODUCT_NAME,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Returned both when no element matches and after a reported error, so callers cannot
            // tell the two cases apart.
            return string.Empty;
        }

        /// <summary>
        /// Sets the activation key and computer key and initializes the wizard.
        /// </summary>
        /// <param name="activationKey">The activation key.</param>
        /// <param name="computerKey">The computer key.</param>
        public void SetAndLoadKeys(string activationKey, string computerKey)
        {
            // Passes an empty string as the third argument to the three-argument overload.
            SetAndLoadKeys(activationKey, computerKey, string.Empty);
        }
    }
}
