/*
 * Spreads single wizard-level appearance settings (fore colour, button and text-field corner
 * radius, hover colours) onto the controls of every wizard page, so one designer value restyles
 * them all together. Each setter writes the value first to the four navigation buttons owned by
 * the control itself, then to named controls on each page object, and finally calls Refresh to
 * repaint. Only welcomePage is checked for null. The other page fields are used directly, and an
 * empty catch swallows any failure, so assignments stop at the first error and Refresh is then
 * skipped. Most getters read back from one representative control, such as FinishButton or a
 * welcome-page label, rather than from a stored field.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace QlmControls.v10
{
    public partial class QlmWizardControl : System.Windows.Forms.UserControl, ISupportInitialize
    {
        /// <summary>
        /// The getter reports welcomePage.noUpdateLabel's colour as the representative value, and
        /// falls back to SystemColors.ControlText while welcomePage is null. A colour set in that
        /// state still reaches the other pages, but the getter will not return it.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Foreground color of all control fields such as labels and buttons.")]
        [DefaultValue(typeof(Color), "255,220,232,245")]
        public Color QlmForeColorControls
        {
            get => (welcomePage == null) ? SystemColors.ControlText : welcomePage.noUpdateLabel.ForeColor;
            set
            {
                try
                {
                    // Only the welcome page is optional here: when it is null its labels are
                    // skipped and the remaining pages still receive the colour.
                    if (welcomePage != null)
                    {
                        welcomePage.introLabel.ForeColor = value;
                        welcomePage.noUpdateLabel.ForeColor = value;
                        welcomePage.updateLabel.ForeColor = value;
                        welcomePage.statusLabel.ForeColor = value;
                        welcomePage.detailLabel.ForeColor = value;
                        welcomePage.hintLabel.ForeColor = value;
                    }

                    activationMethodPage.labelDescription.ForeColor = value;

                    onlineActivationPage.introLabel.ForeColor = value;
                    onlineActivationPage.instructionLabel.ForeColor = value;

                    offlineActivationPage.introLabel.ForeColor = value;
                    offlineActivationPage.footerLabel.ForeColor = value;
                    offlineActivationPage.hintLabel.ForeColor = value;
                    offlineActivationPage.noteLabel.ForeColor = value;

                    deactivationPage.messageLabel.ForeColor = value;
                    deactivationPage.hintLabel.ForeColor = value;

                    registerUserPage.HeaderLabel.ForeColor = value;
                    registerUserPage.OrganizationLabel.ForeColor = value;
                    registerUserPage.EmailLabel.ForeColor = value;
                    registerUserPage.PhoneLabel.ForeColor = value;
                    registerUserPage.CountryLabel.ForeColor = value;
                    registerUserPage.NameLabel.ForeColor = value;

                    floatingLicensePage.DescriptionLabel.ForeColor = value;
                    floatingLicensePage.IntroLabel.ForeColor = value;
                    floatingLicensePage.DetailLabel.ForeColor = value;
                    floatingLicensePage.ServerLabel.ForeColor = value;

                    // The same colour also becomes the active (clicked) link colour of the two
                    // offline-page links. Their normal LinkColor is driven by QlmHoverForeColor
                    // instead.
                    offlineActivationPage.helpLink.ActiveLinkColor = value;
                    offlineActivationPage.purchaseLink.ActiveLinkColor = value;

                    // Repaints the control and its children so the new colours show at once. It is
                    // reached only if every assignment above succeeded.
                    this.Refresh();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Each button receives the value capped from above by a limit fixed per button: 25 for
        /// most action buttons, 60 for the welcome and activation-method buttons, and 16 for the
        /// offline action and choose-database buttons. For example, 40 gives FinishButton 25,
        /// buttonOnline 40 and actionButton 16. Values under a cap, including negatives, pass
        /// through unchanged.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Border radius of all buttons across every wizard page. Buttons have different default/base radii depending on their shape (e.g. circular activation-method buttons vs. rounded action buttons), so the value set here is scaled proportionally to each button's default radius in order to preserve its intended shape.")]
        [DefaultValue(10)]
        public int QlmButtonBorderRadius
        {
            get
            {
                return buttonBorderRadius;
            }
            set
            {
                // Stored before the try, so the getter returns the last value set even when
                // applying it to a page throws partway through.
                buttonBorderRadius = value;
                try
                {
                    FinishButton.BorderRadius = Math.Min(value, 25);
                    CancelButton.BorderRadius = Math.Min(value, 25);
                    NextButton.BorderRadius = Math.Min(value, 25);
                    BackButton.BorderRadius = Math.Min(value, 25);

                    if (welcomePage != null)
                    {
                        // The welcome-page buttons accept up to 60, so large values make them much
                        // rounder than the navigation buttons, which stop at 25.
                        welcomePage.nextButton.BorderRadius = Math.Min(value, 60);
                        welcomePage.finishButton.BorderRadius = Math.Min(value, 60);
                    }
                    activationMethodPage.buttonOnline.BorderRadius = Math.Min(value, 60);
                    activationMethodPage.buttonOffline.BorderRadius = Math.Min(value, 60);
                    onlineActivationPage.activateButton.BorderRadius = Math.Min(value, 25);
                    onlineActivationPage.requestButton.BorderRadius = Math.Min(value, 25);
                    offlineActivationPage.nextButton.BorderRadius = Math.Min(value, 25);
                    offlineActivationPage.actionButton.BorderRadius = Math.Min(value, 16);
                    floatingLicensePage.ChooseDatabaseButton.BorderRadius = Math.Min(value, 16);
                    floatingLicensePage.TestConnectionButton.BorderRadius = Math.Min(value, 25);
                    deactivationPage.secondaryButton.BorderRadius = Math.Min(value, 25);
                    deactivationPage.primaryButton.BorderRadius = Math.Min(value, 25);
                    registerUserPage.SupportButton.BorderRadius = Math.Min(value, 25);
                    registerUserPage.TrialButton.BorderRadius = Math.Min(value, 25);
                    privacyPolicyPage.acceptButton.BorderRadius = Math.Min(value, 25);
                    privacyPolicyPage.policyButton.BorderRadius = Math.Min(value, 25);
                    eulaPage.ActionButton.BorderRadius = Math.Min(value, 25);

                    this.Refresh();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Converts a radius expressed on a 25-based scale to a button whose own base radius
        /// differs, then rounds the result and floors it at zero. With radius 10 and baseRadius 60
        /// the scale is 2.4 and the button gets 24. With baseRadius 16 it gets 6.4, rounded to 6. A
        /// null button is ignored.
        /// </summary>
        private static void SetButtonCornerRadius(QlmButton button, int radius, int baseRadius)
        {
            if (button == null)
            {
                return;
            }
            // The 25d literal keeps the division in floating point; integer division would give 0
            // for any baseRadius under 25.
            double scale = baseRadius / 25d;
            int scaledRadius = (int)Math.Round(radius * scale);
            button.BorderRadius = Math.Max(0, scaledRadius);
        }

        /// <summary>
        /// The value is kept in pendingLicenseCheck and pushed unchanged to each listed text box
        /// through TextBoxBorderRadiusSetter. Unlike the button radius, no per-control cap is
        /// applied.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Border radius of all text fields across every wizard page (e.g. activation key, computer ID/key, registration fields).")]
        [DefaultValue(10)]
        public int QlmTextFieldBorderRadius
        {
            get
            {
                return pendingLicenseCheck;
            }
            set
            {
                // Stored before the try, so the getter reflects the last value set even if a page
                // is missing when it is applied.
                pendingLicenseCheck = value;
                try
                {
                    TextBoxBorderRadiusSetter.SetBorderRadius(registerUserPage.PasswordBox, value);
                    TextBoxBorderRadiusSetter.SetBorderRadius(registerUserPage.ConfirmPasswordBox, value);
                    TextBoxBorderRadiusSetter.SetBorderRadius(registerUserPage.EmailBox, value);
                    TextBoxBorderRadiusSetter.SetBorderRadius(registerUserPage.UserNameBox, value);
                    TextBoxBorderRadiusSetter.SetBorderRadius(onlineActivationPage.activationKeyBox, value);
                    TextBoxBorderRadiusSetter.SetBorderRadius(offlineActivationPage.keyTextBox, value);
                    TextBoxBorderRadiusSetter.SetBorderRadius(deactivationPage.inputTextBox, value);
                    TextBoxBorderRadiusSetter.SetBorderRadius(offlineActivationPage.resultTextBox, value);
                    TextBoxBorderRadiusSetter.SetBorderRadius(offlineActivationPage.codeTextBox, value);
                    TextBoxBorderRadiusSetter.SetBorderRadius(floatingLicensePage.PathTextBox, value);

                    this.Refresh();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// This property is hidden from the property grid and is not serialized by the designer, so
        /// it is set only at run time. Both accessors pass through to FinishButtonHoverColor.
        /// </summary>
        [DefaultValue(typeof(Color), "255,173,216,255")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color QlmHoverColorButtons
        {
            get { return this.FinishButtonHoverColor; }
            set { this.FinishButtonHoverColor = value; }
        }
        /// <summary>
        /// Follows the same pass-through pattern for the hover back colour, forwarding to
        /// FinishButtonHoverBackColor. It is hidden from the grid but, lacking a
        /// DesignerSerializationVisibility attribute, is not marked Hidden for serialization.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Hover color of all buttons and progress bar.")]
        [DefaultValue(typeof(Color), "255,173,216,255")]
        [Browsable(false)]
        public Color QlmHoverBackColorButtons
        {
            get { return this.FinishButtonHoverBackColor; }
            set { this.FinishButtonHoverBackColor = value; }
        }

        /// <summary>
        /// This is the hover back colour that reaches every page, unlike the FinishButton-only
        /// pass-through properties above. The getter treats FinishButton.HoverBackColor as the
        /// representative value.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Hover color of all controls.")]
        [DefaultValue(typeof(Color), "255,173,216,255")]
        public Color QlmHoverColor
        {
            get { return FinishButton.HoverBackColor; }
            set
            {
                try
                {
                    FinishButton.HoverBackColor = value;
                    CancelButton.HoverBackColor = value;
                    NextButton.HoverBackColor = value;
                    BackButton.HoverBackColor = value;

                    if (welcomePage != null)
                    {
                        welcomePage.nextButton.HoverBackColor = value;
                        welcomePage.finishButton.HoverBackColor = value;
                        // On the welcome page the colour is applied as a permanent, non-hover
                        // colour: the progress bar's background and the background picture's fore
                        // colour.
                        welcomePage.progressBar.BackColor = value;
                        welcomePage.backgroundPicture.ForeColor = value;
                    }
                    activationMethodPage.buttonOnline.HoverBackColor = value;
                    activationMethodPage.buttonOffline.HoverBackColor = value;
                    onlineActivationPage.activateButton.HoverBackColor = value;
                    onlineActivationPage.requestButton.HoverBackColor = value;
                    offlineActivationPage.nextButton.HoverBackColor = value;
                    // The offline action button takes the value as its BackColor rather than its
                    // HoverBackColor, so it carries the colour without being hovered.
                    offlineActivationPage.actionButton.BackColor = value;
                    floatingLicensePage.ChooseDatabaseButton.HoverBackColor = value;
                    floatingLicensePage.TestConnectionButton.HoverBackColor = value;
                    // The drop-downs take the hover colour as their OnHoverColor rather than
                    // through the text-field setter.
                    floatingLicensePage.DatabaseTypeDropDown.OnHoverColor = value;
                    deactivationPage.secondaryButton.HoverBackColor = value;
                    deactivationPage.primaryButton.HoverBackColor = value;
                    registerUserPage.SupportButton.HoverBackColor = value;
                    registerUserPage.TrialButton.HoverBackColor = value;

                    // Text fields take the hover colour through TextFieldColorSetter, one call per
                    // box. The country drop-down between them is set directly through
                    // OnHoverColor, like the database-type drop-down.
                    TextFieldColorSetter.SetHoverColor(registerUserPage.PasswordBox, value);
                    TextFieldColorSetter.SetHoverColor(registerUserPage.ConfirmPasswordBox, value);
                    TextFieldColorSetter.SetHoverColor(registerUserPage.EmailBox, value);
                    TextFieldColorSetter.SetHoverColor(registerUserPage.UserNameBox, value);
                    registerUserPage.CountryDropDown.OnHoverColor = value;
                    TextFieldColorSetter.SetHoverColor(onlineActivationPage.activationKeyBox, value);
                    TextFieldColorSetter.SetHoverColor(offlineActivationPage.keyTextBox, value);
                    TextFieldColorSetter.SetHoverColor(deactivationPage.inputTextBox, value);
                    TextFieldColorSetter.SetHoverColor(offlineActivationPage.resultTextBox, value);
                    TextFieldColorSetter.SetHoverColor(offlineActivationPage.codeTextBox, value);
                    TextFieldColorSetter.SetHoverColor(floatingLicensePage.PathTextBox, value);

                    // The privacy-policy and EULA buttons come last, so a failure on any earlier
                    // page leaves them with their previous hover colour.
                    privacyPolicyPage.acceptButton.HoverBackColor = value;
                    privacyPolicyPage.policyButton.HoverBackColor = value;
                    eulaPage.ActionButton.HoverBackColor = value;

                    this.Refresh();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid; both accessors pass through to
        /// FinishButtonHoverForeColor. QlmHoverForeColor below is the property that reaches every
        /// page.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Hover foreground color of all buttons.")]
        [DefaultValue(typeof(Color), "White")]
        [Browsable(false)]
        public Color QlmHoverForeColorButtons
        {
            get { return this.FinishButtonHoverForeColor; }
            set { this.FinishButtonHoverForeColor = value; }
        }

        /// <summary>
        /// The getter reads FinishButton.HoverForeColor as the representative value. Besides button
        /// hover text, the setter also uses the value as the normal LinkColor of the two
        /// offline-page links and linkEULA, so those links show it without any hover.
        /// </summary>
        [Category("1. QLM License Wizard - GUI Properties")]
        [Description("Hover foreground color of all control.")]
        [DefaultValue(typeof(Color), "White")]
        public Color QlmHoverForeColor
        {
            get { return FinishButton.HoverForeColor; }
            set
            {
                try
                {
                    FinishButton.HoverForeColor = value;
                    CancelButton.HoverForeColor = value;
                    NextButton.HoverForeColor = value;
                    BackButton.HoverForeColor = value;

                    if (welcomePage != null)
                    {
                        welcomePage.nextButton.HoverForeColor = value;
                        welcomePage.finishButton.HoverForeColor = value;
                    }
                    activationMethodPage.buttonOnline.HoverForeColor = value;
                    activationMethodPage.buttonOffline.HoverForeColor = value;
                    onlineActivationPage.activateButton.HoverForeColor = value;
                    onlineActivationPage.requestButton.HoverForeColor = value;
                    offlineActivationPage.nextButton.HoverForeColor = value;
                    deactivationPage.secondaryButton.HoverForeColor = value;
                    deactivationPage.primaryButton.HoverForeColor = value;
                    floatingLicensePage.ChooseDatabaseButton.HoverForeColor = value;
                    floatingLicensePage.TestConnectionButton.HoverForeColor = value;

                    offlineActivationPage.helpLink.LinkColor = value;
                    offlineActivationPage.purchaseLink.LinkColor = value;
                    // linkEULA belongs to the wizard control itself rather than to a page, so it
                    // is set even though no page object is involved.
                    linkEULA.LinkColor = value;

                    registerUserPage.SupportButton.HoverForeColor = value;
                    registerUserPage.TrialButton.HoverForeColor = value;
                    privacyPolicyPage.acceptButton.HoverForeColor = value;
                    privacyPolicyPage.policyButton.HoverForeColor = value;
                    eulaPage.ActionButton.HoverForeColor = value;

                    this.Refresh();
                }
                catch
                {
                }
            }
        }
    }
}
