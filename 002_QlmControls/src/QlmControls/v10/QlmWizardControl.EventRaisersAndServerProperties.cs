/*
 * Raises the wizard's events and exposes its license-server, key-storage and floating-license
 * settings as designer properties. Each On... method matches the sender/EventArgs handler shape,
 * checks its delegate for null and invokes it; the activate, deactivate and floating-registration
 * raisers first copy computerID, computerKey, activationKey, a message and a status into an
 * event-args object. Most property setters store the value in a field and, when a license object
 * already exists, copy it onto that object as well, so until then the field is the only holder.
 * Some setters also update wizard page controls or set licenseDefinitionDirty, and two pairs of
 * properties are aliases over one shared backing field.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.IO;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using QlmLicenseLib;

namespace QlmControls.v10
{
	//---------------------------------------------------------------------------------
	#region QlmActivationControl
	public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
        #region Event definitions
        /// <summary>
        /// Subscribers are kept in registerFloatingLicenseHandler, which
        /// OnQlmRegisterFloatingLicense invokes; adding the same delegate twice makes it run twice
        /// per raise, and removing one that was never added leaves the list unchanged.
        /// </summary>
        public event QlmRegisterFloatingLicenseHandler QlmRegisterFloatingLicense
        {
            add { registerFloatingLicenseHandler += value; }
            remove { registerFloatingLicenseHandler -= value; }
        }

        /// <summary>
        /// The sender and e arguments are ignored and the parameterless cancel delegate is called;
        /// the EventHandler-shaped signature lets this method be attached directly to a control's
        /// Click or similar event.
        /// </summary>
        public void OnQlmCancel(object sender, System.EventArgs e)
        {
            if (cancelHandler != null)
            {
                cancelHandler();
            }
        }

        /// <summary>
        /// Unlike the other raisers, this clears closeHandler after invoking it, so close fires at
        /// most once; later calls do nothing until a handler is attached again.
        /// </summary>
        public void OnQlmClose(object sender, System.EventArgs e)
        {
            if (closeHandler != null)
            {
                closeHandler();
                closeHandler = null;
            }
        }

        public void OnQlmTry(object sender, System.EventArgs e)
        {
            if (tryHandler != null)
            {
                tryHandler();
            }
        }

        public void OnQlmHowToGetComputerKey(object sender, System.EventArgs e)
        {
            if (howToGetComputerKeyHandler != null)
            {
                howToGetComputerKeyHandler();
            }
        }

        public void OnQlmEULA(object sender, System.EventArgs e)
        {
            if (eulaHandler != null)
            {
                eulaHandler();
            }
        }

        public void OnQlmBuyNow(object sender, System.EventArgs e)
        {
            if (buyNowHandler != null)
            {
                buyNowHandler();
            }
        }

        /// <summary>
        /// Activation data is read from the control's current fields at call time, so the values
        /// handlers receive are whatever the wizard holds at that moment.
        /// </summary>
        public void OnQlmActivate(object sender, System.EventArgs e)
        {
            if (activateHandler != null)
            {
                ActivateEventArgs eventArgs = new ActivateEventArgs();

                eventArgs.computerID = computerID;
                eventArgs.computerKey = computerKey;
                eventArgs.activationKey = activationKey;
                // The message is the text currently shown on the online activation page's status
                // label, so raising this before that label is updated passes its earlier text.
                eventArgs.message = onlineActivationPage.statusLabel.Text;

                // Any licenseStatus other than 1 is cast directly to ELicenseStatus; at 1 the
                // status is taken from the license object instead, and with no license object the
                // args keep their default status.
                if (this.licenseStatus != 1)
                {
                    eventArgs.status = (ELicenseStatus)this.licenseStatus;
                }
                else if (license != null)
                {
                    eventArgs.status = license.Status;
                }

                activateHandler(sender, eventArgs);
            }
        }

        /// <summary>
        /// The status here is the IsUnlicensed value and the message comes from
        /// activationKeyMessage rather than from a page label.
        /// </summary>
        public void OnQlmDeactivate(object sender, System.EventArgs e)
        {
            if (deactivateHandler != null)
            {
                DeactivateEventArgs eventArgs = new DeactivateEventArgs();

                eventArgs.status = IsUnlicensed;
                eventArgs.computerID = computerID;
                eventArgs.message = activationKeyMessage;
                eventArgs.activationKey = activationKey;
                eventArgs.computerKey = computerKey;

                deactivateHandler(sender, eventArgs);
            }
        }
        
        /// <summary>
        /// For floating registration the status is IsActivationPending and the message is taken
        /// from inc.
        /// </summary>
        public void OnQlmRegisterFloatingLicense(object sender, System.EventArgs e)
        {
            if (registerFloatingLicenseHandler != null)
            {
                RegisterFloatingLicenseEventArgs eventArgs = new RegisterFloatingLicenseEventArgs();

                eventArgs.status = IsActivationPending;
                eventArgs.activationKey = activationKey;
                eventArgs.message = inc;
                eventArgs.computerID = computerID;
                eventArgs.computerKey = computerKey;

                registerFloatingLicenseHandler(sender, eventArgs);
            }
        }
        #endregion
    }

	#endregion QlmActivationControl

    //---------------------------------------------------------------------------------
	#region Properties
	public partial class QlmWizardControl
	{
        /// <summary>
        /// Visible serialization makes the designer write this value into the form's generated code
        /// even though no category or description is set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmUserData
        {
            get { return qlmUserData; }
            set { qlmUserData = value; }
        }

        /// <summary>
        /// Hidden from both the property grid and designer code, so it is only set at run time;
        /// every assignment, including null, is passed on to UpdateActivationKeyControls to refresh
        /// the key fields shown.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string QlmActivationKey
        {
            get
            {
                return activationKey;
            }

            set
            {
                activationKey = value;
                UpdateActivationKeyControls(activationKey);
            }
        }

        /// <summary>
        /// Unlike QlmActivationKey, assigning this updates no controls; the new key only appears in
        /// event args and wherever the field is read.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string QlmComputerKey
        {
            get
            {
                return computerKey;
            }

            set
            {
                computerKey = value;
            }
        }

        /// <summary>
        /// Read-only and excluded from XmlSerializer output; it returns null until a license object
        /// has been created.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public QlmLicense QlmLicenseObject
        {
            get { return license; }
        }

        /// <summary>
        /// With no license object this reports LicenseStatusLocked, so callers see a locked state
        /// instead of a null reference.
        /// </summary>
        [Browsable(false)]
        public ELicenseStatus QlmLicenseStatus
        {
            get
            {
                if (license != null)
                {
                    return license.Status;
                }
                else
                {
                    return ELicenseStatus.LicenseStatusLocked;
                }
            }
        }

        /// <summary>
        /// The status is treated as a set of bit flags, so several states can be present at once
        /// and each is tested with a mask.
        /// </summary>
        [Browsable(false)]
        public bool QlmIsLicenseValid
        {
            get
            {
                ELicenseStatus licenseStatus = QlmLicenseStatus;

                // Any one of these five flags makes the result false; for example a status
                // carrying both Licensed and Expired fails here even though Licensed is set.
                if ((licenseStatus & ELicenseStatus.LicenseStatusLocked) == 0 &&
                    (licenseStatus & ELicenseStatus.LicenseStatusSuspended) == 0 &&
                    (licenseStatus & ELicenseStatus.LicenseStatusExpired) == 0 &&
                    (licenseStatus & ELicenseStatus.LicenseStatusCorrupted) == 0 &&
                    (licenseStatus & ELicenseStatus.LicenseStatusInvalid) == 0)
                {
                    // A status with both Licensed and KeyPackActivated set is reported as not
                    // valid before the license type is considered.
                    if ((licenseStatus & ELicenseStatus.LicenseStatusLicensed) != 0 && (licenseStatus & ELicenseStatus.LicenseStatusKeyPackActivated) != 0)
                    {
                        return false;
                    }

                    ELicenseType licenseType = ELicenseType.LicenseTypeNA;

                    if (license != null)
                    {
                        licenseType = license.LicenseType;
                    }

                    if (license.IsLicenseTypeAllowed(licenseType) == true)
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }
        }
        
        /// <summary>
        /// Alias of QlmLicenseServerUrl over the same webServiceUrl field, so setting either
        /// changes both; being hidden, only QlmLicenseServerUrl is written by the designer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string QlmWebServiceUrl
        {
            get
            {
                return webServiceUrl;
            }

            set
            {
                webServiceUrl = value;

                if (license != null)
                {
                    license.WebServiceUrl = value;
                }
            }
        }

        /// <summary>
        /// The designer omits this value from generated code while it equals the DefaultValue; the
        /// attribute does not itself initialise webServiceUrl.
        /// </summary>
        [Category("5. QLM License Properties")]
        [Description("URL to the QLM License Server.")]
        [DefaultValue("https://license-server.example/qlmdemo/QlmLicenseServerNetCore/api/v1/QlmApi")]
        public string QlmLicenseServerUrl
        {
            get
            {
                return webServiceUrl;
            }

            set
            {
                webServiceUrl = value;

                if (license != null)
                {
                    license.WebServiceUrl = value;
                }
            }
        }

        /// <summary>
        /// Besides the URL, the license's DisasterRecoveryUsingRedirectorUrl flag follows the
        /// value: null or empty turns it off, any other string turns it on.
        /// </summary>
        [Category("5. QLM License Properties")]
        [Description("URL to the redirector xml file for Disaster Recovery.")]
        [DefaultValue("")]
        public string QlmRedirectorUrl
        {
            get
            {
                return redirectorUrl;
            }

            set
            {
                redirectorUrl = value;

                if (license != null)
                {
                    license.RedirectorUrl = value;
                    license.DisasterRecoveryUsingRedirectorUrl = (!string.IsNullOrEmpty(value));
                }
            }
        }

        /// <summary>
        /// The folder name is passed to the license unchanged, with no check on its characters or
        /// on whether it exists.
        /// </summary>
        [Category("5. QLM License Properties")]
        [Description("Name of the folder in the CommonData folder where license keys will be stored.")]
        [DefaultValue("")]
        public string QlmStoreKeysCommonDataFolder
        {
            get
            {
                return storeKeysCommonDataFolder;
            }
            set
            {
                storeKeysCommonDataFolder = value;

                if (license != null)
                {
                    license.StoreKeysCommonDataFolder = value;
                }
            }
        }

        /// <summary>
        /// Like the folder setting, the file name is copied to the license as given, without
        /// validation.
        /// </summary>
        [Category("5. QLM License Properties")]
        [Description("Name of the file in the CommonData folder where license keys will be stored.")]
        [DefaultValue("")]
        public string QlmStoreKeysCommonDataFilename
        {
            get
            {
                return storeKeysCommonDataFilename;
            }
            set
            {
                storeKeysCommonDataFilename = value;

                if (license != null)
                {
                    license.StoreKeysCommonDataFilename = value;
                }
            }
        }

        /// <summary>
        /// Stored only in customerSiteUrl; this setter does not push the value to the license
        /// object.
        /// </summary>
        [Category("5. QLM License Properties")]
        [Description("URL to the QLM Customer Site. Do not include the index.html suffix. Example: https://license-server.example/qlmdemo/QlmCustomerSiteNetCore")]
        [DefaultValue("https://license-server.example/qlmdemo/QlmCustomerSiteNetCore")]
        public string QlmCustomerSiteUrl
        {
            get
            {
                return customerSiteUrl;
            }
            set
            {
                customerSiteUrl = value;
            }
        }

        /// <summary>
        /// Alias of QlmCustomerSiteUrl over the same field, hidden from the designer so only the
        /// visible property is persisted.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string QlmLicenseSiteUrl
        {
            get
            {
                return customerSiteUrl;
            }
            set
            {
                customerSiteUrl = value;
            }
        }

        /// <summary>
        /// The exception list is only stored here; the setter neither splits nor checks the regular
        /// expressions.
        /// </summary>
        [Category("5. QLM License Properties")]
        [Description("Comma separated list of exceptions to exclude when extracting a unique system identifier. The exception must use regular expressions syntax.")]
        [DefaultValue("")]
        public string QlmUniqueSystemIdentifierExceptions
        {
            get
            {
                return uniqueSystemIdentifierExceptions;
            }
            set
            {
                uniqueSystemIdentifierExceptions = value;
            }
        }

        /// <summary>
        /// Besides the license's ClientVersion, the version is shown in the welcome page's detail
        /// label; the page and label are each checked for null so the value can be set before the
        /// pages exist.
        /// </summary>
        [Category("5. QLM License Properties")]
        [Description("Version of your application. Example: 2.1.3. Upon activation, the License Wizard publishes the ApplicationVersion to the License Server where it will be stored in a field called ClientVersion.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmApplicationVersion
        {
            get
            {
                return applicationVersion;
            }
            set
            {
                applicationVersion = value;
                
                if (welcomePage != null)
                {
                    if (welcomePage.detailLabel != null) welcomePage.detailLabel.Text = value;
                }
                
                if (license != null)
                {
                    license.ClientVersion = value;
                }
            }
        }


        /// <summary>
        /// The binding string is kept in the field and, when a license exists, copied to
        /// LicenseBindingPerFeature without parsing.
        /// </summary>
        [Category("5. QLM License Properties")]
        [Description("License Bindind per feature")]
        [DefaultValue("")]
        public string QlmLicenseBindingPerFeature
        {
            get
            {
                return licenseBindingPerFeature;
            }
            set
            {
                licenseBindingPerFeature = value;

                if (license != null)
                {
                    license.LicenseBindingPerFeature = value;
                }
            }
        }

        /// <summary>
        /// Excluded from XmlSerializer output, so any XML written from these settings does not
        /// carry the key; the setter copies it to the license object when one exists.
        /// </summary>
        [Category("5. QLM License Properties")]
        [Description("Key used to encrypt communication with the QLM License Server. The communication encryption key can be found in the Manage Keys tab in the Sites options.")]
        [DefaultValue("{00000000-0000-0000-0000-000000000000}")]
        [XmlIgnore]
        public string QlmCommunicationEncryptionKey
        {
            get
            {
                return communicationEncryptionKey;
            }
            set
            {
                communicationEncryptionKey = value;

                if (license != null)
                {
                    license.CommunicationEncryptionKey = value;
                }
            }
        }
    

        /// <summary>
        /// licenseDefinitionDirty is set only when the value actually changes; the setting is not
        /// copied to the license object in this setter.
        /// </summary>
        [Category("5. QLM License Properties")]
        [Description("Validate the digital certificate of the QLM DLL.")]
        [DefaultValue(true)]
        public bool QlmValidateCertificate
        {
            get
            {
                return validateCertificate;
            }

            set
            {
                if (validateCertificate != value)
                {
                    validateCertificate = value;
                    licenseDefinitionDirty = true;
                }
            }
        }

        /// <summary>
        /// The dirty flag follows changes only, but StoreKeysType is rewritten on every assignment,
        /// so setting the same value again still reapplies Encrypted or Readable to an existing
        /// license.
        /// </summary>
        [Category("5. QLM License Properties")]
        [Description("Store the license keys encrypted in the registry")]
        [DefaultValue(true)]
        public bool QlmEncryptLicenseKeysInStore
        {
            get
            {
                return encryptLicenseKeysInStore;
            }

            set
            {
                if (encryptLicenseKeysInStore != value)
                {
                    encryptLicenseKeysInStore = value;
                    licenseDefinitionDirty = true;
                }

                if (license != null)
                {
                    license.StoreKeysType = encryptLicenseKeysInStore == true ? QlmEncryptionAlgorigthm.Encrypted : QlmEncryptionAlgorigthm.Readable;
                }
            }
        }

        /// <summary>
        /// XmlAttribute makes XmlSerializer write this as an attribute rather than an element; the
        /// value is only stored here, with no control refresh.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [XmlAttribute]
        [Description("Formats the license key by adding dash separators")]
        [DefaultValue(true)]
        public bool QlmFormatLicenseKey
        {
            get
            {
                return formatLicenseKey;
            }

            set
            {
                if (formatLicenseKey != value)
                {
                    formatLicenseKey = value;
                }
            }
        }

        /// <summary>
        /// The setter writes the path into the floating license page's text box, so that page must
        /// already be created when this is assigned, including the null case.
        /// </summary>
        [Category("6. QLM License Properties - On Premise Floating Licenses")]
        [Description("Path to the QLM Floating License database.")]
        [XmlIgnore]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string QlmFloatingLicenseDbPath
        {
            get
            {
                return floatingLicenseDbPath;
            }

            set
            {
                floatingLicenseDbPath = value;

                floatingLicensePage.PathTextBox.Text = value;

                if (license != null)
                {
                    license.FloatingLicenseDbPath = value;
                }
            }
        }

        [Category("6. QLM License Properties - On Premise Floating Licenses")]
        [Description("Format of the QLM Floating License database.")]
        [XmlIgnore]
        [DefaultValue(FloatingDbFormat.Xml)]
        public FloatingDbFormat QlmFloatingLicenseDbFormat
        {
            get
            {
                return floatingDbFormat;
            }

            // The format is kept in the field first, so the value is retained even if updating the
            // dropdown fails.
            set
            {
                floatingDbFormat = value;

                string str;

                switch (floatingDbFormat)
                {
                    // Any value outside the three named formats falls through to default and shows
                    // the Xml text.
                    case FloatingDbFormat.Xml:
                    default:
                        // The Xml and Sqlite strings use the "description|pattern" file-filter
                        // form, while the SqlServer entry is prompt text without a pattern.
                        str = "Xml Files (*.xml)|*.xml";
                        break;

                    case FloatingDbFormat.Sqlite:
                        str = "Sqlite Files (*.sqlite)|*.sqlite";
                        break;

                    case FloatingDbFormat.SqlServer:
                        str = "Sql Server Connection String (Paste an Sql Server Connection String here)";
                        break;
                }

                // Any exception from assigning the dropdown text is discarded, so the setter never
                // throws from this step.
                try
                {
                    if (floatingLicensePage.DatabaseTypeDropDown != null)
                    {
                        floatingLicensePage.DatabaseTypeDropDown.Text = str;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// PasswordPropertyText masks the value in the property grid and XmlIgnore keeps it out of
        /// XmlSerializer output; the setter mirrors it to the license's FloatingLicenseDbPassword.
        /// </summary>
        [Category("6. QLM License Properties - On Premise Floating Licenses")]
        [Description("Password to the floating license database.")]
        [PasswordPropertyText(true)]
        [DefaultValue("<floating-db-password>")]
        [XmlIgnore]
        public string QlmFloatingDbPassword
        {
            get
            {
                return floatingDbPassword;
            }

            set
            {
                floatingDbPassword = value;

                if (license != null)
                {
                    license.FloatingLicenseDbPassword = value;
                }
            }
        }

        /// <summary>
        /// The duration is in hours and is not range-checked, so zero or negative values reach the
        /// license unchanged; for example 48 allows two days offline.
        /// </summary>
        [Category("6. QLM License Properties - On Premise Floating Licenses")]
        [Description("Maximum duration of an offline floating license, in hours.")]
        [XmlIgnore]
        [DefaultValue(24)]
        public int QlmFloatingLicenseMaxOfflineDuration
        {
            get
            {
                return floatingLicenseMaxOfflineDuration;
            }

            set
            {
                floatingLicenseMaxOfflineDuration = value;

                if (license != null)
                {
                    license.FloatingLicenseMaxOfflineDuration = value;
                }
            }
        }
    }
	#endregion Properties
}
