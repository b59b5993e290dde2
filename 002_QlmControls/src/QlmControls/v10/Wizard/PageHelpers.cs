using System;
using System.Drawing;
using System.Windows.Forms;

using QlmLicenseLib;

// The outlined helpers that the wizard's pages call: navigation from a page, the pages' fixed
// texts, their theme colours and the steps of their designer code.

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

    internal static class FinishTextSetter
    {
        public static void Set(QlmWizardControl w, QlmWizardPage page, string caption, bool enabled) { w.SetNextButton(page, caption, enabled); }
    }

    internal static class FinishActionSetter
    {
        public static void Set(QlmWizardPage page, QlmWizardPage.EFinishButtonAction action) { page.FinishButtonAction = action; }
    }

    internal static class PageDeactivator
    {
        /// <summary>The deactivation page's Next: deactivates the licence.</summary>
        public static void Deactivate(wizardPageDeactivation page) { page.wizardParent.Deactivate(page, EventArgs.Empty); }

        /// <summary>The online page's Next: activates the key online.</summary>
        public static void performActivation(wizardPageOnlineActivation page) { page.wizardParent.ActivateOnline(); }
    }

    internal static class PrimaryActionHandler
    {
        /// <summary>The deactivation page's first button opens the proxy settings.</summary>
        public static void Handle(QlmWizardControl w) { w.ShowProxySettings(); }
    }

    internal static class SecondaryActionHandler
    {
        /// <summary>The deactivation page's second button deactivates.</summary>
        public static void Handle(QlmWizardControl w, object sender, EventArgs e) { w.Deactivate(sender, e); }
    }

    internal static class WizardLicenseSource { public static QlmWizardControl Get(QlmWizardPage page) { return page.wizardParent; } }

    internal static class IconColorizer
    {
        /// <summary>The page's icon as the wizard scales it.</summary>
        public static Image Apply(QlmWizardControl w, Image image) { return image == null ? null : w.ScaleImageToDpi(image); }
    }

    internal static class PageEventBinder { public static void Bind(Control page, EventHandler handler) { page.VisibleChanged += handler; } }

    internal static class TextBoxEventBinder { public static void Bind(ActivationTextBox box, EventHandler handler) { box.TextChanged += handler; } }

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

    internal static class HintTextSource { public static string Get() { return "Enter the license key to deactivate."; } }

    internal static class PrimaryButtonTextSource { public static string Get() { return "Proxy settings"; } }

    internal static class DetailTextSource { public static string Get() { return "Deactivating removes the license from this computer."; } }

    internal static class MessageTextSource { public static string Get(QlmWizardControl w) { return w.QlmDeactivatePageCaption; } }

    internal static class FinishTextSource { public static string Get() { return "Cancel"; } }

    internal static class SecondaryFinishTextSource { public static string Get() { return "Finish"; } }

    internal static class HeaderImageSource { public static Image Get() { return QlmControlResourceBitmaps.deactivate_32x32_blue; } }

    internal static class StatusImageSource { public static Image Get() { return new Bitmap(48, 48); } }

    internal static class FooterImageSource { public static Image Get() { return new Bitmap(24, 24); } }

    // ------------------------------------------------------------------ theme of the pages

    internal static class WizardTheme
    {
        public static Image HeaderImage { get { return QlmControlResourceBitmaps.activate_32x32_blue; } }
        public static Image InfoImage { get { return QlmControlResourceBitmaps.cloud_check_24x24_blue; } }
        public static Image SideImage { get { return QlmControlResourceBitmaps.user_auth_blue; } }
        public static Color HoverColor { get { return Color.DodgerBlue; } }
        public static Color TextBoxBackColor { get { return SystemColors.Window; } }
        public static Color ButtonBackColor { get { return Color.RoyalBlue; } }
        public static Color PanelBackColor { get { return SystemColors.Window; } }
    }

    internal static class ButtonColors { public static Color Background() { return Color.RoyalBlue; } }

    internal static class HighlightColors { public static Color Get() { return Color.DodgerBlue; } }

    internal static class SingletonHolder482 { public static Color Get() { return SystemColors.Window; } }

    internal static class ButtonPointerSource { public static Cursor Get() { return Cursors.Hand; } }

    internal static class TextBoxPointerSource { public static Cursor Get() { return Cursors.IBeam; } }

    // ------------------------------------------------------------------ designer steps of the pages

    internal static class ButtonFlatSetter { public static void Apply(QlmButton b, bool flat) { b.FlatStyle = flat ? FlatStyle.Flat : FlatStyle.Standard; } }

    internal static class ButtonCaptionSetter { public static void Apply(QlmButton b, string caption) { b.ButtonText = caption; } }

    internal static class PointerStyleSetter { public static void Apply(Control c, Cursor cursor) { c.Cursor = cursor; } }

    internal static class ButtonBorderColorSetter { public static void Apply(QlmButton b, Color color) { b.BorderColor = color; } }

    internal static class ButtonAlignmentSetter { public static void Apply(QlmButton b, ContentAlignment alignment) { b.TextAlign = alignment; } }

    internal static class ButtonImageSetter { public static void Apply(QlmButton b, Image image) { b.Image = image; } }

    internal static class ButtonHoverImageSetter { public static void Apply(QlmButton b, Image image) { b.HoverImage = image; } }

    internal static class ButtonPressedImageSetter { public static void Apply(QlmButton b, Image image) { b.PressedImage = image; } }

    internal static class ButtonDisabledImageSetter { public static void Apply(QlmButton b, Image image) { b.DisabledImage = image; } }

    internal static class ButtonImageOffsetXSetter { public static void Apply(QlmButton b, int offset) { b.ImageOffsetX = offset; } }

    internal static class ButtonImageOffsetYSetter { public static void Apply(QlmButton b, int offset) { b.ImageOffsetY = offset; } }

    internal static class ButtonShadowSetter { public static void Apply(QlmButton b, bool shadow) { b.ShowShadow = shadow; } }

    internal static class ButtonShadowDepthSetter { public static void Apply(QlmButton b, double depth) { b.ShadowDepth = depth; } }

    internal static class ButtonGradientSetter { public static void Apply(QlmButton b, bool gradient) { b.UseGradient = gradient; } }

    internal static class ButtonGradientAngleSetter { public static void Apply(QlmButton b, double angle) { b.GradientAngle = angle; } }

    internal static class ButtonFocusCueSetter { public static void Apply(QlmButton b, bool cue) { b.ShowFocusRectangle = cue; } }

    internal static class ButtonBorderSetter { public static void Apply(QlmButton b, bool border) { b.ShowBorder = border; } }

    internal static class BorderColorWriter { public static void Apply(ActivationTextBox t, Color color) { t.BorderColor = color; } }

    internal static class TextBoxHoverColorSetter { public static void Apply(ActivationTextBox t, Color color) { t.HoverColor = color; } }

    internal static class TextBoxBorderSizeSetter { public static void Apply(ActivationTextBox t, int size) { t.BorderSize = size; } }

    internal static class TextBoxMultilineSetter { public static void Apply(ActivationTextBox t, bool multiline) { t.Multiline = multiline; } }

    internal static class TextBoxUnderlineSetter
    {
        public static void Apply(ActivationTextBox t, bool underline)
        {
            if (underline)
                t.TextBorderStyle = BorderStyle.FixedSingle;
        }
    }

    internal static class TextBoxPlaceholderSetter { public static void Apply(ActivationTextBox t, string text) { t.PlaceholderText = text; } }

    internal static class TextBoxPasswordSetter { public static void Apply(ActivationTextBox t, bool password) { t.isPassword = password; } }

    internal static class TextBoxTextAlignSetter { public static void Apply(ActivationTextBox t, HorizontalAlignment alignment) { t.TextAlign = alignment; } }

    internal static class TextBoxBackColorSetter { public static void Apply(ActivationTextBox t, Color color) { t.TextBackColor = color; } }

    internal static class TextBoxBorderStyleSetter { public static void Apply(ActivationTextBox t, BorderStyle style) { t.TextBorderStyle = style; } }

    internal static class TextBoxHeightSetter { public static void Apply(ActivationTextBox t, int height) { t.TextFieldHeight = height; } }

    internal static class TextBoxSizeSetter { public static void Apply(ActivationTextBox t, Size size) { t.TextFieldSize = size; } }
}
