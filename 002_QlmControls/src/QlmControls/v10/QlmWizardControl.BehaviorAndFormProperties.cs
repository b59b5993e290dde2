using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QlmLicenseLib;
using System.Xml.Serialization;

namespace QlmControls.v10
{
    /// <summary>
    /// A windows form control which is designed to setup a new license.
    /// </summary>
    public partial class QlmWizardControl : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Bit of QlmAllowedActivationMethods that enables activation by email with an
        /// authorization code.
        /// </summary>
        const int ActivationByEmailFlag = 2;

        /// <summary>
        /// Caption of the User Registration page.
        /// </summary>
        [Category("4. QLM License Wizard - User Registration"), Description("Caption of the User Registration page"), DefaultValue(typeof(string), "Enter your contact information below to register your license.")]
        public string QlmUserRegistrationCaption
        {
            get
            {
                // The caption is stored in the page's header label, so getter and setter always
                // match what is shown.
                return registerUserPage.HeaderLabel.Text;
            }
            set
            {
                try
                {
                    registerUserPage.HeaderLabel.Text = value;
                }
                catch { }
            }
        }
        /// <summary>
        /// Title of the User Registration page.
        /// </summary>
        [Category("4. QLM License Wizard - User Registration"), Description("Title of the User Registration page"), DefaultValue(typeof(string), "User Registration")]
        public string QlmUserRegistrationTitle
        {
            get
            {
                return registerUserPage.TitleLabel.Text;
            }
            set
            {
                try
                {
                    registerUserPage.TitleLabel.Text = value;
                }
                catch { }
            }
        }
        /// <summary>
        /// Caption of the Register button.
        /// </summary>
        [Category("4. QLM License Wizard - User Registration"), Description("Caption of the Register button"), DefaultValue(typeof(string), "&Register")]
        public string QlmRegisterUserCaption
        {
            get
            {
                return registerUserPage.TrialButton.Text;
            }
            set
            {
                // The button is resized after the text changes so a longer caption still fits,
                // using a factor of 1.25.
                registerUserPage.TrialButton.Text = value;
                ScaleButton(registerUserPage.TrialButton, 1.25);
            }
        }

        #region extended
        /// <summary>
        /// Creation date of the settings file.
        /// </summary>
        [Category("5. QLM License Properties"), Description("Creation date of the settings file")]
        [XmlAttribute]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime QlmCreationDateUtc
        {
            get { return creationDateUtc; }
            set { creationDateUtc = value; }
        }

        /// <summary>
        /// Defines the activation methods that the wizard should allow.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties"), Description("Defines the activation methods that the wizard should allow."), DefaultValue(typeof(int), "3")]
        public int QlmAllowedActivationMethods
        {
            get { return allowedActivationMethods; }
            set
            {
                // The stored value is replaced only when it differs. Unlike the update settings
                // below, this does not mark the license definition dirty.
                if (allowedActivationMethods != value)
                {
                    allowedActivationMethods = value;
                }
            }
        }

        /// <summary>
        /// Allow offline activation of a trial license. This is only available as of QLM Engine Version 6.0.00.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties"), Description("Allow offline activation of a trial license. This is only available as of QLM Engine Version 6.0.00."), DefaultValue(typeof(bool), "true")]
        public bool QlmAllowOfflineActivationOfTrialLicense
        {
            get { return allowOfflineTrialActivation; }
            set
            {
                if (allowOfflineTrialActivation != value)
                {
                    allowOfflineTrialActivation = value;
                }
            }
        }

        /// <summary>
        /// Determines whether the wizard increments the activation count when a user activates a license.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties"), Description("Determines whether the wizard increments the activation count when a user activates a license."), DefaultValue(typeof(EIncrementActivationCount), "2")]
        [XmlAttribute]
        public EIncrementActivationCount QlmIncrementActivationCount
        {
            get { return incrementActivationCount; }
            set { incrementActivationCount = value; }
        }

        /// <summary>
        /// Automatically close the form when the user clicks the Finish or Cancel button
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties"), Description("Automatically close the form when the user clicks the Finish or Cancel button"), DefaultValue(typeof(bool), "True")]
        [XmlAttribute]
        public bool QlmCloseFormOnFinish
        {
            get { return closeFormOnFinish; }
            set
            {
                closeFormOnFinish = value;
                // AutoClose is not run at design time, so toggling this in the designer only
                // records the value.
                if (!DesignMode)
                {
                    AutoClose();
                }
            }
        }

