using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

using QlmLicenseLib;

// The project's small outlined helpers that the controls and dialogs call under short names: each
// does one step of a designer layout, a colour of the theme, or one value of a control. They are
// partial so that the wizard's files can add the members they call.

namespace QlmControls
{
    // ------------------------------------------------------------------ theme colours and fonts

    /// <summary>The light text colour of the dark header strips.</summary>
    internal static partial class ColorPalette
    {
        public static Color LineColor { get { return Color.Gainsboro; } }

        public static Color kgm() { return Color.White; }
    }

    /// <summary>The accent (header and button) colour.</summary>
    internal static partial class ColorDefaults
    {
        public static Color pxg() { return Color.FromArgb(0, 122, 204); }

        public static Color GetButtonBorderColor() { return Color.FromArgb(0, 122, 204); }
    }

    internal static partial class PopupBorderColorDefaults
    {
        public static Color GetColor() { return Color.FromArgb(0, 122, 204); }
    }

    /// <summary>The dark colour of title bars and frames.</summary>
    internal static partial class BackgroundColorProvider
    {
        public static Color pwu() { return Color.FromArgb(45, 45, 48); }
    }

    /// <summary>The background of controls that let their parent show through.</summary>
    internal static partial class LabelAlignmentProvider
    {
        public static Color kha() { return Color.Transparent; }
    }

    /// <summary>The light second colour of panel gradients.</summary>
    internal static partial class DefaultFontProvider
    {
        public static Color kvg() { return Color.WhiteSmoke; }
    }

    internal static partial class DefaultColorProvider
    {
        public static Color kge() { return SystemColors.ControlText; }
    }

    internal static partial class SingletonHolder445
    {
        public static Color per() { return Color.White; }
    }

    /// <summary>The normal colour of the dialogs' buttons.</summary>
    internal static partial class cvu
    {
        public static Color rip() { return Color.FromArgb(0, 122, 204); }
    }

    /// <summary>The hover colour of the dialogs' buttons.</summary>
    internal static partial class qo
    {
        public static Color kyq() { return Color.FromArgb(28, 151, 234); }
    }

    internal static partial class cvx
    {
        public static Cursor riv() { return Cursors.Hand; }
    }

    internal static partial class cyg
    {
        public static Font rnn(string familyName, float emSize, FontStyle style, GraphicsUnit unit)
        {
            return new Font(familyName, emSize, style, unit);
        }
    }

    // ------------------------------------------------------------------ texts and values

    internal static partial class FileChecker
    {
        /// <summary>True when the text is null or empty.</summary>
        public static bool kji(string text) { return string.IsNullOrEmpty(text); }
    }

    internal static partial class ExceptionFormatter
    {
        public static string kmi(Exception ex) { return ex.Message; }
    }

    internal static partial class LogWriter
    {
        public static void knw(string message) { Trace.WriteLine(message); }
    }

    internal static partial class MessageFormatter2
    {
        public static string ljh(string first, string separator, string second)
        {
            return string.Concat(first, separator, second);
        }
    }

    /// <summary>QlmExpressLicenseValidationControl's result messages.</summary>
    internal static partial class SingletonHolder527
    {
        public static string pla() { return "Please enter a license key."; }
    }

    internal static partial class SingletonHolder537
    {
        public static string plu() { return "The license key is valid."; }
    }

    internal static partial class SingletonHolder542
    {
        public static string pme() { return "The license key is not valid."; }
    }

    internal static partial class SingletonHolder539
    {
        /// <summary>True when the evaluation period of the licence is over.</summary>
        public static bool ply(QlmLicense license) { return license.DaysLeft <= 0; }
    }

    internal static partial class SingletonHolder551
    {
        /// <summary>The message for the status that the licence reports for a key.</summary>
        public static string pmw(QlmLicense license, string licenseKey, int status)
        {
            if ((status & (8 | 16 | 32 | 128 | 256)) != 0)
                return SingletonHolder542.pme();
            if ((status & 64) == 64)
                return "The license has expired.";
            if ((status & 512) == 512)
                return "The license must be activated.";
            if ((status & 4) == 4)
                return string.Format("Evaluation license: {0} days left.", license.DaysLeft);
            return SingletonHolder537.plu();
        }
    }

