/*
 * Shows a product's privacy policy HTML in an embedded browser, with one button that opens the
 * policy through the product definition and another that records consent. PostInitialize fills the
 * title, browser and logo from ProductDef when one is set, then calls SetFinishButton.
 * SetFinishButton sets the wizard's next-button label and FinishButtonAction from the parent's
 * consent status and activation state. Load and VisibleChanged call it again, so the button
 * follows the page as it appears or hides. NextPage picks the following page from the wizard's
 * mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace QlmControls.v10
{
    [ToolboxItem(false)]
    public partial class wizardPagePrivacyPolicy : QlmWizardPage
    {
        private IContainer components;
        internal PictureBox logoPictureBox;
        private ToolTip toolTip;
        private ErrorProvider errorProvider;
        internal Label titleLabel;
        private TableLayoutPanel tableLayoutPanel;
        internal QlmButton acceptButton;
        internal QlmButton policyButton;
        internal WebBrowser policyBrowser;

        /// <summary>
        /// Hands the base class the table panel, which holds every control on this page, as the
        /// card's content.
        /// </summary>
        protected override Control CardContentControl
        {
            get
            {
                return this.tableLayoutPanel;
            }
        }

        public wizardPagePrivacyPolicy()
        {
            this.InitializeComponent();
            // InitializeComponent must run first, because until then tableLayoutPanel, which
            // CardContentControl returns, is null.
            base.SetCardStyle(true);
            this.titleLabel.Text = QlmLicensePage.PRIVACY_POLICY_TITLE;
            this.acceptButton.Text = QlmLicensePage.ACCEPT;
            this.policyButton.Text = QlmLicensePage.PRIVACY_POLICY;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes toolTip and errorProvider, which were created
            // with it.
            bool flag = disposing && (object?)this.components != null;
            if (flag)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void Initialize(QlmWizardControl parent)
        {
            base.Initialize(parent);
        }

        public override void PostInitialize()
        {
            // Without a ProductDef, the constructor's title, an empty browser and the hidden
            // designer logo remain, but the button is still set and the page shown.
            bool flag = base.ProductDef != null;
            if (flag)
            {
                this.titleLabel.Text = this.wizardParent.PrivacyPolicyTitle;
                // Suppression is turned on before DocumentText is assigned, so it already applies
                // when the supplied HTML loads.
                this.policyBrowser.ScriptErrorsSuppressed = true;
                this.policyBrowser.DocumentText = base.ProductDef.PrivacyPolicyHtml;
                this.logoPictureBox.Image = base.ProductDef.GetLogo(this.logoPictureBox.Image);
            }
            this.SetFinishButton();
            this.Show();
        }

        private void PrivacyPolicyEx_Load(object sender, EventArgs e)
        {
            this.SetFinishButton();
        }

        /// <summary>
        /// Nothing is moved here because the docked TableLayoutPanel positions every control.
        /// </summary>
        public override void PositionControls()
        {
        }

        private void PrivacyPolicyEx_VisibleChanged(object sender, EventArgs e)
        {
            this.SetFinishButton();
        }

        private void cmdPublish_Click(object sender, EventArgs e)
        {
            // Hiding the page afterwards raises VisibleChanged, which reruns SetFinishButton with
            // the new Accepted status.
            this.wizardParent.PrivacyConsentStatus = QlmWizardControl.EPrivacyConsentStatus.Accepted;
            bool isActivated = this.wizardParent.IsActivated;
            if (isActivated)
            {
                this.wizardParent.LoadPrivacyConsent();
            }
            this.Visible = false;
        }

        public override void NextPage()
        {
            // The checks run in order: trial goes to registration, evaluation only with a floating
            // license goes to the floating page, and activated only without one goes to
            // deactivation. Any other case shows this page again.
            bool flag = this.wizardParent.IsInTrialMode();
            if (flag)
            {
                this.wizardParent.GetPage(base.ProductDef.RegisterUserPageIndex).Show();
                return;
            }
            bool flag2 = this.wizardParent.IsInEvaluationMode();
            if (flag2 && this.wizardParent.activationMethodPage.IsFloatingLicenseSelected)
            {
                this.wizardParent.GetPage(base.ProductDef.FloatingLicensePageIndex).Show();
                return;
            }
            bool flag3 = this.wizardParent.IsInActivatedMode();
            if (flag3 && !this.wizardParent.activationMethodPage.IsFloatingLicenseSelected)
            {
                this.wizardParent.GetPage(base.ProductDef.DeactivationPageIndex).Show();
                return;
            }
            this.Show();
        }

        public override void SetFinishButton()
        {
            // For example, Published on the last page gives Finish and clears the extra button.
            // Neither status on an unactivated wizard gives Cancel.
            bool flag = this.wizardParent.PrivacyConsentStatus == QlmWizardControl.EPrivacyConsentStatus.Accepted || this.wizardParent.PrivacyConsentStatus == QlmWizardControl.EPrivacyConsentStatus.Published;
            if (flag)
            {
                bool flag2 = this.wizardParent.IsLastPage(this);
                if (flag2)
                {
                    this.wizardParent.SetNextButton(this, QlmLicensePage.FINISH, true);
                    base.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
                    this.wizardParent.SetExtraButton(null, null);
                }
                else
                {
                    this.wizardParent.SetNextButton(this, QlmLicensePage.NEXT, true);
                    base.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Next;
                }
            }
            else
            {
                bool isActivated = this.wizardParent.IsActivated;
                if (isActivated)
                {
                    this.wizardParent.SetNextButton(this, QlmLicensePage.FINISH, true);
                    base.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
                }
                else
                {
                    this.wizardParent.SetNextButton(this, QlmLicensePage.CANCEL, true);
                    base.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Cancel;
                }
            }
        }

        private void cmdEditPrivacyPolicy_Click(object sender, EventArgs e)
        {
            base.ProductDef.OpenPrivacyPolicy();
        }

        /// <summary>
        /// Builds a three-by-three table. Column 0 is a fixed 48 px for the logo, and two 50%
        /// columns follow. The browser spans both wide columns in the filling middle row, between a
        /// 52 px title row and a 51 px button row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.logoPictureBox = new PictureBox();
            this.titleLabel = new Label();
            this.toolTip = new ToolTip(this.components);
            this.errorProvider = new ErrorProvider(this.components);
            this.tableLayoutPanel = new TableLayoutPanel();
            this.policyButton = new QlmButton();
            this.policyBrowser = new WebBrowser();
            this.acceptButton = new QlmButton();
            ((ISupportInitialize)this.logoPictureBox).BeginInit();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.TabStop = false;
            this.logoPictureBox.Image = Properties.Resources.PrivacyPolicy;
            this.logoPictureBox.Location = new Point(13, 12);
            this.logoPictureBox.Margin = new Padding(8, 12, 8, 8);
            this.logoPictureBox.MinimumSize = new Size(32, 32);
            this.logoPictureBox.Name = StringResolver.GetString(3959);
            this.logoPictureBox.Size = new Size(32, 32);
            this.logoPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            this.logoPictureBox.TabIndex = 52;
            this.logoPictureBox.Visible = false;
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.tableLayoutPanel.SetColumnSpan(this.titleLabel, 2);
            this.titleLabel.Font = new Font(StringResolver.GetString(3925), 20F);
            this.titleLabel.ForeColor = WizardTitleForecolor;
            this.titleLabel.Location = new Point(61, 8);
            this.titleLabel.Margin = new Padding(8);
            this.titleLabel.Name = StringResolver.GetString(64482);
            this.titleLabel.Size = new Size(160, 33);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = StringResolver.GetString(64847);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 48F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.policyButton, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.policyBrowser, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.logoPictureBox, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.titleLabel, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.acceptButton, 2, 2);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new Point(0, 0);
            this.tableLayoutPanel.Name = StringResolver.GetString(6956);
            this.tableLayoutPanel.Padding = new Padding(5, 0, 0, 0);
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 52F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 51F));
            this.tableLayoutPanel.Size = new Size(598, 452);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // policyButton
            // 
            this.policyButton.UseGradient = false;
            this.policyButton.NormalBackColor = WizardButtonBackcolor;
            this.policyButton.AutoSize = true;
            this.policyButton.BackColor = WizardButtonBackcolor;
            this.policyButton.BackgroundImageLayout = ImageLayout.Stretch;
            this.policyButton.BorderRadius = 25;
            this.policyButton.ButtonText = StringResolver.GetString(590);
            this.policyButton.BorderColor = WizardButtonBorderColor;
            this.policyButton.BorderFocusColor = WizardTitleForecolor;
            this.policyButton.Font = new Font(StringResolver.GetString(3925), 12F);
            this.policyButton.IconAlignment = DefaultIconAlignment;
            this.policyButton.Icon = null;
            this.policyButton.HoverIcon = null;
            this.policyButton.PressedIcon = null;
            this.policyButton.DisabledIcon = null;
            this.policyButton.IconLeftPadding = 0;
            this.policyButton.IconRightPadding = 0;
            this.policyButton.EnableRipple = true;
            this.policyButton.RippleOpacity = 0D;
            this.policyButton.EnableAnimation = true;
            this.policyButton.AnimationInterval = 50D;
            this.policyButton.ImeMode = ImeMode.Off;
            this.policyButton.ShowFocusRectangle = false;
            this.policyButton.Location = new Point(57, 377);
            this.policyButton.Margin = new Padding(4, 5, 4, 5);
            this.policyButton.MaximumSize = new Size(0, 31);
            this.policyButton.MinimumSize = new Size(120, 31);
            this.policyButton.Name = StringResolver.GetString(6862);
            this.policyButton.ButtonBackColor = WizardButtonBackcolor;
            this.policyButton.HoverBackColor = WizardButtonHoverBackcolor;
            this.policyButton.HoverForeColor = WizardButtonForecolor;
            this.policyButton.UseVisualStyleBackColor = false;
            this.policyButton.Size = new Size(140, 31);
            this.policyButton.TabIndex = 101;
            this.policyButton.Text = StringResolver.GetString(590);
            this.policyButton.TextAlign = ContentAlignment.MiddleCenter;
            this.policyButton.NormalForeColor = WizardButtonForecolor;
            this.policyButton.TextFont = new Font(StringResolver.GetString(3925), 12F);
            this.policyButton.Click += new EventHandler(this.cmdEditPrivacyPolicy_Click);
            // 
            // policyBrowser
            // 
            this.policyBrowser.BackColor = WizardBodyBackcolor;
            this.tableLayoutPanel.SetColumnSpan(this.policyBrowser, 2);
            this.policyBrowser.Dock = DockStyle.Fill;
            this.policyBrowser.Location = new Point(63, 62);
            this.policyBrowser.Margin = new Padding(10);
            this.policyBrowser.Name = StringResolver.GetString(64920);
            this.policyBrowser.Padding = new Padding(10);
            this.policyBrowser.Size = new Size(525, 300);
            this.policyBrowser.TabIndex = 100;
            // 
            // acceptButton
            // 
            this.acceptButton.UseGradient = false;
            this.acceptButton.NormalBackColor = WizardButtonBackcolor;
            this.acceptButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.acceptButton.AutoSize = true;
            this.acceptButton.BackColor = WizardButtonBackcolor;
            this.acceptButton.BackgroundImageLayout = ImageLayout.Stretch;
            this.acceptButton.BorderRadius = 25;
            this.acceptButton.ButtonText = StringResolver.GetString(602);
            this.acceptButton.BorderColor = WizardButtonBorderColor;
            this.acceptButton.BorderFocusColor = WizardTitleForecolor;
            this.acceptButton.Font = new Font(StringResolver.GetString(3925), 12F);
            this.acceptButton.IconAlignment = DefaultIconAlignment;
            this.acceptButton.Icon = null;
            this.acceptButton.HoverIcon = null;
            this.acceptButton.PressedIcon = null;
            this.acceptButton.DisabledIcon = null;
            this.acceptButton.IconLeftPadding = 0;
            this.acceptButton.IconRightPadding = 0;
            this.acceptButton.EnableRipple = true;
            this.acceptButton.RippleOpacity = 0D;
            this.acceptButton.EnableAnimation = true;
            this.acceptButton.AnimationInterval = 50D;
            this.acceptButton.ImeMode = ImeMode.Off;
            this.acceptButton.ShowFocusRectangle = false;
            this.acceptButton.Location = new Point(386, 377);
            this.acceptButton.Margin = new Padding(4, 5, 8, 5);
            this.acceptButton.MaximumSize = new Size(0, 31);
            this.acceptButton.MinimumSize = new Size(120, 31);
            this.acceptButton.Name = StringResolver.GetString(6892);
            this.acceptButton.ButtonBackColor = WizardButtonBackcolor;
            this.acceptButton.HoverBackColor = WizardButtonHoverBackcolor;
            this.acceptButton.HoverForeColor = WizardButtonForecolor;
            this.acceptButton.UseVisualStyleBackColor = false;
            this.acceptButton.Size = new Size(140, 31);
            this.acceptButton.TabIndex = 11;
            this.acceptButton.Text = StringResolver.GetString(602);
            this.acceptButton.TextAlign = ContentAlignment.MiddleCenter;
            this.acceptButton.NormalForeColor = WizardButtonForecolor;
            this.acceptButton.TextFont = new Font(StringResolver.GetString(3925), 12F);
            this.acceptButton.Click += new EventHandler(this.cmdPublish_Click);
            // 
            // wizardPagePrivacyPolicy
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = WizardBodyBackcolor;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = StringResolver.GetString(6823);
            this.Padding = new Padding(24, 20, 24, 56);
            this.Size = new Size(598, 452);
            this.Title = "";
            this.Load += new EventHandler(this.PrivacyPolicyEx_Load);
            this.VisibleChanged += new EventHandler(this.PrivacyPolicyEx_VisibleChanged);
            ((ISupportInitialize)this.logoPictureBox).EndInit();
            ((ISupportInitialize)this.errorProvider).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
