namespace QlmLicenseWizard
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using QlmLicenseLib;
  using QlmControls.v10;

  public partial class QlmLicenseWizard2 : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QlmLicenseWizard2));
      this.SuspendLayout();
      // Form
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(762, 550);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResolver.Get(7053))));
      this.Name = "QlmLicenseWizard2";
      this.Text = "QlmLicenseWizard2";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.ResumeLayout(false);
    }

    private void InitializeWizardControl()
    {
      System.ComponentModel.ComponentResourceManager resources;
      //
      // qlmWizardControl
      //
      this.qlmWizardControl = new QlmControls.v10.QlmWizardControl(standardLayout, debugMode);
      this.qlmWizardControl.SuspendLayout();
      this.SuspendLayout();
      resources = new System.ComponentModel.ComponentResourceManager(typeof(QlmLicenseWizard2));
      this.qlmWizardControl.BackColor = System.Drawing.Color.Transparent;
      this.qlmWizardControl.Location = new System.Drawing.Point(0, 0);
      this.qlmWizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.qlmWizardControl.Name = StringResolver.Get(52769);
      this.qlmWizardControl.PrivacyConsent = QlmControls.v10.QlmWizardControl.EPrivacyConsentStatus.NotSet;
      this.qlmWizardControl.QlmWelcomePageTitleImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(48096))));
      this.qlmWizardControl.QlmWelcomePageActivateImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(47157))));
      this.qlmWizardControl.WelcomeText = "";
      this.qlmWizardControl.QlmWelcomePageDeactivateImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(47192))));
      this.qlmWizardControl.QlmProductImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(52830))));
      this.qlmWizardControl.QlmPrivacyPolicy = resources.GetString(StringResolver.Get(52593));
      this.qlmWizardControl.TextFont = new System.Drawing.Font("Tahoma", 11F);
      this.qlmWizardControl.HeaderLogoVisible = true;
      this.qlmWizardControl.TitleFont = new System.Drawing.Font("Tahoma", 18F);
      this.qlmWizardControl.HeaderLogoImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(52168))));
      this.qlmWizardControl.Phone = "";
      this.qlmWizardControl.SplashLogoVisible = false;
      this.qlmWizardControl.ProductCode = "";
      this.qlmWizardControl.StatusMessage = "";
      this.qlmWizardControl.QlmProductName = StringResolver.Get(47703);
      this.qlmWizardControl.ProductVersion = StringResolver.Get(52858);
      this.qlmWizardControl.CompanyName = StringResolver.Get(47961);
      this.qlmWizardControl.CompanyLogo = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(48018))));
      this.qlmWizardControl.StandardLayout = standardLayout;
      this.qlmWizardControl.HeaderLogoText = "";
      this.qlmWizardControl.HelpUrl = StringResolver.Get(47847);
      this.qlmWizardControl.HelpImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(47912))));
      this.qlmWizardControl.SplashLogoText = "";
      this.qlmWizardControl.QlmBuyNowUrl = StringResolver.Get(49880);
      this.qlmWizardControl.LinkFont = new System.Drawing.Font("Tahoma", 11F);
      this.qlmWizardControl.ServerName = "";
      this.qlmWizardControl.BuyNowImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(49968))));
      this.qlmWizardControl.FontSize = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.qlmWizardControl.LabelFont = new System.Drawing.Font("Tahoma", 11F);
      this.qlmWizardControl.SkinImage = null;
      this.qlmWizardControl.ButtonFont = new System.Drawing.Font("Tahoma", 11F);
      this.qlmWizardControl.QlmTitlesForeColor = System.Drawing.Color.White;
      this.qlmWizardControl.MaxActivationAttempts = 9;
      this.qlmWizardControl.PanelBackColor = System.Drawing.Color.Transparent;
      this.qlmWizardControl.ForeColor = System.Drawing.Color.Black;
      this.qlmWizardControl.LinkColor = System.Drawing.Color.DodgerBlue;
      this.qlmWizardControl.AccountType = StringResolver.Get(47703);
      this.qlmWizardControl.QlmLicenseBinding = QlmLicenseLib.ELicenseBinding.UserDefined;
      this.qlmWizardControl.EulaText = resources.GetString(StringResolver.Get(47765));
      this.qlmWizardControl.TryNowUrl = StringResolver.Get(51224);
      this.qlmWizardControl.PrivacyPolicyUrl = StringResolver.Get(51447);
      this.qlmWizardControl.ReleaseNotes = "";
      this.qlmWizardControl.TryImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(51602))));
      this.qlmWizardControl.HeaderFont = new System.Drawing.Font("Tahoma", 18F);
      this.qlmWizardControl.HeaderImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(50011))));
      this.qlmWizardControl.SupportEmail = StringResolver.Get(50109);
      this.qlmWizardControl.SupportPhone = StringResolver.Get(50127);
      this.qlmWizardControl.QlmActivateOnlinePageTitleImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(47247))));
      this.qlmWizardControl.QlmDeactivatePageTitleImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(45875))));
      this.qlmWizardControl.QlmFloatingLicensePageTitleImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(45835))));
      this.qlmWizardControl.CompletedPageImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(47335))));
      this.qlmWizardControl.ErrorImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(46047))));
      this.qlmWizardControl.WarningImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(45143))));
      this.qlmWizardControl.RememberMyPassword = true;
      this.qlmWizardControl.ReferenceDate = new System.DateTime(0L);
      this.qlmWizardControl.SubtitleFont = new System.Drawing.Font("Tahoma", 18F);
      this.qlmWizardControl.SkinTitle = StringResolver.Get(51685);
      this.qlmWizardControl.SkinsImage = null;
      this.qlmWizardControl.SplashLogoButton = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(51664))));
      this.qlmWizardControl.SplashLogoUrl = StringResolver.Get(45217);
      this.qlmWizardControl.HeaderLogoState = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(45294))));
      this.qlmWizardControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(51988))));
      this.qlmWizardControl.FooterImage = ((System.Drawing.Image)(resources.GetObject(StringResolver.Get(52152))));
      this.qlmWizardControl.IdleTime = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.qlmWizardControl.TabIndex = 0;
      this.qlmWizardControl.ReleaseDir = "";
      this.qlmWizardControl.QlmClose += new QlmControls.v10.QlmWizardControl.QlmCloseHandler(ProductTabBtCloseClick);
      this.qlmWizardControl.QlmBuyNow += new QlmControls.v10.QlmWizardControl.QlmBuyNowHandler(ProductTabPageBuyClick);
      this.qlmWizardControl.QlmTry += new QlmControls.v10.QlmWizardControl.QlmTryHandler(ProductTabPageTryClick);
      this.qlmWizardControl.QlmCancel += new QlmControls.v10.QlmWizardControl.QlmCancelHandler(ProductTabBtnCancelClick);
      this.qlmWizardControl.QlmActivate += new QlmControls.v10.QlmWizardControl.QlmActivateHandler(ProductTabPageActivate);
      this.qlmWizardControl.QlmDeactivate += new QlmControls.v10.QlmWizardControl.QlmDeactivateHandler(ProductTabPageDeactivate);
      this.qlmWizardControl.QlmRegisterFloatingLicense += new QlmControls.v10.QlmWizardControl.QlmRegisterFloatingLicenseHandler(ProductTabPageRegisterFloatingLicense);
      this.Controls.Add(this.qlmWizardControl);
      // The pages get their wizard and the start page before the form shows; PostInitialize runs
      // again once the settings are applied.
      this.qlmWizardControl.PostInitialize();
      this.qlmWizardControl.ResumeLayout();
      this.ResumeLayout(false);
    }
  }

}
