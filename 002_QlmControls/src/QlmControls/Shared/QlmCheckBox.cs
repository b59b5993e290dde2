using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QlmControls
{
    /// <summary>
    /// A check box that paints its box itself: filled with CheckedColor and a check mark in
    /// CheckMarkColor when checked, an outline when not.
    /// </summary>
    [ToolboxItem(false)]
    public partial class QlmCheckBox : CheckBox
    {
        private Color checkedColor = SystemColors.Highlight;
        private Color checkMarkColor = Color.White;

        public Color CheckedColor
        {
            get { return checkedColor; }
            set { checkedColor = value; Invalidate(); }
        }

        public Color CheckMarkColor
        {
            get { return checkMarkColor; }
            set { checkMarkColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int size = Math.Min(16, ClientSize.Height - 2);
            Rectangle box = new Rectangle(Padding.Left, (ClientSize.Height - size) / 2, size, size);
            using (SolidBrush back = new SolidBrush(Parent != null ? Parent.BackColor : BackColor))
                e.Graphics.FillRectangle(back, Rectangle.Inflate(box, 1, 1));
            if (Checked)
            {
                using (SolidBrush fill = new SolidBrush(checkedColor))
                    e.Graphics.FillRectangle(fill, box);
                using (Pen mark = new Pen(checkMarkColor, 2))
                    e.Graphics.DrawLines(mark, new[]
                    {
                        new Point(box.Left + 3, box.Top + size / 2),
                        new Point(box.Left + size / 2 - 1, box.Bottom - 4),
                        new Point(box.Right - 3, box.Top + 3)
                    });
            }
            else
            {
                using (Pen outline = new Pen(checkedColor))
                    e.Graphics.DrawRectangle(outline, box);
            }
        }
    }
}