    /// <summary>The Continue captions of the express control.</summary>
    internal static partial class cgm
    {
        public static string qea() { return "Start Evaluation"; }
    }

    internal static partial class cgn
    {
        public static string qec() { return "Continue"; }
    }

    internal static partial class cgx
    {
        public static Image qew() { return new Bitmap(16, 16); }
    }

    internal static partial class FadeStateChecker
    {
        public static bool khu(Control control) { return control.Visible; }
    }

    internal static partial class QlmDesign
    {
        /// <summary>Repaints the drop-down after its value changed.</summary>
        public static void updateHRBSettings(Control control) { control.Invalidate(); }
    }

    internal static partial class ConfigureManager
    {
        /// <summary>A read-only grid: no adding, deleting or resizing of rows, whole rows selected.</summary>
        public static void ConfigureDataGrid(DataGridView grid, bool readOnly)
        {
            grid.ReadOnly = readOnly;
            grid.AllowUserToAddRows = !readOnly;
            grid.AllowUserToDeleteRows = !readOnly;
            grid.AllowUserToResizeRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
        }
    }

    internal static partial class LicenseSettings
    {
        /// <summary>A folder from the application's settings ("Updates" + "Folder"), else the default.</summary>
        public static object AppSettingsFolderGet(string section, string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[section + key];
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }

    // ------------------------------------------------------------------ designer steps

    internal static partial class ContainerFactory
    {
        public static IContainer lgf() { return new Container(); }
    }

    internal static partial class PanelFactory2
    {
        public static Panel rgz() { return new Panel(); }
    }

    internal static partial class ButtonFactory2
    {
        public static QlmButton rhf() { return new QlmButton(); }
    }

    internal static partial class LabelFactory
    {
        public static Label kgu() { return new Label(); }
    }

    internal static partial class ControlDisposer
    {
        public static void pvu(Control control) { control.SuspendLayout(); }
    }

    internal static partial class ControlLayoutResetter
    {
        public static void kvc(Control control) { control.SuspendLayout(); }
    }

    internal static partial class ControlEventDetacher
    {
        public static void kva(ISupportInitialize component) { component.BeginInit(); }
    }

    internal static partial class PictureBoxDisposer
    {
        public static void lbo(ISupportInitialize component) { component.EndInit(); }
    }

    internal static partial class EnabledSetter
    {
        public static void pxs(Control control, bool performLayout) { control.ResumeLayout(performLayout); }
    }

    internal static partial class ControlVisibilitySetter
    {
        public static void lbq(Control control, bool performLayout) { control.ResumeLayout(performLayout); }
    }

    internal static partial class ControlRefresher
    {
        public static void pxu(Control control) { control.PerformLayout(); }
    }

    internal static partial class ComponentDisposer
    {
        public static void kmq(IContainer components) { components.Dispose(); }
    }

    internal static partial class ControlsAccessor
    {
        public static Control.ControlCollection pwo(Control control) { return control.Controls; }
    }

    internal static partial class BindingProvider
    {
        public static Control.ControlCollection khi(Control control) { return control.Controls; }
    }

    internal static partial class ControlAdder
    {
        public static void khk(Control.ControlCollection controls, Control control) { controls.Add(control); }
    }

    internal static partial class BackColorSetter3
    {
        public static void kgk(Control control, Color color) { control.BackColor = color; }
    }

    internal static partial class ColorWriter
    {
        public static void kgo(Control control, Color color) { control.ForeColor = color; }
    }

    internal static partial class FontWriter
    {
        public static void khe(Control control, Font font) { control.Font = font; }
    }

    internal static partial class DockSetter
    {
        public static void kgq(Control control, DockStyle dock) { control.Dock = dock; }
    }

    internal static partial class LocationSetter
    {
        public static void kik(Control control, Point location) { control.Location = location; }
    }

