/*
 * Paints a glow or drop-shadow effect behind each visible child of a panel. The effect is drawn in
 * OnPaintBackground onto the panel at each child's bounds. Each child then paints over its own
 * area, so only the part of the effect outside that area stays visible. GlowOn, GlowColor and
 * EffectType are read during that paint, and in the designer an empty panel shows its type name
 * and size instead.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

[ToolboxItem(true)]
[System.Drawing.ToolboxBitmap(typeof(QlmGlowTextBox), "QlmGlowTextBox.gGlowGroupBox.bmp")]
[DebuggerStepThrough]
public class gGlowGroupBox : System.Windows.Forms.Panel
{
    /// <summary>
    /// Chooses the paint branch: Glow strokes a fading ring around the child, while Shadow strokes
    /// and fills an offset rectangle.
    /// </summary>
    public enum eEffectType
    {
        Glow,
        Shadow
    }
    bool _GlowOn = false;
    Color _GlowColor = Color.Maroon;
    /// <summary>
    /// Only read in OnPaintBackground; unlike the other two setters, EffectType's does not call
    /// Refresh, so a change appears on the next repaint.
    /// </summary>
    eEffectType _glowType = eEffectType.Glow;

    public gGlowGroupBox()
    {
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    }

    //Describes the color of the Glow
    [Category("QlmGlowTextBox"), Description("Get or Set the color of the Glow"), DefaultValue(typeof(Color), "Maroon")]
    public Color GlowColor
    {
        get { return _GlowColor; }
        set { _GlowColor = value; this.Refresh(); }
    }

    //Determines whether the Glow is On or Off
    [Category("QlmGlowTextBox"), Description("Turn the Glow effect on or off"), DefaultValue(false)]
    public bool GlowOn
    {
        get { return _GlowOn; }
        set { _GlowOn = value; this.Refresh(); }
    }

    //Describes whether to draw a Glow or a Shadow
    [Category("QlmGlowTextBox"), Description("Choose Glow or Shadow"), DefaultValue(eEffectType.Glow)]
    public eEffectType EffectType
    {
        get { return _glowType; }
        set { _glowType = value; }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        //Call the OnPaintBackground event 
        base.OnPaintBackground(e);

        // Antialiasing applies to both the glow strokes and the shadow path drawn below.
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        if (this.DesignMode && this.Controls.Count == 0)
        {
            TextRenderer.DrawText(e.Graphics, this.GetType().Name, new Font("Verdana", 8, FontStyle.Bold), new Point(20, 20), Color.Orange);
            TextRenderer.DrawText(e.Graphics, this.Size.ToString(), new Font("Verdana", 7, FontStyle.Bold), new Point(this.Width - 75, this.Height - 17), Color.White);
        }
        else
        {
            if (_GlowOn)
            {
                //Go through all the child controls
                foreach (Control c in this.Controls)
                {
                    // Hidden children get no effect, even though they remain in Controls.
                    if (c.Visible)
                    {
                        //If the child control has the QLMVisible property then draw only while it is false. Otherwise always draw the Glow/Shadow
                        bool drawIt = true;
                        // Looked up by reflection so any child type can opt out. When present, its
                        // value is unboxed as bool, so it must be a boolean property, and the
                        // effect is drawn only while it is false.
                        PropertyInfo QLMVisible = c.GetType().GetProperty("QLMVisible");
                        if (QLMVisible != null)
                        {
                            drawIt = !(bool)QLMVisible.GetValue(c);
                        }

                        if (drawIt)
                        {
                            if (_glowType == eEffectType.Glow)
                            {
#pragma warning disable CA1416 // Validate platform compatibility
                                using (var gp = new GraphicsPath())
                                {
                                    // Ten passes run with i = 1, 3, ..., 19. The alpha 50 - 2.5·i
                                    // truncates to 47 for the 1-pixel pen and down to 2 for the
                                    // 19-pixel pen, so the widest, faintest strokes reach furthest
                                    // out.
                                    var innerPixelCount = 20;
                                    var transparency = 50;
                                    // The rectangle sits one pixel inside the child's bounds. For
                                    // example, a 100x40 child at (10,10) gives (11,11,97,37), and
                                    // pens centered on it spill up to 9 pixels outside.
                                    Rectangle r = new Rectangle(c.Location.X, c.Location.Y, c.Width - 1, c.Height - 1);
                                    r.Inflate(-1, -1);

                                    //Add the small rectangle inside the Panel
                                    gp.AddRectangle(r);

                                    //Go through all the pixel sizes
                                    for (int i = 1; i <= innerPixelCount; i += 2)
                                    {
                                        //Rounded joins look more realistic
                                        //   The alpha value causes the glow to become more and more Tranparent
                                        using (Pen p = new Pen(Color.FromArgb((int)(transparency - (float)transparency / innerPixelCount * i), _GlowColor), i))
                                        {
                                            p.LineJoin = LineJoin.Round;
                                            //Draw our GraphicsPath to the screen
                                            e.Graphics.DrawPath(p, gp);
                                        }
                                    }
                                }
#pragma warning restore CA1416 // Validate platform compatibility
                            }

                            else //Shadow
                            {
                                // Six passes use pen widths 2, 4, ..., 12, and the alpha 100 -
                                // 100/6·i truncates to 83, 66, 50, 33, 16 and 0.
                                int pixelCount = 6;
                                int transparency = 100;
                                Color topColor = _GlowColor;

                                using (var gp = new GraphicsPath())
                                {
                                    Point p = new Point(3, 3);
                                    // The rectangle is shifted 7 pixels right and down from the
                                    // child and is 8 pixels smaller each way, so a 100x40 child at
                                    // (10,10) gives (17,17,92,32).
                                    Rectangle r = new Rectangle(c.Location.X + 4 + p.X, c.Location.Y + 4 + p.Y, c.Width - 8, c.Height - 8);
                                    gp.AddRectangle(r);

                                    //Go through all the pixel sizes
                                    for (int i = 1; i <= pixelCount; i++)
                                    {
                                        using (Pen P = new Pen(Color.FromArgb((int)(transparency - (float)transparency / pixelCount * i), topColor), i * 2))
                                        {
                                            P.LineJoin = LineJoin.Round;
                                            //Draw our GraphicsPath to the screen
                                            e.Graphics.DrawPath(P, gp);
                                        }
                                    }
                                    // Filled after the strokes at the color's own alpha, this
                                    // solid body covers the inner halves of the strokes, leaving
                                    // the fading edge only outside it.
                                    e.Graphics.FillPath(new SolidBrush(topColor), gp);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
