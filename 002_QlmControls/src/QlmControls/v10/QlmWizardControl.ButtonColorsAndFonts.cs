/*
 * Exposes designer-visible appearance properties that copy one color or font onto the footer
 * buttons, the title label, the EULA link and named controls on each wizard page. Most getters
 * read the value back from a single control, such as FinishButton or activateButton.
 * QlmBorderColorButtons reads a backing field instead. Every setter wraps its assignments in a try
 * with an empty catch, so a failure partway through leaves earlier controls changed, later ones
 * unchanged, and skips the trailing layout and Refresh calls. Of the pages, only welcomePage is
 * null-checked. SyncLicenseText chooses the progress bar fill from ProgressBarColor.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using QlmLicenseLib;

namespace QlmControls.v10
{
    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
        #region Properties

        /// <summary>
        /// Gets or sets the QlmBackColorButtons property value.
        /// </summary>
        [DefaultValue(typeof(Color), "Transparent"), Category("1. QLM License Wizard - GUI Properties"), Description("Background color of all buttons and progress bar.")]
        public Color QlmBackColorButtons
        {
            // FinishButton stands in for every button, so a button recolored individually
            // elsewhere is not reflected by this getter.
            get { return FinishButton.BackColor; }
            set
            {
                try
                {
                    // Each chained assignment gives the hover background the same color as the
                    // normal background, so hovering over these flat buttons does not change their
                    // background.
                    FinishButton.BackColor = FinishButton.FlatOnMouseHoverBackColor = value;
                    CancelButton.BackColor = CancelButton.FlatOnMouseHoverBackColor = value;
                    NextButton.BackColor = NextButton.FlatOnMouseHoverBackColor = value;
                    BackButton.BackColor = BackButton.FlatOnMouseHoverBackColor = value;

                    // welcomePage is the only page tested for null. A null page among the ones
                    // below throws, and the outer catch then silently skips the remaining
                    // assignments, UpdateWizardLayout and Refresh.
                    if (welcomePage != null)
                    {
                        welcomePage.nextButton.BackColor = welcomePage.nextButton.FlatOnMouseHoverBackColor = value;
                        welcomePage.finishButton.BackColor = welcomePage.finishButton.FlatOnMouseHoverBackColor = value;

                        try
                        {
                            // Transparent is never handed to the bar; the control's own BackColor
                            // is used instead. For example, with BackColor Navy, setting
                            // Transparent fills the bar with Navy, while setting Orange fills it
                            // with Orange. The inner catch keeps a progress bar failure from
                            // aborting the rest of the setter.
                            if (value == Color.Transparent)
                            {
                                welcomePage.progressBar.BarColor = this.BackColor;
                            }
                            else
                            {
                                welcomePage.progressBar.BarColor = value;
                            }
                        }
                        catch { }
                    }

                    activationMethodPage.buttonOnline.BackColor = activationMethodPage.buttonOnline.FlatOnMouseHoverBackColor = value;
                    activationMethodPage.buttonOffline.BackColor = activationMethodPage.buttonOffline.FlatOnMouseHoverBackColor = value;

                    onlineActivationPage.activateButton.BackColor = onlineActivationPage.activateButton.FlatOnMouseHoverBackColor = value;
                    onlineActivationPage.requestButton.BackColor = onlineActivationPage.requestButton.FlatOnMouseHoverBackColor = value;

                    offlineActivationPage.nextButton.BackColor = offlineActivationPage.nextButton.FlatOnMouseHoverBackColor = value;

                    deactivationPage.secondaryButton.BackColor = deactivationPage.secondaryButton.FlatOnMouseHoverBackColor = value;
                    deactivationPage.primaryButton.BackColor = deactivationPage.primaryButton.FlatOnMouseHoverBackColor = value;

                    floatingLicensePage.ChooseDatabaseButton.BackColor = floatingLicensePage.ChooseDatabaseButton.FlatOnMouseHoverBackColor = value;
                    floatingLicensePage.TestConnectionButton.BackColor = floatingLicensePage.TestConnectionButton.FlatOnMouseHoverBackColor = value;

                    registerUserPage.TrialButton.BackColor = registerUserPage.TrialButton.FlatOnMouseHoverBackColor = value;
                    registerUserPage.SupportButton.BackColor = registerUserPage.SupportButton.FlatOnMouseHoverBackColor = value;

                    // The privacy policy and EULA buttons get only BackColor here, so their hover
                    // background keeps whatever value it already had.
                    privacyPolicyPage.acceptButton.BackColor = value;
                    privacyPolicyPage.policyButton.BackColor = value;

                    eulaPage.ActionButton.BackColor = value;

                    // Layout is recalculated before the repaint so that Refresh draws the updated
                    // arrangement.
                    UpdateWizardLayout();
                    this.Refresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// Chooses the welcome page progress bar fill. A ProgressBarColor that is neither
        /// DefaultProgressBarColor nor Transparent is used directly, and the method returns.
        /// Otherwise the bar falls back to the control's BackColor, unless ProgressBarColor already
        /// equals it. Trace: with ProgressBarColor at its default and BackColor Navy, the first
        /// test fails and the bar is filled with Navy. Does nothing when welcomePage is null.
        /// </summary>
        private void SyncLicenseText()
        {
            if (welcomePage != null)
            {
                if (ProgressBarColor != DefaultProgressBarColor)
                {
                    if (ProgressBarColor != Color.Transparent)
                    {
                        welcomePage.progressBar.BarColor = ProgressBarColor;
                        return;
                    }
                }

                // This branch is reached only when ProgressBarColor is the default or Transparent.
                // The comparison is against ProgressBarColor, not the bar's current BarColor.
                if (ProgressBarColor != this.BackColor)
                {
                    try
                    {
                        welcomePage.progressBar.BarColor = this.BackColor;
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Gets or sets the QlmBorderColorButtons property value.
        /// </summary>
        [DefaultValue(typeof(Color), "255,137,196,253"), Category("1. QLM License Wizard - GUI Properties"), Description("Border color of all buttons and progress bar.")]
        public Color QlmBorderColorButtons
        {
            // The backing field is assigned first, so the getter reports the new color even if a
            // later assignment in the setter throws.
            get { return borderColorButton; }
            set
            {
                try
                {
                    borderColorButton = value;
                    // Only the hover border color of each button is set in this file; no normal
                    // border color is assigned here.
                    FinishButton.FlatOnMouseHoverBorderColor = value;
                    CancelButton.FlatOnMouseHoverBorderColor = value;
                    NextButton.FlatOnMouseHoverBorderColor = value;
                    BackButton.FlatOnMouseHoverBorderColor = value;

                    if (welcomePage != null)
                    {
                        welcomePage.nextButton.FlatOnMouseHoverBorderColor = value;
                        welcomePage.finishButton.FlatOnMouseHoverBorderColor = value;
                    }

                    activationMethodPage.buttonOnline.FlatOnMouseHoverBorderColor = value;
                    activationMethodPage.buttonOffline.FlatOnMouseHoverBorderColor = value;

                    onlineActivationPage.activateButton.FlatOnMouseHoverBorderColor = value;
                    onlineActivationPage.requestButton.FlatOnMouseHoverBorderColor = value;

                    offlineActivationPage.nextButton.FlatOnMouseHoverBorderColor = value;

                    deactivationPage.secondaryButton.FlatOnMouseHoverBorderColor = value;
                    deactivationPage.primaryButton.FlatOnMouseHoverBorderColor = value;

                    floatingLicensePage.ChooseDatabaseButton.FlatOnMouseHoverBorderColor = value;
                    floatingLicensePage.TestConnectionButton.FlatOnMouseHoverBorderColor = value;

                    registerUserPage.TrialButton.FlatOnMouseHoverBorderColor = value;
                    registerUserPage.SupportButton.FlatOnMouseHoverBorderColor = value;

                    privacyPolicyPage.acceptButton.FlatOnMouseHoverBorderColor = value;
                    privacyPolicyPage.policyButton.FlatOnMouseHoverBorderColor = value;

                    eulaPage.ActionButton.FlatOnMouseHoverBorderColor = value;

                    // welcomePage is not null-checked here; the inner try/catch absorbs that case
                    // so the page borders below still get set. This setter drives the progress
                    // bar's BackColor, while QlmBackColorButtons drives its BarColor. As there,
                    // Transparent is replaced by the control's BackColor.
                    try
                    {
                        if (value == Color.Transparent)
                        {
                            welcomePage.progressBar.BackColor = this.BackColor;
                        }
                        else
                        {
                            welcomePage.progressBar.BackColor = value;
                        }
                    }
                    catch { }

                    // The order is buttons and progress bar, then UpdateWizardLayout, then page
                    // borders, then UpdateFooterLayout, then Refresh, so the footer layout is
                    // computed after every page has its new border color.
                    UpdateWizardLayout();

                    if (welcomePage != null)
                        welcomePage.BorderColor = value;

                    activationMethodPage.BorderColor = value;
                    onlineActivationPage.BorderColor = value;
                    offlineActivationPage.BorderColor = value;
                    deactivationPage.BorderColor = value;
                    floatingLicensePage.BorderColor = value;
                    registerUserPage.BorderColor = value;
                    eulaPage.BorderColor = value;
                    privacyPolicyPage.BorderColor = value;

                    UpdateFooterLayout();
                    this.Refresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// Gets or sets the QlmBackColorText property value.
        /// </summary>
        [DefaultValue(typeof(Color), "255,14,25,50"), Category("1. QLM License Wizard - GUI Properties"), Description("Background color of all text fields.")]
        public Color QlmBackColorText
        {
            // The online activation key box stands in for all text fields. The getter has no try,
            // so it throws if onlineActivationPage is null.
            get { return onlineActivationPage.activationKeyBox.BackColor; }
            set {
                try
                {
                    // Text boxes and drop-downs on the online, offline, deactivation, floating
                    // license and register pages share this background. Only colors change, so a
                    // Refresh is called without any layout update.
                    onlineActivationPage.activationKeyBox.BackColor = value;

                    offlineActivationPage.keyTextBox.BackColor = value;
                    offlineActivationPage.resultTextBox.BackColor = value;
                    offlineActivationPage.codeTextBox.BackColor = value;

                    deactivationPage.inputTextBox.BackColor = value;

                    floatingLicensePage.PathTextBox.BackColor = value;

                    registerUserPage.PasswordBox.BackColor = value;
                    registerUserPage.ConfirmPasswordBox.BackColor = value;
                    registerUserPage.EmailBox.BackColor = value;
                    registerUserPage.UserNameBox.BackColor = value;
                    registerUserPage.CountryDropDown.BackColor = value;

                    floatingLicensePage.DatabaseTypeDropDown.BackColor = value;

                    this.Refresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// Gets or sets the QlmForeColorButtons property value.
        /// </summary>
        [DefaultValue(typeof(Color), "255,220,232,245"), Category("1. QLM License Wizard - GUI Properties"), Description("Foreground color of all buttons and progress bar.")]
        public Color QlmForeColorButtons
        {
            // Read back from FinishButton, matching the QlmBackColorButtons getter.
            get { return FinishButton.ForeColor; }
            set
            {
                try
                {
                    FinishButton.ForeColor = value;
                    CancelButton.ForeColor = value;
                    NextButton.ForeColor = value;
                    BackButton.ForeColor = value;

                    // The EULA link and title label follow the button text color rather than a
                    // separate label color, so changing this also recolors the heading.
                    linkEULA.LinkColor = value;
                    TitleLabel.ForeColor = value;

                    if (welcomePage != null)
                    {
                        welcomePage.nextButton.ForeColor = value;

                        welcomePage.finishButton.ForeColor = value;

                        // On the welcome page, the background picture and progress bar foregrounds
                        // also take the button text color.
                        welcomePage.backgroundPicture.ForeColor = value;

                        welcomePage.progressBar.ForeColor = value;
                    }

                    activationMethodPage.buttonOnline.ForeColor = value;
                    activationMethodPage.buttonOffline.ForeColor = value;

                    onlineActivationPage.activateButton.ForeColor = value;
                    onlineActivationPage.requestButton.ForeColor = value;

                    offlineActivationPage.nextButton.ForeColor = value;

                    deactivationPage.secondaryButton.ForeColor = value;
                    deactivationPage.primaryButton.ForeColor = value;

                    floatingLicensePage.ChooseDatabaseButton.ForeColor = value;
                    floatingLicensePage.TestConnectionButton.ForeColor = value;

                    registerUserPage.SupportButton.ForeColor = value;
                    registerUserPage.TrialButton.ForeColor = value;

                    privacyPolicyPage.acceptButton.ForeColor = value;
                    privacyPolicyPage.policyButton.ForeColor = value;

                    eulaPage.ActionButton.ForeColor = value;

                    this.Refresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// Gets or sets the QlmFontLabels property value.
        /// </summary>
        [DefaultValue(typeof(Font), "Calibri, 12pt"), Category("1. QLM License Wizard - GUI Properties"), Description("Font of all fields such as labels and hyperlinks.")]
        public Font QlmFontLabels
        {
            get {
                // Returns null when welcomePage is null, even though a DefaultValue is declared
                // for the property.
                if (welcomePage != null)
                {
                    return welcomePage.introLabel.Font;
                }
                else
                    return null; }
            set {
                try
                {
                    if (welcomePage != null)
                    {
                        // The same Font instance is assigned to every label here, including
                        // TitleLabel, linkEULA and the offline page links, so a later change
                        // through this property replaces it everywhere at once.
                        welcomePage.introLabel.Font = value;
                        welcomePage.statusLabel.Font = value;
                        welcomePage.noUpdateLabel.Font = value;
                        welcomePage.updateLabel.Font = value;
                        welcomePage.detailLabel.Font = value;
                        welcomePage.hintLabel.Font = value;
                    }


                    activationMethodPage.labelDescription.Font = value;
                    onlineActivationPage.introLabel.Font = value;
                    offlineActivationPage.introLabel.Font = value;
                    deactivationPage.messageLabel.Font = value;
                    floatingLicensePage.DescriptionLabel.Font = value;
                    registerUserPage.HeaderLabel.Font = value;
                    TitleLabel.Font = value;
                    linkEULA.Font = value;
                    offlineActivationPage.helpLink.Font = value;
                    offlineActivationPage.purchaseLink.Font = value;

                    this.Refresh();
                }
                catch { }
            }
        }

        /// <summary>
        /// Gets or sets the QlmFontButtons property value.
        /// </summary>
        [DefaultValue(typeof(Font), "Calibri, 12pt"), Category("1. QLM License Wizard - GUI Properties"), Description("Font of all buttons.")]
        public Font QlmFontButtons
        {
            // Read from the online activate button rather than FinishButton, unlike the button
            // color getters.
            get { return onlineActivationPage.activateButton.Font;                }
            set
            {
                try
                {
                    FinishButton.Font = value;
                    CancelButton.Font = value;
                    NextButton.Font = value;
                    BackButton.Font = value;

                    // welcomePage is tested separately before each of its controls is assigned, so
                    // a null welcome page only skips these lines.
                    if (welcomePage != null) welcomePage.nextButton.Font = value;
                    if (welcomePage != null) welcomePage.finishButton.Font = value;

                    activationMethodPage.buttonOffline.Font = value;
                    activationMethodPage.buttonOnline.Font = value;
                    onlineActivationPage.activateButton.Font = value;
                    onlineActivationPage.requestButton.Font = value;
                    offlineActivationPage.nextButton.Font = value;
                    deactivationPage.secondaryButton.Font = value;
                    deactivationPage.primaryButton.Font = value;
                    floatingLicensePage.TestConnectionButton.Font = value;
                    registerUserPage.SupportButton.Font = value;
                    registerUserPage.TrialButton.Font = value;
                    privacyPolicyPage.acceptButton.Font = value;
                    privacyPolicyPage.policyButton.Font = value;
                    eulaPage.ActionButton.Font = value;

                    // The welcome background picture takes the button font, not the label font.
                    if (welcomePage != null) welcomePage.backgroundPicture.Font = value;

                    // Only a Refresh follows; neither UpdateWizardLayout nor UpdateFooterLayout is
                    // called after a font change.
                    this.Refresh();
                }
                catch { }
            }
        }
        #endregion
    }    
}
