using System.Drawing;
using System.Windows.Forms;

// Appearance settings of the shared controls that the wizard's designer code sets: the ones with a
// counterpart forward to it, the others are kept as set.

namespace QlmControls
{
    public partial class QlmButton
    {
        public Color FlatOnMouseHoverBorderColor
        {
            get { return HoverBorderColor; }
            set { HoverBorderColor = value; }
        }

        public Color FlatOnMouseHoverBackColor
        {
            get { return HoverBackColor; }
            set { HoverBackColor = value; }
        }

        public Color DisabledBackColor
        {
            get { return DisabledColor; }
            set { DisabledColor = value; }
        }

        public Image CheckedImage
        {
            get { return ImageActive; }
            set { ImageActive = value; }
        }

        public bool IsRounded
        {
            get { return RoundedCorners; }
            set { RoundedCorners = value; }
        }

        public bool ShowShadow
        {
            get { return ShadowVisible; }
            set { ShadowVisible = value; }
        }

        public Image SelectedImage
        {
            get { return FocusImage; }
            set { FocusImage = value; }
        }

        public bool UseHoverEffect
        {
            get { return HoverEffect; }
            set { HoverEffect = value; }
        }

        public int ZoomFactor
        {
            get { return Zoom; }
            set { Zoom = value; }
        }

        public PictureBoxSizeMode ImageSizeMode
        {
            get { return SizeMode; }
            set { SizeMode = value; }
        }

        public Color ButtonForeColor
        {
            get { return TextColor; }
            set { TextColor = value; }
        }

        public Font ButtonFont
        {
            get { return TextFont; }
            set { TextFont = value; }
        }

        public Color ButtonBackColor
        {
            get { return NormalBackColor; }
            set { NormalBackColor = value; }
        }

        public Color NormalForeColor
        {
            get { return TextColor; }
            set { TextColor = value; }
        }

        public Color AlternateBackColor
        {
            get { return ActiveBackColor; }
            set { ActiveBackColor = value; }
        }

        public Color BaseColor
        {
            get { return NormalColor; }
            set { NormalColor = value; }
        }

        public Color BorderFocusColor
        {
            get { return ActiveBorderColor; }
            set { ActiveBorderColor = value; }
        }

        public Image Icon
        {
            get { return IconImage; }
            set { IconImage = value; }
        }

        public Image IconLeftImage
        {
            get { return IconImage; }
            set { IconImage = value; }
        }

        public Image IdleImage
        {
            get { return IconNormal; }
            set { IconNormal = value; }
        }

        public Image HoverIcon
        {
            get { return IconHover; }
            set { IconHover = value; }
        }

        public Image IconLeftHover
        {
            get { return IconHover; }
            set { IconHover = value; }
        }

        public Image PressedIcon
        {
            get { return PressedImage; }
            set { PressedImage = value; }
        }

        public Image IconPressed
        {
            get { return PressedImage; }
            set { PressedImage = value; }
        }

        public Image DisabledIcon
        {
            get { return IconDisabled; }
            set { IconDisabled = value; }
        }

        public int IconLeftPadding
        {
            get { return IconMarginLeft; }
            set { IconMarginLeft = value; }
        }

        public int IconPaddingLeft
        {
            get { return IconMarginLeft; }
            set { IconMarginLeft = value; }
        }

        public int IconRightPadding
        {
            get { return IconMarginRight; }
            set { IconMarginRight = value; }
        }

        public int IconPaddingRight
        {
            get { return IconMarginRight; }
            set { IconMarginRight = value; }
        }

        public bool IsToggled
        {
            get { return Active; }
            set { Active = value; }
        }

        public bool IndicateFocus
        {
            get { return ShowFocusRectangle; }
            set { ShowFocusRectangle = value; }
        }

        public bool ImageAdaptive
        {
            get { return IconimageStretch; }
            set { IconimageStretch = value; }
        }

        public bool AllowAnimation { get; set; } = true;

        public double BorderThickness { get; set; } = 1d;

        public bool ShowBorder { get; set; } = true;

        public bool IdleBorderVisible { get; set; } = true;

        public double IdleBorderThickness { get; set; } = 0d;

        public bool IdleFillVisible { get; set; } = true;

