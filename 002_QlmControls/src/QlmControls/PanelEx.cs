using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace QlmControls
{
    /// <summary>
    /// Same as System.Windows.Forms.Panel, but does not paint its background by default.
    /// </summary>
    [ToolboxItem(false)]
    public class PanelEx : Panel
    {
        public PanelEx()
        {
            // UserPaint with AllPaintingInWmPaint routes all drawing through OnPaint, and
            // ResizeRedraw repaints the outline after every resize.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The outline uses the client rectangle, so it is always drawn at the panel border.
            e.Graphics.DrawRectangle(new Pen(new SolidBrush(this.BackColor), 2f), this.ClientRectangle);
        }

        /// <summary>
        /// Returns the display rectangle for child controls.  Also ensures that controls aren't drawn on top of the panel's border.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rect = base.DisplayRectangle;
                // Shrinking by one pixel on each side keeps docked children off the outline.
                rect.Inflate(-1, -1);
                return rect;
            }
        }
    }
}
