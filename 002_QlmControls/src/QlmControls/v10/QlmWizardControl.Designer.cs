using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QlmLicenseLib;
using System.Security.Cryptography.X509Certificates;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace QlmControls.v10
{
    /// <summary>
    /// License wizard
    /// </summary>
    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
        private void BuildLayout()
        {
            // The container owns every component created with it (the image lists and the tool tip
            // below), so disposing it disposes them too.
            components = new Container();
            // Resources are looked up under the keys "logoPictureBox.Image",
            // "activationImageList.ImageStream" and "largeImageList.ImageStream", so renaming
            // those keys breaks the lookups below.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QlmWizardControl));
            headerPanel = new Panel();
            tryButton = new QlmButton();
            statusLabel = new Label();
            backButton = new QlmButton();
            NextButton = new QlmButton();
            logoPictureBox = new PictureBox();
            buttonPanel = new Panel();
            navigationPanel = new Panel();
            linkEULA = new LinkLabel();
            TitleLabel = new Label();
            contentPanel = new Panel();
            // The ten pages are all created here and stacked in one panel. Each one is docked to
            // fill it, so which page shows depends on visibility and z-order, not on position.
            welcomePage = new wizardPageWelcome();
            BundlePage = new wizardPageBundle();
            activationMethodPage = new wizardPageActivationMethod();
            privacyPolicyPage = new wizardPagePrivacyPolicy();
            eulaPage = new wizardPageEula();
            registerUserPage = new wizardPageRegisterUser();
            floatingLicensePage = new wizardPageFloatingLicense();
            deactivationPage = new wizardPageDeactivation();
            offlineActivationPage = new wizardPageOfflineActivation();
            onlineActivationPage = new wizardPageOnlineActivation();
            footerPanel = new Panel();
            footerPanel2 = new Panel();
            buttonLayoutPanel = new TableLayoutPanel();
            CancelButton = new QlmButton();
            BackButton = new QlmButton();
            FinishButton = new QlmButton();
            folderBrowserDialog = new FolderBrowserDialog();
            activationImageList = new ImageList(components);
            openFileDialog = new OpenFileDialog();
            largeImageList = new ImageList(components);
            toolTip = new ToolTip(components);
            // Layout is suspended on every container that gets children and is resumed at the end,
            // so each panel lays out once. Every SuspendLayout below needs a matching
            // ResumeLayout, and every BeginInit a matching EndInit.
            headerPanel.SuspendLayout();
            ((ISupportInitialize)tryButton).BeginInit();
            ((ISupportInitialize)backButton).BeginInit();
            ((ISupportInitialize)NextButton).BeginInit();
            ((ISupportInitialize)logoPictureBox).BeginInit();
            buttonPanel.SuspendLayout();
            navigationPanel.SuspendLayout();
            contentPanel.SuspendLayout();
            footerPanel.SuspendLayout();
            buttonLayoutPanel.SuspendLayout();
            ((ISupportInitialize)CancelButton).BeginInit();
            ((ISupportInitialize)BackButton).BeginInit();
            ((ISupportInitialize)FinishButton).BeginInit();
            // This suspends layout on the control itself. It is matched by the final
            // ResumeLayout(false).
            SuspendLayout();
            // 
            // headerPanel
            // 
            headerPanel.BackColor = Color.SteelBlue;
            // The header holds the two small corner buttons and the status text.
            headerPanel.Controls.Add(tryButton);
            headerPanel.Controls.Add(statusLabel);
            headerPanel.Controls.Add(backButton);
            headerPanel.Dock = DockStyle.Top;
            headerPanel.Location = new Point(0, 0);
            headerPanel.Name = "headerPanel";
            // The height of 38 matches the footer, so header and footer frame the content equally.
            headerPanel.Size = new Size(762, 38);
            headerPanel.TabIndex = 10;
            // The header panel's mouse events and the control's own mouse events are wired to
            // separate handlers. Both sets must stay wired to get the same behaviour over either
            // surface.
            headerPanel.MouseDown += new MouseEventHandler(RaiseMouseDownEvent);
            headerPanel.MouseMove += new MouseEventHandler(RaiseMouseMoveEvent);
            headerPanel.MouseUp += new MouseEventHandler(RaiseMouseWheelEvent);
            // 
            // tryButton
            // 
            tryButton.AllowAnimation = false;
            tryButton.ActiveBackColor = Color.Transparent;
            // Anchoring to Top and Right keeps the button a fixed distance from the right edge
            // when the header widens. For example, at a width of 762 it sits at 686, which is 48
            // px from the edge.
            tryButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            tryButton.AutoValidate = AutoValidate.Disable;
            tryButton.BackColor = Color.Transparent;
            tryButton.BorderColor = Color.SteelBlue;
            tryButton.BorderRadius = 6;
            tryButton.ButtonText = null;
            tryButton.DisabledBackColor = Color.SteelBlue;
            tryButton.FlatStyle = FlatStyle.Flat;
            tryButton.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            tryButton.ForeColor = Color.Black;
            tryButton.GlowColor = Color.Empty;
            // The same image is used for normal and hover, so hovering gives no visual change
            // here.
            tryButton.Image = Properties.Resources.Minimize;
            tryButton.DisabledImage = null;
            tryButton.PressedImage = null;
            tryButton.CheckedImage = null;
            tryButton.ImageOffsetX = 0;
            tryButton.ImageOffsetY = 0;
            tryButton.IsRounded = false;
            tryButton.ShadowDepth = 0D;
            tryButton.ShowShadow = false;
            tryButton.BorderThickness = 0D;
            tryButton.HoverImage = Properties.Resources.Minimize;
            tryButton.SelectedImage = null;
            tryButton.ImageAlign = ContentAlignment.MiddleLeft;
            tryButton.UseHoverEffect = false;
            tryButton.Location = new Point(686, 3);
            tryButton.Name = "tryButton";
            tryButton.NormalColor = Color.Transparent;
            tryButton.HoverBackColor = Color.SteelBlue;
            tryButton.HoverForeColor = Color.White;
            tryButton.Padding = new Padding(5);
            tryButton.ShowBorder = false;
            tryButton.Size = new Size(28, 28);
            tryButton.ImageSizeMode = PictureBoxSizeMode.Zoom;
            tryButton.TabIndex = 22;
            // The header buttons are left out of the tab order, so keyboard navigation moves only
            // through the footer and page controls.
            tryButton.TabStop = false;
            tryButton.TextColor = Color.Black;
            tryButton.TextFont = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            tryButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            tryButton.UseVisualStyleBackColor = false;
            tryButton.ZoomFactor = 10;
            // Clicking this corner button runs MinimizeHost.
            tryButton.Click += new EventHandler(MinimizeHost);
            // 
            // statusLabel
            // 
            statusLabel.AutoSize = true;
            statusLabel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point);
            statusLabel.ForeColor = Color.White;
            statusLabel.Location = new Point(3, 10);
            // The Name set here differs from the field name. Code that finds controls by Name must
            // use "labelType".
            statusLabel.Name = "labelType";
            statusLabel.Size = new Size(120, 19);
            statusLabel.TabIndex = 21;
            // This text is only the design-time default. Its AutoSize setting resizes the label to
            // fit whatever text is assigned later.
            statusLabel.Text = "Click the 'I Agree' button to continue:";
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // backButton
            // 
            backButton.AllowAnimation = false;
            backButton.ActiveBackColor = Color.Transparent;
            // The button is anchored to the right like tryButton. 726 + 28 = 754 leaves an 8 px
            // margin inside the 762 px header.
            backButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            backButton.AutoValidate = AutoValidate.Disable;
            backButton.BackColor = Color.Transparent;
            backButton.BorderColor = Color.SteelBlue;
            backButton.BorderRadius = 6;
            backButton.ButtonText = null;
            backButton.DisabledBackColor = Color.SteelBlue;
            backButton.FlatStyle = FlatStyle.Flat;
            backButton.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            backButton.ForeColor = Color.Black;
            backButton.GlowColor = Color.Empty;
            backButton.Image = Properties.Resources.Close;
            backButton.DisabledImage = null;
            backButton.PressedImage = null;
            backButton.CheckedImage = null;
            backButton.ImageOffsetX = 0;
            backButton.ImageOffsetY = 0;
            backButton.IsRounded = false;
            backButton.ShadowDepth = 0D;
            backButton.ShowShadow = false;
            backButton.BorderThickness = 0D;
            backButton.HoverImage = Properties.Resources.Close;
            backButton.SelectedImage = null;
            backButton.ImageAlign = ContentAlignment.MiddleLeft;
            backButton.UseHoverEffect = false;
            backButton.Location = new Point(726, 3);
            backButton.Name = "backButton";
            backButton.NormalColor = Color.Transparent;
            backButton.HoverBackColor = Color.SteelBlue;
            backButton.HoverForeColor = Color.White;
            backButton.Padding = new Padding(5);
            backButton.ShowBorder = false;
            backButton.Size = new Size(28, 28);
            backButton.ImageSizeMode = PictureBoxSizeMode.Zoom;
            backButton.TabIndex = 6;
            backButton.TabStop = false;
            backButton.TextColor = Color.Black;
            backButton.TextFont = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            backButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            backButton.UseVisualStyleBackColor = false;
            backButton.ZoomFactor = 10;
            // Clicking this corner button runs HandleFormClosing.
            backButton.Click += new EventHandler(HandleFormClosing);
            // 
            // NextButton
            // 
            NextButton.AllowAnimation = true;
            NextButton.ActiveBackColor = Color.RoyalBlue;
            // AutoSize, together with MinimumSize and MaximumSize below, lets the button grow with
            // its text while keeping at least 100 px of width and at most 29 px of height.
            NextButton.AutoSize = true;
            NextButton.AutoValidate = AutoValidate.Disable;
            NextButton.BackColor = Color.RoyalBlue;
            NextButton.BackgroundImageLayout = ImageLayout.Stretch;
            NextButton.BorderColor = Color.SteelBlue;
            NextButton.BorderRadius = 25;
            NextButton.ButtonText = "Next";
            NextButton.Cursor = Cursors.Default;
            NextButton.DisabledBackColor = Color.SteelBlue;
            // Fill docking sizes the button to its table cell. The Location and Size below are
            // only design-time values that the table layout overrides.
            NextButton.Dock = DockStyle.Fill;
            NextButton.FlatStyle = FlatStyle.Flat;
            NextButton.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point);
            NextButton.ForeColor = Color.White;
            NextButton.GlowColor = Color.Transparent;
            NextButton.Image = null;
            NextButton.DisabledImage = null;
            NextButton.PressedImage = null;
            NextButton.CheckedImage = null;
            NextButton.ImageOffsetX = 0;
            NextButton.ImageOffsetY = 0;
            NextButton.IsRounded = true;
            NextButton.ShadowDepth = 0D;
            NextButton.ShowShadow = false;
            NextButton.BorderThickness = 1D;
            NextButton.SelectedImage = null;
            NextButton.ImageAlign = ContentAlignment.MiddleLeft;
            NextButton.UseHoverEffect = true;
            NextButton.Location = new Point(398, 4);
            NextButton.Margin = new Padding(4);
            // A width of 0 in MaximumSize means no width limit. Only the height is capped, at 29.
            NextButton.MaximumSize = new Size(0, 29);
            NextButton.MinimumSize = new Size(100, 0);
            NextButton.Name = "NextButton";
            NextButton.NormalColor = Color.RoyalBlue;
            NextButton.HoverBackColor = Color.DodgerBlue;
            NextButton.HoverForeColor = Color.FromArgb(200, 200, 200);
            NextButton.ShowBorder = true;
            NextButton.Size = new Size(124, 29);
            NextButton.ImageSizeMode = PictureBoxSizeMode.Normal;
            NextButton.TabIndex = 4;
            NextButton.Text = "Next";
            NextButton.TextColor = Color.White;
            NextButton.TextFont = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point);
            NextButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            NextButton.UseVisualStyleBackColor = false;
            NextButton.ZoomFactor = 0;
            // NextButton is wired to HandleShown when its enabled state changes and to HandleLoad
            // when clicked. Toggling Enabled elsewhere runs that handler.
            NextButton.EnabledChanged += new EventHandler(HandleShown);
            NextButton.Click += new EventHandler(HandleLoad);
            // 
            // logoPictureBox
            // 
            logoPictureBox.Enabled = false;
            // The cast expects the resource to hold an Image.
            logoPictureBox.Image = (Image)resources.GetObject("logoPictureBox.Image");
            logoPictureBox.Name = "logoPictureBox";
            logoPictureBox.Size = new Size(90, 60);
            logoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            logoPictureBox.TabIndex = 1;
            logoPictureBox.TabStop = false;
            // 
            // buttonPanel
            // 
            buttonPanel.BackColor = Color.RoyalBlue;
            // This left-docked panel starts hidden. While hidden it takes no space, so the content
            // panel fills the width it would otherwise use.
            buttonPanel.Dock = DockStyle.Left;
            buttonPanel.Location = new Point(0, 38);
            buttonPanel.Name = "buttonPanel";
            // 102 wide by 512 tall: 512 = 550 − 38, the control height minus the header.
            buttonPanel.Size = new Size(102, 512);
            buttonPanel.TabIndex = 9;
            buttonPanel.Visible = false;
            // 
            // navigationPanel
            // 
            navigationPanel.AutoSize = true;
            navigationPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            navigationPanel.Controls.Add(linkEULA);
            navigationPanel.Controls.Add(TitleLabel);
            navigationPanel.Dock = DockStyle.Left;
            navigationPanel.Location = new Point(0, 0);
            navigationPanel.Name = "navigationPanel";
            navigationPanel.Size = new Size(160, 38);
            navigationPanel.TabIndex = 13;
            // 
            // linkEULA
            // 
            linkEULA.Anchor = AnchorStyles.Left;
            linkEULA.AutoSize = true;
            linkEULA.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point);
            linkEULA.Location = new Point(24, 1);
            linkEULA.Name = "linkEULA";
            linkEULA.Size = new Size(31, 15);
            linkEULA.TabIndex = 25;
            linkEULA.TabStop = true;
            linkEULA.Text = "Show";
            linkEULA.TextAlign = ContentAlignment.MiddleLeft;
            // Clicking the link runs OpenLinkLabelUrl.
            linkEULA.LinkClicked += new LinkLabelLinkClickedEventHandler(OpenLinkLabelUrl);
            // 
            // TitleLabel
            // 
            TitleLabel.Anchor = AnchorStyles.Left;
            TitleLabel.AutoSize = true;
            TitleLabel.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point);
            TitleLabel.ForeColor = Color.FromArgb(64, 64, 64);
            TitleLabel.Location = new Point(24, 18);
            // The Name is "label1", not the field name. Lookups by Name must use that string.
            TitleLabel.Name = "label1";
            TitleLabel.Size = new Size(51, 13);
            TitleLabel.TabIndex = 24;
            TitleLabel.Text = "View The";
            TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // contentPanel
            // 
            contentPanel.Controls.Add(welcomePage);
            contentPanel.Controls.Add(BundlePage);
            contentPanel.Controls.Add(activationMethodPage);
            contentPanel.Controls.Add(privacyPolicyPage);
            contentPanel.Controls.Add(eulaPage);
            contentPanel.Controls.Add(registerUserPage);
            contentPanel.Controls.Add(floatingLicensePage);
            contentPanel.Controls.Add(deactivationPage);
            contentPanel.Controls.Add(offlineActivationPage);
            contentPanel.Controls.Add(onlineActivationPage);
            // Fill takes whatever the header, footer and left panel leave free. At design size
            // that is 762 − 102 = 660 by 550 − 38 = 512.
            contentPanel.Dock = DockStyle.Fill;
            contentPanel.Location = new Point(102, 38);
            // The Name "touchPanel" differs from the field name.
            contentPanel.Name = "touchPanel";
            contentPanel.Size = new Size(660, 512);
            contentPanel.TabIndex = 11;
            // 
            // welcomePage
            // 
            welcomePage.BackColor = SystemColors.Control;
            welcomePage.Cursor = Cursors.Default;
            welcomePage.Dock = DockStyle.Fill;
            // Every page here is set to the Finish action. Pages that need a different footer
            // behaviour must change it after construction.
            welcomePage.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
            welcomePage.Location = new Point(0, 0);
            welcomePage.Margin = new Padding(4);
            welcomePage.Name = "welcomePage";
            welcomePage.Size = new Size(660, 512);
            welcomePage.TabIndex = 3;
            // WizardControl is left null on every page in this method, so pages cannot reach the
            // wizard through it until it is assigned elsewhere.
            welcomePage.WizardControl = null;
            // 
            // BundlePage
            // 
            BundlePage.BackColor = SystemColors.Control;
            BundlePage.Cursor = Cursors.Default;
            BundlePage.Dock = DockStyle.Fill;
            BundlePage.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
            BundlePage.Location = new Point(0, 0);
            BundlePage.Margin = new Padding(4);
            BundlePage.Name = "BundlePage";
            BundlePage.Size = new Size(660, 512);
            BundlePage.TabIndex = 3;
            BundlePage.WizardControl = null;
            // This is the only page hidden at design time, so it stays out of view even when the
            // others are shown.
            BundlePage.Visible = false;
            // 
            // activationMethodPage
            // 
            activationMethodPage.BackColor = SystemColors.Control;
            activationMethodPage.Dock = DockStyle.Fill;
            activationMethodPage.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
            activationMethodPage.Location = new Point(0, 0);
            activationMethodPage.Margin = new Padding(4);
            activationMethodPage.Name = "activationMethodPage";
            // This page is set to show all activation methods by default.
            activationMethodPage.ShowAllMethods = true;
            activationMethodPage.Size = new Size(660, 512);
            activationMethodPage.TabIndex = 2;
            activationMethodPage.WizardControl = null;
            // 
            // privacyPolicyPage
            // 
            privacyPolicyPage.BackColor = SystemColors.Control;
            privacyPolicyPage.Dock = DockStyle.Fill;
            privacyPolicyPage.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
            privacyPolicyPage.Location = new Point(0, 0);
            privacyPolicyPage.Margin = new Padding(4);
            privacyPolicyPage.Name = "privacyPolicyPage";
            privacyPolicyPage.Size = new Size(660, 512);
            privacyPolicyPage.TabIndex = 2;
            privacyPolicyPage.Text = "";
            privacyPolicyPage.WizardControl = null;
            // 
            // eulaPage
            // 
            eulaPage.BackColor = SystemColors.Control;
            eulaPage.Dock = DockStyle.Fill;
            eulaPage.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
            eulaPage.Location = new Point(0, 0);
            eulaPage.Margin = new Padding(4);
            eulaPage.Name = "eulaPage";
            eulaPage.Size = new Size(660, 512);
            eulaPage.TabIndex = 2;
            eulaPage.Text = "";
            eulaPage.WizardControl = null;
            // 
            // registerUserPage
            // 
            registerUserPage.BackColor = SystemColors.Control;
            registerUserPage.Dock = DockStyle.Fill;
            registerUserPage.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
            registerUserPage.Location = new Point(0, 0);
            registerUserPage.Margin = new Padding(4);
            registerUserPage.Name = "registerUserPage";
            registerUserPage.Size = new Size(660, 512);
            registerUserPage.TabIndex = 2;
            registerUserPage.Text = "";
            registerUserPage.WizardControl = null;
            // 
            // floatingLicensePage
            // 
            floatingLicensePage.BackColor = SystemColors.Control;
            floatingLicensePage.Dock = DockStyle.Fill;
            floatingLicensePage.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
            floatingLicensePage.Location = new Point(0, 0);
            floatingLicensePage.Margin = new Padding(4);
            floatingLicensePage.Name = "floatingLicensePage";
            floatingLicensePage.Size = new Size(660, 512);
            floatingLicensePage.TabIndex = 7;
            floatingLicensePage.WizardControl = null;
            // 
            // deactivationPage
            // 
            deactivationPage.BackColor = SystemColors.Control;
            deactivationPage.Dock = DockStyle.Fill;
            deactivationPage.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
            deactivationPage.Location = new Point(0, 0);
            deactivationPage.Margin = new Padding(4);
            deactivationPage.Name = "deactivationPage";
            deactivationPage.Size = new Size(660, 512);
            deactivationPage.TabIndex = 6;
            deactivationPage.WizardControl = null;
            // 
            // offlineActivationPage
            // 
            offlineActivationPage.BackColor = SystemColors.Control;
            offlineActivationPage.Dock = DockStyle.Fill;
            offlineActivationPage.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
            offlineActivationPage.Location = new Point(0, 0);
            offlineActivationPage.Margin = new Padding(4);
            offlineActivationPage.Name = "offlineActivationPage";
            offlineActivationPage.Size = new Size(660, 512);
            offlineActivationPage.TabIndex = 5;
            offlineActivationPage.Text = "";
            offlineActivationPage.WizardControl = null;
            // 
            // onlineActivationPage
            // 
            onlineActivationPage.BackColor = SystemColors.Control;
            onlineActivationPage.Dock = DockStyle.Fill;
            onlineActivationPage.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
            onlineActivationPage.Location = new Point(0, 0);
            onlineActivationPage.Margin = new Padding(4);
            onlineActivationPage.Name = "onlineActivationPage";
            onlineActivationPage.Size = new Size(660, 512);
            onlineActivationPage.TabIndex = 4;
            onlineActivationPage.WizardControl = null;
            // 
            // footerPanel
            // 
            footerPanel.BackColor = Color.SteelBlue;
            // Within the footer, the order of adding decides docking precedence among the fill
            // table, the left-docked labels and the 1 px top strip. Reordering these calls changes
            // which one claims the edge space first.
            footerPanel.Controls.Add(buttonLayoutPanel);
            footerPanel.Controls.Add(navigationPanel);
            footerPanel.Controls.Add(footerPanel2);
            // The footer is docked to the bottom. Its design Location of (102, 512) is overridden
            // by docking.
            footerPanel.Dock = DockStyle.Bottom;
            footerPanel.Location = new Point(102, 512);
            footerPanel.Name = "footerPanel";
            footerPanel.Size = new Size(660, 38);
            footerPanel.TabIndex = 12;
            // 
            // footerPanel2
            // 
            footerPanel2.BackColor = Color.SteelBlue;
            footerPanel2.Dock = DockStyle.Top;
            footerPanel2.Location = new Point(0, 0);
            footerPanel2.Name = "footerPanel2";
            // This 1 px strip docked to the top acts as a separator line above the footer buttons.
            footerPanel2.Size = new Size(660, 1);
            footerPanel2.TabIndex = 14;
            // 
            // buttonLayoutPanel
            // 
            buttonLayoutPanel.AutoSize = true;
            // There are five columns: Finish, Cancel, a spacer, Next and Back. The percentages
            // total 100 (28 + 28 + 4 + 20 + 20). At a width of 660 the columns come to about 185,
            // 185, 26, 132 and 132 px before AutoSize and the 100 px button minimums adjust them.
            buttonLayoutPanel.ColumnCount = 5;
            buttonLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 28F));
            buttonLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 28F));
            buttonLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 4F));
            buttonLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            buttonLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            // The column index passed here, not the order of adding, decides where each button
            // goes. Finish is in column 0, Cancel in 1, Next in 3 and Back in 4, leaving column 2
            // empty as a gap.
            buttonLayoutPanel.Controls.Add(CancelButton, 1, 0);
            buttonLayoutPanel.Controls.Add(BackButton, 4, 0);
            buttonLayoutPanel.Controls.Add(NextButton, 3, 0);
            buttonLayoutPanel.Controls.Add(FinishButton, 0, 0);
            buttonLayoutPanel.Dock = DockStyle.Fill;
            buttonLayoutPanel.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point);
            // If a control is added beyond column 4, the table adds a column instead of a row.
            // That keeps the footer one row high.
            buttonLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.AddColumns;
            buttonLayoutPanel.Location = new Point(0, 0);
            buttonLayoutPanel.Margin = new Padding(2);
            buttonLayoutPanel.Name = "buttonLayoutPanel";
            // There is one auto-sized row, so the table height follows the tallest button, which
            // is capped at 29 px plus its margins.
            buttonLayoutPanel.RowCount = 1;
            buttonLayoutPanel.RowStyles.Add(new RowStyle());
            buttonLayoutPanel.Size = new Size(660, 38);
            buttonLayoutPanel.TabIndex = 0;
            // 
            // CancelButton
            // 
            CancelButton.AllowAnimation = true;
            CancelButton.ActiveBackColor = Color.RoyalBlue;
            CancelButton.AutoSize = true;
            CancelButton.AutoValidate = AutoValidate.Disable;
            CancelButton.BackColor = Color.RoyalBlue;
            CancelButton.BackgroundImageLayout = ImageLayout.Stretch;
            CancelButton.BorderColor = Color.SteelBlue;
            CancelButton.BorderRadius = 25;
            CancelButton.ButtonText = "Cancel";
            CancelButton.Cursor = Cursors.Default;
            CancelButton.DisabledBackColor = Color.SteelBlue;
            CancelButton.Dock = DockStyle.Fill;
            CancelButton.FlatStyle = FlatStyle.Flat;
            CancelButton.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point);
            CancelButton.ForeColor = Color.White;
            CancelButton.GlowColor = Color.Transparent;
            CancelButton.Image = null;
            CancelButton.DisabledImage = null;
            CancelButton.PressedImage = null;
            CancelButton.CheckedImage = null;
            CancelButton.ImageOffsetX = 0;
            CancelButton.ImageOffsetY = 0;
            CancelButton.IsRounded = true;
            CancelButton.ShadowDepth = 0D;
            CancelButton.ShowShadow = false;
            CancelButton.BorderThickness = 1D;
            CancelButton.SelectedImage = null;
            CancelButton.ImageAlign = ContentAlignment.MiddleLeft;
            CancelButton.UseHoverEffect = true;
            CancelButton.Location = new Point(188, 4);
            CancelButton.Margin = new Padding(4);
            CancelButton.MaximumSize = new Size(0, 29);
            CancelButton.MinimumSize = new Size(100, 0);
            CancelButton.Name = "CancelButton";
            CancelButton.NormalColor = Color.RoyalBlue;
            CancelButton.HoverBackColor = Color.DodgerBlue;
            CancelButton.HoverForeColor = Color.White;
            CancelButton.ShowBorder = true;
            CancelButton.Size = new Size(170, 29);
            CancelButton.ImageSizeMode = PictureBoxSizeMode.Normal;
            CancelButton.TabIndex = 7;
            CancelButton.Text = QlmStrings.NextButtonText;
            CancelButton.TextColor = Color.White;
            CancelButton.TextFont = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point);
            CancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            CancelButton.UseVisualStyleBackColor = false;
            CancelButton.ZoomFactor = 0;
            // The Cancel button's Click is wired to OnNavigateNext.
            CancelButton.Click += new EventHandler(OnNavigateNext);
            // 
            // BackButton
            // 
            BackButton.AllowAnimation = true;
            BackButton.ActiveBackColor = Color.RoyalBlue;
            BackButton.AutoSize = true;
            BackButton.AutoValidate = AutoValidate.Disable;
            BackButton.BackColor = Color.RoyalBlue;
            BackButton.BackgroundImageLayout = ImageLayout.Stretch;
            BackButton.BorderColor = Color.SteelBlue;
            BackButton.BorderRadius = 25;
            BackButton.ButtonText = "Back";
            BackButton.Cursor = Cursors.Default;
            BackButton.DisabledBackColor = Color.SteelBlue;
            BackButton.Dock = DockStyle.Fill;
            BackButton.FlatStyle = FlatStyle.Flat;
            BackButton.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point);
            BackButton.ForeColor = Color.White;
            BackButton.GlowColor = Color.Transparent;
            BackButton.Image = null;
            BackButton.DisabledImage = null;
            BackButton.PressedImage = null;
            BackButton.CheckedImage = null;
            BackButton.ImageOffsetX = 0;
            BackButton.ImageOffsetY = 0;
            BackButton.IsRounded = true;
            BackButton.ShadowDepth = 0D;
            BackButton.ShowShadow = false;
            BackButton.BorderThickness = 1D;
            BackButton.SelectedImage = null;
            BackButton.ImageAlign = ContentAlignment.MiddleLeft;
            BackButton.UseHoverEffect = true;
            BackButton.Location = new Point(530, 4);
            BackButton.Margin = new Padding(4);
            BackButton.MaximumSize = new Size(0, 29);
            BackButton.MinimumSize = new Size(100, 0);
            // The Name "pictureLicenseAgreement" differs from the field name. Lookups by Name must
            // use that string.
            BackButton.Name = "pictureLicenseAgreement";
            BackButton.NormalColor = Color.RoyalBlue;
            BackButton.HoverBackColor = Color.DodgerBlue;
            BackButton.HoverForeColor = Color.White;
            BackButton.ShowBorder = true;
            BackButton.Size = new Size(126, 29);
            BackButton.ImageSizeMode = PictureBoxSizeMode.Normal;
            BackButton.TabIndex = 5;
            BackButton.Text = "Back";
            BackButton.TextColor = Color.White;
            BackButton.TextFont = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point);
            BackButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            BackButton.UseVisualStyleBackColor = false;
            BackButton.ZoomFactor = 0;
            // The Back button's Click is wired to HandlePageChange.
            BackButton.Click += new EventHandler(HandlePageChange);
            // 
            // FinishButton
            // 
            FinishButton.AllowAnimation = true;
            FinishButton.ActiveBackColor = Color.RoyalBlue;
            FinishButton.AutoSize = true;
            FinishButton.AutoValidate = AutoValidate.Disable;
            FinishButton.BackColor = Color.RoyalBlue;
            FinishButton.BackgroundImageLayout = ImageLayout.Stretch;
            FinishButton.BorderColor = Color.SteelBlue;
            FinishButton.BorderRadius = 25;
            // ButtonText and Text are both set to the same caption. Changing one without the other
            // may give a caption that differs from Text.
            FinishButton.ButtonText = "End-User License Agreement";
            FinishButton.Cursor = Cursors.Default;
            // This is the only footer button with a gray disabled colour, so its disabled state
            // stands out from the others.
            FinishButton.DisabledBackColor = Color.Gray;
            FinishButton.Dock = DockStyle.Fill;
            FinishButton.FlatStyle = FlatStyle.Flat;
            FinishButton.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point);
            FinishButton.ForeColor = Color.White;
            FinishButton.GlowColor = Color.Transparent;
            FinishButton.Image = null;
            FinishButton.DisabledImage = null;
            FinishButton.PressedImage = null;
            FinishButton.CheckedImage = null;
            FinishButton.ImageOffsetX = 0;
            FinishButton.ImageOffsetY = 0;
            FinishButton.IsRounded = true;
            FinishButton.ShadowDepth = 0D;
            FinishButton.ShowShadow = false;
            FinishButton.BorderThickness = 1D;
            FinishButton.SelectedImage = null;
            FinishButton.ImageAlign = ContentAlignment.MiddleLeft;
            FinishButton.UseHoverEffect = true;
            FinishButton.Location = new Point(8, 4);
            // The extra 8 px on the left sets the first footer button away from the footer edge.
            // The other buttons use 4 px all round.
            FinishButton.Margin = new Padding(8, 4, 4, 4);
            FinishButton.MaximumSize = new Size(0, 29);
            FinishButton.MinimumSize = new Size(100, 0);
            // The Name "labelHeadingEULA" differs from the field name.
            FinishButton.Name = "labelHeadingEULA";
            FinishButton.NormalColor = Color.RoyalBlue;
            FinishButton.HoverBackColor = Color.DodgerBlue;
            FinishButton.HoverForeColor = Color.White;
            FinishButton.ShowBorder = true;
            FinishButton.Size = new Size(170, 29);
            FinishButton.ImageSizeMode = PictureBoxSizeMode.Normal;
            FinishButton.TabIndex = 6;
            FinishButton.Text = "End-User License Agreement";
            FinishButton.TextColor = Color.White;
            FinishButton.TextFont = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point);
            FinishButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            FinishButton.UseVisualStyleBackColor = false;
            FinishButton.ZoomFactor = 0;
            // Clicking this button runs OnShowLicenseInfo.
            FinishButton.Click += new EventHandler(OnShowLicenseInfo);
            // 
            // activationImageList
            // 
            activationImageList.ColorDepth = ColorDepth.Depth32Bit;
            activationImageList.ImageStream = (ImageListStreamer)resources.GetObject("activationImageList.ImageStream");
            activationImageList.TransparentColor = Color.Transparent;
            // The key names label the images in the stream by index, so these calls must follow
            // the stream's order. This list holds 19 images, keyed image00 to image18 in order.
            activationImageList.Images.SetKeyName(0, "image00.png");
            activationImageList.Images.SetKeyName(1, "image01.png");
            activationImageList.Images.SetKeyName(2, "image02.png");
            activationImageList.Images.SetKeyName(3, "image03.png");
            activationImageList.Images.SetKeyName(4, "image04.png");
            activationImageList.Images.SetKeyName(5, "image05.png");
            activationImageList.Images.SetKeyName(6, "image06.png");
            activationImageList.Images.SetKeyName(7, "image07.png");
            activationImageList.Images.SetKeyName(8, "image08.png");
            activationImageList.Images.SetKeyName(9, "image09.png");
            activationImageList.Images.SetKeyName(10, "image10.png");
            activationImageList.Images.SetKeyName(11, "image11.png");
            activationImageList.Images.SetKeyName(12, "image12.png");
            activationImageList.Images.SetKeyName(13, "image13.png");
            activationImageList.Images.SetKeyName(14, "image14.png");
            activationImageList.Images.SetKeyName(15, "image15.png");
            activationImageList.Images.SetKeyName(16, "image16.png");
            activationImageList.Images.SetKeyName(17, "image17.png");
            activationImageList.Images.SetKeyName(18, "image18.png");
            // 
            // openFileDialog
            // 
            openFileDialog.FileName = "openFileDialog";
            // 
            // largeImageList
            // 
            largeImageList.ColorDepth = ColorDepth.Depth32Bit;
            // This list holds 18 images. Its key order is not sequential: for example, index 1 is
            // "image04" and index 2 is "image01". So the same key gives different indices in the
            // two lists. Look images up by key, not by a shared index.
            largeImageList.ImageStream = (ImageListStreamer)resources.GetObject("largeImageList.ImageStream");
            largeImageList.TransparentColor = Color.Transparent;
            largeImageList.Images.SetKeyName(0, "image00.png");
            largeImageList.Images.SetKeyName(1, "image04.png");
            largeImageList.Images.SetKeyName(2, "image01.png");
            largeImageList.Images.SetKeyName(3, "image19.png");
            largeImageList.Images.SetKeyName(4, "image03.png");
            largeImageList.Images.SetKeyName(5, "image05.png");
            largeImageList.Images.SetKeyName(6, "image20.png");
            largeImageList.Images.SetKeyName(7, "image21.png");
            largeImageList.Images.SetKeyName(8, "image22.png");
            largeImageList.Images.SetKeyName(9, "image23.png");
            largeImageList.Images.SetKeyName(10, "image24.png");
            largeImageList.Images.SetKeyName(11, "image25.png");
            largeImageList.Images.SetKeyName(12, "image26.png");
            largeImageList.Images.SetKeyName(13, "image27.png");
            largeImageList.Images.SetKeyName(14, "image28.png");
            largeImageList.Images.SetKeyName(15, "image29.png");
            largeImageList.Images.SetKeyName(16, "image30.png");
            largeImageList.Images.SetKeyName(17, "image31.png");
            // 
            // QlmWizardControl
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = SystemColors.Control;
            // The control's children are added footer first and header last. This order sets
            // docking precedence among the top, left, bottom and fill panels, so reordering these
            // calls changes the layout.
            Controls.Add(footerPanel);
            Controls.Add(contentPanel);
            Controls.Add(buttonPanel);
            Controls.Add(headerPanel);
            Location = new Point(200, 200);
            Name = "QlmWizardControl";
            Size = new Size(762, 550);
            Text = "";
            // Load is wired to HandleStatusLabelClick and FontChanged to OnHelpClicked. Changing
            // the control's Font runs that handler.
            Load += new EventHandler(HandleStatusLabelClick);
            FontChanged += new EventHandler(OnHelpClicked);
            MouseDown += new MouseEventHandler(RaiseMouseClickEvent);
            MouseMove += new MouseEventHandler(HandleMouseMoveIgnored);
            MouseUp += new MouseEventHandler(HandleMouseLeaveIgnored);
            // ResumeLayout(false) skips an immediate layout. The PerformLayout calls that follow
            // force one only on the panels that have auto-sized children.
            headerPanel.ResumeLayout(false);
            headerPanel.PerformLayout();
            ((ISupportInitialize)tryButton).EndInit();
            ((ISupportInitialize)backButton).EndInit();
            ((ISupportInitialize)NextButton).EndInit();
            ((ISupportInitialize)logoPictureBox).EndInit();
            buttonPanel.ResumeLayout(false);
            navigationPanel.ResumeLayout(false);
            navigationPanel.PerformLayout();
            contentPanel.ResumeLayout(false);
            footerPanel.ResumeLayout(false);
            footerPanel.PerformLayout();
            buttonLayoutPanel.ResumeLayout(false);
            buttonLayoutPanel.PerformLayout();
            ((ISupportInitialize)CancelButton).EndInit();
            ((ISupportInitialize)BackButton).EndInit();
            ((ISupportInitialize)FinishButton).EndInit();
            // The final resume passes false, so the control lays itself out on the next layout
            // pass rather than here.
            ResumeLayout(false);
        }
    }
}
