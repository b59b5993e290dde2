/*
 * A borderless popup window that shows a web page from a given URL between a custom title bar and
 * a footer with a single close button. The constructor builds the controls, copies an environment
 * setting, applies the requested size and captions, then passes the web view and the URI to a
 * helper and lays the controls out. Each Resize event runs LayoutControls again, so the web view
 * and footer follow the client size. WndProc supplies the dragging and corner resizing that the
 * missing native border would otherwise give. Of the theme colour overrides, only FormBackColor
 * has any effect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace QlmControls.v10
{
  public class QlmBrowserFrm : wizardPopupForm
  {
    private string htmlText = string.Empty;
    private WebClient webClient = new WebClient();
    private const string HtmlVersionMarker = "*** HTML VERSION ***";
    private const int ResizeGripSize = 16;
    private const int CaptionHeight = 32;
    private IContainer components;
    private Panel topPanel;
    private Label titleLabel;
    private Microsoft.Web.WebView2.WinForms.WebView2 webView;
    private QlmButton maximizeButton;
    private QlmButton closeButton;
    private QlmButton minimizeButton;
    private Panel bottomPanel;
    private QlmButton closeCaptionButton;

    public QlmBrowserFrm(
      QlmWizardControl wizardParent,
      string title,
      string url,
      Size sz,
      string closeCaption)
    {
      // This must run first, because every control field used below is created here.
      InitializeComponent();
      ApplyFirstAvailableSetting();
      // A width or height of -1 means "keep the designer size" for that dimension. Width and
      // height are applied independently.
      if (sz.Width != -1)
        this.Width = sz.Width;
      if (sz.Height != -1)
        this.Height = sz.Height;
      this.titleLabel.Text = title;
      // When the caption is null or empty, the footer button takes a default caption instead
      // of the one passed in.
      if (!string.IsNullOrEmpty(closeCaption))
        this.closeCaptionButton.Text = closeCaption;
      else
        this.closeCaptionButton.Text = StringResolver.jxd(54277);
      // The environment variable is copied before the web view is given its URI, and a null or
      // malformed url throws here when the Uri is constructed.
      this.InitControls(this.topPanel, null, null, null, this.titleLabel);
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      cxq.rmh(this.webView, new Uri(url));
      // The window is laid out once now, because the Resize handler only takes over after this
      // point.
      LayoutControls();
    }

    /// <summary>
    /// Tries four environment variables in a fixed order, and the first one that is not empty
    /// wins. If all four are empty, nothing is written.
    /// </summary>
    private void ApplyFirstAvailableSetting()
    {
      string str = Environment.GetEnvironmentVariable(StringResolver.jxd(56403));
      if (string.IsNullOrEmpty(str))
      {
        str = Environment.GetEnvironmentVariable(StringResolver.jxd(56504));
        if (string.IsNullOrEmpty(str))
        {
          str = Environment.GetEnvironmentVariable(StringResolver.jxd(56508));
          if (string.IsNullOrEmpty(str))
            str = Environment.GetEnvironmentVariable(StringResolver.jxd(56491));
        }
      }
      if (string.IsNullOrEmpty(str))
        return;
      Environment.SetEnvironmentVariable(StringResolver.jxd(56480), str);
    }

    private void closeButton_Click(object sender, EventArgs e) => this.Close();

    private void closeCaptionButton_Click(object sender, EventArgs e) => this.Close();

    /// <summary>
    /// Answers the hit-test message itself. The cursor point in screen coordinates is unpacked from
    /// LParam and converted to client coordinates. Any point in the top 32 pixels returns 2, so
    /// that strip can drag the window. A point in the bottom-right 16×16 square returns 17, which
    /// acts as a resize grip. Every other message, and every other point, goes to the base handler.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      if (m.Msg == 132)
      {
        Point point;
        nint lParam = m.LParam;
        point = new Point(unchecked((int)((IntPtr)lParam).ToInt64()));
        point = this.PointToClient(point);
        if (point.Y < CaptionHeight)
        {
          m.Result = new IntPtr(2);
          return;
        }
        int x = point.X;
        Size size = this.ClientSize;
        if (x >= size.Width - ResizeGripSize)
        {
          int y = point.Y;
          size = this.ClientSize;
          if (y >= size.Height - ResizeGripSize)
          {
            m.Result = new IntPtr(17);
            return;
          }
        }
      }
      base.WndProc(ref m);
    }

    /// <summary>
    /// Any exception raised while minimizing is discarded without being logged.
    /// </summary>
    private void minimizeButton_Click(object sender, EventArgs e)
    {
      try
      {
        this.WindowState = FormWindowState.Minimized;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Toggles between Normal and Maximized. A window that is in any state other than Normal,
    /// Minimized included, is restored to Normal.
    /// </summary>
    private void maximizeButton_Click(object sender, EventArgs e)
    {
      try
      {
        if (this.WindowState == FormWindowState.Normal)
          this.WindowState = FormWindowState.Maximized;
        else
          this.WindowState = FormWindowState.Normal;
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(ExceptionFormatter.Format(ex));
      }
    }

    private void QlmBrowserFrm_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Setting this property, and the other colour overrides with empty setters, has no effect on
    /// this form.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color ForeColorControls
    {
      set
      {
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color BackColorButtons
    {
      set
      {
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color FormBackColor
    {
      // The colour is applied to the form and to the title-bar close button only; the other two
      // title-bar buttons keep their transparent background.
      set
      {
        this.BackColor = value;
        this.closeButton.BackColor = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color BackColorText
    {
      set
      {
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color ForeColorButtons
    {
      set
      {
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color HoverBackColorButtons
    {
      set
      {
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color HoverForeColorButtons
    {
      set
      {
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color FormLeftPanelColor
    {
      set
      {
      }
    }

    private void QlmBrowserFrm_Resize(object sender, EventArgs e) => LayoutControls();

    /// <summary>
    /// Keeps an 8-pixel side margin and right-aligns the footer button 10 pixels from the panel's
    /// right edge. For example, with a 707-pixel-wide client area the panel is 691 wide, so the
    /// 262-wide button's Left becomes 691 − 262 − 10 = 419.
    /// </summary>
    private void LayoutControls()
    {
      this.webView.Top = this.topPanel.Bottom;
      this.webView.Left = 8;
      // This height leaves room below the web view for the footer panel, which is placed directly
      // under it on the next lines.
      this.webView.Height = this.ClientSize.Height - 16 - this.bottomPanel.Height - 20;
      this.webView.Width = this.ClientSize.Width - 16;
      this.bottomPanel.Top = this.webView.Bottom;
      this.bottomPanel.Left = 8;
      this.bottomPanel.Width = this.ClientSize.Width - 16;
      this.closeCaptionButton.Left = this.bottomPanel.Width - this.closeCaptionButton.Width - 10;
    }

    protected override void Dispose(bool disposing)
    {
      // Only the components container is disposed here; every other control is handled by the base
      // class.
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Each control is wrapped in SuspendLayout/BeginInit before its properties are set and is
    /// resumed with EndInit afterwards. The Resize handler is attached here, so LayoutControls also
    /// runs whenever the window is resized.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (QlmBrowserFrm));
      this.components = new Container();
      this.topPanel = new Panel();
      this.minimizeButton = new QlmButton();
      this.closeButton = new QlmButton();
      this.maximizeButton = new QlmButton();
      this.titleLabel = new Label();
      this.webView = cyd.rnh();
      this.bottomPanel = new Panel();
      this.closeCaptionButton = new QlmButton();
      this.topPanel.SuspendLayout();
      ((ISupportInitialize)(this.minimizeButton)).BeginInit();
      ((ISupportInitialize)(this.closeButton)).BeginInit();
      ((ISupportInitialize)(this.maximizeButton)).BeginInit();
      this.webView.BeginInit();
      this.bottomPanel.SuspendLayout();
      ((ISupportInitialize)(this.closeCaptionButton)).BeginInit();
      this.SuspendLayout();

      // title bar panel
      this.topPanel.BackColor = Color.FromArgb(45, 45, 48);
      this.topPanel.Controls.Add(this.minimizeButton);
      this.topPanel.Controls.Add(this.closeButton);
      this.topPanel.Controls.Add(this.maximizeButton);
      this.topPanel.Controls.Add(this.titleLabel);
      this.topPanel.Dock = DockStyle.Top;
      this.topPanel.Location = new Point(0, 0);
      this.topPanel.Name = StringResolver.jxd(55218);
      this.topPanel.Size = new Size(707, 38);
      this.topPanel.TabIndex = 95;

      // minimize button
      this.minimizeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.minimizeButton.BackColor = Color.Transparent;
      this.minimizeButton.Image = (Image) componentResourceManager.GetObject(StringResolver.jxd(59385));
      this.minimizeButton.ImageActive = null;
      this.minimizeButton.Location = new Point(614, 3);
      this.minimizeButton.Name = StringResolver.jxd(59371);
      this.minimizeButton.Size = new Size(23, 47);
      this.minimizeButton.SizeMode = PictureBoxSizeMode.Zoom;
      this.minimizeButton.TabIndex = 78;
      this.minimizeButton.TabStop = false;
      this.minimizeButton.Zoom = 10;
      this.minimizeButton.Click += new EventHandler(this.minimizeButton_Click);

      // close button
      this.closeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.closeButton.BackColor = Color.Transparent;
      this.closeButton.Image = (Image) componentResourceManager.GetObject(StringResolver.jxd(58474));
      this.closeButton.ImageActive = null;
      this.closeButton.Location = new Point(672, 9);
      this.closeButton.Name = StringResolver.jxd(55126);
      this.closeButton.Size = new Size(23, 23);
      this.closeButton.SizeMode = PictureBoxSizeMode.Zoom;
      this.closeButton.TabIndex = 77;
      this.closeButton.TabStop = false;
      this.closeButton.Zoom = 10;
      this.closeButton.Click += new EventHandler(this.closeButton_Click);

      // maximize button
      this.maximizeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.maximizeButton.BackColor = Color.Transparent;
      this.maximizeButton.Image = (Image) componentResourceManager.GetObject(StringResolver.jxd(58459));
      this.maximizeButton.ImageActive = null;
      this.maximizeButton.Location = new Point(643, 9);
      this.maximizeButton.Name = StringResolver.jxd(59359);
      this.maximizeButton.Size = new Size(23, 23);
      this.maximizeButton.SizeMode = PictureBoxSizeMode.Zoom;
      this.maximizeButton.TabIndex = 76;
      this.maximizeButton.TabStop = false;
      this.maximizeButton.Zoom = 10;
      this.maximizeButton.Click += new EventHandler(this.maximizeButton_Click);

      // title label
      this.titleLabel.AutoSize = true;
      this.titleLabel.Font = new Font(StringResolver.jxd(54468), 12f, FontStyle.Regular, GraphicsUnit.Point);
      this.titleLabel.ForeColor = Color.White;
      this.titleLabel.Location = new Point(6, 9);
      this.titleLabel.Name = StringResolver.jxd(59278);
      this.titleLabel.Size = new Size(66, 19);
      this.titleLabel.TabIndex = 58;
      this.titleLabel.Text = StringResolver.jxd(58431);

      // browser view
      this.webView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      cyh.rnp(this.webView, null);
      cyi.rnr(this.webView, Color.White);
      this.webView.Location = new Point(0, 38);
      this.webView.Name = StringResolver.jxd(58397);
      this.webView.Size = new Size(707, 398);
      this.webView.TabIndex = 98;
      cyj.rnt(this.webView, 1.0);

      // footer panel
      this.bottomPanel.BackColor = Color.FromArgb(45, 45, 48);
      this.bottomPanel.Controls.Add(this.closeCaptionButton);
      this.bottomPanel.Location = new Point(0, 438);
      this.bottomPanel.Name = StringResolver.jxd(58480);
      this.bottomPanel.Size = new Size(707, 48);
      this.bottomPanel.TabIndex = 99;

      // footer close button
      this.closeCaptionButton.Active = false;
      this.closeCaptionButton.ActiveColor = Color.FromArgb(0, 122, 204);
      this.closeCaptionButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.closeCaptionButton.AutoValidate = AutoValidate.Disable;
      this.closeCaptionButton.BackColor = Color.FromArgb(0, 122, 204);
      this.closeCaptionButton.BackgroundImageLayout = ImageLayout.Stretch;
      this.closeCaptionButton.BackColor = Color.FromArgb(0, 122, 204);
      this.closeCaptionButton.BorderRadius = 20;
      this.closeCaptionButton.ButtonText = StringResolver.jxd(54277);
      this.closeCaptionButton.Cursor = Cursors.Hand;
      this.closeCaptionButton.BorderColor = Color.FromArgb(0, 122, 204);
      this.closeCaptionButton.FlatStyle = FlatStyle.Flat;
      this.closeCaptionButton.Font = new Font(StringResolver.jxd(54468), 11f, FontStyle.Regular, GraphicsUnit.Point);
      this.closeCaptionButton.ForeColor = Color.White;
      this.closeCaptionButton.GlowColor = Color.Transparent;
      this.closeCaptionButton.HoverImage = null;
      this.closeCaptionButton.IconDisabled = null;
      this.closeCaptionButton.IconHover = null;
      this.closeCaptionButton.IconNormal = null;
      this.closeCaptionButton.IconOffsetX = 0;
      this.closeCaptionButton.IconOffsetY = 0;
      this.closeCaptionButton.IconOnLeft = true;
      this.closeCaptionButton.IconRotation = 0.0;
      this.closeCaptionButton.HoverEffect = true;
      this.closeCaptionButton.HoverOpacity = 50.0;
      this.closeCaptionButton.ImageActive = null;
      this.closeCaptionButton.ImageAlign = ContentAlignment.MiddleLeft;
      this.closeCaptionButton.ImeMode = ImeMode.Off;
      this.closeCaptionButton.IsDefault = false;
      this.closeCaptionButton.Location = new Point(438, 3);
      this.closeCaptionButton.Margin = new Padding(4, 5, 4, 5);
      this.closeCaptionButton.Name = StringResolver.jxd(59367);
      this.closeCaptionButton.NormalColor = Color.FromArgb(0, 122, 204);
      this.closeCaptionButton.HoverBackColor = Color.FromArgb(28, 151, 234);
      this.closeCaptionButton.HoverForeColor = Color.White;
      this.closeCaptionButton.ShowFocusRectangle = false;
      this.closeCaptionButton.Size = new Size(262, 40);
      this.closeCaptionButton.SizeMode = PictureBoxSizeMode.Normal;
      this.closeCaptionButton.TabIndex = 56;
      this.closeCaptionButton.Text = StringResolver.jxd(54277);
      this.closeCaptionButton.TextColor = Color.White;
      this.closeCaptionButton.TextFont = new Font(StringResolver.jxd(54468), 11f, FontStyle.Regular, GraphicsUnit.Point);
      this.closeCaptionButton.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.closeCaptionButton.UseVisualStyleBackColor = false;
      this.closeCaptionButton.Zoom = 0;
      this.closeCaptionButton.Click += new EventHandler(this.closeCaptionButton_Click);

      // form
      this.AutoScaleDimensions = new SizeF(96f, 96f);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.ClientSize = new Size(707, 489);
      this.Controls.Add(this.bottomPanel);
      this.Controls.Add(this.webView);
      this.Controls.Add(this.topPanel);
      this.FormBorderStyle = FormBorderStyle.None;
      this.Name = StringResolver.jxd(59217);
      this.AutoScroll = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = StringResolver.jxd(59254);
      this.Load += new EventHandler(this.QlmBrowserFrm_Load);
      this.Resize += new EventHandler(this.QlmBrowserFrm_Resize);
      this.topPanel.ResumeLayout(false);
      this.topPanel.PerformLayout();
      ((ISupportInitialize)(this.minimizeButton)).EndInit();
      ((ISupportInitialize)(this.closeButton)).EndInit();
      ((ISupportInitialize)(this.maximizeButton)).EndInit();
      this.webView.EndInit();
      this.bottomPanel.ResumeLayout(false);
      ((ISupportInitialize)(this.closeCaptionButton)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
