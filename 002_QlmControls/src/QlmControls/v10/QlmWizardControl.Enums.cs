/*
 * Declares option enums, handler delegate types and a date epoch nested in the wizard control, for
 * use by the control's other partial files. Several enums give explicit numbers, so their integer
 * values stay fixed if members are reordered.
 */
namespace QlmControls.v10
{
    using Microsoft.Win32;
    using QlmLicenseLib;
    using System;
    using System.ComponentModel;
    using System.Text.Json;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using static QlmControls.v10.QlmWizardControl;

    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
        /// <summary>
        /// Zero point of OLE Automation dates; adding a day count to it gives the matching
        /// DateTime.
        /// </summary>
        private static DateTime oleDateEpoch = new DateTime(1899, 12, 30);

        public enum EConnectionStatus
        {
            NotSet,
            Online,
            Offline
        }

        public enum EPrivacyConsentStatus
        {
            NotSet,
            Accepted,
            Refused,
            /// <summary>
            /// Published skips 3, so the values are 0, 1, 2 and 4.
            /// </summary>
            Published = 4
        }

        public enum EShowButton
        {
            Never = 0,
            Always = 1,
            Trial = 2
        }

        public enum ESupportedLocales
        {
            /// <summary>
            /// Other member names are two-letter language codes, so ToString gives the code text;
            /// none is the default 0.
            /// </summary>
            none,
            en,
            de,
            es,
            fr,
            it,
            ja,
            pt,
            sv
        }

        public enum EUserRegistrationPageVisibility
        {
            /// <summary>
            /// -1 keeps an unset value apart from Never, which is 0 as in EShowButton.
            /// </summary>
            NotSet = -1,
            Never = 0,
            Always = 1,
            Trial = 2,
            TryButton = 4
        }

        /// <summary>
        /// Activate, deactivate and floating-license handlers receive a sender and event arguments;
        /// the other handlers take no parameters.
        /// </summary>
        public delegate void QlmActivateHandler(object sender, ActivateEventArgs args);

        public delegate void QlmBuyNowHandler();

        public delegate void QlmCancelHandler();

        public delegate void QlmCloseHandler();

        public delegate void QlmDeactivateHandler(object sender, DeactivateEventArgs args);

        public delegate void QlmEULAHandler();

        public delegate void QlmHowToGetComputerKeyHandler();

        public delegate void QlmRegisterFloatingLicenseHandler(object sender, RegisterFloatingLicenseEventArgs args);

        public delegate void QlmTryHandler();
    }
}
