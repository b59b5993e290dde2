/*
 * Gathers small static steps that the wizard's code calls by name, each forwarding to one member
 * of QlmWizardControl, one of its page controls, the QlmLicense library, a dialog form, or a file,
 * path or process API. None of these classes keeps state of its own. The only shared state is the
 * wizard control or licence object the caller passes in, so the effect of a step depends on what
 * earlier steps left on that object. Several steps reach the same wizard member, which makes them
 * interchangeable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using System.Windows.Forms;

using QlmLicenseLib;

// The wizard's outlined steps on its pages, dialogs and licence, under the names its parts call.

namespace QlmControls.v10
{
    // ------------------------------------------------------------------ pages and navigation

    internal static class PageNavigator
    {
        /// <summary>
        /// ShowMessage goes through ShowWizardMessage and ShowResult through ShowLicenseResult.
        /// StatusResultUpdater below takes the same path as ShowResult.
        /// </summary>
        public static void ShowMessage(QlmWizardControl w, string message, bool allPages) { w.ShowWizardMessage(message, allPages); }

        public static void ShowResult(QlmWizardControl w, string message, bool allPages) { w.ShowLicenseResult(message, allPages); }
    }

    internal static class FooterImageSetter
    {
        /// <summary>
        /// Footer images go to SetActivationImages, while StatusImageSetter sends its image to
        /// SetResultImages.
        /// </summary>
        public static void Set(QlmWizardControl w, Image image, bool allPages) { w.SetActivationImages(image, allPages); }
    }

    internal static class StatusImageSetter
    {
        public static void Set(QlmWizardControl w, Image image, bool allPages) { w.SetResultImages(image, allPages); }
    }

    internal static class ActivationHelper
    {
        /// <summary>Clears the messages of an earlier attempt before an activation starts.</summary>
        public static void Prepare(QlmWizardControl w) { w.ShowWizardMessage(string.Empty, true); }
    }

    internal static class PageUpdater { public static void Update(QlmWizardControl w) { w.UpdatePages(); } }

    internal static class StateRefresher { public static void Refresh(QlmWizardControl w) { w.Refresh(); } }

    internal static class ActivationCompletedNotifier
    {
        /// <summary>
        /// The wizard's OnQlmActivate receives exactly the sender and arguments given here.
        /// OnQlmDeactivate below works the same way.
        /// </summary>
        public static void Raise(QlmWizardControl w, object sender, EventArgs e) { w.OnQlmActivate(sender, e); }
    }

    internal static class DeactivationCompletedNotifier
    {
        public static void Raise(QlmWizardControl w, object sender, EventArgs e) { w.OnQlmDeactivate(sender, e); }
    }

    internal static class StatusTextSetter { public static void Set(QlmWizardControl w, string text) { w.StatusText = text; } }

    internal static class DeactivationFinalizer
    {
        /// <summary>Marks the licence as removed from this computer.</summary>
        public static void Finish(QlmWizardControl w)
        {
            // Both flags are set so that neither one still reports the earlier activation. The
            // licence status is cleared only after they change.
            w.IsUnlicensed = true;
            w.IsActivated = false;
            w.ClearLicenseStatus();
        }
    }

    /// <summary>
    /// The stored computer key becomes empty whatever the computerKey argument holds.
    /// </summary>
    internal static class ComputerKeyCleaner { public static void Clear(QlmWizardControl w, string computerKey) { w.QlmComputerKey = string.Empty; } }

    internal static class NextButtonEnabler { public static void Enable(QlmWizardControl w, bool enabled) { w.SetNextButtonEnabled(enabled); } }

    internal static class WelcomePageResetter
    {
        public static void Reset(wizardPageWelcome page)
        {
            // Only the text of these two labels is blanked. Their visibility and the rest of the
            // page stay as they were.
            page.titleLabel.Text = string.Empty;
            page.noUpdateLabel.Text = string.Empty;
        }
    }

    /// <summary>
    /// Uses the same ClearLicenseStatus call as the last step of DeactivationFinalizer, but leaves
    /// IsUnlicensed and IsActivated unchanged.
    /// </summary>
    internal static class WizardTerminator
    {
        /// <summary>Ends the evaluation of an empty key: the wizard holds no key and no licence state.</summary>
        public static void Terminate(QlmWizardControl w) { w.ClearLicenseStatus(); }
    }

    /// <summary>
    /// Falls back when the wizard title is null or empty. For example, a title of "" with a
    /// fallback of "Activate" returns "Activate".
    /// </summary>
    internal static class LocalizedTitleReader { public static string Read(QlmWizardControl w, string fallback) { return string.IsNullOrEmpty(w.QlmWizardTitle) ? fallback : w.QlmWizardTitle; } }

    internal static class WizardControlBase
    {
        /// <summary>
        /// The name is not looked up, so the result is always defaultText. For example, ("x",
        /// "Next") returns "Next".
        /// </summary>
        public static string GetWizardString(string name, string defaultText) { return defaultText; }
    }

    // ------------------------------------------------------------------ welcome page state

    internal static class PrimaryButtonUpdater
    {
        /// <summary>
        /// The primary button is the welcome page's nextButton, and the secondary one below is its
        /// finishButton. Each call sets both the caption and the visibility.
        /// </summary>
        public static void Update(QlmWizardControl w, string caption, bool visible) { w.welcomePage.nextButton.Text = caption; w.welcomePage.nextButton.Visible = visible; }
    }

    internal static class SecondaryButtonUpdater
    {
        public static void Update(QlmWizardControl w, string caption, bool visible) { w.welcomePage.finishButton.Text = caption; w.welcomePage.finishButton.Visible = visible; }
    }

    /// <summary>
    /// The invalid and expired states use the same caption pair, online activation and buy now. The
    /// active state pairs online activation with the deactivate caption instead.
    /// </summary>
    internal static class InvalidPrimaryCaption { public static string Get(QlmWizardControl w) { return w.QlmOnlineActivationCaption; } }

    internal static class InvalidSecondaryCaption { public static string Get(QlmWizardControl w) { return w.QlmBuyNowCaption; } }

    internal static class ExpiredPrimaryCaption { public static string Get(QlmWizardControl w) { return w.QlmOnlineActivationCaption; } }

    internal static class ExpiredSecondaryCaption { public static string Get(QlmWizardControl w) { return w.QlmBuyNowCaption; } }

    internal static class ActivePrimaryCaption { public static string Get(QlmWizardControl w) { return w.QlmOnlineActivationCaption; } }

    internal static class ActiveSecondaryCaption { public static string Get(QlmWizardControl w) { return w.QlmDeactivateCaption; } }

    internal static class OnlineStatusPresenter
    {
        /// <summary>
        /// The text replaces whatever the online activation page's status label showed before.
        /// </summary>
        public static void Show(QlmWizardControl w, string text, bool clear) { w.onlineActivationPage.statusLabel.Text = text; }
    }

    internal static class EvaluationInfoUpdater { public static void Update(QlmWizardControl w, QlmLicense license) { w.UpdateDaysLeft(license); } }

    internal static class ProgressUpdater { public static void Update(QlmWizardControl w, int value) { w.UpdateProgressBar(value); } }

    /// <summary>
    /// WizardStatusSetter and ExpiredStatusSetter both end in UpdateLicenseStatus, so either has
    /// the same effect for a given status.
    /// </summary>
    internal static class WizardStatusSetter { public static void Set(QlmWizardControl w, ELicenseStatus status) { w.UpdateLicenseStatus(status); } }

    internal static class ExpiredStatusSetter { public static void Set(QlmWizardControl w, ELicenseStatus status) { w.UpdateLicenseStatus(status); } }

    internal static class StatusResultUpdater
    {
        public static void Update(QlmWizardControl w, string description, bool allPages) { w.ShowLicenseResult(description, allPages); }
    }

    internal static class ActivationCodeBuilder { public static string Build(QlmWizardControl w, string key) { return w.FormatKey(key); } }

    internal static class TrialStatusEvaluator
    {
        /// <summary>
        /// Tests one flag bit, so a status that combines EKeyDemo with any other flags still counts
        /// as trial. A status of zero, or one without that bit, gives false.
        /// </summary>
        public static bool Evaluate(QlmWizardControl w, ELicenseStatus status) { return (status & ELicenseStatus.EKeyDemo) == ELicenseStatus.EKeyDemo; }
    }

    internal static class LicenseActivityChecker { public static bool Check(QlmWizardControl w, ELicenseStatus status) { return w.IsActive(status); } }

    internal static class LicenseKeyLoader
    {
        /// <summary>Validates the key on this computer; the message, empty when valid.</summary>
        public static string Load(QlmWizardControl w, QlmLicense license, string key, bool checkType, bool store)
        {
            // IsValidKey checks the key against the wizard's computer ID. It fills the trial and
            // permanent flags and the message through ref, but only the message comes back to the
            // caller.
            string message = string.Empty;
            bool isTrial = false, isPermanent = false;
            license.IsValidKey(key, w.QlmComputerID, ref isTrial, ref isPermanent, ref message);
            return message;
        }
    }

    internal static class LicenseInfoPresenter
    {
        public static void Show(QlmWizardControl w, bool silent, bool showOptions, string key, ref string description)
        {
            // The ref description is replaced rather than appended to. Its text is built from the
            // wizard's licence object and its current licence status.
            description = LicenseStatusMessage.DescribeStatus(w.license, key, w.licenseStatus);
        }
    }

    // ------------------------------------------------------------------ mouse, forms, files and browser

    internal static class FilePathProvider { public static string kuo(string path) { return Path.GetDirectoryName(path); } }

    /// <summary>
    /// On Windows, ("data", "a.lic") gives "data\a.lic". If the second part is rooted, Path.Combine
    /// returns it and drops the first.
    /// </summary>
    internal static class PathCombiner { public static string kmc(string a, string b) { return Path.Combine(a, b); } }

    /// <summary>
    /// Location is an empty string for an assembly loaded from bytes rather than from a file.
    /// </summary>
    internal static class lq { public static string kpe(Assembly assembly) { return assembly.Location; } }

    /// <summary>
    /// The whole file is read at once. A byte order mark in the file takes precedence over the
    /// given encoding, and a missing file throws.
    /// </summary>
    internal static class tq { public static string lek(string path, Encoding encoding) { return File.ReadAllText(path, encoding); } }

    /// <summary>The licence object that reads licence files for the wizard.</summary>
    internal static class ConnectionUrlProvider { public static QlmLicense snp(QlmWizardControl w) { return w.license; } }

    internal static class jz { public static string klw(QlmLicense license) { return license.GetDataLocation(); } }

    internal static class dli
    {
        /// <summary>True when the licence file's content reads as a licence.</summary>
        public static bool snr(QlmLicense license, string contents, string dataFolder, ref string message)
        {
            // A new LicenseInfo is filled by ParseResults and then discarded. Only the success
            // flag and the ref message leave this method.
            ILicenseInfo info = new LicenseInfo();
            return license.ParseResults(contents, ref info, ref message);
        }
    }

    /// <summary>
    /// Each call gives a separate, empty LicenseInfo.
    /// </summary>
    internal static class iu { public static ILicenseInfo kjo() { return new LicenseInfo(); } }

    internal static class dlj
    {
        public static void snt(ILicenseInfo info, string contents, string computerId)
        {
            string message = string.Empty;
            // A fresh QlmLicense does the parsing. Because info is passed by value into this
            // method, the caller sees only changes made inside the object it passed. If
            // ParseResults assigns a new object to the reference, that object stays here, and the
            // message is dropped.
            new QlmLicense().ParseResults(contents, ref info, ref message);
        }
    }

    /// <summary>
    /// These three readers return the activation key, computer key and email held in a parsed
    /// LicenseInfo.
    /// </summary>
    internal static class SingletonHolder549 { public static string pms(ILicenseInfo info) { return info.ActivationKey; } }

    internal static class ju { public static string klm(ILicenseInfo info) { return info.ComputerKey; } }

    internal static class dlk { public static string snv(ILicenseInfo info) { return info.Email; } }

    internal static class ShellLauncher
    {
        public static void Launch(string file, string arguments, bool wait, ProcessWindowStyle style, bool shell)
        {
            // With shell execution on, file may be a document or URL that opens in its associated
            // application. With it off, file must be an executable.
            Process p = Process.Start(new ProcessStartInfo(file, arguments) { WindowStyle = style, UseShellExecute = shell });
            // Process.Start can return null when the shell hands the file to a process that is
            // already running, so waiting happens only for a real process. WaitForExit blocks the
            // calling thread until that process ends.
            if (wait && p != null)
                p.WaitForExit();
        }
    }

    // ------------------------------------------------------------------ settings files

    internal static class LocalizedSettingsFile
    {
        public static string Lookup(QlmWizardControl w, string settingsFile, string locale, bool create)
        {
            // A null or empty settings file returns an empty string without asking the wizard to
            // resolve anything.
            return string.IsNullOrEmpty(settingsFile) ? string.Empty : w.ResolveLocalizedFile(settingsFile, locale, create);
        }
    }

    internal static class QlmControlBase
    {
        /// <summary>Remembers the floating licence database that the wizard uses.</summary>
        public static void WriteRegistrySettingsOnRefresh(QlmWizardControl w)
        {
            // The key uses only the file name, while the value keeps the full path. For example, a
            // database path of "db\lic.mdb" is stored under "dbpath:lic.mdb". Two paths with the
            // same file name therefore write to one key.
            QlmSecureSettings.Write(w, "dbpath:" + Path.GetFileName(w.QlmFloatingLicenseDbPath), w.QlmFloatingLicenseDbPath);
        }
    }

    // ------------------------------------------------------------------ dialogs

    internal static class QrFormFactory
    {
        public static QlmScanQrCodeFrm Create(QlmWizardControl w, string caption, string baseUrl, string webPage, bool downloadLicenseFile, bool downloadProductProperties)
        {
            return new QlmScanQrCodeFrm(w, caption, baseUrl, webPage, downloadLicenseFile, downloadProductProperties);
        }
    }

    internal static class QrUrlBuilder { public static string Build(QlmWizardControl w) { return w.QlmCustomerSiteUrl; } }

    internal static class VerificationTitleGetter { public static string Get(QlmWizardControl w) { return w.QlmDeactivateVerificationCaption; } }

    internal static class VerificationFormFactory
    {
        public static QlmDeactivationVerificationFrm Create(string title, string computerId, string deactivationCode, bool readOnly)
        {
            // The title, computer ID and deactivation code go to the form's constructor.
            return new QlmDeactivationVerificationFrm(title, computerId, deactivationCode);
        }
    }

    /// <summary>
    /// Returns the very object it was given, so changes made through the result affect the original
    /// licence.
    /// </summary>
    internal static class BundleLicenseGetter { public static QlmLicense GetBundle(QlmLicense license) { return license; } }

    internal static class ClientLicenseValidator
    {
        public static string TryValidate(QlmWizardControl w, QlmLicense license, string key, bool checkType, bool store)
        {
            // The result is the text that ValidateLicenseEx returns for this key and the wizard's
            // computer ID.
            return license.ValidateLicenseEx(key, w.QlmComputerID);
        }
    }

    internal static class UserLicenseFiller
    {
        public static void Fill(BundleProduct product, QlmLicense license, bool perUser)
        {
            // Whether the product can be deactivated follows from the licence's own type. The
            // expiry date comes from ExpiryDateGetter.
            product.canDeactivate = license.IsDeactivationAllowed(license.LicenseType);
            product.expiryDate = ExpiryDateGetter.Get(license);
        }
    }

    internal static class AuthenticationFormFactory
    {
        public static QlmAuthenticationFrm Create(QlmWizardControl w, QlmLicense license, string url, string email, string machineId)
        {
            return new QlmAuthenticationFrm(w, license, url, email, machineId);
        }
    }

    /// <summary>
    /// Each setter writes one sign-in setting of the authentication form, and the property in its
    /// body decides the meaning. The settings are Google client ID, authorization endpoint and
    /// client secret, Facebook app ID, secret and redirect URI, and Azure client ID and tenant.
    /// Secrets travel as SecureString.
    /// </summary>
    internal static class AccessTokenSetter { public static void Set(QlmAuthenticationFrm f, string value) { f.GoogleClientID = value; } }

    internal static class AuthFormTextSetter { public static void Set(QlmAuthenticationFrm f, string value) { f.GoogleAuthorizationEndpoint = value; } }

    internal static class RefreshTokenSetter { public static void Set(QlmAuthenticationFrm f, string value) { f.FacebookAppId = value; } }

    internal static class PasswordSetter { public static void Set(QlmAuthenticationFrm f, SecureString value) { f.GoogleClientSecret = value; } }

    internal static class AuthFormCaptionSetter { public static void Set(QlmAuthenticationFrm f, string value) { f.FacebookOAuthRedirectUri = value; } }

    internal static class OAuthCodeSetter { public static void Set(QlmAuthenticationFrm f, string value) { f.AzureClientID = value; } }

    internal static class SecretSetter { public static void Set(QlmAuthenticationFrm f, SecureString value) { f.FacebookAppSecret = value; } }

    internal static class UserIdSetter { public static void Set(QlmAuthenticationFrm f, string value) { f.AzureTenant = value; } }

    /// <summary>
    /// These getters read the form's outcome: whether the user was verified, which provider was
    /// used, and the authorization code.
    /// </summary>
    internal static class AuthSuccessGetter { public static bool Get(QlmAuthenticationFrm f) { return f.Verified; } }

    internal static class AuthProviderGetter { public static EAuthProvider Get(QlmAuthenticationFrm f) { return f.AuthProvider; } }

    internal static class AuthTokenGetter { public static string Get(QlmAuthenticationFrm f) { return f.AuthorizationCode; } }

    internal static class AuthorizationCodeFormFactory { public static QlmAuthorizationCodeFrm Create(string message) { return new QlmAuthorizationCodeFrm(message); } }

    /// <summary>
    /// Returns the code held by the authorization code form.
    /// </summary>
    internal static class AuthorizationCodeGetter { public static string Get(QlmAuthorizationCodeFrm f) { return f.AuthorizationCode; } }

    internal static class CompanyServerAuthenticator
    {
        public static bool Authenticate(QlmWizardControl w, string email, string machineId)
        {
            string response = string.Empty;
            // The call sends an empty password and token with the zero value of EAuthProvider. The
            // server's response text is dropped, so only the success flag reaches the caller.
            return w.license.AuthenticateUser(w.QlmWebServiceUrl, email, string.Empty, machineId, default(EAuthProvider), string.Empty, ref response);
        }
    }

    internal static class LicenseActivator
    {
        public static bool Activate(QlmWizardControl w, EActivationMethod method, string userKey, string email, SecureString password)
        {
            return w.Activate(method, userKey, email, password);
        }
    }

    internal static class UserPasswordFormFactory { public static QlmUserPwdFrm Create(string user) { return new QlmUserPwdFrm(user); } }

    internal static class UserNameGetter { public static string Get(QlmUserPwdFrm f) { return f.User; } }

    /// <summary>
    /// The password stays a SecureString from the form to the caller.
    /// </summary>
    internal static class PasswordGetter { public static SecureString Get(QlmUserPwdFrm f) { return f.Password; } }

    internal static class TrialKeyGenerator
    {
        /// <summary>True for a key that is not of a known permanent type.</summary>
        public static bool IsTrialOrEvalKey(string key)
        {
            // A null or empty key gives false before any licence object is built. Otherwise the
            // result is true only when the key's type reads as LicenseTypeNA.
            return !string.IsNullOrEmpty(key) && new QlmLicense().GetLicenseTypeFromKey(key) == ELicenseType.LicenseTypeNA;
        }
    }
}
