using System.Drawing;

// The resource classes that the controls and dialogs read. There are no .resx files behind them:
// texts are plain, images are blank placeholders. A resource that the code names by number alone
// (m123) stays hidden: it returns its own name.

namespace QlmControls.Properties
{
    internal static partial class Resources
    {
        /// <summary>
        /// Each call allocates a new 32-bit ARGB bitmap whose pixels are all transparent. Width and
        /// height must be positive.
        /// </summary>
        internal static Bitmap Blank(int width, int height)
        {
            return new Bitmap(width, height);
        }

        /// <summary>
        /// These texts are plain English with no culture lookup, so every UI language shows the
        /// same words.
        /// </summary>
        internal static string ActivationFailed { get { return "The activation failed."; } }
        internal static string ActivationSuccessful { get { return "The license was activated."; } }
        internal static string AuthenticationFailed { get { return "The authentication failed."; } }
        internal static string AuthenticationHeader { get { return "Sign in to continue"; } }
        internal static string AuthenticationTitle { get { return "Authentication"; } }
        internal static string ButtonCancel { get { return "Cancel"; } }
        internal static string ButtonOK { get { return "OK"; } }
        internal static string DesignModeMessage { get { return "This action is not available in design mode."; } }
        internal static string ErrorInvalidLicenseKey { get { return "The license key is invalid."; } }
        internal static string ErrorNoComputerKey { get { return "Please enter the computer key."; } }
        internal static string HelpMessageNoLicenseKey { get { return "Please enter a license key."; } }

        /// <summary>
        /// Every read of an image property builds a new bitmap, so two reads never return the same
        /// object. A caller that keeps one should dispose it.
        /// </summary>
        internal static Bitmap Azure { get { return Blank(24, 24); } }
        internal static Bitmap Close { get { return Blank(16, 16); } }
        /// <summary>
        /// This name differs from Close only in case. C# treats them as separate members, so
        /// callers may use either.
        /// </summary>
        internal static Bitmap close { get { return Blank(16, 16); } }
        internal static Bitmap Custom { get { return Blank(24, 24); } }
        internal static Bitmap Download { get { return Blank(16, 16); } }
        internal static Bitmap Email { get { return Blank(24, 24); } }
        internal static Bitmap Facebook { get { return Blank(24, 24); } }
        internal static Bitmap Google { get { return Blank(24, 24); } }
        internal static Bitmap HeaderImage { get { return Blank(48, 48); } }
        internal static Bitmap Help { get { return Blank(16, 16); } }
        internal static Bitmap Install { get { return Blank(16, 16); } }
    }
}

namespace QlmLicenseWizard.Properties
{
    internal static partial class Resources
    {
        /// <summary>
        /// These are separate classes from QlmControls.Properties.Resources. A new bitmap is
        /// created on every read here too.
        /// </summary>
        internal static Bitmap Close { get { return new Bitmap(16, 16); } }
        internal static Bitmap Download { get { return new Bitmap(16, 16); } }
        internal static Bitmap Install { get { return new Bitmap(16, 16); } }
    }
}

namespace QlmLicenseLib.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap HeaderImage { get { return new Bitmap(48, 48); } }
    }
}

namespace kb.lang
{
    /// <summary>
    /// The texts of the update check.
    /// </summary>
    internal static partial class QlmLicenseWizardMessages
    {
        /// <summary>
        /// Callers get the literal "m123" as display text.
        /// </summary>
        internal static string m123 { get { return "m123"; } }
        internal static string CancelButtonText { get { return "Cancel"; } }
        internal static string CloudDownloadCompleteStatus { get { return "The download from the cloud drive is complete."; } }
        internal static string DownloadButtonText { get { return "Download"; } }
        internal static string DownloadCompleteStatus { get { return "Download complete."; } }
        internal static string DownloadedSuffix { get { return "downloaded"; } }
        internal static string DownloadingStatus { get { return "Downloading..."; } }
        /// <summary>
        /// This text has a {0} placeholder. Shown without string.Format, the user sees "{0}"
        /// itself.
        /// </summary>
        internal static string FileExistsOverwritePrompt { get { return "The file {0} exists. Overwrite it?"; } }
        internal static string InstallButtonText { get { return "Install"; } }
        internal static string NoDownloadUrl { get { return "There is no download URL for this update."; } }
        internal static string UnableToDownload { get { return "Unable to download the update."; } }
        internal static string UpdateFileMissing { get { return "The update file is missing."; } }
        /// <summary>
        /// Each of the next three texts expects one format argument.
        /// </summary>
        internal static string UpdateInstallBlocked { get { return "The update cannot be installed: {0}"; } }
        internal static string UpdatePublisherMismatch { get { return "The update's publisher does not match: {0}"; } }
        internal static string UpdateVerifyFailed { get { return "The update's signature could not be verified: {0}"; } }
    }
}

namespace QlmControls
{
    /// <summary>
    /// The texts of the deactivation dialog.
    /// </summary>
    internal static class ucstrings
    {
        /// <summary>
        /// Plain English texts with no culture lookup.
        /// </summary>
        internal static string DeactivateCaption { get { return "Deactivate"; } }
        internal static string DeactivateHeaderCaption { get { return "Deactivate License"; } }
        internal static string GenericSerialMismatchMessage { get { return "The serial number does not match a license on this computer."; } }
        internal static string HeaderNoValidLicenses { get { return "No valid licenses were found."; } }
    }

    /// <summary>
    /// The string table that QlmWebBasicActivationControl reads by name. The texts are hidden: each
    /// call returns its name ("ActivationResult_NoActivationKey"), never the text itself.
    /// </summary>
    internal static class MyResources
    {
        /// <summary>
        /// Any input comes back unchanged, null included.
        /// </summary>
        internal static string GetResManString(string name)
        {
            return name;
        }
    }

    /// <summary>
    /// The captions of the bundle product information dialog.
    /// </summary>
    internal static class ProductInformation
    {
        internal static string BundleInformation { get { return "Bundle information"; } }
        internal static string Close { get { return "Close"; } }
        internal static string ExpiryDate { get { return "Expiry date"; } }
        internal static string InBundle { get { return "In bundle"; } }
        internal static string Name { get { return "Name"; } }
        internal static string NoExpiry { get { return "No expiry"; } }
        internal static string NumberOfLicenses { get { return "Number of licenses"; } }
    }

    /// <summary>
    /// The font that the dialogs use unless the host sets another.
    /// </summary>
    internal static class QlmFontResource
    {
        /// <summary>
        /// GDI+ substitutes a default family when this font is not installed, so dialogs still
        /// open.
        /// </summary>
        internal static string GetDefaultFontName()
        {
            return "Segoe UI";
        }
    }
}

namespace QlmControls.Properties.v11
{
    /// <summary>
    /// The texts of the user name and password dialog.
    /// </summary>
    internal static class Get
    {
        /// <summary>
        /// The member names, Pawd_Lbl_Text included, are what callers bind to.
        /// </summary>
        internal static string Validate_Button_Text { get { return "Validate"; } }
        internal static string Title_User_Pwd_Frm { get { return "Sign In"; } }
        internal static string Cancel_Button_Text { get { return "Cancel"; } }
        internal static string User_Pwd_Info_Text { get { return "Enter your user name and password."; } }
        internal static string User_Lbl_Text { get { return "User name"; } }
        internal static string Pawd_Lbl_Text { get { return "Password"; } }
    }
}