    internal static partial class SingletonHolder459
    {
        public static void pfu(Control control, Size size) { control.Size = size; }
    }

    internal static partial class TabIndexSetter
    {
        public static void law(Control control, int tabIndex) { control.TabIndex = tabIndex; }
    }

    internal static partial class AnchorSetter
    {
        public static void qcc(Control control, AnchorStyles anchor) { control.Anchor = anchor; }
    }

    internal static partial class AutoSizeSetter
    {
        public static void kgw(Control control, bool autoSize) { control.AutoSize = autoSize; }
    }

    /// <summary>Sets a control's Name.</summary>
    internal static partial class TextSetter2
    {
        public static void kvi(Control control, string name) { control.Name = name; }
    }

    internal static partial class FormTextSetter
    {
        public static void lgr(Control control, string name) { control.Name = name; }
    }

    internal static partial class TextSetter
    {
        public static void kga(Control control, string text) { control.Text = text; }
    }

    internal static partial class ClickBinder
    {
        public static void pxi(Control control, EventHandler handler) { control.Click += handler; }
    }

    internal static partial class ClickBinder2
    {
        public static void qwa(Control control, EventHandler handler) { control.Resize += handler; }
    }

    internal static partial class EventBinder
    {
        public static void qcw(Form form, EventHandler handler) { form.Load += handler; }
    }

    internal static partial class AutoScaleSizeSetter
    {
        public static void lgh(ContainerControl control, SizeF size) { control.AutoScaleDimensions = size; }
    }

    internal static partial class AutoScaleModeSetter
    {
        public static void lgj(ContainerControl control, AutoScaleMode mode) { control.AutoScaleMode = mode; }
    }

    internal static partial class ClientSizeSetter
    {
        public static void lgl(Control control, Size size) { control.ClientSize = size; }
    }

    internal static partial class FormBorderSetter
    {
        public static void lgn(Form form, FormBorderStyle style) { form.FormBorderStyle = style; }
    }

    internal static partial class AutoScrollSetter
    {
        public static void qcu(ScrollableControl control, bool autoScroll) { control.AutoScroll = autoScroll; }
    }

    internal static partial class StartPositionSetter
    {
        public static void kpy(Form form, FormStartPosition position) { form.StartPosition = position; }
    }

    internal static partial class FormLayoutManager
    {
        /// <summary>Hands the popup its header, left, footer and body panels and its title label.</summary>
        public static void rci(wizardPopupForm form, Panel header, Panel left, Panel footer, Panel body, Label title)
        {
            form.InitControls(header, left, footer, body, title);
        }

        public static void ApplyLayout(wizardPopupForm form, Panel header, Panel left, Panel footer, Panel body, Label title)
        {
            form.InitControls(header, left, footer, body, title);
        }
    }

    internal static partial class SingletonHolder435
    {
        private static readonly MethodInfo setStyle = typeof(Control).GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Control.SetStyle on the control.</summary>
        public static void pdx(Control control, ControlStyles flag, bool value)
        {
            setStyle.Invoke(control, new object[] { flag, value });
        }
    }

    internal static partial class oy
    {
        public static object kvm(ComponentResourceManager resources, string name) { return resources.GetObject(name); }
    }

    // ------------------------------------------------------------------ sizes and positions

    internal static partial class WidthRounder
    {
        public static int qum(ref Size size) { return size.Width; }
    }

    internal static partial class HeightRounder
    {
        public static int quu(ref Size size) { return size.Height; }
    }

    internal static partial class cxo
    {
        public static void rmd(Control control, int width) { control.Width = width; }
    }

    internal static partial class HeightApplier
    {
        public static void qvm(Control control, int height) { control.Height = height; }
    }

    internal static partial class cbt
    {
        public static void puo(Control control, int top) { control.Top = top; }
    }

    internal static partial class cbw
    {
        public static void puu(Control control, int left) { control.Left = left; }
    }

    internal static partial class cgq
    {
        public static int qei(Control control) { return control.Bottom; }
    }

    internal static partial class cgs
    {
        public static void qem(Control control, int width) { control.Width = width; }
    }

