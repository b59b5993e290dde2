/*
 * Forwards the online activation page's requests to its wizard control: connection state, the
 * sign-in token, key checks, status text and images, and the setup of the other activation pages.
 * Each helper takes the wizard or page and reads or calls one member on it. The only logic of its
 * own is the email match, the status image choice and the font scaling.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace QlmControls.v10
{
    /// <summary>
    /// The wizard steps that the online activation page runs on its wizard. The class stands in
    /// the pages' namespace, so that the pages' calls QlmLicenseWizard.x reach it and not the
    /// namespace QlmLicenseWizard.
    /// </summary>
    internal static class QlmLicenseWizard
    {
        internal static bool isOnlineState(QlmWizardControl wizard)
        {
            return wizard.ConnectionStatus == QlmWizardControl.EConnectionStatus.Online;
        }

        /// <summary>
        /// True when the key box holds an email address, which online activation takes instead of a
        /// key.
        /// </summary>
        internal static bool checkMail(wizardPageOnlineActivation page)
        {
            // The page's own email pattern decides the match; the key box is tested as typed.
            return Regex.IsMatch(page.activationKeyBox.Text, wizardPageOnlineActivation.MATCH_EMAIL_REGEXP);
        }

        /// <summary>
        /// The user came through the sign-in (broker) dialog when it left its token.
        /// </summary>
        internal static bool isFromLogonPage(QlmWizardControl wizard)
        {
            // Any non-empty token counts, so clearing it with Reset_Broker_Authentication makes
            // this false.
            return !string.IsNullOrEmpty(wizard.AuthToken);
        }

        internal static void Reset_Broker_Authentication(QlmWizardControl wizard)
        {
            wizard.AuthToken = string.Empty;
        }

        internal static void requestActivationKey(QlmWizardControl wizard)
        {
            // Raises the buy-now handler with the wizard as its sender.
            wizard.OnQlmBuyNow(wizard, EventArgs.Empty);
        }

        internal static Image getStatusImage(QlmWizardControl wizard)
        {
            // An active licence gives the success image; any other state gives the warning image.
            return wizard.IsLicenseActive() ? wizard.SuccessBitmap48 : wizard.WarningBitmap48;
        }

        internal static bool isKeyEntryEnabled(QlmWizardControl wizard)
        {
            return wizard.QlmEnableActivationKeyValidation;
        }

        internal static void validateLicenseKey(QlmWizardControl wizard, string key, bool hideLicenseInfo, bool silentMode, bool showActivationOptions, ref bool needsActivation, ref string errorMessage, ref bool keyChanged)
        {
            // The wizard's out results are written straight into the caller's ref variables.
            wizard.EvaluateLicense(key, hideLicenseInfo, silentMode, showActivationOptions, out needsActivation, out errorMessage, out keyChanged);
        }

        internal static void prepareActivationPages(QlmWizardControl wizard)
        {
            // Creates the controls of both pages before they are shown, so that
            // refreshActivationPages has controls to work on.
            wizard.offlineActivationPage.CreateControl();
            wizard.deactivationPage.CreateControl();
        }

        internal static void setActivationKey(QlmWizardControl wizard, string activationKey)
        {
            wizard.QlmActivationKey = activationKey;
        }

        internal static void refreshActivationPages(QlmWizardControl wizard)
        {
            wizard.offlineActivationPage.PostInitialize();
            wizard.deactivationPage.PostInitialize();
        }

        internal static string getComputerKey(QlmWizardControl wizard)
        {
            return wizard.QlmComputerKey;
        }

        internal static string getOnlineActivationText(QlmWizardControl wizard)
        {
            return wizard.QlmOnlineActivationCaption;
        }

        internal static Image scaleImageToDpi(QlmWizardControl wizard, Image image)
        {
            return wizard.ScaleImageToDpi(image);
        }

        internal static void setRegularFont(QlmWizardControl wizard, Control control, double factor)
        {
            // Each call makes a new font: a 9-point wizard font with factor 1.2 gives 10.8 points,
            // always in the regular style.
            control.Font = new Font(wizard.Font.FontFamily, (float)(wizard.Font.Size * factor), FontStyle.Regular);
        }

        internal static void showHelp(QlmWizardControl wizard)
        {
            wizard.ShowHelp();
        }

        internal static string getStatusMessage(QlmWizardControl wizard)
        {
            return wizard.StatusMessage;
        }

        internal static void setStatusMessage(QlmWizardControl wizard, string message, bool updateStatusOfAllPages)
        {
            // The message is stored before it is shown, so getStatusMessage returns it as soon as
            // this step begins.
            wizard.StatusMessage = message;
            wizard.ShowLicenseResult(message, updateStatusOfAllPages);
        }

        internal static void setStatusImage(QlmWizardControl wizard, Image image, bool updateStatusOfAllPages)
        {
            wizard.SetResultImages(image, updateStatusOfAllPages);
        }
    }
}
