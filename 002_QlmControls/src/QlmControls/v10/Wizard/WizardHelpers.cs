/*
 * Static one-step helpers that the wizard's parts call. They cover text helpers, message boxes,
 * theming of dialogs, reads of wizard settings, thin calls on the QlmLicense,
 * QlmFloatingLicenseMgr and QlmHardware objects, hardware identities and small XML edits. No
 * helper keeps state of its own. Those that take a QlmWizardControl read its Qlm* properties or
 * its license and floatingLicense fields, so those must be set before the call. The hardware ids,
 * key fingerprints and deactivation codes all end in HardwareIdentity.ShortHash, so the same input
 * text always gives the same 20-character hex string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using QlmLicenseLib;

// The wizard's small outlined helpers, under the names its parts call: each does one step (read a
// setting of the wizard, set a value of a control, one call on the licence object, one message).

namespace QlmControls.v10
{
    // ------------------------------------------------------------------ texts and messages

    internal static class KeyText
    {
        /// <summary>A key as typed, without surrounding blanks.</summary>
        public static string Normalize(string key) { return (key ?? string.Empty).Trim(); }

        /// <summary>A value for a table cell: never null.</summary>
        public static string OrEmpty(string value) { return value ?? string.Empty; }
    }

    internal static class StringAppender
    {
        /// <summary>
        /// Joins two texts with a newline between them and drops whichever side is empty. For
        /// example, ("", "b") gives "b", ("a", null) gives "a", and ("a", "b") gives "a", a
        /// newline, then "b". Two nulls give an empty string, never null.
        /// </summary>
        public static string Append(string text, string more)
        {
            if (string.IsNullOrEmpty(text))
                return more ?? string.Empty;
            return string.IsNullOrEmpty(more) ? text : text + Environment.NewLine + more;
        }
    }

    internal static class StringSplitter
    {
        /// <summary>
        /// The text must not be null, because Split is called on it directly and a null would throw
        /// NullReferenceException.
        /// </summary>
        public static string[] Split(string text, char[] separators, StringSplitOptions options) { return text.Split(separators, options); }
    }

    internal static class CharSearcher
    {
        /// <summary>
        /// A null text counts as not containing the character, so no exception is thrown.
        /// </summary>
        public static bool Contains(string text, char c) { return text != null && text.IndexOf(c) >= 0; }
    }

    /// <summary>
    /// Blanks are trimmed first and quotes second, so ' "a b" ' becomes 'a b'. Blanks inside the
    /// quotes survive, so '" a"' becomes ' a'.
    /// </summary>
    internal static class StringConvert
    {
        /// <summary>A file name with surrounding blanks and quotes removed.</summary>
        public static string TrimBlanksAndQuotes(string value) { return (value ?? string.Empty).Trim().Trim('"'); }
    }

    internal static class KeyComparer
    {
        /// <summary>
        /// Both keys are trimmed, then compared ordinally without regard to case. Null and blank
        /// both become empty, so AreEqual(null, "  ") is true and " abc " matches "ABC".
        /// </summary>
        public static bool AreEqual(string a, string b) { return string.Equals(KeyText.Normalize(a), KeyText.Normalize(b), StringComparison.OrdinalIgnoreCase); }
    }

    internal static class EmptyKeyMessage { public static string Get() { return "The license key is empty."; } }

    /// <summary>Reads the keys stored for the product.</summary>
    internal static class KeyReader
    {
        /// <summary>
        /// The caller's ref variables go straight to license.ReadKeys, so whatever it writes ends
        /// up in them.
        /// </summary>
        public static void ReadKeys(QlmLicense license, ref string activationKey, ref string computerKey) { license.ReadKeys(ref activationKey, ref computerKey); }
    }

    // ------------------------------------------------------------------ message boxes and dialogs

    internal static class QlmMessageBox
    {
        /// <summary>
        /// Both overloads pass straight to MessageBox.Show, and the button the user picks comes
        /// back as the DialogResult.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }
    }

    internal static class CenterForms
    {
        /// <summary>Places the form over the middle of the control and shows it.</summary>
        public static void CenterFormInForm(Form form, Control over)
        {
            // The control's client area is mapped to screen coordinates, so the form lands over
            // the control even when the control sits inside nested containers.
            Rectangle r = over.RectangleToScreen(over.ClientRectangle);
            // Manual must be set before Show. Otherwise Windows Forms places the form by its
            // default start position and ignores Location.
            form.StartPosition = FormStartPosition.Manual;
            // Take a client area at (100,200) of 400x300 and a form of 200x100: the form goes to
            // (200,300). A form larger than the control gets negative offsets and overhangs it
            // equally on each side.
            form.Location = new Point(r.Left + (r.Width - form.Width) / 2, r.Top + (r.Height - form.Height) / 2);
            // Show(over) makes the control's window the owner and returns at once, so the form is
            // modeless.
            form.Show(over);
        }
    }

    internal static class QlmResourceStrings
    {
        public static string QlmWizardConnectDifferentDatabase { get { return "The wizard was connected to another database before. Connect to this one?"; } }
        public static string QlmLicenseWizardCaption { get { return "License Wizard"; } }
        /// <summary>
        /// The {0} placeholder takes the database path and is filled with string.Format.
        /// </summary>
        public static string FloatingDatabaseNotFound { get { return "The floating license database {0} was not found."; } }
        /// <summary>
        /// The text ends with a colon and a blank so that the error text can be appended right
        /// after it.
        /// </summary>
        public static string FloatingKeyLoadError { get { return "The floating license key could not be loaded: "; } }
        public static string QSetBackupRestoreLicenseDatabasePath { get { return "Please set the path of the floating license database."; } }
    }

    internal static class QlmStrings
    {
        public static string ActivationFailed_Caption { get { return "Activation failed"; } }
        /// <summary>
        /// The four placeholders are filled in order: host, port, user, domain.
        /// </summary>
        public static string ProxySettingSummary { get { return "Proxy: {0}:{1}, user {2}, domain {3}"; } }
        public static string NextButtonText { get { return "Next"; } }
    }

    // ------------------------------------------------------------------ logging

    internal static class LogLevelGetter
    {
        /// <summary>The log level of the licence object: -1 when logging is off.</summary>
        public static int Get(QlmWizardControl wizard) { return wizard.license != null && wizard.license.LogEnabled ? 4 : -1; }
    }

    // ------------------------------------------------------------------ wizard settings read under short names

    internal static class WizardState
    {
        /// <summary>An activation key is asked for unless the wizard activates by e-mail only.</summary>
        public static bool IsKeyRequired(QlmWizardControl w) { return (w.QlmAllowedActivationMethods & 1) != 0 || w.QlmAllowedActivationMethods == 0; }
    }

    internal static class KeyValidationSettingGetter { public static bool Get(QlmWizardControl w) { return w.QlmEnableActivationKeyValidation; } }

    internal static class SettingChecker { public static bool IsSet(bool value) { return value; } }

    internal static class ReactivationPolicy
    {
        /// <summary>
        /// This is false when the wizard has no licence object yet, so IsReactivationAllowed is
        /// never called on null. Otherwise the licence's own LicenseType decides.
        /// </summary>
        public static bool IsAllowed(QlmWizardControl w) { return w.license != null && w.license.IsReactivationAllowed(w.license.LicenseType); }
    }

    internal static class KeyChecker
    {
        /// <summary>True when the key is the one stored for this product.</summary>
        public static bool IsKnown(QlmLicense license, string key)
        {
            // Ref arguments must be assigned before the call, so both start empty. If nothing is
            // stored, the check below cannot pass.
            string stored = string.Empty, computerKey = string.Empty;
            license.ReadKeys(ref stored, ref computerKey);
            // A key counts as known only when it matches the stored activation key (trimmed, any
            // case) and a computer key is stored as well. A key that is stored but was never
            // activated here is therefore not known, and an empty key never matches an empty
            // store.
            return KeyComparer.AreEqual(stored, key) && !string.IsNullOrEmpty(computerKey);
        }
    }

    internal static class CustomMessageGetter { public static string Get(QlmWizardControl w) { return w.QlmMessageTrial; } }

    internal static class DefaultDaysGetter { public static int Get(QlmWizardControl w) { return w.QlmTrialKeyDuration; } }

    internal static class ProductIdGetter { public static int Get(QlmWizardControl w) { return w.QlmProductID; } }

    internal static class ProductNameGetter { public static string Get(QlmWizardControl w) { return w.QlmProductName; } }

    internal static class MajorVersionGetter { public static int Get(QlmWizardControl w) { return w.QlmMajorVersion; } }

    internal static class MinorVersionGetter { public static int Get(QlmWizardControl w) { return w.QlmMinorVersion; } }

    internal static class PublicKeyGetter { public static string Get(QlmWizardControl w) { return w.QlmPublicKey; } }

    internal static class RsaPublicKeyGetter { public static string Get(QlmWizardControl w) { return w.QlmRSAPublicKey; } }

    internal static class WebServiceUrlGetter { public static string Get(QlmWizardControl w) { return w.QlmWebServiceUrl; } }

    internal static class ActivationKeyProvider { public static string GetKey(QlmWizardControl w) { return w.QlmActivationKey; } }

    /// <summary>
    /// This gives an empty string when the wizard has no licence object yet.
    /// </summary>
    internal static class LicenseEmailGetter { public static string Get(QlmWizardControl w) { return w.license != null ? w.license.EmailAddress : string.Empty; } }

    internal static class ComputerIdProvider
    {
        /// <summary>
        /// Both overloads return the wizard's QlmComputerID, whatever activation key is passed.
        /// </summary>
        public static string Get(QlmWizardControl w, string activationKey) { return w.QlmComputerID; }

        public static string Get(QlmWizardControl w) { return w.QlmComputerID; }
    }

    internal static class DesignModeChecker
    {
        /// <summary>
        /// The site is read because Control.DesignMode is protected. A control without a site
        /// counts as not in design mode.
        /// </summary>
        public static bool IsInDesignMode(Control control) { return control.Site != null && control.Site.DesignMode; }
    }

    // ------------------------------------------------------------------ colours and fonts of the theme


    /// <summary>Applies the wizard's theme to a dialog that it opens.</summary>
    internal static class FormStyler
    {
        /// <summary>
        /// Maps the wizard's theme list onto Theme. foreColor becomes both the form's text colour
        /// and the text boxes' text colour. headerForeColor and headerBackColor go to a popup's
        /// header, panelBackColor to its left panel and accentColor to its footer. borderColor
        /// becomes the text-box border and linkColor the link colour. Each Color converts to a
        /// non-null Color?, so all of these are applied. The button font, text font, text back
        /// colour, result colour, border width and corner radius go in as null, so the dialog keeps
        /// its own.
        /// </summary>
        public static void Apply(Form form, Icon icon, Font font, Font titleFont, Color foreColor, Color backColor,
            Color buttonBackColor, Color buttonForeColor, Color titleColor, Color productColor, Color borderColor,
            Color hoverColor, Color linkColor, Color hoverBackColor, Color headerBackColor, Color headerForeColor,
            Color panelBackColor, Color accentColor, Image logo, Color? productBackColor, int? qrModuleSize, int? qrMargin)
        {
            // No control of the dialogs takes the title colour and font, the product colours, the logo or the QR code's module size and margin.
            StyleApplier.Theme(form, icon, font, null, null, foreColor, backColor, headerForeColor, headerBackColor, panelBackColor, accentColor,
                buttonForeColor, buttonBackColor, null, hoverColor, null, hoverBackColor, foreColor, null, borderColor, null, linkColor, null, null);
        }
    }

    /// <summary>Applies the wizard's theme to a dialog or control that it opens.</summary>
    internal static class StyleApplier
    {
        /// <summary>
        /// textFont serves as both the dialog font and the text-box font, textColor as both fore
        /// colours, and successColor as a popup's result colour. borderWidth and cornerRadius are
        /// plain ints, so a popup always takes them: passing 0 sets a zero border instead of
        /// keeping its own.
        /// </summary>
        public static void Apply(Control control, Icon icon, Color textColor, Color backColor, Color borderColor,
            Color headerColor, Color headerBackColor, Color linkColor, Color buttonColor, Color productColor,
            Color buttonBackColor, Color hoverColor, Color buttonBorderColor, Color hoverBackColor, Color errorColor,
            Color successColor, Font titleFont, Font textFont, Font buttonFont, Color? productBackColor, int borderWidth, int cornerRadius)
        {
            // No control of the dialogs takes the header and button colours beside their back colours, the product colours, the error colour or the title font.
            Theme(control, icon, textFont, buttonFont, textFont, textColor, backColor, null, headerBackColor, null, null,
                null, buttonBackColor, buttonBorderColor, hoverColor, null, hoverBackColor, textColor, null, borderColor, successColor, linkColor, borderWidth, cornerRadius);
        }

        /// <summary>
        /// The one body of the dialogs' styling: a popup takes each value on its theme member of that
        /// meaning, a plain form on itself, its buttons, text boxes and links. A value not given (null)
        /// leaves the dialog's own.
        /// </summary>
        public static void Theme(Control control, Icon icon, Font font, Font buttonFont, Font textFont, Color? foreColor, Color? backColor,
            Color? headerForeColor, Color? headerBackColor, Color? panelColor, Color? footerColor, Color? buttonForeColor, Color? buttonBackColor,
            Color? buttonBorderColor, Color? hoverColor, Color? hoverForeColor, Color? hoverBackColor, Color? textForeColor, Color? textBackColor,
            Color? textBorderColor, Color? resultColor, Color? linkColor, int? borderWidth, int? cornerRadius)
        {
            Form form = control as Form;
            // Only a Form takes the icon; for any other control it is skipped.
            if (form != null && icon != null)
                form.Icon = icon;
            // Each ?? keeps the control's current value when the theme gives none. Font, ForeColor
            // and BackColor are ambient in Windows Forms, so children that never set their own
            // follow these values.
            control.Font = font ?? control.Font;
            control.ForeColor = foreColor ?? control.ForeColor;
            control.BackColor = backColor ?? control.BackColor;
            // A popup form styles its own parts through its theme properties, so the values go
            // there and its children are not walked.
            wizardPopupForm popup = control as wizardPopupForm;
            if (popup != null)
            {
                // The header's colour also paints the form's corners, so it goes first and the body's colour after it.
                if (headerBackColor.HasValue) popup.FormHeaderBackColor = headerBackColor.Value;
                if (headerForeColor.HasValue) popup.FormHeaderForeColor = headerForeColor.Value;
                if (backColor.HasValue) popup.FormBackColor = backColor.Value;
                if (panelColor.HasValue) popup.FormLeftPanelColor = panelColor.Value;
                if (footerColor.HasValue) popup.FormFooterColor = footerColor.Value;
                if (foreColor.HasValue) popup.ForeColorControls = foreColor.Value;
                if (textForeColor.HasValue) popup.ForeColorText = textForeColor.Value;
                if (textBackColor.HasValue) popup.BackColorText = textBackColor.Value;
                if (textBorderColor.HasValue) popup.BorderColorText = textBorderColor.Value;
                if (resultColor.HasValue) popup.ForeColorResult = resultColor.Value;
                if (buttonForeColor.HasValue) popup.ForeColorButtons = buttonForeColor.Value;
                if (buttonBackColor.HasValue) popup.BackColorButtons = buttonBackColor.Value;
                if (buttonBorderColor.HasValue) popup.BorderColorButtons = buttonBorderColor.Value;
                if (hoverColor.HasValue) popup.HoverColor = hoverColor.Value;
                if (hoverForeColor.HasValue) popup.HoverForeColorButtons = hoverForeColor.Value;
                if (hoverBackColor.HasValue) popup.HoverBackColorButtons = hoverBackColor.Value;
                if (font != null) popup.LabelsFont = font;
                if (buttonFont != null) popup.ButtonsFont = buttonFont;
                if (textFont != null) popup.TextFont = textFont;
                if (borderWidth.HasValue) popup.PopupBorderWidth = borderWidth.Value;
                if (cornerRadius.HasValue) popup.PopupCornerRadius = cornerRadius.Value;
                // Returning here keeps the child walk below from overriding the popup's own
                // styling of its buttons and text fields.
                return;
            }
            // Only direct children are matched in this loop. Containers are handled by recursing
            // in the last branch, so a button two panels deep still gets the button colours.
            // Nested calls pass null for the icon.
            foreach (Control child in control.Controls)
            {
                // The branches are exclusive and checked in order. A Button or TextBoxBase is
                // styled but its children are not walked. A LinkLabel with no linkColor falls
                // through to the container test.
                if (child is Button)
                {
                    child.ForeColor = buttonForeColor ?? child.ForeColor;
                    child.BackColor = buttonBackColor ?? child.BackColor;
                    child.Font = buttonFont ?? child.Font;
                }
                else if (child is TextBoxBase)
                {
                    child.ForeColor = textForeColor ?? child.ForeColor;
                    child.BackColor = textBackColor ?? child.BackColor;
                    child.Font = textFont ?? child.Font;
                }
                else if (child is LinkLabel && linkColor.HasValue)
                    ((LinkLabel)child).LinkColor = linkColor.Value;
                else if (child.HasChildren)
                    Theme(child, null, font, buttonFont, textFont, foreColor, backColor, headerForeColor, headerBackColor, panelColor, footerColor, buttonForeColor, buttonBackColor,
                        buttonBorderColor, hoverColor, hoverForeColor, hoverBackColor, textForeColor, textBackColor, textBorderColor, resultColor, linkColor, borderWidth, cornerRadius);
            }
        }
    }

    // ------------------------------------------------------------------ controls

    internal static class SingletonHolder520 { public static string GetText(Control c) { return c.Text; } }

    internal static class TextBoxBorderRadiusSetter
    {
        public static void SetBorderRadius(Control box, int radius)
        {
            // Only the two rounded text controls get a radius, each through its own property. Any
            // other control type is left unchanged.
            ActivationTextBox activation = box as ActivationTextBox;
            if (activation != null)
                activation.TextFieldBorderRadius = radius;
            RoundedMaskedTextBox masked = box as RoundedMaskedTextBox;
            if (masked != null)
                masked.CornerRadius = radius;
        }
    }

    internal static class TextFieldColorSetter
    {
        public static void SetHoverColor(Control box, Color color)
        {
            // Only an ActivationTextBox takes a hover colour; any other control is left unchanged.
            ActivationTextBox activation = box as ActivationTextBox;
            if (activation != null)
                activation.HoverColor = color;
        }
    }

    internal static class ControlEnabler
    {
        public static void SetEnabled(Control c, bool enabled) { c.Enabled = enabled; }
    }

    internal static class ProgressValueGetter { public static int Get(QlmProgressBar bar) { return bar.Value; } }

    /// <summary>
    /// Only the upper end is clamped here. With Maximum 100, Set(bar, 130) gives 100.
    /// </summary>
    internal static class ProgressValueSetter { public static void Set(QlmProgressBar bar, int value) { bar.Value = Math.Min(value, bar.Maximum); } }

    // ------------------------------------------------------------------ licence object

    internal static class LicenseStatusGetter
    {
        public static ELicenseStatus GetStatus(QlmLicense license) { return license.GetStatus(); }

        /// <summary>
        /// kkm makes the same GetStatus call as GetStatus.
        /// </summary>
        public static ELicenseStatus kkm(QlmLicense license) { return license.GetStatus(); }
    }

    internal static class StatusFlagChecker
    {
        /// <summary>
        /// Both methods test that all bits of flag are set in status, not just any. For status 6,
        /// flag 2 gives true but flag 3 gives false. A flag of 0 gives true for every status.
        /// </summary>
        public static bool HasFlag(QlmWizardControl w, int status, int flag) { return (status & flag) == flag; }

        public static bool IsSet(QlmWizardControl w, int status, int flag) { return (status & flag) == flag; }
    }

    internal static class StatusFlagTester
    {
        /// <summary>
        /// This is the same all-bits test as StatusFlagChecker.
        /// </summary>
        public static bool HasFlag(QlmWizardControl w, int status, int flag) { return (status & flag) == flag; }
    }

    internal static class FlagTester
    {
        /// <summary>
        /// The same all-bits test without the wizard: IsSet(5, 4) is true and IsSet(5, 6) is false.
        /// </summary>
        public static bool IsSet(int value, int flag) { return (value & flag) == flag; }
    }

    internal static class LicenseStatusChecker
    {
        /// <summary>
        /// ELicenseStatus values are combined as flags here, so the all-bits test works on the enum
        /// directly. HasStatus and Contains give the same answer.
        /// </summary>
        public static bool HasStatus(QlmWizardControl w, ELicenseStatus status, ELicenseStatus flag) { return (status & flag) == flag; }

        public static bool Contains(QlmWizardControl w, ELicenseStatus status, ELicenseStatus flag) { return (status & flag) == flag; }
    }

    internal static class StatusChecker
    {
        /// <summary>
        /// Any overlap with the EKeyInvalid bits counts (!= 0), which differs from the all-bits
        /// tests above.
        /// </summary>
        public static bool IsInvalid(QlmWizardControl w, int status) { return (status & (int)ELicenseStatus.EKeyInvalid) != 0; }
    }

    internal static class ComputerKeyChecker
    {
        /// <summary>True when the computer key does not belong to the activation key on this computer.</summary>
        public static bool IsInvalid(QlmWizardControl w, string computerKey)
        {
            string message = string.Empty;
            // The key checked is the wizard's QlmActivationKey together with its QlmComputerID, so
            // both must be set, and w.license must not be null. The message that
            // ValidateComputerKey fills is not passed on, and the result is negated.
            return !w.license.ValidateComputerKey(w.QlmActivationKey, computerKey, w.QlmComputerID, ref message);
        }
    }

    internal static class KeyValidator
    {
        /// <summary>Validates the key locally; the message says why it is not valid.</summary>
        public static bool Validate(QlmWizardControl w, string key, bool checkType, bool checkComputer, bool store,
            ref bool validateComputerKey, ref string message, ref bool errorValidatingServerResult)
        {
            bool isTrial = false, isPermanent = false;
            // isTrial and isPermanent get the key's kind from IsValidKey but are local, so the
            // caller learns only valid or not, plus the message. The key is checked against the
            // wizard's QlmComputerID.
            return w.license.IsValidKey(key, w.QlmComputerID, ref isTrial, ref isPermanent, ref message);
        }
    }

    internal static class KeyCheck
    {
        public static bool Validate(QlmWizardControl w, string key, bool checkType, bool checkComputer, ref string message)
        {
            bool isTrial = false, isPermanent = false;
            // This is the same check as KeyValidator.Validate with fewer arguments, using the
            // wizard's computer id.
            return w.license.IsValidKey(key, w.QlmComputerID, ref isTrial, ref isPermanent, ref message);
        }
    }

    internal static class SingletonHolder536
    {
        /// <summary>Offline activation: the computer key must validate with the activation key.</summary>
        public static bool Activate(QlmLicense license, string activationKey, string computerKey, string fingerprint, ref string message)
        {
            // The result and the message both come from the bool overload of ValidateLicenseEx
            // with the activation key, computer key and fingerprint.
            return license.ValidateLicenseEx(activationKey, computerKey, fingerprint, ref message);
        }
    }

    internal static class SingletonHolder538
    {
        /// <summary>Checks the options that the keys carry: false with the licence's message when the keys do not validate together.</summary>
        public static bool CheckOverrides(QlmLicense license, string activationKey, string computerKey, ref bool isFree, ref bool isPro, ref string message)
        {
            // isFree is true when the key's licence type needs no activation, and isPro when the
            // licence accepts that type. Both flags are set even when the keys then fail to
            // validate.
            ELicenseType type = license.GetLicenseTypeFromKey(activationKey);
            isFree = !license.IsActivationRequired(type);
            isPro = license.IsValidLicenseType(type);
            // The return value comes only from validating both keys together against the licence's
            // MachineId.
            return license.ValidateLicenseKeys(activationKey, computerKey, license.MachineId, ref message);
        }
    }

    /// <summary>
    /// The '|' separator keeps apart pairs that would otherwise join to the same text. For example,
    /// id "ab" with key "c" and id "a" with key "bc" hash differently. The key is hashed as given,
    /// so trim it first if blanks must not count.
    /// </summary>
    internal static class FingerprintBuilder
    {
        /// <summary>The key's fingerprint on this computer: a short hash of the computer id and the key.</summary>
        public static string Build(QlmWizardControl w, string key) { return HardwareIdentity.ShortHash(w.QlmComputerID + "|" + key); }
    }

    /// <summary>
    /// options is cast straight to EStoreKeysOptions, so an int with no named member is stored as
    /// it is.
    /// </summary>
    internal static class KeyStoreUpdater { public static void Update(QlmLicense license, int options) { license.StoreKeysOptions = (EStoreKeysOptions)options; } }

    internal static class StoreKeysGetter { public static EStoreKeysTo Get(QlmLicense license) { return license.StoreKeysTo; } }

    internal static class StoreKeysSetter { public static void Set(QlmLicense license, EStoreKeysTo to) { license.StoreKeysTo = to; } }

    internal static class LocalDeactivator
    {
        /// <summary>Removes the stored keys from this computer.</summary>
        public static bool Deactivate(QlmLicense license, string computerKey, bool deleteKeys, bool silent, bool local, ref string message)
        {
            // The keys are removed by storing two empty keys. On failure the message is set; on
            // success it is left as the caller passed it.
            bool ok = license.StoreKeys(string.Empty, string.Empty);
            if (!ok)
                message = "The license keys could not be removed.";
            return ok;
        }
    }

    /// <summary>
    /// A wizard counts as floating once a floating licence object exists. FloatingLicenseReleaser
    /// sets it to null, so after a release this is false.
    /// </summary>
    internal static class FloatingLicenseChecker { public static bool IsFloating(QlmWizardControl w) { return w.floatingLicense != null; } }

    internal static class FloatingManagerFactory
    {
        public static QlmFloatingLicenseMgr Create(string connectionStringFile, QlmLicense license) { return new QlmFloatingLicenseMgr(connectionStringFile, license); }
    }

    internal static class FloatingServerInfo
    {
        /// <summary>
        /// The address is the connection string that the manager reads.
        /// </summary>
        public static void GetAddress(QlmFloatingLicenseMgr manager, ref string address) { manager.ReadConnectionString(ref address); }
    }

    internal static class FloatingLicenseReleaser
    {
        /// <summary>Gives the floating licence back: the key is stored nowhere any more.</summary>
        public static void Release(QlmWizardControl w, string serverAddress, ref string message)
        {
            // Setting the field to null is the release itself. The message is cleared so that the
            // caller sees no error.
            w.floatingLicense = null;
            message = string.Empty;
        }
    }

    internal static class ServerUrlGetter { public static string Get(QlmLicense license) { return license.WebServiceUrl; } }

    internal static class LicenseTypeGetter
    {
        /// <summary>
        /// These three methods read the same LicenseType property.
        /// </summary>
        public static ELicenseType Get(QlmLicense license) { return license.LicenseType; }

        public static ELicenseType GetLicenseType(QlmLicense license) { return license.LicenseType; }

        public static ELicenseType kks(QlmLicense license) { return license.LicenseType; }
    }

    internal static class LicenseTypeValidator
    {
        /// <summary>
        /// IsValid answers whether deactivation is allowed for the type. IsMatch and kku answer
        /// whether activation is required.
        /// </summary>
        public static bool IsValid(QlmLicense license, ELicenseType type) { return license.IsDeactivationAllowed(type); }

        public static bool IsMatch(QlmLicense license, ELicenseType type) { return license.IsActivationRequired(type); }

        public static bool kku(QlmLicense license, ELicenseType type) { return license.IsActivationRequired(type); }
    }

    internal static class ConnectionTester
    {
        public static bool Ping(QlmLicense license, string url, ref string response, ref DateTime serverDate)
        {
            // C# requires Ping to assign its out parameters, so the caller's response and
            // serverDate are overwritten even when the ping fails.
            return license.Ping(url, out response, out serverDate);
        }
    }

    internal static class OnlineDeactivator
    {
        public static bool Deactivate(QlmLicense license, string url, string activationKey, string computerKey, string computerName,
            bool deleteKeys, bool silent, ref string response)
        {
            // DeactivateLicense must assign its out parameter, so the caller's response is
            // overwritten whatever the result.
            return license.DeactivateLicense(url, activationKey, computerKey, computerName, deleteKeys, silent, out response);
        }
    }

    internal static class LicenseInfoFactory { public static ILicenseInfo Create() { return new LicenseInfo(); } }

    internal static class ResponseParser
    {
        public static bool Parse(QlmLicense license, string response, ref ILicenseInfo info, ref string message)
        {
            // info is passed by ref so that ParseResults can fill it or put another object in its
            // place.
            return license.ParseResults(response, ref info, ref message);
        }
    }

    internal static class ReferenceCountRemover
    {
        /// <summary>
        /// A null key is skipped because Dictionary.Remove throws ArgumentNullException on null. A
        /// key that is not present is a no-op.
        /// </summary>
        public static void Remove(Dictionary<string, ReferenceCount> counts, string key) { if (key != null) counts.Remove(key); }
    }

    internal static class DeactivationCodeGenerator
    {
        /// <summary>The code that the vendor takes to confirm an offline deactivation.</summary>
        public static string Generate(QlmLicense license, string activationKey, string computerId, ELicenseBinding binding)
        {
            // The code is ShortHash of the activation key and computer id joined by '|'. The same
            // key on the same computer therefore gives the same 20 hex characters each time.
            return HardwareIdentity.ShortHash(activationKey + "|" + computerId);
        }
    }

    internal static class AdditionalParametersReader
    {
        public static bool Read(QlmLicense license, string section, string name, int index, ref string value)
        {
            bool found = license.GetLicenseMetricByName(section, name, index, out string read);
            // value becomes empty rather than null when nothing was read, even when the metric was
            // not found. The return value says whether it was found.
            value = read ?? string.Empty;
            return found;
        }
    }

    internal static class AdditionalParametersWriter
    {
        /// <summary>
        /// Checks the overrides in parameters: valid when the stored keys validate together; not
        /// changeable when the licence already carries other overrides under name.
        /// </summary>
        public static void Write(QlmLicense license, string parameters, string name, int index, ref bool valid, ref bool notChangeable, ref string message)
        {
            string activationKey = string.Empty, computerKey = string.Empty, carried;
            bool isFree = false, isPro = false;
            // It is the stored keys that are validated, not the parameters text.
            license.ReadKeys(ref activationKey, ref computerKey);
            valid = SingletonHolder538.CheckOverrides(license, activationKey, computerKey, ref isFree, ref isPro, ref message);
            // The lookup uses an empty section. notChangeable is true only when a metric under
            // name exists and its text differs from parameters; equal text, or no metric, leaves
            // it false.
            notChangeable = license.GetLicenseMetricByName(string.Empty, name, index, out carried) && carried != parameters;
        }
    }

    internal static class ExpiryDateGetter
    {
        public static DateTime Get(QlmLicense license) { return license.ExpiryDate; }
    }

    internal static class ActivationDateGetter { public static DateTime Get(QlmLicense license) { return license.ActivationDate; } }

    internal static class RemainingDaysGetter { public static int Get(QlmLicense license) { return license.DaysLeft; } }

    internal static class LicenseDaysGetter { public static int Get(QlmLicense license) { return license.DaysLeft; } }

    internal static class LicenseLimitGetter { public static int GetLimit(QlmLicense license) { return license.NumberOfLicenses; } }

    /// <summary>
    /// True only when a is strictly later than b, so equal times give false.
    /// </summary>
    internal static class DateComparer { public static bool Check(DateTime a, DateTime b) { return a > b; } }

    internal static class DateEquality { public static bool AreEqual(DateTime a, DateTime b) { return a == b; } }

    /// <summary>
    /// DateTime.Now is local time, so compare it only with other local times.
    /// </summary>
    internal static class ClockReader { public static DateTime Now() { return DateTime.Now; } }

    /// <summary>
    /// The result is a minus b, which is negative when a is earlier.
    /// </summary>
    internal static class DateSubtractor { public static TimeSpan Subtract(DateTime a, DateTime b) { return a - b; } }

    /// <summary>
    /// TotalDays keeps the fraction, so 36 hours give 1.5.
    /// </summary>
    internal static class TimeSpanReader { public static double GetDays(ref TimeSpan span) { return span.TotalDays; } }

    internal static class LicenseFactory
    {
        public static QlmLicense Create(string webServiceUrl)
        {
            var license = new QlmLicense();
            // The returned licence has only its default web service URL set. The product and its
            // keys are set through the other helpers.
            license.DefaultWebServiceUrl = webServiceUrl;
            return license;
        }
    }

    internal static class ProductDefiner
    {
        public static void Define(QlmLicense license, int productId, string productName, int major, int minor, string encryptionKey, string persistenceKey)
        {
            license.DefineProduct(productId, productName, major, minor, encryptionKey, persistenceKey);
        }
    }

    internal static class FirstLicenseSetting { public static void Apply(QlmLicense license, string value) { license.PublicKey = value; } }

    internal static class SecondLicenseSetting { public static void Apply(QlmLicense license, string value) { license.RsaPublicKey = value; } }

    internal static class EngineLibrarySetter { public static void Set(QlmLicense license, ELicenseEngineLibrary library) { license.LicenseEngineLibrary = library; } }

    internal static class ActivationKeyAssigner
    {
        /// <summary>Reads the licence of the key: its status and days left come from validating it.</summary>
        public static void Assign(QlmLicense license, string key) { license.ValidateLicenseEx(key, string.Empty); }
    }

    internal static class LicenseKeyReader
    {
        public static string Read(QlmLicense license)
        {
            string key = string.Empty, computerKey = string.Empty;
            // Only the activation key is returned; the computer key read alongside it is
            // discarded.
            license.ReadKeys(ref key, ref computerKey);
            return key;
        }

        public static string Read(QlmLicense license, string activationKey, string computerId, ELicenseBinding binding, bool v1Key, bool fromRuntime, bool store)
        {
            // The text returned is ValidateLicenseEx's result for the activation key and computer
            // id.
            return license.ValidateLicenseEx(activationKey, computerId);
        }
    }

    internal static class LicenseKeyChecker
    {
        public static string Check(QlmLicense license, string activationKey, string computerId) { return license.ValidateLicenseEx(activationKey, computerId); }
    }

    /// <summary>
    /// A blank but non-empty key such as " " counts as present. Normalize it with KeyText first if
    /// blanks should not count.
    /// </summary>
    internal static class KeyPresenceChecker { public static bool Check(string key) { return !string.IsNullOrEmpty(key); } }

    internal static class ActivationKeyValidator
    {
        public static bool Validate(QlmLicense license, string key)
        {
            bool isTrial = false, isPermanent = false;
            string message = string.Empty;
            // The key is checked with an empty computer id, whereas KeyValidator passes the
            // wizard's QlmComputerID. The message and the key's kind are not returned.
            return license.IsValidKey(key, string.Empty, ref isTrial, ref isPermanent, ref message);
        }
    }

    /// <summary>
    /// This test and LicenseModelChecker2 are inverses on the numeric value: 0 against any other.
    /// </summary>
    internal static class LicenseModelChecker { public static bool Check(ELicenseModel model) { return (int)model != 0; } }

    internal static class LicenseModelChecker2 { public static bool Check(ELicenseModel model) { return (int)model == 0; } }

    internal static class BindingReader
    {
        public static ELicenseBinding GetBinding(QlmLicense license, string binding)
        {
            ELicenseBinding value;
            // The name is parsed without regard to case. Null or unknown text falls back to the
            // licence's current binding. Enum.TryParse also accepts numbers, so "3" parses even if
            // no member has that value.
            return Enum.TryParse(binding, true, out value) ? value : license.LicenseBinding;
        }
    }

    internal static class LicenseInfoReader
    {
        public static string Read(QlmLicense license, string url, string section, string name, ref string message)
        {
            string error;
            string value = license.GetSetting(url, section, name, out error);
            // The error from GetSetting replaces message, even when that error is empty or null.
            message = error;
            return value;
        }
    }

    internal static class AuthRequestSender
    {
        public static bool Send(QlmLicense license, string url, string email, string password, string machineId, ref string response)
        {
            return license.SendAuthorizationCode(url, email, password, machineId, ref response);
        }
    }

    internal static class AuthorizationCodeRequester
    {
        public static bool Request(QlmLicense license, string response, ref ILicenseInfo info, ref string message)
        {
            // This parses a response that has already been received, in the same way as
            // ResponseParser.Parse; no request is sent here.
            return license.ParseResults(response, ref info, ref message);
        }
    }

    internal static class SecureStringConverter
    {
        public static SecureString Convert(string value) { return QlmProxySettingsFrm2.ToSecureString(value); }
    }

    // ------------------------------------------------------------------ hardware keys

    /// <summary>The identities of this computer's parts that a licence can be bound to.</summary>
    internal static class HardwareIdentity
    {
        public static string MacAddresses(bool firstOnly)
        {
            var macs = new List<string>();
            foreach (System.Net.NetworkInformation.NetworkInterface n in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                string mac = n.GetPhysicalAddress().ToString();
                // Loopback interfaces are skipped, and so is any interface whose address trims to
                // nothing, so "000000000000" or an empty address is dropped.
                if (n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback && mac.Trim('0').Length > 0)
                    macs.Add(mac);
            }
            // The ordinal sort makes the list, and its first entry, independent of the order in
            // which the system reports the adapters.
            macs.Sort(StringComparer.Ordinal);
            // firstOnly gives the lowest address alone, or empty when no address qualifies.
            // Otherwise all addresses are joined by ';', duplicates included.
            if (firstOnly)
                return macs.Count > 0 ? macs[0] : string.Empty;
            return string.Join(";", macs.ToArray());
        }

        /// <summary>A short hash of the machine id and the part named, so each binding gives its own id.</summary>
        public static string Of(QlmHardware h, string part) { return ShortHash(h.MachineId + "|" + part); }

        /// <summary>The first ten bytes of the text's SHA-256 hash, in hex.</summary>
        public static string ShortHash(string text)
        {
            // The UTF-8 bytes are hashed with SHA-256. BitConverter writes the first 10 of the 32
            // bytes as "AB-CD-…", and removing the dashes leaves 20 uppercase hex characters.
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
                return BitConverter.ToString(hash, 0, 10).Replace("-", string.Empty);
            }
        }
    }

    internal static class MacKeyReader { public static string GetKey(QlmHardware h, bool first) { return HardwareIdentity.MacAddresses(first); } }

    /// <summary>
    /// MacKeyReader passes first as it is, while this one inverts all. So GetAll(h, true) lists
    /// every address and GetAll(h, false) gives only the first.
    /// </summary>
    internal static class MacListReader { public static string GetAll(QlmHardware h, bool all) { return HardwareIdentity.MacAddresses(!all); } }

    internal static class HardwareKeyReader { public static string GetKey(QlmHardware h, string name) { return HardwareIdentity.Of(h, name); } }

    internal static class ProcessorKeyReader
    {
        /// <summary>
        /// The processor id text and the processor count are joined with no separator before
        /// hashing, so a change in either changes the key. A missing variable adds nothing.
        /// </summary>
        public static string GetKey(QlmHardware h) { return HardwareIdentity.Of(h, Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") + Environment.ProcessorCount); }
    }

    internal static class VideoControllerKeyReader { public static string GetKey(QlmHardware h) { return HardwareIdentity.Of(h, "VideoController"); } }

    internal static class TpmKeyReader { public static string GetKey(QlmHardware h) { return HardwareIdentity.Of(h, "Tpm"); } }

    /// <summary>
    /// detail is overwritten with the part name that goes into the hash, here and in the three
    /// readers below, so the caller learns which part was used.
    /// </summary>
    internal static class ComponentKeyReader { public static string GetKey(QlmHardware h, ref string detail) { detail = "Component"; return HardwareIdentity.Of(h, detail); } }

    internal static class BundleKeyReader { public static string GetKey(QlmHardware h, ref string detail) { detail = "Bundle"; return HardwareIdentity.Of(h, detail); } }

    internal static class DeviceKeyReader { public static string GetKey(QlmHardware h, ref string detail) { detail = "Device"; return HardwareIdentity.Of(h, detail); } }

    internal static class CompositeKeyReader { public static string GetKey(QlmHardware h, ref string detail) { detail = "Composite"; return HardwareIdentity.Of(h, detail); } }

    internal static class EnhancedKeyReader { public static string GetKey(QlmHardware h) { return HardwareIdentity.Of(h, "Enhanced"); } }

    internal static class ExtendedKeyReader { public static string GetKey(QlmHardware h) { return HardwareIdentity.Of(h, "Extended"); } }

    internal static class LocalMachineProvider { public static string GetKey() { return Environment.MachineName; } }

    // ------------------------------------------------------------------ files and XML

    internal static class ChildNodeFinder
    {
        public static XmlNode GetOrCreateChild(XmlDocument doc, XmlNode parent, string name)
        {
            // A null parent makes the document itself the container. name is an XPath relative to
            // the container, so a plain element name finds a direct child.
            XmlNode container = (XmlNode)parent ?? doc;
            XmlNode node = container.SelectSingleNode(name);
            // The node is created only when missing, so repeated calls return the same node
            // instead of adding duplicates.
            if (node == null)
                node = container.AppendChild(doc.CreateElement(name));
            return node;
        }
    }

    internal static class AttributeSetter
    {
        public static void SetAttribute(XmlDocument doc, XmlNode node, string name, string value)
        {
            XmlAttribute attribute = doc.CreateAttribute(name);
            attribute.Value = value;
            // SetNamedItem replaces an attribute of the same name, so setting it twice leaves one
            // attribute holding the last value. node must be an element, or Attributes is null.
            node.Attributes.SetNamedItem(attribute);
        }
    }

    internal static class LocaleFiles
    {
        public static void Read(string path, string xpath, ref string text)
        {
            var doc = new XmlDocument();
            // A missing or malformed file throws from Load.
            doc.Load(path);
            XmlNode node = doc.SelectSingleNode(xpath);
            // When the XPath matches nothing, text keeps its value, so the caller's default
            // stands.
            text = node != null ? node.InnerText : text;
        }
    }

    internal static class Misc
    {
        public static bool IsAccessDatabase(QlmWizardControl w, string path)
        {
            // The extension is compared in lower case, so "DATA.MDB" counts. A path without an
            // extension gives "" and is not Access.
            string ext = Path.GetExtension(path).ToLowerInvariant();
            return ext == ".mdb" || ext == ".accdb";
        }

        /// <summary>A file database (XML or Access) rather than a server connection string.</summary>
        public static bool IsFileDatabase(QlmWizardControl w, string path)
        {
            // Any '=' marks a connection string such as "Server=x;Database=y". A path without '='
            // counts as a file database.
            return path.IndexOf('=') < 0;
        }

        public static string GetDSNConnectionString() { return string.Empty; }
    }
}
