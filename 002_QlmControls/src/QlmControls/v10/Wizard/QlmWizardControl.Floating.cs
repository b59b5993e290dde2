using System;
using System.Drawing;

using QlmLicenseLib;

namespace QlmControls.v10
{
    /// <summary>What the floating licence page reads from the wizard: its database, theme and page order.</summary>
    public partial class QlmWizardControl
    {
        /// <summary>The file name of a floating licence database created in a folder.</summary>
        internal string FloatingDbFileName
        {
            get { return floatingLicenseFilename; }
        }

        /// <summary>Opens (or creates) the floating licence database and loads the licence from it.</summary>
        internal bool InvokeActivation(string connectionString, ref string errorMessage)
        {
            string message;
            bool ok = TryLoadFloatingLicense(connectionString, out message);
            errorMessage = message;
            if (ok)
                floatingLicenseDbPath = connectionString;
            return ok;
        }

        internal Image SuccessImage
        {
            get { return SuccessBitmap48; }
        }

        /// <summary>The pages that follow the floating licence page, by the kind of run.</summary>
        internal int ActivationPageIndex { get { return OnlineActivationPageIndex; } }

        internal int ReadLicensePageIndex { get { return HomePageIndex; } }

        internal int LicensePageIndex { get { return HomePageIndex; } }

        internal int EnableOfflinePageIndex { get { return OfflineActivationPageIndex; } }

        internal int DisableOfflinePageIndex { get { return DeactivationPageIndex; } }

        internal Color BackgroundColor { get { return formBackColor; } }

        internal Color ForegroundColor { get { return QlmForeColorText; } }

        internal Color ButtonHoverForeColor { get { return QlmHoverForeColorButtons; } }

        internal Color TextBoxBorderColor { get { return QlmBorderColorText; } }

        internal Color TextBoxFocusColor { get { return QlmHoverColor; } }

        internal Color HeaderBackColor { get { return QlmFormHeaderBackColor; } }

        internal Color HeaderForeColor { get { return QlmFormHeaderForeColor; } }

        internal Image LogoImage { get { return QlmWizardLogo; } }

        internal Color BorderColor { get { return QlmBorderColorButtons; } }

        internal Color SeparatorColor { get { return QlmFormFooterColor; } }

        internal int ButtonRadius { get { return buttonBorderRadius; } }

        internal int TextBoxRadius { get { return formCurvature; } }

        /// <summary>The floating licence page's icon, scaled as the wizard's images are.</summary>
        internal Image GetHotspotImage(Image image)
        {
            return image == null ? null : ScaleImageToDpi(image);
        }
    }
}