    internal static partial class HeightSetter
    {
        public static void qeq(Control control, int height) { control.Height = height; }
    }

    internal static partial class ControlHeightProvider
    {
        public static int kii(Control control) { return control.ClientSize.Height; }
    }

    internal static partial class ControlWidthProvider
    {
        public static int kie(Control control) { return control.ClientSize.Width; }
    }

    internal static partial class LabelWidthProvider
    {
        public static int kig(Control control) { return control.Width; }
    }

    internal static partial class SingletonHolder455
    {
        public static int pfm(Control control) { return control.Height; }
    }

    internal static partial class cxy
    {
        public static Size rmx(Control control) { return control.ClientSize; }
    }

    internal static partial class SingletonHolder476
    {
        public static int phc(ref Point point) { return point.X; }
    }

    internal static partial class SingletonHolder477
    {
        public static int phe(ref Point point) { return point.Y; }
    }

    internal static partial class cxw
    {
        public static Point rmt(Control control, Point screenPoint) { return control.PointToClient(screenPoint); }
    }

    // ------------------------------------------------------------------ window messages

    internal static partial class cjm
    {
        public static int qka(ref Message m) { return m.Msg; }
    }

    internal static partial class cxu
    {
        public static IntPtr rmp(ref Message m) { return m.LParam; }
    }

    internal static partial class cxv
    {
        /// <summary>The packed x/y of a message's lParam (low word x, high word y).</summary>
        public static int rmr(ref IntPtr lParam) { return unchecked((int)lParam.ToInt64()); }
    }

    internal static partial class cxx
    {
        public static void rmv(ref Message m, IntPtr result) { m.Result = result; }
    }

    internal static partial class IntPtrConverter
    {
        public static IntPtr lsd(int value) { return new IntPtr(value); }
    }

    // ------------------------------------------------------------------ forms

    internal static partial class FormCloser2
    {
        public static void lfn(Form form) { form.Close(); }
    }

    internal static partial class cya
    {
        public static void rnb(Form form, FormWindowState state) { form.WindowState = state; }
    }

    internal static partial class cyb
    {
        public static FormWindowState rnd(Form form) { return form.WindowState; }
    }

    internal static partial class cyc
    {
        public static void rnf(Control control, Color color) { control.BackColor = color; }
    }

    internal static partial class cxl
    {
        public static WebClient rlx() { return new WebClient(); }
    }

    internal static partial class UriFactory
    {
        public static Uri lml(string url) { return new Uri(url); }
    }

    /// <summary>An environment variable of the process: read, and set.</summary>
    internal static partial class cxs
    {
        public static string rml(string name) { return Environment.GetEnvironmentVariable(name); }
    }

    internal static partial class cxt
    {
        public static void rmn(string name, string value) { Environment.SetEnvironmentVariable(name, value); }
    }

    /// <summary>The footer button's caption when the caller gives none: the designer's.</summary>
    internal static partial class cxp
    {
        public static string rmf() { return StringResolver.jxd(54277); }
    }

    // ------------------------------------------------------------------ QlmButton values

    internal static partial class ButtonBackColorApplier
    {
        public static void rda(QlmButton button, Color color) { button.BackColor = color; }
    }

    internal static partial class ButtonBackColorSetter
    {
        public static void rco(QlmButton button, Color color) { button.ActiveColor = color; }
    }

    internal static partial class ButtonBackColorSyncer
    {
        public static void rcq(QlmButton button, Color color) { button.NormalColor = color; }
    }

    internal static partial class ButtonHoverBackColorSetter
    {
        public static void rcu(QlmButton button, Color color) { button.HoverBackColor = color; }
    }

    internal static partial class ButtonHoverForeColorSetter
    {
        public static void rcw(QlmButton button, Color color) { button.HoverForeColor = color; }
    }

    internal static partial class ButtonForeColorSetter
    {
        public static void rcs(QlmButton button, Color color) { button.TextColor = color; }
    }

    internal static partial class ButtonFontWriter
    {
        public static void rkj(QlmButton button, Font font) { button.TextFont = font; }
    }

