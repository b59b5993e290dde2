/*
 * Gives the welcome page its fixed captions, its update lookup and a helper that removes a row
 * from a TableLayoutPanel, and passes the page's other requests on to the wizard or page it is
 * given. The same file adds update-check state to the wizard: its proxy and keys are read through
 * helpers here, and QlmCheckForUpdatesFrm gets properties of the same kinds to hold them. Whether
 * the check succeeded is a flag on the wizard, read and written through ControlHelper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

using QlmLicenseLib;

namespace QlmControls.v10
{
    /// <summary>The welcome page's steps that its code calls under short names.</summary>
    public partial class wizardPageWelcome
    {
        /// <summary>
        /// Each of these returns a literal, so a caption changed here changes on every part of the
        /// page that calls it.
        /// </summary>
        private static string QlmCardTextLicenseExplored() { return "Deactivate"; }

        private static string CurrentVersionText() { return "Installed version"; }

        private static string NoNeedForUpdate() { return "You have the latest version."; }

        private static string FinishButtonCaption() { return "Finish"; }

        private static string CancelButtonCaption() { return "Cancel"; }

        /// <summary>
        /// These pass-throughs act on the wizard or page passed in, not on this page, so they work
        /// for any page of the wizard.
        /// </summary>
        private static QlmWizardPage ReturnPage(QlmWizardControl wizard, int index) { return wizard.GetPage(index); }

        private static void ReturnButton(QlmWizardControl wizard, QlmWizardPage page, string caption, bool enabled)
        {
            wizard.SetNextButton(page, caption, enabled);
        }

        private static void ReturnFinishButtonAction(QlmWizardPage page, EFinishButtonAction action) { page.FinishButtonAction = action; }

        private static Image ReloadCompanyLogoBackgroundImage(QlmWizardControl wizard, Image image) { return wizard.GetLogo(image); }

        private void ApplyCardBackColor() { SetCardStyle(true); }

        /// <summary>Removes a row of the table: its controls go, the rows below move up one.</summary>
        private static void RemoveTableRow(TableLayoutPanel table, int row)
        {
            // Layout is held while several controls move and is run once by ResumeLayout(true) at
            // the end.
            table.SuspendLayout();
            // The walk goes over a copy, so removing controls does not change the collection being
            // walked.
            foreach (Control control in new List<Control>(table.Controls.Cast()))
            {
                // A control above the removed row keeps its place; only the removed row and the
                // rows below it change.
                int r = table.GetRow(control);
                if (r == row)
                    table.Controls.Remove(control);
                else if (r > row)
                    table.SetRow(control, r - 1);
            }
            // RowStyles can hold fewer entries than the table has rows, so a style is removed only
            // when one exists at that index.
            if (row < table.RowStyles.Count)
                table.RowStyles.RemoveAt(row);
            // With a 5-row table and row 2 removed, RowCount becomes 4, and the old rows 3 and 4
            // now sit at 2 and 3.
            table.RowCount--;
            table.ResumeLayout(true);
        }

        /// <summary>
        /// Asks the licence server for the latest version of the product, its download address and
        /// its download id. Whatever the server does not give stays empty.
        /// </summary>
        private static void GetUpdateStrings(QlmLicense license, string section, string homePageUrl, string downloadPageUrl,
            string versionPageUrl, string homePageDomain, string downloadPageDomain,
            ref string version, ref string downloadUrl, ref string downloadId, ref string htmlVersion)
        {
            string error;
            // Reads the "version" value of the "update" section from versionPageUrl; a null reply
            // becomes empty, so callers can test it with IsNullOrEmpty.
            version = license.GetSetting(versionPageUrl, "update", "version", out error) ?? string.Empty;
            // A download address is given only when a version came back; with no version the
            // address stays empty.
            downloadUrl = string.IsNullOrEmpty(version) ? string.Empty : downloadPageUrl;
            // The id is asked for whether or not a version came back.
            downloadId = license.GetSetting(versionPageUrl, "update", "id", out error) ?? string.Empty;
            // htmlVersion always carries the same text as version.
            htmlVersion = version;
        }

        private static bool PostInstallNotificationSettings(QlmWizardControl wizard) { return wizard.QlmExitProcessAfterInstall; }

        /// <summary>
        /// Returns the wizard's verify-trust flag for the update check; the next helper returns its
        /// pinned-publisher setting.
        /// </summary>
        private static bool EncryptionKeyController(QlmWizardControl wizard) { return wizard.QlmCheckForUpdatesVerifyTrust; }

        private static string ExternalWebRequestRESTfulController(QlmWizardControl wizard) { return wizard.QlmCheckForUpdatesPinnedPublisher; }

        /// <summary>The product's keys, which the update check sends along.</summary>
        private static Dictionary<string, string> LicenseFirewallInformation(QlmWizardControl wizard)
        {
            // A new dictionary is built on each call, so a caller can change it without touching
            // the wizard's keys.
            var keys = new Dictionary<string, string>();
            keys["ActivationKey"] = wizard.QlmActivationKey;
            keys["ComputerKey"] = wizard.QlmComputerKey;
            return keys;
        }

        /// <summary>The wizard's proxy, or null when it uses none.</summary>
        private static IWebProxy InternalOnlyProxySettings(QlmWizardControl wizard) { return wizard.GetProxy(); }

        internal void SetCheckForUpdatesVisibility(bool visible) { SetStatusVisible(visible); }

        internal void ResetPage()
        {
            // The status is cleared first; the finish button is set only once wizardParent is set,
            // so a page not yet in a wizard just has its status cleared.
            ResetStatusMessage();
            if (wizardParent != null)
                SetFinishButton();
        }
    }

    internal static class ControlCollectionExtensions
    {
        /// <summary>
        /// Wraps the non-generic collection as IEnumerable&lt;Control&gt; so the
        /// List&lt;Control&gt; constructor in RemoveTableRow can copy it; it yields lazily, so the
        /// copy is what allows removal during the walk.
        /// </summary>
        public static IEnumerable<Control> Cast(this Control.ControlCollection controls)
        {
            foreach (Control c in controls)
                yield return c;
        }
    }

    /// <summary>The welcome page's card texts and the state of its update check.</summary>
    internal static class ControlHelper
    {
        public static string GetCardDescriptionLabelText() { return "A newer version is available. Click here to download it."; }

        public static string GetCardTextOne() { return "Activate"; }

        /// <summary>
        /// The getter and the setter differ only in the case of the first letter; both go to
        /// UpdateCheckSucceeded on the wizard.
        /// </summary>
        public static bool WebRequestSucceeded(QlmWizardControl wizard) { return wizard.UpdateCheckSucceeded; }

        public static void webRequestSucceeded(QlmWizardControl wizard, bool value) { wizard.UpdateCheckSucceeded = value; }

        /// <summary>Ends the welcome page's wait: the page moves on.</summary>
        public static void StopBackgroundWorker(QlmWizardPage page) { page.NextPage(); }
    }

    internal static class WizardImages
    {
        /// <summary>
        /// Each property reads the resource bitmap on every get; FinishButton is the deactivate
        /// bitmap and NextButton the activate one.
        /// </summary>
        public static Image FinishButton { get { return QlmControlResourceBitmaps.deactivate_48x48_blue; } }
        public static Image NextButton { get { return QlmControlResourceBitmaps.activate_48x48_blue; } }
        public static Image Logo { get { return QlmControlResourceBitmaps.logo_90x60_gray_blue; } }
        public static Image Icon { get { return QlmControlResourceBitmaps.qlm_logo_blue; } }
    }

    public partial class QlmCheckForUpdatesFrm
    {
        /// <summary>Keys sent along with the update check.</summary>
        internal Dictionary<string, string> KeyPairs { get; set; }

        /// <summary>
        /// The proxy for the update check; null means a direct connection, as GetProxy returns.
        /// </summary>
        internal IWebProxy Proxy { get; set; }

        /// <summary>Gives the dialog the wizard's colours and fonts.</summary>
        internal void ApplyTheme(Color backColor, Color foreColor, Color titleForeColor, Color linkColor, Color buttonBackColor,
            Color buttonForeColor, Color buttonHoverBackColor, Color buttonHoverForeColor, Color buttonBorderColor,
            Color buttonDisabledColor, Color errorColor, Color successColor, Font font, Font titleFont, Font buttonFont,
            Image logo, Icon icon, Image backgroundImage, Color? cardBackColor, int? buttonRadius, int? cornerRadius)
        {
            BackColor = backColor;
            ForeColor = foreColor;
            Font = font;
            // A null icon keeps the dialog's current icon.
            if (icon != null)
                Icon = icon;
        }
    }

    public partial class QlmWizardControl
    {
        /// <summary>
        /// Written and read through ControlHelper's two webRequestSucceeded methods.
        /// </summary>
        internal bool UpdateCheckSucceeded { get; set; }

        /// <summary>The wizard's proxy settings as a web proxy, or null when the proxy is off.</summary>
        internal IWebProxy GetProxy()
        {
            // With the proxy enabled but the host empty, the result is still null and no proxy is
            // used.
            if (!proxyEnabled || string.IsNullOrEmpty(proxyHost))
                return null;
            var proxy = new WebProxy(proxyHost, proxyPort);
            // Credentials are attached only when a user name is set; the password and domain go
            // with it as they are.
            if (!string.IsNullOrEmpty(proxyUser))
                proxy.Credentials = new NetworkCredential(proxyUser, proxyPwd, proxyDomain);
            return proxy;
        }
    }
}
