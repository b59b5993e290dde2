/*
 * Draws a rounded, bordered frame around a docked MaskedTextBox and passes its text, font, colours
 * and mask settings through to it. The constructor builds the inner box. OnPaint redraws the frame
 * whenever the box gains or loses focus or is validated, and whenever the panel is clicked. The
 * frame's border colour switches between two colours depending on focus and UseAltColor.
 * Text-change notifications reach ValueChanged only after AttachValueChanged or
 * TryAttachValueChanged subscribes the inner handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QlmControls;

[ToolboxItem(false)]
internal partial class RoundedMaskedTextBox : PanelEx
{
  private MaskedTextBox maskBox = new MaskedTextBox();
  private bool useAltColor;
  private bool isLocked;
  private int cornerRadius;
  private Color fillColor = Color.Silver;
  private Color disabledFillColor = SystemColors.Highlight;
  /// <summary>
  /// The constructor overwrites this initial value with 1, so a new instance paints a 1-pixel
  /// border.
  /// </summary>
  private int borderWidth = 2;

  public event EventHandler ValueChanged;

  public RoundedMaskedTextBox()
  {
    this.DoubleBuffered = true;
    // With the inner box docked to Fill, this padding keeps it 8 pixels inside every edge, which
    // leaves room for the painted rounded border.
    this.Padding = new Padding(8);
    this.Dock = DockStyle.Fill;
    this.BorderStyle = BorderStyle.None;
    this.borderWidth = 1;
    this.Click += new EventHandler(this.OnControlClick);
    this.BackColor = SystemColors.Window;
    this.maskBox.BorderStyle = BorderStyle.None;
    this.maskBox.Font = new Font(StringResolver.jxd(49285), 12f);
    this.maskBox.ForeColor = SystemColors.WindowText;
    this.PerformLayout();
    this.maskBox.Dock = DockStyle.Fill;
    this.maskBox.Validated += new EventHandler(this.OnMaskBoxFocusChanged);
    this.maskBox.GotFocus += new EventHandler(this.OnMaskBoxFocusChanged);
    this.maskBox.LostFocus += new EventHandler(this.OnMaskBoxFocusChanged);
    this.maskBox.TextAlign = HorizontalAlignment.Left;
    this.Controls.Add(this.maskBox);
    this.Refresh();
  }

  private void OnControlClick(object sender, EventArgs e)
  {
    this.Refresh();
  }

  /// <summary>
  /// Builds a closed outline of bounds, with each corner replaced by a quarter arc. A radius of
  /// zero or less gives a plain rectangle. The arc diameter is capped by the shorter side: bounds
  /// 100x30 with radius 20 gives min(40, 30) = 30, so the ends become half-circles.
  /// </summary>
  private static GraphicsPath CreateRoundedPath(Rectangle bounds, int radius)
  {
    GraphicsPath graphicsPath = new GraphicsPath();
    if (radius <= 0)
    {
      graphicsPath.AddRectangle(bounds);
      graphicsPath.CloseFigure();
      return graphicsPath;
    }
    int diameter = Math.Min(radius * 2, Math.Min(bounds.Width, bounds.Height));
    Size size = new Size(diameter, diameter);
    Rectangle arc = new Rectangle(bounds.Location, size);
    // Arcs are added clockwise from the top-left: top-left, top-right, bottom-right, bottom-left.
    // Moving arc between calls places it in each corner, and CloseFigure joins the last arc back
    // to the first.
    graphicsPath.AddArc(arc, 180f, 90f);
    arc.X = bounds.Right - diameter;
    graphicsPath.AddArc(arc, 270f, 90f);
    arc.Y = bounds.Bottom - diameter;
    graphicsPath.AddArc(arc, 0.0f, 90f);
    arc.X = bounds.Left;
    graphicsPath.AddArc(arc, 90f, 90f);
    graphicsPath.CloseFigure();
    return graphicsPath;
  }

  /// <summary>
  /// Each call adds another subscription. Calling this and TryAttachValueChanged together makes
  /// OnMaskBoxValueChanged, and so ValueChanged, run twice per text change.
  /// </summary>
  public void AttachValueChanged()
  {
    this.SuspendLayout();
    this.maskBox.TextChanged += new EventHandler(this.OnMaskBoxValueChanged);
    this.ResumeLayout();
  }

  /// <summary>
  /// Returns true once the subscription is added, or false if adding it throws.
  /// </summary>
  public bool TryAttachValueChanged()
  {
    bool flag = false;
    try
    {
      this.maskBox.TextChanged += new EventHandler(this.OnMaskBoxValueChanged);
      flag = true;
    }
    catch
    {
    }
    return flag;
  }

  private void OnMaskBoxFocusChanged(object sender, EventArgs e)
  {
    this.Invalidate();
  }

  /// <summary>
  /// While IsLocked is true, every text change is rewritten in upper case and the caret goes back
  /// to its old index. Subscribers then get the inner box as sender.
  /// </summary>
  private void OnMaskBoxValueChanged(object sender, EventArgs e)
  {
    if (this.isLocked)
    {
      int selectionStart = this.maskBox.SelectionStart;
      this.maskBox.Text = this.maskBox.Text.ToUpper();
      this.maskBox.Select(selectionStart, 0);
    }
    if (this.ValueChanged == null)
      return;
    this.ValueChanged(sender, e);
  }

  protected override void OnPaint(PaintEventArgs e)
  {
    base.OnPaint(e);
    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
    // Clearing to the parent's colour first makes the area outside the rounded corners match what
    // lies behind the control.
    e.Graphics.Clear(this.Parent != null ? this.Parent.BackColor : SystemColors.Control);
    // The border uses fillColor only when the inner box is unfocused and UseAltColor is false;
    // otherwise it uses disabledFillColor.
    Color color = !this.maskBox.Focused && !this.useAltColor ? this.fillColor : this.disabledFillColor;
    // Width and height are reduced by one because drawing a path covers its right and bottom pixel
    // edge.
    Rectangle bounds = new Rectangle(0, 0, this.Size.Width - 1, this.Size.Height - 1);
    GraphicsPath fillPath = CreateRoundedPath(bounds, this.cornerRadius);
    try
    {
      SolidBrush solidBrush = new SolidBrush(this.BackColor);
      try
      {
        e.Graphics.FillPath(solidBrush, fillPath);
      }
      finally
      {
        if (solidBrush != null)
          solidBrush.Dispose();
      }
    }
    finally
    {
      if (fillPath != null)
        fillPath.Dispose();
    }
    // A pen is centred on its path, so the border path is inset by half the pen width to keep the
    // stroke inside the control. Math.Round rounds halves to even: width 1 gives offset 0, width 2
    // gives 1 and width 3 gives 2. The corner radius shrinks by the same amount, but never below
    // 0.
    int offset = (int) Math.Round(this.borderWidth / 2d);
    Rectangle borderBounds = Rectangle.Inflate(bounds, -offset, -offset);
    int radius = Math.Max(0, this.cornerRadius - offset);
    GraphicsPath borderPath = CreateRoundedPath(borderBounds, radius);
    try
    {
      Pen pen = new Pen(color, (float) this.borderWidth);
      try
      {
        e.Graphics.DrawPath(pen, borderPath);
      }
      finally
      {
        if (pen != null)
          pen.Dispose();
      }
    }
    finally
    {
      if (borderPath != null)
        borderPath.Dispose();
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public MaskedTextBox MaskBox
  {
    get
    {
      return this.maskBox;
    }
    set
    {
      this.maskBox = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public bool UseAltColor
  {
    get
    {
      return this.useAltColor;
    }
    set
    {
      this.useAltColor = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Color FillColor
  {
    get
    {
      return this.fillColor;
    }
    // Also sets BackColor, which OnPaint uses to fill the rounded interior.
    set
    {
      this.BackColor = value;
      this.fillColor = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Color DisabledFillColor
  {
    get
    {
      return this.disabledFillColor;
    }
    // Sets BackColor as well, so whichever of FillColor or DisabledFillColor was set last decides
    // the interior fill.
    set
    {
      this.BackColor = value;
      this.disabledFillColor = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Color DisabledFillColorRaw
  {
    get
    {
      return this.disabledFillColor;
    }
    // Changes only the border colour used while focused or with UseAltColor set, leaving BackColor
    // as it is.
    set
    {
      this.disabledFillColor = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public override string Text
  {
    get
    {
      return this.maskBox.Text;
    }
    set
    {
      this.maskBox.Text = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public HorizontalAlignment TextAlignment
  {
    get
    {
      return this.maskBox.TextAlign;
    }
    set
    {
      this.maskBox.TextAlign = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Color MaskBoxColor
  {
    get
    {
      return this.maskBox.BackColor;
    }
    set
    {
      this.maskBox.BackColor = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public override Color ForeColor
  {
    get
    {
      return this.maskBox.ForeColor;
    }
    set
    {
      this.maskBox.ForeColor = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public override Font Font
  {
    get
    {
      return this.maskBox.Font;
    }
    // PerformLayout re-runs docking so the inner box fits the new font height.
    set
    {
      this.maskBox.Font = value;
      this.PerformLayout();
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public BorderStyle FrameStyle
  {
    get
    {
      return this.maskBox.BorderStyle;
    }
    set
    {
      this.maskBox.BorderStyle = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public bool AsciiOnly
  {
    get
    {
      return this.maskBox.AsciiOnly;
    }
    set
    {
      this.maskBox.AsciiOnly = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public string MaskPattern
  {
    get
    {
      return this.maskBox.Mask;
    }
    // These format settings are applied before the mask itself. Text then returns only the typed
    // characters, without literals or prompt characters, and the prompt shows as a blank that is
    // hidden once focus leaves.
    set
    {
      this.maskBox.TextMaskFormat = MaskFormat.ExcludePromptAndLiterals;
      this.maskBox.HidePromptOnLeave = true;
      this.maskBox.PromptChar = ' ';
      this.maskBox.Mask = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public int CornerRadius
  {
    get
    {
      return this.cornerRadius;
    }
    set
    {
      this.cornerRadius = value;
      this.Refresh();
      this.Invalidate();
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public int BorderWidth
  {
    get
    {
      return this.borderWidth;
    }
    // No repaint is requested here, so the new width shows up at the next paint.
    set
    {
      this.borderWidth = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public int ContentHeight
  {
    get
    {
      return this.Height;
    }
    // Sets the inner box's height and the panel's height to the same value. The getter reports the
    // panel's height.
    set
    {
      this.maskBox.Height = value;
      this.Height = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Size ContentSize
  {
    get
    {
      return this.Size;
    }
    set
    {
      this.maskBox.Size = value;
      this.Size = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public bool ReadOnly
  {
    get
    {
      return this.maskBox.ReadOnly;
    }
    set
    {
      this.maskBox.ReadOnly = value;
    }
  }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public bool IsLocked
  {
    get
    {
      return this.isLocked;
    }
    // When true, later text changes are forced to upper case by OnMaskBoxValueChanged. This only
    // works once a value-changed subscription has been attached.
    set
    {
      this.isLocked = value;
    }
  }
}