    internal static partial class ButtonRadiusRenderer
    {
        public static void rbk(QlmButton button, int radius) { button.BorderRadius = radius; }
    }

    internal static partial class ButtonStyleSetter
    {
        public static void pwk(QlmButton button, bool value) { button.UseVisualStyleBackColor = value; }
    }

    internal static partial class cvt
    {
        public static void rin(QlmButton button, bool value) { button.Active = value; }
    }

    internal static partial class cvv
    {
        public static void rir(QlmButton button, AutoValidate value) { button.AutoValidate = value; }
    }

    internal static partial class cvw
    {
        public static void rit(QlmButton button, string text) { button.ButtonText = text; }
    }

    internal static partial class cvy
    {
        public static void rix(Control control, Cursor cursor) { control.Cursor = cursor; }
    }

    internal static partial class cvz
    {
        public static void riz(QlmButton button, Color color) { button.BorderColor = color; }
    }

    internal static partial class cjz
    {
        public static void qla(Control control, ImageLayout layout) { control.BackgroundImageLayout = layout; }
    }

    internal static partial class ckd
    {
        public static void qli(Control control, Padding margin) { control.Margin = margin; }
    }

    internal static partial class cke
    {
        public static void qlk(QlmButton button, FlatStyle style) { button.FlatStyle = style; }
    }

    internal static partial class cwa
    {
        public static void rjb(QlmButton button, Color color) { button.GlowColor = color; }
    }

    internal static partial class cwb
    {
        public static void rjd(QlmButton button, Image image) { button.HoverImage = image; }
    }

    internal static partial class cwc
    {
        public static void rjf(QlmButton button, Image image) { button.IconDisabled = image; }
    }

    internal static partial class cwd
    {
        public static void rjh(QlmButton button, Image image) { button.IconHover = image; }
    }

    internal static partial class cwe
    {
        public static void rjj(QlmButton button, Image image) { button.IconNormal = image; }
    }

    internal static partial class cwf
    {
        public static void rjl(QlmButton button, int value) { button.IconOffsetX = value; }
    }

    internal static partial class cwg
    {
        public static void rjn(QlmButton button, int value) { button.IconOffsetY = value; }
    }

    internal static partial class cwh
    {
        public static void rjp(QlmButton button, bool value) { button.IconOnLeft = value; }
    }

    internal static partial class cwi
    {
        public static void rjr(QlmButton button, double value) { button.IconRotation = value; }
    }

    internal static partial class cwj
    {
        public static void rjt(QlmButton button, bool value) { button.HoverEffect = value; }
    }

    internal static partial class cwk
    {
        public static void rjv(QlmButton button, double value) { button.HoverOpacity = value; }
    }

    internal static partial class cwl
    {
        public static void rjx(QlmButton button, Image image) { button.ImageActive = image; }
    }

    internal static partial class cwm
    {
        public static void rjz(QlmButton button, ContentAlignment alignment) { button.ImageAlign = alignment; }
    }

    internal static partial class cwn
    {
        public static void rkb(Control control, ImeMode mode) { control.ImeMode = mode; }
    }

    internal static partial class cwo
    {
        public static void rkd(QlmButton button, bool value) { button.IsDefault = value; }
    }

    internal static partial class cwp
    {
        public static void rkf(QlmButton button, bool value) { button.ShowFocusRectangle = value; }
    }

    internal static partial class cwq
    {
        public static void rkh(PictureBox box, PictureBoxSizeMode mode) { box.SizeMode = mode; }
    }

    internal static partial class cws
    {
        public static void rkl(QlmButton button, TextImageRelation relation) { button.TextImageRelation = relation; }
    }

    internal static partial class cwt
    {
        public static void rkn(QlmButton button, int zoom) { button.Zoom = zoom; }
    }

    internal static partial class cye
    {
        public static void rnj(PictureBox box, Image image) { box.Image = image; }
    }

    internal static partial class cyf
    {
        public static void rnl(Control control, bool tabStop) { control.TabStop = tabStop; }
    }
}
