using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Reflection;

//Represents a Panel with a Glow of the specified color around its child
[ToolboxItem(false)]
public class QlmGlowTextBox : Panel
{
    bool _GlowOn = false;
    Color _GlowColor = Color.Maroon;
    int _GlowSize = 15;

    /// <summary>
    /// Double buffering with all painting in WM_PAINT keeps the repeated glow strokes from
    /// flickering.
    /// </summary>
    public QlmGlowTextBox()
    {
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

        //We need to monitor our children as they are added
        this.ControlAdded += new ControlEventHandler(QlmGlowTextBox_ControlAdded);
    }

    //Describes the color of the Glow
    [Category("QlmGlowTextBox"), Description("Get or Set the color of the Glow"), DefaultValue(typeof(Color), "Maroon")]
    public Color GlowColor
    {
        get { return _GlowColor; }
        // Each glow property setter repaints at once through Refresh.
        set { _GlowColor = value; this.Refresh(); }
    }

    //Determines whether the Glow is On or Off
    [Category("QlmGlowTextBox"), Description("Turn the Glow effect on or off"), DefaultValue(false)]
    public bool GlowOn
    {
        get { return _GlowOn; }
        set { _GlowOn = value; this.Refresh(); }
    }

    //Describes the number of Pixels that the Glow will be Drawn
    [Category("QlmGlowTextBox"), Description("Set the glow size"), DefaultValue(15)]
    public int GlowSize
    {
        get { return _GlowSize; }
        set { _GlowSize = value; this.Refresh(); }
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);
        QlmGlowTextBox_ControlAdded(this, e);
    }
    protected override void OnPaintBackground(PaintEventArgs e)
    {
        //Call the OnPaintBackground event 
        base.OnPaintBackground(e);

        // At design time an empty panel shows its type name and size so it stays visible on the
        // form.
        if (this.DesignMode && this.Controls.Count == 0)
        {
            TextRenderer.DrawText(e.Graphics, this.GetType().Name, new Font("Verdana", 8, FontStyle.Bold), new Point(20, 20), Color.Orange);
            TextRenderer.DrawText(e.Graphics, this.Size.ToString(), new Font("Verdana", 7, FontStyle.Bold), new Point(this.Width - 75, this.Height - 17), Color.White);
        }
        else if (_GlowOn)
        {
#pragma warning disable CA1416 // Validate platform compatibility
            // Pen widths run 1, 3, 5 up to GlowSize and alpha falls linearly. With GlowSize 15,
            // width 1 gets alpha 46 and width 15 gets 0. Narrow strong strokes overlap wide faint
            // ones, so the glow is densest at the rectangle edge. A GlowSize of 0 or less draws
            // nothing.
            using (var gp = new GraphicsPath())
            {
                //Shrink the client area so the glow is drawn inside the Panel
                Rectangle r = this.ClientRectangle;
                // The 5 px inset keeps most of each stroke inside the panel, since half of a pen's
                // width falls outside the path.
                r.Inflate(-5, -5);

                //Add the small rectangle inside the Panel
                gp.AddRectangle(r);

                //Go through all the pixel sizes
                for (int i = 1; i <= _GlowSize; i += 2)
                {
                    //Rounded joins look more realistic
                    //   The alpha value causes the glow to become more and more Tranparent
                    using (Pen p = new Pen(Color.FromArgb((int)(50 - 50F / _GlowSize * i), _GlowColor), i))
                    {
                        p.LineJoin = LineJoin.Round;

                        //Draw our GraphicsPath to the screen
                        e.Graphics.DrawPath(p, gp);
                    }
                }
            }
#pragma warning restore CA1416 // Validate platform compatibility
        }
    }
    /// <summary>
    /// Every added child is hooked, so moving or docking it changes this panel's Enabled state.
    /// </summary>
    void QlmGlowTextBox_ControlAdded(object sender, ControlEventArgs e)
    {
        //Add a handler for the DockChanged event
        e.Control.DockChanged += new EventHandler(Control_DockChanged);
        e.Control.LocationChanged += new EventHandler(Control_LocationUpdated);
    }
    void Control_DockChanged(object sender, EventArgs e)
    {
        // Only the first child decides, and with no children Enabled is left as it is.
        if (this.Controls.Count > 0)
        {
            PropertyInfo property = this.Controls[0].GetType().GetProperty("Text");
            if (property != null && property.PropertyType == typeof(bool))
            {
                if ((bool)property.GetValue(this.Controls[0]) == false)
                {
                    this.Enabled = true;
                }
                else
                {
                    this.Enabled = false;
                }
            }
            else
            {
                this.Enabled = true;
            }
        }
    }
    void Control_LocationUpdated(object? sender, EventArgs? e)
    {
        // Any move of a child disables the panel.
        this.Enabled = false;
    }
}