        /// <summary>
        /// Enables online activation with an authorization code. To receive an authorization code, the user must enter his email address
        /// instead of the activation key. An email will then be sent to the email address with an authorization code.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties"), Description("Enables online activation with an authorization code. To receive an authorization code, the user must enter his email address instead of the activation key. An email will then be sent to the email address with an authorization code."), DefaultValue(typeof(bool), "True"), XmlIgnore]
        public bool QlmEnableActivationByAuthorizationCode
        {
            // Authorization-code activation is stored as bit 2 of allowedActivationMethods rather
            // than in a field of its own. Reading it reflects any value written through
            // QlmAllowedActivationMethods. With the default of 3 this returns true.
            get { return (allowedActivationMethods & ActivationByEmailFlag) != 0; }
            set
            {
                // Only bit 2 is set or cleared, and every other method bit is kept. For example, 3
                // becomes 1 when this is set to false, and 1 becomes 3 when it is set to true.
                if (value)
                {
                    allowedActivationMethods |= ActivationByEmailFlag;
                    return;
                }
                allowedActivationMethods &= ~ActivationByEmailFlag;
            }
        }

        /// <summary>
        /// When deactivating a license, determine whether the wizard should delete the activation key from the local system.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties"), Description("When deactivating a license, determine whether the wizard should delete the activation key from the local system."), DefaultValue(typeof(bool), "True")]
        [XmlAttribute]
        public bool QlmDeleteActivationKeyWhenDeactivating
        {
            get { return deleteActivationKeyWhenDeactivating; }
            set
            {
                deleteActivationKeyWhenDeactivating = value;
            }
        }

        /// <summary>
        /// If the license was activated by email, display the email address instead of the Activation Key on the Activation Page.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties"), Description("If the license was activated by email, display the email address instead of the Activation Key on the Activation Page."), DefaultValue(typeof(bool), "False")]
        [XmlAttribute]
        public bool QlmShowCustomerEmailInsteadOfActivationKey
        {
            get { return showCustomerEmailInsteadOfActivationKey; }
            set
            {
                showCustomerEmailInsteadOfActivationKey = value;
            }
        }

        /// <summary>
        /// Delays the intialization of the QLM Wizard control. You must explicitly call LoadSettings and PostInitialize after the wizard control is created.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties"), Description("Delays the intialization of the QLM Wizard control. You must explicitly call LoadSettings and PostInitialize after the wizard control is created."), DefaultValue(typeof(bool), "False")]
        [XmlAttribute]
        public bool QlmDelayInitialization
        {
            get { return delayInitialization; }
            set { delayInitialization = value; }
        }

        #region Update / Download / Patch

