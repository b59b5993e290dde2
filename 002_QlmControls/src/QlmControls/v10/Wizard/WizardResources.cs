/*
 * Supplies the images and texts that the wizard reads through two resource classes, so callers use
 * the same property names as the controls' own resource classes. Each image property builds a new
 * empty bitmap on every read, at the size its name gives, or 32 pixels when the name has no size.
 * Each text property returns one fixed English string.
 */
using System.Drawing;

// The images and texts that the wizard reads from its resource classes, in the form of the
// controls' resource classes beside them: images are blank placeholders, texts are plain.

namespace QlmControls
{
    internal static partial class QlmControlResourceBitmaps
    {
        /// <summary>
        /// Builds a square bitmap whose pixels all start fully transparent. Each call makes a new
        /// object that the caller owns, so two reads of one property give two distinct bitmaps. A
        /// size of zero or less makes the Bitmap constructor throw.
        /// </summary>
        private static Bitmap Blank(int size) { return new Bitmap(size, size); }

        internal static Bitmap activate_32x32_blue { get { return Blank(32); } }
        internal static Bitmap activate_48x48_blue { get { return Blank(48); } }
        /// <summary>
        /// Names without a size, like this one, take the 32-pixel square.
        /// </summary>
        internal static Bitmap activate_method_blue { get { return Blank(32); } }
        internal static Bitmap cloud_alert_24x24_blue { get { return Blank(24); } }
        internal static Bitmap cloud_alert_48x48_blue { get { return Blank(48); } }
        internal static Bitmap cloud_check_24x24_blue { get { return Blank(24); } }
        internal static Bitmap cloud_check_48x48_blue { get { return Blank(48); } }
        internal static Bitmap cloud_offline_32x32_blue { get { return Blank(32); } }
        internal static Bitmap cloud_offline_48x48_blue { get { return Blank(48); } }
        internal static Bitmap deactivate_32x32_blue { get { return Blank(32); } }
        internal static Bitmap deactivate_48x48_blue { get { return Blank(48); } }
        internal static Bitmap eula_blue { get { return Blank(32); } }
        internal static Bitmap floating_license_blue { get { return Blank(32); } }
        internal static Bitmap install_monitor_blue { get { return Blank(32); } }
        /// <summary>
        /// The logo is 90 by 60 and not square, so it is built directly rather than through Blank.
        /// </summary>
        internal static Bitmap logo_90x60_gray_blue { get { return new Bitmap(90, 60); } }
        internal static Bitmap qlm_logo_blue { get { return Blank(32); } }
        internal static Bitmap send_blue { get { return Blank(32); } }
        internal static Bitmap shield_error_24x24_blue { get { return Blank(24); } }
        internal static Bitmap shield_error_48x48_blue { get { return Blank(48); } }
        internal static Bitmap shield_lock_blue { get { return Blank(32); } }
        internal static Bitmap user_auth_blue { get { return Blank(32); } }
        internal static Bitmap user_registration_blue { get { return Blank(32); } }
    }
}

namespace QlmControls.Properties
{
    internal static partial class Resources
    {
        /// <summary>
        /// Caption for the scan button on the mobile activation page.
        /// </summary>
        internal static string ActivateFromMobileWizardPage_btnScanKey_Text { get { return "Scan QR code"; } }
        internal static string RequiredField { get { return "Please fill in the required field."; } }
    }
}
