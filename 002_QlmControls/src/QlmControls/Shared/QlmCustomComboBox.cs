using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QlmControls
{
    /// <summary>
    /// The combo box under QlmDropDown: a flat ComboBox that draws a border of its own and keeps the
    /// colour of its text and of its hover state.
    /// </summary>
    [ToolboxItem(false)]
    public partial class QlmCustomComboBox : ComboBox
    {
        private const int WM_PAINT = 0x000F;

        private Color textColor = SystemColors.ControlText;
        private Color onHoverColor = SystemColors.Highlight;
        private bool hovered;

        /// <summary>
        /// How the drop-down button is drawn.
        /// </summary>
        public enum QlmComboBoxButtonState
        {
            Normal,
            Flat
        }

        public QlmComboBoxButtonState ButtonState { get; set; } = QlmComboBoxButtonState.Normal;

        public QlmComboBoxButtonState InternalButtonState { get; set; } = QlmComboBoxButtonState.Normal;

        public ButtonBorderStyle ButtonBorderStyle { get; set; } = ButtonBorderStyle.Solid;

        public ButtonBorderStyle BorderStyle { get; set; } = ButtonBorderStyle.Solid;

        /// <summary>
        /// The colour of the text in the edit field.
        /// </summary>
        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value; base.ForeColor = value; Invalidate(); }
        }

        /// <summary>
        /// The colour of the border while the mouse is over the box.
        /// </summary>
        public Color OnHoverColor
        {
            get { return onHoverColor; }
            set { onHoverColor = value; Invalidate(); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hovered = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hovered = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && BorderStyle != ButtonBorderStyle.None)
            {
                using (Graphics g = Graphics.FromHwnd(Handle))
                    ControlPaint.DrawBorder(g, ClientRectangle, hovered ? onHoverColor : SystemColors.ControlDark, BorderStyle);
            }
        }
    }
}