        /// <summary>
        /// Verify the digital signature of a downloaded application update before
        /// installing it. It is strongly recommended to leave this enabled.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties"),
         Description("Verify the digital signature of a downloaded application update before installing it. It is strongly recommended to leave this enabled."),
         DefaultValue(typeof(bool), "True")]
        public bool QlmCheckForUpdatesVerifyTrust
        {
            get { return checkForUpdatesVerifyTrust; }
            set
            {
                // A change marks licenseDefinitionDirty so the new trust setting is treated as
                // changed state. Setting the same value again leaves the flag untouched.
                if (checkForUpdatesVerifyTrust != value)
                {
                    checkForUpdatesVerifyTrust = value;
                    licenseDefinitionDirty = true;
                }
            }
        }

        /// <summary>
        /// When set, a downloaded application update must be signed by a certificate
        /// whose subject contains this value. Leave empty to accept any trusted
        /// Authenticode signature.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties"),
         Description("When set, a downloaded application update must be signed by a certificate whose subject contains this value. Leave empty to accept any trusted Authenticode signature."),
         DefaultValue(typeof(string), "")]
        public string QlmCheckForUpdatesPinnedPublisher
        {
            get { return checkForUpdatesPinnedPublisher; }
            set
            {
                // Same rule as the trust flag: only a real change marks the license definition
                // dirty. Per the description, an empty value accepts any trusted signature, while
                // a non-empty one is matched against the certificate subject.
                if (checkForUpdatesPinnedPublisher != value)
                {
                    checkForUpdatesPinnedPublisher = value;
                    licenseDefinitionDirty = true;
                }
            }
        }

        /// <summary>
        /// Image displayed on the Download button of the Check For Updates
        /// popup (32x32).
        /// </summary>
        [Category("2. QLM License Wizard - Image Properties"), Description("Image displayed on the Download button of the Check For Updates popup (32x32)"), DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.deactivate_32x32_blue")]
        [XmlIgnore]
        public Image QlmCheckForUpdatesDownloadImage
        {
            get { return checkForUpdatesDownloadImage; }
            set
            {
                // Null is never stored; it falls back to the built-in bitmap, so the getter always
                // returns an image.
                checkForUpdatesDownloadImage = value ?? QlmControlResourceBitmaps.deactivate_32x32_blue;
            }
        }

        /// <summary>
        /// Image displayed on the Install button of the Check For Updates
        /// popup (32x32).
        /// </summary>
        [Category("2. QLM License Wizard - Image Properties"), Description("Image displayed on the Install button of the Check For Updates popup (32x32)"), DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.install_monitor_blue")]
        [XmlIgnore]
        public Image QlmCheckForUpdatesInstallImage
        {
            get { return checkForUpdatesInstallImage; }
            set
            {
                // Null falls back to the built-in install bitmap, so the getter never returns
                // null.
                checkForUpdatesInstallImage = value ?? QlmControlResourceBitmaps.install_monitor_blue;
            }
        }

        #endregion

        #region Messages
        /// <summary>
        /// Message displayed when the license is a trial or a subscription license.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties"), Description("Message displayed when the license is a trial or a subscription license."), DefaultValue(typeof(string), "")]
        [XmlAttribute]
        public string QlmMessageTrialOrSubscription { get { return messageTrial; } set { messageTrial = value; } }
        /// <summary>
        /// Shares the messageTrial field with QlmMessageTrialOrSubscription, so setting either one
        /// changes both.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmMessageTrial { get { return messageTrial; } set { messageTrial = value; } }

        /// <summary>
        /// Message displaying the number of remaining days.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties"), Description("Message displaying the number of remaining days."), DefaultValue(typeof(string), "{0} of {1} days remain for your license.")]
        [XmlAttribute]
        public string QlmMessageRemainingDays { get { return messageRemainingDays; } set { messageRemainingDays = value; } }

        /// <summary>
        /// Message displaying that a license has expired.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties"), Description("Message displaying that a license has expired."), DefaultValue(typeof(string), "")]
        [XmlAttribute]
        public string QlmMessageExpired { get { return messageExpired; } set { messageExpired = value; } }
        #endregion
        /// <summary>
        /// Specifies the license key to use when the evaluation option is selected.
        /// </summary>
        [Category("5. QLM License Properties"), Description("Specifies the license key to use when the evaluation option is selected"), DefaultValue(typeof(string), "")]
        public string QlmEvaluationLicenseKey
        {
            get { return evaluationLicenseKey; }
            set
            {
                // The key is stored first, then copied into the key boxes of both the online and
                // offline activation pages so either path starts with it.
                evaluationLicenseKey = value;
                try
                {
                    // Layout is suspended while both pages change, so they are laid out once
                    // instead of after each text change.
                    SuspendLayout();
                    // Null and empty are treated alike, and both key boxes are cleared to an empty
                    // string rather than set to null.
                    if (String.IsNullOrEmpty(value))
                    {
                        onlineActivationPage.activationKeyBox.Text = String.Empty;
                        offlineActivationPage.keyTextBox.Text = String.Empty;
                    }
                    else
                    {
                        onlineActivationPage.activationKeyBox.Text = value;
                        offlineActivationPage.keyTextBox.Text = value;
                    }
                    ResumeLayout();
                }
                catch { }
            }
        }

        /// <summary>
        /// Features Defintion
        /// </summary>
        [Category("5. QLM License Properties"), Description("Features Defintion")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string QlmFeaturesDefinition
        {
            get { return featuresDefinition; }
            set { featuresDefinition = value; }
        }

        /// <summary>
        /// Background color of the control.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties"), Description("Background color of the control."), DefaultValue(typeof(Color), "255,18,32,62")]
        public Color QlmFormBackColor
        {
            get { return formBackColor; }
            set
            {
                try
                {
                    formBackColor = value;
                    // The welcome page may be absent, so it is checked for null. The other pages
                    // are assumed to exist.
                    if (welcomePage != null)
                    {
                        welcomePage.backgroundPicture.BackColor = value;
                        welcomePage.BackColor = value;
                    }
                    activationMethodPage.BackColor = value;
                    onlineActivationPage.BackColor = value;
                    offlineActivationPage.BackColor = value;
                    deactivationPage.BackColor = value;
                    floatingLicensePage.BackColor = value;
                    registerUserPage.BackColor = value;
                    eulaPage.BackColor = value;
                    privacyPolicyPage.BackColor = value;
                    // Refresh repaints the whole control at once so every page shows the new color
                    // together.
                    Refresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// Background color of the control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(typeof(Color), "255,18,32,62")]
        public Color QlmFormBackColor2
        {
            // Returns the same field as QlmFormBackColor. It is hidden from the designer and not
            // serialized.
            get { return formBackColor; }
            set { }
        }

        /// <summary>
        /// Obsolete property, superseded by QlmFormHeaderBackColor.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties"), Description("Obsolete property, superseded by QlmFormHeaderBackColor."), DefaultValue(typeof(Color), "255,9,17,38"), Browsable(false)]
        public Color QlmFormHeaderColor
        {
            get
            {
                // This obsolete name forwards both ways to QlmFormHeaderBackColor, so the two can
                // never differ.
                return QlmFormHeaderBackColor;
            }
            set
            {
                try
                {
                    QlmFormHeaderBackColor = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Background color to display in the header of the wizard.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties"), Description("Background color to display in the header of the wizard."), DefaultValue(typeof(Color), "255,9,17,38")]
        public Color QlmFormHeaderBackColor
        {
            get
            {
                // The value is read straight from headerPanel, so it lives in the panel and there
                // is no separate field to keep in step.
                return headerPanel.BackColor;
            }
            set
            {
                try
                {
                    headerPanel.BackColor = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Foreground color to display in the header of the wizard.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties"), Description("Foreground color to display in the header of the wizard."), DefaultValue(typeof(Color), "255,220,232,245")]
        public Color QlmFormHeaderForeColor
        {
            get
            {
                // The header text color is held by statusLabel itself.
                return statusLabel.ForeColor;
            }
            set
            {
                try
                {
                    statusLabel.ForeColor = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Background color to display in the left hand panel of the wizard.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties"), Description("Background color to display in the left hand panel of the wizard."), DefaultValue(typeof(Color), "255,14,25,50")]
        public Color QlmFormLeftPanelColor
        {
            get
            {
                // The left panel color is read back from buttonPanel, not from the icon labels.
                return buttonPanel.BackColor;
            }
            set
            {
                try
                {
                    buttonPanel.BackColor = value;
                    // The icon labels on each page are painted with the panel color so they blend
                    // into the left panel. As with the back color, the welcome page may be null.
                    if (welcomePage != null)
                    {
                        welcomePage.lblIconMsg.BackColor = value;
                    }
                    activationMethodPage.lblIconMsg.BackColor = value;
                    onlineActivationPage.lblIconMsg.BackColor = value;
                    offlineActivationPage.lblIconMsg.BackColor = value;
                    deactivationPage.lblIconMsg.BackColor = value;
                    floatingLicensePage.lblIconMsg.BackColor = value;
                    registerUserPage.lblIconMsg.BackColor = value;
                    eulaPage.lblIconMsg.BackColor = value;
                    privacyPolicyPage.lblIconMsg.BackColor = value;
                    Refresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// Background color to display in the footer panel of the wizard.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties"), Description("Background color to display in the footer panel of the wizard."), DefaultValue(typeof(Color), "255,9,17,38")]
        public Color QlmFormFooterColor
        {
            get
            {
                return footerPanel.BackColor;
            }
            set
            {
                try
                {
                    footerPanel.BackColor = value;
                    // footerPanel2 takes its color from footerPanel, so it is recomputed each time
                    // the footer color changes. Without this call the two panels would drift
                    // apart.
                    ApplyGradientColors();
                }
                catch { }
            }
        }
        void ApplyGradientColors()
        {
            try
            {
                // footerPanel2 may not exist yet when this runs, so the blend is skipped rather
                // than applied to a missing panel.
                if (footerPanel2 == null)
                {
                    return;
                }
                Color col = borderColorButton;
                Color backCol = footerPanel.BackColor;

                // Mixes the button border color into the footer color at 55 % button and 45 %
                // footer, one channel at a time. With a white border (255,255,255) and footer
                // (9,17,38), red is 255*0.55 + 9*0.45 = 144.3, green 147.9 and blue 157.35. The
                // int cast cuts these to (144,147,157). Each result is a weighted mean of two
                // bytes, so it always stays within 0..255 and Color.FromArgb accepts it. The alpha
                // channel is not carried over, so footerPanel2 is always opaque.
                int r = (int)(col.R * 0.55 + backCol.R * (1 - 0.55));
                int g = (int)(col.G * 0.55 + backCol.G * (1 - 0.55));
                int b = (int)(col.B * 0.55 + backCol.B * (1 - 0.55));

                footerPanel2.BackColor = Color.FromArgb(r, g, b);
            }
            catch { }
        }

        /// <summary>
        /// Curvature of the wizard form.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties"), Description("Curvature of the wizard form."), DefaultValue(typeof(int), "5")]
        [XmlAttribute]
        public int QlmFormCurvature
        {
            get
            {
                return 0;
            }
            set { }
        }
        #endregion
    
    }
}
