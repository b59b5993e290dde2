using System;
using System.Drawing;

using QlmLicenseLib;

namespace QlmControls.v10
{
    /// <summary>
    /// The members of the wizard control that only its dialogs (QlmAuthenticationFrm,
    /// QlmScanQrCodeFrm) read: the border of its popups, the authentication methods it allows,
    /// the host's custom authentication, and the values that the QR code's address carries.
    /// </summary>
    public partial class QlmWizardControl
    {
        /// <summary>
        /// Lets the host authenticate the user itself: return true to accept.
        /// </summary>
        public delegate bool QlmCustomAuthenticationHandler(string email, string machineID);

        /// <summary>
        /// Occurs when the user picks custom authentication in the authentication dialog.
        /// </summary>
        public event QlmCustomAuthenticationHandler QlmCustomAuthentication;

        /// <summary>The outline colour of the wizard's popups: its button border colour.</summary>
        internal Color FormBorderColor
        {
            get { return QlmBorderColorButtons; }
        }

        /// <summary>The outline width of the wizard's popups.</summary>
        internal int FormBorderWidth
        {
            get { return BorderWidth; }
        }

        /// <summary>
        /// The authentication methods allowed: the e-mail (2) and custom (4) bits of
        /// QlmAllowedActivationMethods.
        /// </summary>
        internal EAuthenticationMethods AuthenticationMethods
        {
            get { return (EAuthenticationMethods)QlmAllowedActivationMethods; }
        }

        /// <summary>
        /// Asks the host to authenticate the user; false when no host handles it.
        /// </summary>
        internal bool OnCustomAuthentication(string email, string machineID)
        {
            QlmCustomAuthenticationHandler handler = QlmCustomAuthentication;
            return handler != null && handler(email, machineID);
        }

        /// <summary>The display scale of the wizard: 1 at 96 dpi, 1.25 at 120 dpi.</summary>
        internal decimal GetDisplayScale()
        {
            using (Graphics g = CreateGraphics())
                return (decimal)g.DpiX / 96m;
        }

        /// <summary>The user of the licence: the e-mail address it was registered with.</summary>
        internal string GetUserID()
        {
            return license.EmailAddress;
        }

        /// <summary>The user's password as the address carries it: none is kept, so it is empty.</summary>
        internal string GetEncodedPassword()
        {
            return string.Empty;
        }

        /// <summary>The licence's order id.</summary>
        internal string GetLicenseID()
        {
            return license.LicOrderId;
        }

        internal string GetProductID()
        {
            return QlmProductID.ToString();
        }

        /// <summary>The subscription of the licence: none is kept, so it is empty.</summary>
        internal string GetSubscriptionID()
        {
            return string.Empty;
        }

        /// <summary>
        /// True when the registration page's device fields go into the QR code's address: when
        /// the licence binding per feature names them.
        /// </summary>
        internal bool IsFeatureWebServiceMiscUrl()
        {
            return !string.IsNullOrEmpty(QlmLicenseBindingPerFeature);
        }
    }
}
