/*
 * A Windows Forms panel that paints its own background as a filled outline with optional rounded
 * corners, a linear gradient and a border. Each appearance property stores its value and
 * invalidates the control once a handle exists, which leads to OnPaintBackground. That method gets
 * the outline from CreateBorderPath and fills it with a gradient brush. It then strokes the same
 * path or draws a bevelled rectangle, depending on FrameStyle. CreateBorderPath reads
 * EffectiveRadius, which clamps the requested radius to the control's size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QlmControls;

[ToolboxBitmap(typeof(Panel))]
[ToolboxItem(false)]
internal class RoundedGradientPanel : Panel
{
    #region Private Members
    private Color primaryColor = SystemColors.Window;
    private Color secondaryColor = SystemColors.Window;
    private QlmControls.LinearGradientMode gradientMode = QlmControls.LinearGradientMode.None;
    private BorderStyle frameStyle = BorderStyle.None;
    private Color borderColor = SystemColors.WindowFrame;
    private int borderWidth = 1;
    /// <summary>
    /// Requested radius only; painting uses EffectiveRadius, which may shrink it.
    /// </summary>
    private int cornerRadius = 0;
    /// <summary>
    /// Treated as bit flags: each corner is tested with a bitwise AND in CreateBorderPath.
    /// </summary>
    private CornerCurveMode cornerCurves = CornerCurveMode.All;

    public RoundedGradientPanel() : base()
    {
        // Styles come first because InitializeComponent sets a transparent BackColor, which
        // Windows Forms rejects unless SupportsTransparentBackColor is already on.
        this.InitializeStyles();
        this.InitializeComponent();
    }

    private void InitializeStyles()
    {
        // The outline depends on the client size, so a resize has to repaint the whole control
        // rather than only the newly exposed strip.
        this.SetStyle(ControlStyles.ResizeRedraw, true);
        this.SetStyle(ControlStyles.UserMouse, true);
        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        // UserPaint with AllPaintingInWmPaint routes background painting through the control's own
        // overrides during WM_PAINT, and double buffering avoids flicker from the fill followed by
        // the border.
        this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        this.SetStyle(ControlStyles.ContainerControl, false);
        this.UpdateStyles();
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        this.BackColor = Color.Transparent;
        this.BorderStyle = BorderStyle.None;
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Returns 0 when CornerCurves is None, otherwise the smallest of CornerRadius, half the width
    /// and half the height, using integer halves. Example: a 100x31 client with radius 20 gives 20
    /// (not above 50), then 15 because 20 exceeds 31/2 = 15.
    /// </summary>
    private int EffectiveRadius
    {
        get
        {
            int radius = 0;

            if (this.cornerCurves != CornerCurveMode.None)
            {
                if (this.cornerRadius > this.ClientRectangle.Width / 2)
                {
                    radius = Convert.ToInt32(this.ClientRectangle.Width / 2);
                }
                else
                {
                    radius = this.cornerRadius;
                }

                if (radius > this.ClientRectangle.Height / 2)
                {
                    radius = Convert.ToInt32(this.ClientRectangle.Height / 2);
                }
            }

            return radius;
        }
    }
    #endregion

    #region Public Properties

    [Category("Appearance")]
    [Description("The primary background color used to display text and graphics in the control.")]
    [DefaultValue(typeof(Color), "Window")]
    public Color PrimaryColor
    {
        get { return primaryColor; }
        set
        {
            // Before the handle exists there is nothing on screen, and the first paint reads the
            // stored field anyway. The other setters follow the same pattern.
            this.primaryColor = value; if (this.IsHandleCreated) { this.Invalidate(); }
        }
    }

    [Category("Appearance")]
    [Description("The secondary background color used to paint the control.")]
    [DefaultValue(typeof(Color), "Window")]
    public Color SecondaryColor
    {
        get { return secondaryColor; }
        set
        {
            this.secondaryColor = value; if (this.IsHandleCreated) { this.Invalidate(); }
        }
    }

    [Category("Appearance")]
    [Description("The gradient direction used to paint the control.")]
    [DefaultValue(typeof(QlmControls.LinearGradientMode), "None")]
    public QlmControls.LinearGradientMode GradientMode
    {
        get { return gradientMode; }
        set
        {
            this.gradientMode = value; if (this.IsHandleCreated) { this.Invalidate(); }
        }
    }

    [Category("Appearance")]
    [Description("The border style used to paint the control.")]
    [DefaultValue(typeof(BorderStyle), "None")]
    public BorderStyle FrameStyle
    {
        get { return frameStyle; }
        set
        {
            this.frameStyle = value; if (this.IsHandleCreated) { this.Invalidate(); }
        }
    }

    [Category("Appearance")]
    [Description("The border color used to paint the control.")]
    [DefaultValue(typeof(Color), "WindowFrame")]
    public Color BorderColor
    {
        get { return borderColor; }
        set
        {
            this.borderColor = value; if (this.IsHandleCreated) { this.Invalidate(); }
        }
    }

    [Category("Appearance")]
    [Description("The width of the border used to paint the control.")]
    [DefaultValue(typeof(int), "1")]
    public int BorderWidth
    {
        get { return borderWidth; }
        set
        {
            this.borderWidth = value; if (this.IsHandleCreated) { this.Invalidate(); }
        }
    }

    [Category("Appearance")]
    [Description("The radius of the curve used to paint the corners of the control.")]
    [DefaultValue(typeof(int), "0")]
    public int CornerRadius
    {
        get { return cornerRadius; }
        set
        {
            this.cornerRadius = value; if (this.IsHandleCreated) { this.Invalidate(); }
        }
    }

    [Category("Appearance")]
    [Description("The style of the curves to be drawn on the control.")]
    [DefaultValue(typeof(CornerCurveMode), "All")]
    public CornerCurveMode CornerCurves
    {
        get { return cornerCurves; }
        set
        {
            this.cornerCurves = value; if (this.IsHandleCreated) { this.Invalidate(); }
        }
    }
    #endregion


    #region Panel Methods
    protected override void OnPaintBackground(PaintEventArgs e)
    {
        try
        {
            base.OnPaintBackground(e);
            var graphics = e.Graphics;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // A LinearGradientBrush cannot be built from an empty rectangle, so a zero width or
            // height is widened to 1 pixel below.
            Rectangle controlBounds = default;
            GraphicsPath path = null;

            path = this.CreateBorderPath();
            controlBounds = this.ClientRectangle;

            if (this.ClientRectangle.Width == 0)
            {
                controlBounds.Width = controlBounds.Width + 1;
            }

            if (this.ClientRectangle.Height == 0)
            {
                controlBounds.Height = controlBounds.Height + 1;
            }

            Brush brush = null;

            if (this.gradientMode == QlmControls.LinearGradientMode.None)
            {
                // With no gradient, both ends get the primary colour, which yields a solid fill
                // from the same brush type.
                brush = new LinearGradientBrush(controlBounds, this.primaryColor, this.primaryColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            }
            else
            {
                // The cast passes the numeric value of the QlmControls mode straight to the
                // System.Drawing enum.
                brush = new LinearGradientBrush(controlBounds, this.primaryColor, this.secondaryColor, (System.Drawing.Drawing2D.LinearGradientMode)this.gradientMode);
            }

            // Only the path is filled, so outside the rounded corners the transparent background
            // shows whatever lies behind.
            graphics.FillPath(brush, path);
            brush.Dispose();

            // FixedSingle strokes the same path with BorderWidth; Fixed3D ignores the path and
            // bevels the client rectangle; None draws nothing.
            switch (this.frameStyle)
            {
                case BorderStyle.FixedSingle:
                    var pen = new Pen(this.borderColor, this.borderWidth);
                    graphics.DrawPath(pen, path);
                    pen.Dispose();
                    break;

                case BorderStyle.Fixed3D:
                    DrawBorder(graphics, this.ClientRectangle);
                    break;

                default:
                    break;
            }

            path.Dispose();
        }

        catch
        {
        }
    }

    protected GraphicsPath CreateBorderPath()
    {
        Rectangle panelSize;
        int offset, brw;

        var path = new GraphicsPath();

        // A 3D frame always gets a plain rectangle, so CornerRadius and CornerCurves have no
        // effect in that style.
        if (this.frameStyle == BorderStyle.Fixed3D)
        {
            path.AddRectangle(this.ClientRectangle);
        }

        else
        {
            try
            {
                int radius = 0;
                panelSize = this.ClientRectangle;
                offset = 0;

                // A pen is centred on the path, so the path is pulled in by half the border width
                // to keep a thick border inside the control. Example: BorderWidth 4 gives offset
                // 2, and 3 gives 1 through integer division.
                if (this.frameStyle == BorderStyle.FixedSingle)
                {
                    if (this.borderWidth > 1)
                    {
                        offset = Convert.ToInt32(this.BorderWidth / 2);
                    }

                    radius = this.EffectiveRadius;
                }

                else if (this.frameStyle == BorderStyle.None)
                {
                    radius = this.EffectiveRadius;
                }

                // The radius stays 0 when corners are disabled, when CornerRadius is 0, or when
                // FrameStyle is none of the handled values.
                if (radius == 0)
                {
                    path.AddRectangle(Rectangle.Inflate(panelSize, -offset, -offset));
                }

                else
                {
                    // These are the right and bottom coordinates of the outline; subtracting 1
                    // keeps the last pixel column and row inside the client area.
                    int width = panelSize.Width - 1 - offset;
                    int height = panelSize.Height - 1 - offset;

                    // Arcs are added clockwise from the top-right corner. A curved corner uses a
                    // box of twice the radius, while an uncurved one uses a 1-pixel box, which
                    // draws an almost square corner. Example: a 100x40 client, radius 10 and
                    // offset 0 put the top-right arc in the box (79, 0, 20, 20), sweeping from 270
                    // degrees.
                    if ((this.cornerCurves & CornerCurveMode.TopRight) != 0)
                    {
                        brw = radius * 2;
                    }
                    else
                    {
                        brw = 1;
                    }

                    path.AddArc(width - brw, offset, brw, brw, 270, 90);

                    if ((this.cornerCurves & CornerCurveMode.BottomRight) != 0)
                    {
                        brw = radius * 2;
                    }
                    else
                    {
                        brw = 1;
                    }

                    path.AddArc(width - brw, height - brw, brw, brw, 0, 90);

                    if ((this.cornerCurves & CornerCurveMode.BottomLeft) != 0)
                    {
                        brw = radius * 2;
                    }
                    else
                    {
                        brw = 1;
                    }

                    path.AddArc(offset, height - brw, brw, brw, 90, 90);

                    if ((this.cornerCurves & CornerCurveMode.TopLeft) != 0)
                    {
                        brw = radius * 2;
                    }
                    else
                    {
                        brw = 1;
                    }

                    path.AddArc(offset, offset, brw, brw, 180, 90);
                    // GraphicsPath joins consecutive arcs with straight edges, and CloseFigure
                    // adds the last edge from the top-left arc back to the first one.
                    path.CloseFigure();
                }
            }

            catch (Exception)
            {
                // If building the outline throws, the fill falls back to the full client
                // rectangle.
                path.AddRectangle(this.ClientRectangle);
            }
        }

        return path;
    }
    #endregion

    #region Others
    /// <summary>
    /// Draws a two-pixel bevel with light lines along the top and left and darker lines along the
    /// bottom and right. The right and bottom coordinates come from Width and Height, so the
    /// rectangle is expected to start at the origin, as ClientRectangle does.
    /// </summary>
    public static void DrawBorder(Graphics e, Rectangle r)
    {
        // Antialiasing is switched off so the one-pixel lines land on exact pixels, and the
        // Graphics keeps this setting after the call.
        e.SmoothingMode = SmoothingMode.Default;
        e.DrawLine(Pens.White, r.X, r.Y, r.Width - 1, r.Y);
        e.DrawLine(Pens.White, r.X, r.Y, r.X, r.Height - 1);
        e.DrawLine(Pens.LightGray, r.X + 1, r.Y + 1, r.Width - 1, r.Y + 1);
        e.DrawLine(Pens.LightGray, r.X + 1, r.Y + 1, r.X + 1, r.Height - 1);
        e.DrawLine(Pens.WhiteSmoke, r.X + 1, r.Height - 2, r.Width - 2, r.Height - 2);
        e.DrawLine(Pens.WhiteSmoke, r.Width - 2, r.Y + 1, r.Width - 2, r.Height - 2);
        e.DrawLine(Pens.DimGray, r.X, r.Height - 1, r.Width - 1, r.Height - 1);
        e.DrawLine(Pens.DimGray, r.Width - 1, r.Y, r.Width - 1, r.Height - 1);
    }

    /// <summary>
    /// Rounds up toward positive infinity: 2.1 gives 3, and -2.5 gives -2.
    /// </summary>
    public static int RoundToPixels(double n)
    {
        return Convert.ToInt32(Math.Ceiling(n));
    }
    #endregion
}
