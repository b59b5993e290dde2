/*
 * Exposes the wizard's designer-facing appearance and behavior settings, and fans each appearance
 * value out to the matching child controls on the wizard's pages: welcome, activation method,
 * online and offline activation, deactivation, floating license, user registration, EULA and
 * privacy policy. Getters read back from a single representative control, so the reported value
 * reflects that control alone. Setters write controls one by one inside a try with an empty catch.
 * An exception partway through, such as a NullReferenceException from a page field that is null,
 * leaves earlier controls updated and later ones unchanged without any error. Behavior settings
 * are plain field-backed values that the rest of the partial class reads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace QlmControls.v10
{
    public partial class QlmWizardControl
    {
        /// <summary>
        /// Hidden from the Properties window and excluded from designer serialization. The getter
        /// always returns null and the setter discards the value, so assigning it changes nothing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font QlmFontRadioButtons
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// The getter reads only the online activation key box. The setter colors text boxes and
        /// drop-downs on the online, offline, deactivation, floating license and registration
        /// pages, then calls Refresh to repaint.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Foreground color of all text fields.")]
        [DefaultValue(typeof(Color), "White")]
        public Color QlmForeColorText
        {
            get
            {
                return onlineActivationPage.activationKeyBox.ForeColor;
            }

            set
            {
                // Assignments run in order, so if one page is missing, the controls before it keep
                // the new color and those after it keep the old one.
                try
                {
                    onlineActivationPage.activationKeyBox.ForeColor = value;
                    offlineActivationPage.keyTextBox.ForeColor = value;
                    deactivationPage.inputTextBox.ForeColor = value;
                    offlineActivationPage.resultTextBox.ForeColor = value;
                    offlineActivationPage.codeTextBox.ForeColor = value;
                    floatingLicensePage.PathTextBox.ForeColor = value;
                    registerUserPage.PasswordBox.ForeColor = value;
                    registerUserPage.ConfirmPasswordBox.ForeColor = value;
                    registerUserPage.EmailBox.ForeColor = value;
                    registerUserPage.UserNameBox.ForeColor = value;
                    registerUserPage.CountryDropDown.ForeColor = value;
                    floatingLicensePage.DatabaseTypeDropDown.ForeColor = value;
                    registerUserPage.CountryDropDown.ForeColor = value;
                    this.Refresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// The getter reads the registration page's password box, not the control the text color
        /// getter uses. If a set stops before reaching that box, reading the property still returns
        /// the previous border color.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Border color of all text fields.")]
        [DefaultValue(typeof(Color), "255,137,196,253")]
        public Color QlmBorderColorText
        {
            get
            {
                return registerUserPage.PasswordBox.BorderColor;
            }

            set
            {
                try
                {
                    onlineActivationPage.activationKeyBox.BorderColor = value;
                    offlineActivationPage.keyTextBox.BorderColor = value;
                    offlineActivationPage.resultTextBox.BorderColor = value;
                    offlineActivationPage.codeTextBox.BorderColor = value;
                    deactivationPage.inputTextBox.BorderColor = value;
                    floatingLicensePage.PathTextBox.BorderColor = value;
                    registerUserPage.PasswordBox.BorderColor = value;
                    registerUserPage.ConfirmPasswordBox.BorderColor = value;
                    registerUserPage.EmailBox.BorderColor = value;
                    registerUserPage.UserNameBox.BorderColor = value;
                    registerUserPage.CountryDropDown.BorderColor = value;
                    floatingLicensePage.DatabaseTypeDropDown.BorderColor = value;
                    this.Refresh();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The same Font instance is assigned to every text box and drop-down rather than a copy
        /// per control. The getter reads it back from the online activation key box.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Font of all text fields.")]
        [DefaultValue(typeof(Font), "Calibri, 12pt")]
        public Font QlmFontText
        {
            get
            {
                return onlineActivationPage.activationKeyBox.Font;
            }

            set
            {
                try
                {
                    onlineActivationPage.activationKeyBox.Font = value;
                    offlineActivationPage.keyTextBox.Font = value;
                    offlineActivationPage.resultTextBox.Font = value;
                    offlineActivationPage.codeTextBox.Font = value;
                    deactivationPage.inputTextBox.Font = value;
                    floatingLicensePage.PathTextBox.Font = value;
                    registerUserPage.PasswordBox.Font = value;
                    registerUserPage.ConfirmPasswordBox.Font = value;
                    registerUserPage.EmailBox.Font = value;
                    registerUserPage.UserNameBox.Font = value;
                    floatingLicensePage.DatabaseTypeDropDown.Font = value;
                    registerUserPage.CountryDropDown.Font = value;
                    this.Refresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// Status and result labels on each page share this color. The welcome page is the only one
        /// checked for null.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Foreground color of the result field that displays the status message.")]
        [DefaultValue(typeof(Color), "White")]
        public Color QlmForeColorResult
        {
            // When there is no welcome page, the getter falls back to Control.DefaultForeColor
            // rather than reading any other page's label.
            get
            {
                if (welcomePage != null)
                {
                    return welcomePage.titleLabel.ForeColor;
                }

                return Control.DefaultForeColor;
            }

            set
            {
                try
                {
                    if (welcomePage != null)
                    {
                        welcomePage.titleLabel.ForeColor = value;
                    }
                    onlineActivationPage.statusLabel.ForeColor = value;
                    offlineActivationPage.titleLabel.ForeColor = value;
                    floatingLicensePage.TitleLabel.ForeColor = value;
                    deactivationPage.titleLabel.ForeColor = value;
                    registerUserPage.StatusLabel.ForeColor = value;
                    this.Refresh();
                }
                catch { }
            }
        }

        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Font of the result field that displays the status message.")]
        [DefaultValue(typeof(Font), "Calibri, 12pt")]
        public Font QlmFontResult
        {
            // Unlike the result color getter, this returns null instead of a default when the
            // welcome page is absent, so callers must handle a null Font.
            get
            {
                if (welcomePage != null)
                {
                    return welcomePage.titleLabel.Font;
                }

                return null;
            }

            // Writes the welcome page label when it exists, then the status and title labels of
            // the online, offline, floating license and registration pages, and calls Refresh.
            set
            {
                try
                {
                    if (welcomePage != null)
                    {
                        welcomePage.titleLabel.Font = value;
                    }
                    onlineActivationPage.statusLabel.Font = value;
                    offlineActivationPage.titleLabel.Font = value;
                    floatingLicensePage.TitleLabel.Font = value;
                    registerUserPage.StatusLabel.Font = value;
                    this.Refresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// Hidden and not serialized. The value goes straight into the borderColorHighlight field,
        /// which other code reads. No Refresh follows, so the new color shows only when those
        /// controls next repaint.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(typeof(Color), "255,137,196,253")]
        public Color QlmGlowColor
        {
            get { return borderColorHighlight; }

            set
            {
                try
                {
                    borderColorHighlight = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// The setter switches three page buttons: the online request button, the deactivation
        /// primary button and the registration support button.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Show the Proxy Settings button")]
        [DefaultValue(typeof(bool), "True")]
        public bool QlmShowProxyButton
        {
            get { return showProxyButton; }
            set
            {
                // The field is stored before the try, so the getter reports the new value even
                // when toggling a button's visibility throws.
                showProxyButton = value;
                try
                {
                    onlineActivationPage.requestButton.Visible = value;
                    deactivationPage.primaryButton.Visible = value;
                    registerUserPage.SupportButton.Visible = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// A plain field-backed flag. Setting it has no immediate effect on the UI; other code
        /// checks the field when the user clicks Install during an update check.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties")]
        [Description("During a check for updates, exit the process after the user clicks the Install button.")]
        [DefaultValue(typeof(bool), "True")]
        public bool QlmExitProcessAfterInstall
        {
            get { return this.exitProcessAfterInstall; }
            set { this.exitProcessAfterInstall = value; }
        }


        /// <summary>
        /// The string is stored as given and is not parsed or validated here. A malformed value
        /// surfaces only where the field is used.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties")]
        [Description("Cloud Floating License Feature ID. Specify which QLM feature identifies a license as a cloud based floating license. The syntax is: Feature Set:Feature ID. Example: 3:1")]
        [DefaultValue(typeof(string), "")]
        public String QlmCloudFloatingLicenseFeature
        {
            get { return this.cloudFloatingLicenseFeature; }
            set { this.cloudFloatingLicenseFeature = value; }
        }

        /// <summary>
        /// Stored unchanged, like the cloud feature setting. The two strings are kept separately
        /// and are not compared with each other here.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties")]
        [Description("On Premise Floating License Feature ID. Specify which QLM feature identifies a license as an on premise floating license. The syntax is: Feature Set:Feature ID. Example: 3:1")]
        [DefaultValue(typeof(string), "")]
        public String QlmOnPremiseFloatingLicenseFeature
        {
            get { return this.onPremiseFloatingLicenseFeature; }
            set { this.onPremiseFloatingLicenseFeature = value; }
        }

        /// <summary>
        /// A field-backed flag that the activation code reads. Changing it affects only activations
        /// that run after the change.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties")]
        [Description("Capture the computer name and send it to the License Server when activating a license.")]
        [DefaultValue(typeof(bool), "true")]
        public bool QlmCaptureComputerName
        {
            get { return this.captureComputerName; }
            set { this.captureComputerName = value; }
        }


        /// <summary>
        /// Stored verbatim with no format check in this setter.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties")]
        [Description("Enforced Product Properties")]
        [DefaultValue(typeof(string), "")]
        public String QlmEnforcedProductProperties
        {
            get { return this.enforcedProperties; }
            set { this.enforcedProperties = value; }
        }

        /// <summary>
        /// Maps to the wizard's own statusLabel rather than to a label on any page, so it stays
        /// visible whichever page is showing.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Title of the wizard control")]
        [DefaultValue(typeof(string), "LICENSE WIZARD")]
        public String QlmWizardTitle
        {
            get { return this.statusLabel.Text; }
            set
            {
                try
                {
                    this.statusLabel.Text = value;
                    this.Refresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// Hidden from the Properties window. The getter always returns null and the setter ignores
        /// its value, regardless of the declared default.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Icon of the title of the wizard control")]
        [DefaultValue(typeof(Icon), "QlmControls.QlmControlResources.qlm")]
        [Browsable(false)]
        public Icon QlmWizardTitleIcon
        {
            get { return null; }
            set {  }
        }

        /// <summary>
        /// Backed by the welcome page heading. With no welcome page, the getter returns an empty
        /// string and the setter drops the value, so nothing is kept for a page created later.
        /// There is no try here, unlike the other setters.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Title of the product ")]
        [DefaultValue(typeof(string), "Demo")]
        public String QlmProductTitle
        {
            get
            {
                if (welcomePage != null)
                {
                    return this.welcomePage.headingLabel.Text;
                }
                return String.Empty;
            }

            set
            {
                if (welcomePage != null)
                {
                    this.welcomePage.headingLabel.Text = value;
                }
            }
        }

        /// <summary>
        /// Maps to the control's own ForeColor. Child controls that never set ForeColor themselves
        /// inherit it through the WinForms ambient property, so it can recolor more than the
        /// product title.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Foreground color of the product title.")]
        [DefaultValue(typeof(Color), "White")]
        [Browsable(false)]
        public Color QlmProductForeColor
        {
            get
            {
                return this.ForeColor;
            }
            set
            {
                this.ForeColor = value;
            }
        }

        /// <summary>
        /// The setter colors the heading and title labels on each page; the welcome heading is
        /// written only when that page exists. It does not call Refresh, so labels update through
        /// their own invalidation.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Foreground color of all titles.")]
        [DefaultValue(typeof(Color), "White")]
        public Color QlmTitlesForeColor
        {
            // Reads the welcome heading as the representative title color, falling back to
            // Control.DefaultForeColor when there is no welcome page.
            get
            {
                if (welcomePage != null)
                {
                    return welcomePage.headingLabel.ForeColor;
                }

                return Control.DefaultForeColor;
            }

            set
            {
                try
                {
                    if (welcomePage != null)
                    {
                        welcomePage.headingLabel.ForeColor = value;
                    }
                    registerUserPage.TitleLabel.ForeColor = value;
                    activationMethodPage.labelTitle.ForeColor = value;
                    deactivationPage.detailLabel.ForeColor = value;
                    floatingLicensePage.HeadingLabel.ForeColor = value;
                    offlineActivationPage.captionLabel.ForeColor = value;
                    onlineActivationPage.headingLabel.ForeColor = value;
                    registerUserPage.TitleLabel.ForeColor = value;
                    floatingLicensePage.HeadingLabel.ForeColor = value;
                    eulaPage.MessageLabel.ForeColor = value;
                    privacyPolicyPage.titleLabel.ForeColor = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Maps to the wizard's own Font. Any child control that has not set a font of its own
        /// inherits it as an ambient property, so the change can reach beyond titles.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Font of all titles.")]
        [DefaultValue(typeof(Font), "Calibri, 20pt")]
        [Browsable(false)]
        public Font QlmProductFont
        {
            get
            {
                return this.Font;
            }
            set
            {
                this.Font = value;
            }
        }
    }
}
