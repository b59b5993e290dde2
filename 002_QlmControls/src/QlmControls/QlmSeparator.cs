using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;

namespace QlmControls
{
    /// <summary>
    /// Provides a separator control that draws a horizontal line to partition the contents of a dialog control.
    /// </summary>
    public class QlmSeparator : Label
    {
        private Color m_lineColor = Color.Gainsboro;

        /// <summary>
        /// Creates a new instance of a QlmSeparator control.
        /// </summary>
        public QlmSeparator()
        {
            // Painting is done from the Paint event, so it runs after the Label has drawn its own
            // text and border.
            Paint += new PaintEventHandler(OnPaint);
            AutoSize = false;
            Padding = new Padding(10);
            // Line thickness is stored as the control height, so this gives a 2-pixel-tall
            // control.
            LineThickness = 2;
            BorderStyle = BorderStyle.Fixed3D;
        }

        /// <summary>
        /// Gets or sets the color of the separator line.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color LineColor
        {
            get { return m_lineColor; }
            set
            {
                m_lineColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the line.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LineThickness
        {
            get
            {
                // Thickness and height are the same value; resizing the control in the designer
                // changes it too.
                return Height;
            }
            set
            {
                Height = value;
            }
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            // The pen width is fixed at 2 regardless of LineThickness.
            using (Pen pen = new Pen(m_lineColor, 2))
            {
                e.Graphics.DrawRectangle(pen, ClientRectangle);
            }
        }
    }
}