        public double IdleOpacity { get; set; } = 100d;

        public ContentAlignment TextAlign { get; set; } = ContentAlignment.MiddleCenter;

        public bool AllowToggling { get; set; } = false;

        public bool AllowToggle { get; set; } = false;

        public Cursor HoverCursor { get; set; } = Cursors.Hand;

        public Image IconRight { get; set; } = null;

        public Image IconRightHover { get; set; } = null;

        public Image IconRightImage { get; set; } = null;

        public Color AnimationColor { get; set; } = Color.Transparent;

        public bool IconAutoSize { get; set; } = true;

        public double HoverContrast { get; set; } = 0d;

        public double PressedContrast { get; set; } = 0d;

        public int ToggleGroup { get; set; } = 0;

        public bool AutoEllipsis { get; set; } = false;

        public ContentAlignment IconAlignment { get; set; } = ContentAlignment.MiddleLeft;

        public double BorderOpacity { get; set; } = 100d;

        public PictureBoxSizeMode IconSizeMode { get; set; } = PictureBoxSizeMode.Normal;

        public bool UseGradient { get; set; } = false;

        public bool EnableRipple { get; set; } = false;

        public double RippleOpacity { get; set; } = 0d;

        public bool EnableAnimation { get; set; } = true;

        public double AnimationInterval { get; set; } = 50d;

        public AutoSizeMode AutoSizeMode { get; set; } = AutoSizeMode.GrowOnly;

        public bool IconOnly { get; set; } = false;

        public double IconWidthPercent { get; set; } = 50d;

        public int VerticalOffset { get; set; } = 0;

    }

    public partial class ActivationTextBox
    {
        private bool modified;

        /// <summary>True once the user has changed the text.</summary>
        public bool Modified
        {
            get { return modified; }
            set { modified = value; }
        }

        public bool ReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }

        public Color FocusColor
        {
            get { return BorderFocusColor; }
            set { BorderFocusColor = value; }
        }

        public bool UsePasswordChar
        {
            get { return isPassword; }
            set { isPassword = value; }
        }

        public Color TextBoxBackColor
        {
            get { return TextBackColor; }
            set { TextBackColor = value; }
        }

        public int TextBoxHeight
        {
            get { return TextFieldHeight; }
            set { TextFieldHeight = value; }
        }

        public Size TextBoxSize
        {
            get { return TextFieldSize; }
            set { TextFieldSize = value; }
        }

        public bool Multiline { get; set; }

        public string PlaceholderText { get; set; } = string.Empty;

        protected override void OnTextChanged(System.EventArgs e)
        {
            modified = true;
            base.OnTextChanged(e);
        }
    }

    public partial class QlmProgressBar
    {
        public Color BarColor
        {
            get { return ColorFilled; }
            set { ColorFilled = value; }
        }

        public Color ProgressColor
        {
            get { return ColorFilled; }
            set { ColorFilled = value; }
        }
    }

    public partial class QlmCustomComboBox
    {
        public Color BorderColor { get; set; } = Color.Gray;
    }

    public partial class QlmProxySettingsFrm2
    {
        /// <summary>Gives the dialog the wizard's colours and fonts.</summary>
        public void ApplyStyle(Color backColor, Color foreColor, Font font, Color titleBackColor, Color titleForeColor, Font titleFont,
            Color buttonBackColor, Color buttonForeColor, Font buttonFont, Color buttonBorderColor, Color buttonHoverColor,
            int buttonBorderSize, Color buttonHoverBackColor, Color linkColor, Font labelFont, Color textBoxBackColor,
            Color textBoxForeColor, Font textBoxFont, Color accentColor, int cornerRadius, int borderWidth)
        {
            // A plain form: its title bar, accent, corners, border and label font, and its buttons' border and hover colours and border size, take no value.
            v10.StyleApplier.Theme(this, null, font, buttonFont, textBoxFont, foreColor, backColor, titleForeColor, titleBackColor, null, accentColor,
                buttonForeColor, buttonBackColor, buttonBorderColor, buttonHoverColor, null, buttonHoverBackColor, textBoxForeColor, textBoxBackColor, null, null, linkColor, borderWidth, cornerRadius);
        }
    }
}
