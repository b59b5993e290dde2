using System.Drawing;
using System.Windows.Forms;

using QlmControls;

// Settings of the floating licence page's drop-down and path box that the page's designer code
// sets: the ones with a counterpart forward to it, the others are kept as set.

namespace QlmControls
{
    public partial class QlmDropDown
    {
        public bool AnimateDropDown { get; set; }
        public Color ArrowColor { get; set; } = Color.Black;
        public Color BorderColor { get; set; } = Color.Gray;
        public Color HighlightColor { get; set; } = SystemColors.Highlight;
        public ButtonBorderStyle HoverBorderStyle { get; set; }
        public Color MainBorderColor { get; set; } = Color.Gray;
        public ButtonBorderStyle MainBorderStyle { get; set; }
        public Color OnFocusBorderColor { get; set; } = SystemColors.Highlight;
        public Color OnHoverBorderColor { get; set; } = SystemColors.Highlight;
        public Color PlaceholderColor { get; set; }
        public bool UseCustomBorder { get; set; }
        public bool UseCustomColors { get; set; }
        public int VerticalTextOffset { get; set; }

        public QlmComboBoxButtonState HoverButtonState
        {
            get { return InternalButtonState; }
            set { InternalButtonState = value; }
        }

        public QlmComboBoxButtonState MainButtonState
        {
            get { return ButtonState; }
            set { ButtonState = value; }
        }

        public Color NormalBackColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        /// <summary>A read-only drop-down lets the user pick from the list only.</summary>
        public bool ReadOnly
        {
            get { return DropDownStyle == ComboBoxStyle.DropDownList; }
            set { DropDownStyle = value ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }
    }
}

internal partial class RoundedMaskedTextBox
{
    public Color BorderColor { get; set; } = Color.Gray;
    public Color BorderFocusColor { get; set; } = SystemColors.Highlight;
    public Color BorderHoverColor { get; set; } = SystemColors.Highlight;

    public int BorderSize
    {
        get { return BorderWidth; }
        set { BorderWidth = value; }
    }

    public bool HidePromptOnLeave
    {
        get { return MaskBox.HidePromptOnLeave; }
        set { MaskBox.HidePromptOnLeave = value; }
    }

    public bool HideSelection
    {
        get { return MaskBox.HideSelection; }
        set { MaskBox.HideSelection = value; }
    }

    public string Mask
    {
        get { return MaskPattern; }
        set { MaskPattern = value; }
    }

    public HorizontalAlignment TextAlign
    {
        get { return TextAlignment; }
        set { TextAlignment = value; }
    }

    public Color TextBackColor
    {
        get { return MaskBoxColor; }
        set { MaskBoxColor = value; }
    }

    public BorderStyle TextBorderStyle
    {
        get { return FrameStyle; }
        set { FrameStyle = value; }
    }

    public int TextHeight
    {
        get { return ContentHeight; }
        set { ContentHeight = value; }
    }

    public Size TextSize
    {
        get { return ContentSize; }
        set { ContentSize = value; }
    }
}
