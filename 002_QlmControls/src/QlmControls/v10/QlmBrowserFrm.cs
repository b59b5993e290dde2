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
    private WebClient webClient = cxl.rlx();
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
      InitializeComponent();
      ApplyFirstAvailableSetting();
      // -1 from the size helpers means "keep the designer size" for that dimension. Width and
      // height are applied independently.
      if (WidthRounder.qum(ref sz) != -1)
        cxo.rmd(this, WidthRounder.qum(ref sz));
      if (HeightRounder.quu(ref sz) != -1)
        HeightApplier.qvm(this, HeightRounder.quu(ref sz));
      TextSetter.kga(this.titleLabel, title);
      // When this check on the caption passes, the footer button takes a default caption instead
      // of the one passed in.
      if (!FileChecker.kji(closeCaption))
        TextSetter.kga(this.closeCaptionButton, closeCaption);
      else
        TextSetter.kga(this.closeCaptionButton, cxp.rmf());
      FormLayoutManager.rci(this, this.topPanel, null, null, null, this.titleLabel);
      SingletonHolder435.pdx(this, ControlStyles.ResizeRedraw, true);
      cxq.rmh(this.webView, UriFactory.lml(url));
      // Layout runs once after sizing, because the resize handler only fires on later size
      // changes.
      LayoutControls();
    }

    /// <summary>
    /// Tries four settings in a fixed order, and the first one that passes the check wins. If all
    /// four fail the check, nothing is written.
    /// </summary>
    private void ApplyFirstAvailableSetting()
    {
      string str = cxs.rml(StringResolver.jxd(56403));
      if (FileChecker.kji(str))
      {
        str = cxs.rml(StringResolver.jxd(56504));
        if (FileChecker.kji(str))
        {
          str = cxs.rml(StringResolver.jxd(56508));
          if (FileChecker.kji(str))
            str = cxs.rml(StringResolver.jxd(56491));
        }
      }
      if (FileChecker.kji(str))
        return;
      cxt.rmn(StringResolver.jxd(56480), str);
    }

    private void closeButton_Click(object sender, EventArgs e) => FormCloser2.lfn(this);

    private void closeCaptionButton_Click(object sender, EventArgs e) => FormCloser2.lfn(this);

    protected override void WndProc(ref Message m)
    {
      // 132 is the Win32 hit-test message. Answering it makes the borderless form draggable and
      // resizable without a system frame.
      if (cjm.qka(ref m) == 132)
      {
        Point point;
        nint lParam = cxu.rmp(ref m);
        point = new Point(cxv.rmr(ref lParam));
        point = cxw.rmt(this, point);
        // Any point in the top 32 pixels reports caption (2), so the whole title strip drags the
        // window. This test runs first, so it wins over the grip test.
        if (SingletonHolder477.phe(ref point) < CaptionHeight)
        {
          cxx.rmv(ref m, IntPtrConverter.lsd(2));
          return;
        }
        int x = SingletonHolder476.phc(ref point);
        Size size = cxy.rmx(this);
        // Only a 16×16 square at the bottom-right reports the bottom-right sizing border (17).
        // Other edges fall through to default handling and cannot resize.
        if (x >= WidthRounder.qum(ref size) - ResizeGripSize)
        {
          int y = SingletonHolder477.phe(ref point);
          size = cxy.rmx(this);
          if (y >= HeightRounder.quu(ref size) - ResizeGripSize)
          {
            cxx.rmv(ref m, IntPtrConverter.lsd(17));
            return;
          }
        }
      }
      // All other messages, and points outside both zones, go to the base handler.
      base.WndProc(ref m);
    }

    private void minimizeButton_Click(object sender, EventArgs e)
    {
      try
      {
        // Failures when minimizing are swallowed without logging, unlike maximize.
        cya.rnb(this, FormWindowState.Minimized);
      }
      catch
      {
      }
    }

    private void maximizeButton_Click(object sender, EventArgs e)
    {
      try
      {
        // Toggles between maximized and normal. A minimized state also goes back to normal.
        if (cyb.rnd(this) == FormWindowState.Normal)
          cya.rnb(this, FormWindowState.Maximized);
        else
          cya.rnb(this, FormWindowState.Normal);
      }
      catch (Exception ex)
      {
        LogWriter.knw(ExceptionFormatter.kmi(ex));
      }
    }

    private void QlmBrowserFrm_Load(object sender, EventArgs e)
    {
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color ForeColorControls
    {
      // The theme setters left empty ignore the wizard theme for this form. Only FormBackColor
      // takes effect.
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
      set
      {
        cyc.rnf(this, value);
        ButtonBackColorApplier.rda(this.closeButton, value);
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

    private void LayoutControls()
    {
      // Vertical stack under the title bar with 8-pixel side margins. For example, with client
      // 707×489 and footer height 48, the view is 691 wide and 489-16-48-20 = 405 high.
      cbt.puo(this.webView, cgq.qei(this.topPanel));
      cbw.puu(this.webView, 8);
      HeightSetter.qeq(this.webView, ControlHeightProvider.kii(this) - 16 - SingletonHolder455.pfm(this.bottomPanel) - 20);
      cgs.qem(this.webView, ControlWidthProvider.kie(this) - 16);
      cbt.puo(this.bottomPanel, cgq.qei(this.webView));
      cbw.puu(this.bottomPanel, 8);
      cgs.qem(this.bottomPanel, ControlWidthProvider.kie(this) - 16);
      // Right-aligns the footer button with a 10-pixel gap. For example, 691-262-10 = 419.
      cbw.puu(this.closeCaptionButton, LabelWidthProvider.kig(this.bottomPanel) - LabelWidthProvider.kig(this.closeCaptionButton) - 10);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        ComponentDisposer.kmq(this.components);
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (QlmBrowserFrm));
      this.components = ContainerFactory.lgf();
      this.topPanel = PanelFactory2.rgz();
      this.minimizeButton = ButtonFactory2.rhf();
      this.closeButton = ButtonFactory2.rhf();
      this.maximizeButton = ButtonFactory2.rhf();
      this.titleLabel = LabelFactory.kgu();
      this.webView = cyd.rnh();
      this.bottomPanel = PanelFactory2.rgz();
      this.closeCaptionButton = ButtonFactory2.rhf();
      ControlDisposer.pvu(this.topPanel);
      ControlEventDetacher.kva(this.minimizeButton);
      ControlEventDetacher.kva(this.closeButton);
      ControlEventDetacher.kva(this.maximizeButton);
      ControlEventDetacher.kva(this.webView);
      ControlDisposer.pvu(this.bottomPanel);
      ControlEventDetacher.kva(this.closeCaptionButton);
      ControlLayoutResetter.kvc(this);

      // title bar panel
      BackColorSetter3.kgk(this.topPanel, BackgroundColorProvider.pwu());
      ControlAdder.khk(ControlsAccessor.pwo(this.topPanel), this.minimizeButton);
      ControlAdder.khk(ControlsAccessor.pwo(this.topPanel), this.closeButton);
      ControlAdder.khk(ControlsAccessor.pwo(this.topPanel), this.maximizeButton);
      ControlAdder.khk(ControlsAccessor.pwo(this.topPanel), this.titleLabel);
      DockSetter.kgq(this.topPanel, DockStyle.Top);
      LocationSetter.kik(this.topPanel, new Point(0, 0));
      TextSetter2.kvi(this.topPanel, StringResolver.jxd(55218));
      SingletonHolder459.pfu(this.topPanel, new Size(707, 38));
      TabIndexSetter.law(this.topPanel, 95);

      // minimize button
      AnchorSetter.qcc(this.minimizeButton, AnchorStyles.Top | AnchorStyles.Right);
      BackColorSetter3.kgk(this.minimizeButton, LabelAlignmentProvider.kha());
      cye.rnj(this.minimizeButton, (Image) oy.kvm(componentResourceManager, StringResolver.jxd(59385)));
      cwl.rjx(this.minimizeButton, null);
      LocationSetter.kik(this.minimizeButton, new Point(614, 3));
      TextSetter2.kvi(this.minimizeButton, StringResolver.jxd(59371));
      SingletonHolder459.pfu(this.minimizeButton, new Size(23, 47));
      cwq.rkh(this.minimizeButton, PictureBoxSizeMode.Zoom);
      TabIndexSetter.law(this.minimizeButton, 78);
      cyf.rnl(this.minimizeButton, false);
      cwt.rkn(this.minimizeButton, 10);
      ClickBinder.pxi(this.minimizeButton, new EventHandler(this.minimizeButton_Click));

      // close button
      AnchorSetter.qcc(this.closeButton, AnchorStyles.Top | AnchorStyles.Right);
      BackColorSetter3.kgk(this.closeButton, LabelAlignmentProvider.kha());
      cye.rnj(this.closeButton, (Image) oy.kvm(componentResourceManager, StringResolver.jxd(58474)));
      cwl.rjx(this.closeButton, null);
      LocationSetter.kik(this.closeButton, new Point(672, 9));
      TextSetter2.kvi(this.closeButton, StringResolver.jxd(55126));
      SingletonHolder459.pfu(this.closeButton, new Size(23, 23));
      cwq.rkh(this.closeButton, PictureBoxSizeMode.Zoom);
      TabIndexSetter.law(this.closeButton, 77);
      cyf.rnl(this.closeButton, false);
      cwt.rkn(this.closeButton, 10);
      ClickBinder.pxi(this.closeButton, new EventHandler(this.closeButton_Click));

      // maximize button
      AnchorSetter.qcc(this.maximizeButton, AnchorStyles.Top | AnchorStyles.Right);
      BackColorSetter3.kgk(this.maximizeButton, LabelAlignmentProvider.kha());
      cye.rnj(this.maximizeButton, (Image) oy.kvm(componentResourceManager, StringResolver.jxd(58459)));
      cwl.rjx(this.maximizeButton, null);
      LocationSetter.kik(this.maximizeButton, new Point(643, 9));
      TextSetter2.kvi(this.maximizeButton, StringResolver.jxd(59359));
      SingletonHolder459.pfu(this.maximizeButton, new Size(23, 23));
      cwq.rkh(this.maximizeButton, PictureBoxSizeMode.Zoom);
      TabIndexSetter.law(this.maximizeButton, 76);
      cyf.rnl(this.maximizeButton, false);
      cwt.rkn(this.maximizeButton, 10);
      ClickBinder.pxi(this.maximizeButton, new EventHandler(this.maximizeButton_Click));

      // title label
      AutoSizeSetter.kgw(this.titleLabel, true);
      FontWriter.khe(this.titleLabel, cyg.rnn(StringResolver.jxd(54468), 12f, FontStyle.Regular, GraphicsUnit.Point));
      ColorWriter.kgo(this.titleLabel, ColorPalette.kgm());
      LocationSetter.kik(this.titleLabel, new Point(6, 9));
      TextSetter2.kvi(this.titleLabel, StringResolver.jxd(59278));
      SingletonHolder459.pfu(this.titleLabel, new Size(66, 19));
      TabIndexSetter.law(this.titleLabel, 58);
      TextSetter.kga(this.titleLabel, StringResolver.jxd(58431));

      // browser view
      AnchorSetter.qcc(this.webView, AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
      cyh.rnp(this.webView, null);
      cyi.rnr(this.webView, ColorPalette.kgm());
      LocationSetter.kik(this.webView, new Point(0, 38));
      TextSetter2.kvi(this.webView, StringResolver.jxd(58397));
      SingletonHolder459.pfu(this.webView, new Size(707, 398));
      TabIndexSetter.law(this.webView, 98);
      cyj.rnt(this.webView, 1.0);

      // footer panel
      BackColorSetter3.kgk(this.bottomPanel, BackgroundColorProvider.pwu());
      ControlAdder.khk(ControlsAccessor.pwo(this.bottomPanel), this.closeCaptionButton);
      LocationSetter.kik(this.bottomPanel, new Point(0, 438));
      TextSetter2.kvi(this.bottomPanel, StringResolver.jxd(58480));
      SingletonHolder459.pfu(this.bottomPanel, new Size(707, 48));
      TabIndexSetter.law(this.bottomPanel, 99);

      // footer close button
      cvt.rin(this.closeCaptionButton, false);
      ButtonBackColorSetter.rco(this.closeCaptionButton, cvu.rip());
      AnchorSetter.qcc(this.closeCaptionButton, AnchorStyles.Top | AnchorStyles.Right);
      cvv.rir(this.closeCaptionButton, AutoValidate.Disable);
      BackColorSetter3.kgk(this.closeCaptionButton, cvu.rip());
      cjz.qla(this.closeCaptionButton, ImageLayout.Stretch);
      ButtonBackColorApplier.rda(this.closeCaptionButton, ColorDefaults.pxg());
      ButtonRadiusRenderer.rbk(this.closeCaptionButton, 20);
      cvw.rit(this.closeCaptionButton, StringResolver.jxd(54277));
      cvy.rix(this.closeCaptionButton, cvx.riv());
      cvz.riz(this.closeCaptionButton, ColorDefaults.pxg());
      cke.qlk(this.closeCaptionButton, FlatStyle.Flat);
      FontWriter.khe(this.closeCaptionButton, cyg.rnn(StringResolver.jxd(54468), 11f, FontStyle.Regular, GraphicsUnit.Point));
      ColorWriter.kgo(this.closeCaptionButton, ColorPalette.kgm());
      cwa.rjb(this.closeCaptionButton, LabelAlignmentProvider.kha());
      cwb.rjd(this.closeCaptionButton, null);
      cwc.rjf(this.closeCaptionButton, null);
      cwd.rjh(this.closeCaptionButton, null);
      cwe.rjj(this.closeCaptionButton, null);
      cwf.rjl(this.closeCaptionButton, 0);
      cwg.rjn(this.closeCaptionButton, 0);
      cwh.rjp(this.closeCaptionButton, true);
      cwi.rjr(this.closeCaptionButton, 0.0);
      cwj.rjt(this.closeCaptionButton, true);
      cwk.rjv(this.closeCaptionButton, 50.0);
      cwl.rjx(this.closeCaptionButton, null);
      cwm.rjz(this.closeCaptionButton, ContentAlignment.MiddleLeft);
      cwn.rkb(this.closeCaptionButton, ImeMode.Off);
      cwo.rkd(this.closeCaptionButton, false);
      LocationSetter.kik(this.closeCaptionButton, new Point(438, 3));
      ckd.qli(this.closeCaptionButton, new Padding(4, 5, 4, 5));
      TextSetter2.kvi(this.closeCaptionButton, StringResolver.jxd(59367));
      ButtonBackColorSyncer.rcq(this.closeCaptionButton, cvu.rip());
      ButtonHoverBackColorSetter.rcu(this.closeCaptionButton, qo.kyq());
      ButtonHoverForeColorSetter.rcw(this.closeCaptionButton, ColorPalette.kgm());
      cwp.rkf(this.closeCaptionButton, false);
      SingletonHolder459.pfu(this.closeCaptionButton, new Size(262, 40));
      cwq.rkh(this.closeCaptionButton, PictureBoxSizeMode.Normal);
      TabIndexSetter.law(this.closeCaptionButton, 56);
      TextSetter.kga(this.closeCaptionButton, StringResolver.jxd(54277));
      ButtonForeColorSetter.rcs(this.closeCaptionButton, ColorPalette.kgm());
      ButtonFontWriter.rkj(this.closeCaptionButton, cyg.rnn(StringResolver.jxd(54468), 11f, FontStyle.Regular, GraphicsUnit.Point));
      cws.rkl(this.closeCaptionButton, TextImageRelation.ImageBeforeText);
      ButtonStyleSetter.pwk(this.closeCaptionButton, false);
      cwt.rkn(this.closeCaptionButton, 0);
      ClickBinder.pxi(this.closeCaptionButton, new EventHandler(this.closeCaptionButton_Click));

      // form
      AutoScaleSizeSetter.lgh(this, new SizeF(96f, 96f));
      AutoScaleModeSetter.lgj(this, AutoScaleMode.Dpi);
      ClientSizeSetter.lgl(this, new Size(707, 489));
      ControlAdder.khk(BindingProvider.khi(this), this.bottomPanel);
      ControlAdder.khk(BindingProvider.khi(this), this.webView);
      ControlAdder.khk(BindingProvider.khi(this), this.topPanel);
      FormBorderSetter.lgn(this, FormBorderStyle.None);
      FormTextSetter.lgr(this, StringResolver.jxd(59217));
      AutoScrollSetter.qcu(this, false);
      StartPositionSetter.kpy(this, FormStartPosition.CenterParent);
      TextSetter.kga(this, StringResolver.jxd(59254));
      EventBinder.qcw(this, new EventHandler(this.QlmBrowserFrm_Load));
      ClickBinder2.qwa(this, new EventHandler(this.QlmBrowserFrm_Resize));
      EnabledSetter.pxs(this.topPanel, false);
      ControlRefresher.pxu(this.topPanel);
      PictureBoxDisposer.lbo(this.minimizeButton);
      PictureBoxDisposer.lbo(this.closeButton);
      PictureBoxDisposer.lbo(this.maximizeButton);
      PictureBoxDisposer.lbo(this.webView);
      EnabledSetter.pxs(this.bottomPanel, false);
      PictureBoxDisposer.lbo(this.closeCaptionButton);
      ControlVisibilitySetter.lbq(this, false);
    }
  }
}
