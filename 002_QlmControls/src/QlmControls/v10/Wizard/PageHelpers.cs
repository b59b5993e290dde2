using System;
using System.Drawing;
using System.Windows.Forms;

using QlmLicenseLib;

// The outlined helpers that the wizard's pages call: showing a page, the pages' icons and a step
// of their designer code.

namespace QlmControls.v10
{
    // ------------------------------------------------------------------ navigation from a page

    internal static class wgFunc
    {
        /// <summary>The page at the index of the wizard's page order.</summary>
        public static QlmWizardPage GetPage(QlmWizardControl w, int index) { return w.GetPage(index); }

        /// <summary>Makes the page the wizard's current one (the current page itself stays).</summary>
        public static void NextPage(QlmWizardPage page)
        {
            if (page != null)
                page.ShowPage();
        }

        public static bool IsFinalPage(QlmWizardControl w, QlmWizardPage page) { return w.IsLastPage(page); }

        public static void SetFinishButtonAppearance(QlmWizardControl w, QlmWizardPage page, string caption, bool enabled)
        {
            w.SetNextButton(page, caption, enabled);
        }
    }

    internal static class IconColorizer
    {
        /// <summary>The page's icon as the wizard scales it.</summary>
        public static Image Apply(QlmWizardControl w, Image image) { return image == null ? null : w.ScaleImageToDpi(image); }
    }

    // ------------------------------------------------------------------ fixed texts of the pages

    internal static class Msgs
    {
        public static string AcceptEula { get { return "I accept the terms"; } }
        public static string ButtonCancel { get { return "Cancel"; } }
        public static string ButtonFinish { get { return "Finish"; } }
        public static string ButtonNext { get { return "Next"; } }
        public static string EulaDescription { get { return "Please read the license agreement."; } }

        public static string GetEulaDescription(QlmWizardControl w) { return w.QlmEULACaption; }
    }

    internal static class QlmLicensePage
    {
        public const string FINISH = "Finish";
        public const string NEXT = "Next";
        public const string ACCEPT = "Accept";
        public const string CANCEL = "Cancel";
        public const string PRIVACY_POLICY = "Privacy Policy";
        public const string PRIVACY_POLICY_TITLE = "Privacy Policy";
    }

    internal static class WizardTexts
    {
        public static string InstructionText { get { return "Enter your license key and click Activate."; } }
        public static string RequestButtonText { get { return "Request a key"; } }
        public static string HeadingText { get { return "Online activation"; } }
    }

    // ------------------------------------------------------------------ designer steps of the pages

    internal static class TextBoxUnderlineSetter
    {
        public static void Apply(ActivationTextBox t, bool underline)
        {
            if (underline)
                t.TextBorderStyle = BorderStyle.FixedSingle;
        }
    }
}
