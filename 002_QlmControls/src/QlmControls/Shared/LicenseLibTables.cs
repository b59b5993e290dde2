using System.Windows.Forms;

namespace QlmLicenseLib
{
    /// <summary>
    /// The string table that CustomerInformationFrm reaches by number. The texts are hidden: each
    /// call returns a marker made from its id alone ("s56051" for 56051), never the text itself.
    /// </summary>
    internal static class QlmStringTable
    {
        public static string GetStringByID(int id)
        {
            return "s" + id;
        }
    }

    /// <summary>
    /// Form helpers of the customer information dialog.
    /// </summary>
    internal static class QlmFunctions
    {
        /// <summary>Shows text as the error of a field; "" clears it.</summary>
        public static void SetError(ErrorProvider errorProvider, Control control, string text)
        {
            errorProvider.SetError(control, text);
        }
    }

    /// <summary>
    /// The format strings of the QR code dialog: the address that the code holds, its optional
    /// parts, and the log lines about the screen it is drawn for.
    /// </summary>
    internal static class ResourceIds
    {
        public const string QlmScanQrCodeFrmGetUrlPath = "{0}/{1}?userid={2}&pwd={3}&licenseid={4}&productid={5}&subscriptionid={6}&email={7}&computer={8}";
        public const string QlmScanQrCodeFrmDownloadLicenseFile = "&download=licensefile";
        public const string QlmScanQrCodeFrmDownloadProductProperties = "&download=productproperties";
        public const string QlmLicenseWebAppName = "&appname={0}";
        public const string QlmLicenseWebLocalAppDataLocation = "&appdata={0}";
        public const string QlmLicenseWebScreenName = "&screenname={0}";
        public const string QlmLicenseUser = "&user={0}";
        public const string QlmLicenseWebMac = "&mac={0}";
        public const string QlmScanQrCodeFrmQlmSetup = "QR code: {0}";
        public const string QlmScanQrCodeFrmScreenResolutionAdjusted = "screen {0}: {1}x{2}, primary {3}, scaling {4}, area {5}x{6}";
        public const string QlmScanQrCodeFrmScreenResolutionHigh = "high resolution, code {0}x{1}";
        public const string QlmScanQrCodeFrmScreenResolution = "code {0}x{1}";
    }
}
