/*
 * Deactivates a license through a wizard page. The constructor builds a five-column table of
 * icons, labels, a text box and two buttons. PostInitialize then fills the caption and recolors
 * the icons from wizardParent. The secondary button and NextPage both call
 * wizardParent.Deactivate, and the primary button opens proxy settings. Only PostInitialize checks
 * that wizardParent is set.
 */
#pragma warning disable 1591

using QlmControls.v10;
using QlmLicenseLib;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QlmControls.v10
{
	[ToolboxItem(false)]
	public partial class wizardPageDeactivation : QlmWizardPage, IDisposable
	{
		private string propertyName;
		private IContainer components;
		internal PictureBox statusIcon;
		internal Label titleLabel;
		internal ActivationTextBox inputTextBox;
		internal QlmButton primaryButton;
		internal Label messageLabel;
		internal PictureBox footerIcon;
		internal PictureBox headerIcon;
		internal Label detailLabel;
		internal Label hintLabel;
		private TableLayoutPanel tableLayoutPanel1;
		internal QlmButton secondaryButton;

		public wizardPageDeactivation()
		{
			InitializeComponent();
			this.titleLabel.Text = string.Empty;
			this.hintLabel.Text = "Enter the license key to deactivate.";
			this.primaryButton.Text = "Proxy settings";
			this.detailLabel.Text = "Deactivating removes the license from this computer.";
			this.primaryButton.Text = "Proxy settings";
		}

		/// <summary>
		/// The base class reaches the page's content through this property, which returns the table
		/// panel.
		/// </summary>
		protected override Control CardContentControl
		{
			get { return this.tableLayoutPanel1; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Nothing is filled or recolored until wizardParent is set. The icons take whatever image
		/// IconColorizer.Apply returns for that wizard.
		/// </summary>
		public override void PostInitialize()
		{
			if (wizardParent != null)
			{
				messageLabel.Text = wizardParent.QlmDeactivatePageCaption;
				statusIcon.Image = IconColorizer.Apply(wizardParent, statusIcon.Image);
				headerIcon.Image = IconColorizer.Apply(wizardParent, headerIcon.Image);
				footerIcon.Image = null;
			}

			this.Refresh();
		}

		private void secondaryButton_Click(object sender, EventArgs e)
		{
			// Deactivate returns before the next button can change to Finish.
			wizardParent.Deactivate(sender, e);
			// The finish text is replaced only when the wizard closes its form on finish; otherwise
			// the secondary action runs alone. The button then finishes, as its text says.
			if (wizardParent.CloseFormOnFinish)
			{
				wizardParent.SetNextButton(this, "Finish", true);
				FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
			}
		}

		public override void NextPage()
		{
			// Next on this page deactivates instead of advancing. The page itself is passed as
			// sender.
			wizardParent.Deactivate(this, EventArgs.Empty);
		}

		public override void SetFinishButton()
		{
			// This Cancel state holds until the secondary click switches the button to Finish.
			wizardParent.SetNextButton(this, "Cancel", true);
			FinishButtonAction = QlmWizardPage.EFinishButtonAction.Cancel;
		}

		/// <summary>
		/// VisibleChanged is wired to this handler, so the page repaints whenever it is shown or
		/// hidden.
		/// </summary>
		private void wizardPageDeactivation_Reset(object sender, EventArgs e)
		{
			this.Refresh();
		}

		public override void PositionControls()
		{
			this.secondaryButton.Anchor = AnchorStyles.Right;
		}

		private void inputTextBox_Changed(object sender, EventArgs e)
		{
		}

		private void primaryButton_Click(object sender, EventArgs e)
		{
			wizardParent.ShowProxySettings();
		}

		private void wizardPageDeactivation_Click(object sender, EventArgs e)
		{
			this.Refresh();
		}

		/// <summary>
		/// Columns of 52 and 74 pixels are fixed, and the middle three split the rest by percent.
		/// For example, 598 − 5 padding − 126 leaves 467, and 53.27% of that is about 249.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(wizardPageDeactivation));
			this.headerIcon = new PictureBox();
			this.hintLabel = new Label();
			this.primaryButton = new QlmButton();
			this.inputTextBox = new ActivationTextBox();
			this.statusIcon = new PictureBox();
			this.footerIcon = new PictureBox();
			this.titleLabel = new Label();
			this.messageLabel = new Label();
			this.detailLabel = new Label();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.secondaryButton = new QlmButton();
			((ISupportInitialize)(this.headerIcon)).BeginInit();
			((ISupportInitialize)(this.statusIcon)).BeginInit();
			((ISupportInitialize)(this.footerIcon)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// headerIcon
			// 
			this.headerIcon.Enabled = false;
			this.headerIcon.Image = QlmControlResourceBitmaps.deactivate_32x32_blue;
			this.headerIcon.Location = new Point(13, 12);
			this.headerIcon.Margin = new Padding(8, 12, 8, 8);
			this.headerIcon.MinimumSize = new Size(32, 32);
			this.headerIcon.Name = StringResolver.Resolve(7446);
			this.headerIcon.Size = new Size(32, 32);
			this.headerIcon.SizeMode = PictureBoxSizeMode.StretchImage;
			this.headerIcon.TabIndex = 53;
			this.headerIcon.TabStop = false;
			// 
			// hintLabel
			// 
			this.hintLabel.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.hintLabel, 3);
			this.hintLabel.Font = new Font(StringResolver.Resolve(63548), 12f);
			this.hintLabel.ForeColor = SystemColors.ControlText;
			this.hintLabel.Location = new Point(8, 133);
			this.hintLabel.Name = StringResolver.Resolve(7490);
			this.hintLabel.Size = new Size(101, 19);
			this.hintLabel.TabIndex = 2;
			this.hintLabel.Text = StringResolver.Resolve(5983);
			// 
			// primaryButton
			// 
			this.primaryButton.FlatStyle = FlatStyle.Standard;
			this.primaryButton.ActiveColor = Color.RoyalBlue;
			this.primaryButton.AutoSize = true;
			this.primaryButton.BackColor = Color.RoyalBlue;
			this.primaryButton.BackgroundImageLayout = ImageLayout.Stretch;
			this.primaryButton.BorderRadius = 25;
			this.primaryButton.ButtonText = StringResolver.Resolve(64421);
			this.tableLayoutPanel1.SetColumnSpan(this.primaryButton, 2);
			this.primaryButton.Cursor = Cursors.Hand;
			this.primaryButton.BorderColor = SystemColors.ControlText;
			this.primaryButton.Font = new Font(StringResolver.Resolve(63548), 12f);
			this.primaryButton.TextAlign = ContentAlignment.MiddleCenter;
			this.primaryButton.Image = null;
			this.primaryButton.HoverImage = null;
			this.primaryButton.PressedImage = null;
			this.primaryButton.DisabledImage = null;
			this.primaryButton.ImageOffsetX = 0;
			this.primaryButton.ImageOffsetY = 0;
			this.primaryButton.ShowShadow = true;
			this.primaryButton.ShadowDepth = 0d;
			this.primaryButton.UseGradient = true;
			this.primaryButton.GradientAngle = 50d;
			this.primaryButton.ImeMode = ImeMode.Off;
			this.primaryButton.ShowFocusRectangle = false;
			this.primaryButton.Location = new Point(9, 198);
			this.primaryButton.Margin = new Padding(4, 5, 4, 5);
			this.primaryButton.MaximumSize = new Size(0, 31);
			this.primaryButton.MinimumSize = new Size(109, 31);
			this.primaryButton.Name = StringResolver.Resolve(6077);
			this.primaryButton.NormalColor = Color.RoyalBlue;
			this.primaryButton.HoverBackColor = Color.DodgerBlue;
			this.primaryButton.HoverForeColor = Color.White;
			this.primaryButton.ShowBorder = false;
			this.primaryButton.Size = new Size(139, 31);
			this.primaryButton.TabIndex = 4;
			this.primaryButton.Text = StringResolver.Resolve(64421);
			this.primaryButton.TextAlign = ContentAlignment.MiddleCenter;
			this.primaryButton.TextColor = Color.White;
			this.primaryButton.TextFont = new Font(StringResolver.Resolve(63548), 12f);
			this.primaryButton.Click += new EventHandler(this.primaryButton_Click);
			// 
			// inputTextBox
			// 
			this.inputTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.inputTextBox.BackColor = SystemColors.ControlText;
			this.inputTextBox.BorderFocusColor = Color.DodgerBlue;
			this.inputTextBox.BorderColor = SystemColors.ControlText;
			this.inputTextBox.HoverColor = Color.DodgerBlue;
			this.inputTextBox.BorderSize = 1;
			this.tableLayoutPanel1.SetColumnSpan(this.inputTextBox, 4);
			this.inputTextBox.Cursor = Cursors.IBeam;
			this.inputTextBox.Multiline = false;
			TextBoxUnderlineSetter.Apply(this.inputTextBox, false);
			this.inputTextBox.Location = new Point(8, 155);
			this.inputTextBox.PlaceholderText = "";
			this.inputTextBox.Name = StringResolver.Resolve(10366);
			this.inputTextBox.isPassword = false;
			this.inputTextBox.Size = new Size(512, 32);
			this.inputTextBox.TabIndex = 3;
			this.inputTextBox.TextAlign = HorizontalAlignment.Left;
			this.inputTextBox.TextBackColor = SystemColors.Window;
			this.inputTextBox.TextBorderStyle = BorderStyle.None;
			this.inputTextBox.TextFieldHeight = 32;
			this.inputTextBox.TextFieldSize = new Size(512, 32);
			this.inputTextBox.TextChanged += new EventHandler(this.inputTextBox_Changed);
			// 
			// statusIcon
			// 
			this.statusIcon.Enabled = false;
			this.statusIcon.Image = new Bitmap(48, 48);
			this.statusIcon.Location = new Point(526, 160);
			this.statusIcon.Margin = new Padding(3, 8, 3, 3);
			this.statusIcon.MinimumSize = new Size(24, 24);
			this.statusIcon.Name = StringResolver.Resolve(62506);
			this.statusIcon.Size = new Size(24, 24);
			this.statusIcon.SizeMode = PictureBoxSizeMode.StretchImage;
			this.statusIcon.TabIndex = 44;
			this.statusIcon.TabStop = false;
			// 
			// footerIcon
			// 
			this.footerIcon.Enabled = false;
			this.footerIcon.Image = new Bitmap(24, 24);
			this.footerIcon.Location = new Point(5, 254);
			this.footerIcon.Margin = new Padding(0, 20, 0, 3);
			this.footerIcon.Name = StringResolver.Resolve(10614);
			this.footerIcon.Size = new Size(45, 45);
			this.footerIcon.SizeMode = PictureBoxSizeMode.StretchImage;
			this.footerIcon.TabIndex = 43;
			this.footerIcon.TabStop = false;
			// 
			// titleLabel
			// 
			this.titleLabel.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.titleLabel, 3);
			this.titleLabel.Font = new Font(StringResolver.Resolve(63548), 12f);
			this.titleLabel.ForeColor = SystemColors.ControlText;
			this.titleLabel.Location = new Point(60, 259);
			this.titleLabel.Margin = new Padding(3, 25, 3, 0);
			this.titleLabel.Name = StringResolver.Resolve(62541);
			this.titleLabel.Size = new Size(119, 19);
			this.titleLabel.TabIndex = 6;
			this.titleLabel.Text = StringResolver.Resolve(62627);
			// 
			// messageLabel
			// 
			this.messageLabel.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.messageLabel, 5);
			this.messageLabel.Font = new Font(StringResolver.Resolve(63548), 12f);
			this.messageLabel.ForeColor = SystemColors.ControlText;
			this.messageLabel.Location = new Point(8, 60);
			this.messageLabel.Margin = new Padding(3, 8, 3, 16);
			this.messageLabel.Name = StringResolver.Resolve(64897);
			this.messageLabel.Size = new Size(586, 57);
			this.messageLabel.TabIndex = 1;
			this.messageLabel.Text = resources.GetString(StringResolver.Resolve(63368));
			// 
			// detailLabel
			// 
			this.detailLabel.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.detailLabel, 2);
			this.detailLabel.Font = new Font(StringResolver.Resolve(63548), 20f);
			this.detailLabel.ForeColor = SystemColors.ControlText;
			this.detailLabel.Location = new Point(65, 8);
			this.detailLabel.Margin = new Padding(8);
			this.detailLabel.Name = StringResolver.Resolve(6740);
			this.detailLabel.Size = new Size(216, 33);
			this.detailLabel.TabIndex = 0;
			this.detailLabel.Text = StringResolver.Resolve(6834);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 5;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 52f));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23.14f));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 53.27f));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23.59f));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 74f));
			this.tableLayoutPanel1.Controls.Add(this.headerIcon, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.titleLabel, 1, 5);
			this.tableLayoutPanel1.Controls.Add(this.footerIcon, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.detailLabel, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.statusIcon, 4, 3);
			this.tableLayoutPanel1.Controls.Add(this.messageLabel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.hintLabel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.inputTextBox, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.primaryButton, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.secondaryButton, 2, 4);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(0, 0);
			this.tableLayoutPanel1.Name = StringResolver.Resolve(4084);
			this.tableLayoutPanel1.Padding = new Padding(5, 0, 0, 0);
			this.tableLayoutPanel1.RowCount = 6;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 52f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			this.tableLayoutPanel1.Size = new Size(598, 452);
			this.tableLayoutPanel1.TabIndex = 54;
			// 
			// secondaryButton
			// 
			this.secondaryButton.FlatStyle = FlatStyle.Standard;
			this.secondaryButton.ActiveColor = Color.RoyalBlue;
			this.secondaryButton.AutoSize = true;
			this.secondaryButton.BackColor = Color.RoyalBlue;
			this.secondaryButton.BackgroundImageLayout = ImageLayout.Stretch;
			this.secondaryButton.BorderRadius = 25;
			this.secondaryButton.ButtonText = StringResolver.Resolve(64943);
			this.tableLayoutPanel1.SetColumnSpan(this.secondaryButton, 2);
			this.secondaryButton.Cursor = Cursors.Hand;
			this.secondaryButton.BorderColor = SystemColors.ControlText;
			this.secondaryButton.Font = new Font(StringResolver.Resolve(63548), 12f);
			this.secondaryButton.TextAlign = ContentAlignment.MiddleCenter;
			this.secondaryButton.Image = null;
			this.secondaryButton.HoverImage = null;
			this.secondaryButton.PressedImage = null;
			this.secondaryButton.DisabledImage = null;
			this.secondaryButton.ImageOffsetX = 0;
			this.secondaryButton.ImageOffsetY = 0;
			this.secondaryButton.ShowShadow = true;
			this.secondaryButton.ShadowDepth = 0d;
			this.secondaryButton.UseGradient = true;
			this.secondaryButton.GradientAngle = 50d;
			this.secondaryButton.ImeMode = ImeMode.Off;
			this.secondaryButton.ShowFocusRectangle = false;
			this.secondaryButton.Location = new Point(169, 198);
			this.secondaryButton.Margin = new Padding(4, 5, 4, 5);
			this.secondaryButton.MaximumSize = new Size(0, 31);
			this.secondaryButton.MinimumSize = new Size(109, 31);
			this.secondaryButton.Name = StringResolver.Resolve(63457);
			this.secondaryButton.NormalColor = Color.RoyalBlue;
			this.secondaryButton.HoverBackColor = Color.DodgerBlue;
			this.secondaryButton.HoverForeColor = Color.White;
			this.secondaryButton.ShowBorder = false;
			this.secondaryButton.Size = new Size(139, 31);
			this.secondaryButton.TabIndex = 54;
			this.secondaryButton.Text = StringResolver.Resolve(64943);
			this.secondaryButton.TextAlign = ContentAlignment.MiddleCenter;
			this.secondaryButton.TextColor = Color.White;
			this.secondaryButton.TextFont = new Font(StringResolver.Resolve(63548), 12f);
			this.secondaryButton.Click += new EventHandler(this.secondaryButton_Click);
			// 
			// wizardPageDeactivation
			// 
			this.AutoScaleDimensions = new SizeF(96f, 96f);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = StringResolver.Resolve(3131);
			this.Padding = new Padding(24, 20, 24, 56);
			this.Size = new Size(598, 452);
			this.VisibleChanged += new EventHandler(this.wizardPageDeactivation_Reset);
			this.Click += new EventHandler(this.wizardPageDeactivation_Click);
			((ISupportInitialize)(this.headerIcon)).EndInit();
			((ISupportInitialize)(this.statusIcon)).EndInit();
			((ISupportInitialize)(this.footerIcon)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
#pragma warning restore 1591
