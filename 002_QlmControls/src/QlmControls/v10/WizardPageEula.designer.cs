using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
namespace QlmControls.v10;


public partial class wizardPageEula
{
    [DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components is not null)
                components!.Dispose();
        }
        base.Dispose(disposing);
    }

    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        IconPictureBox = new PictureBox();
        MessageLabel = new Label();
        TTPMain = new ToolTip(components);
        ErrorProvider1 = new ErrorProvider(components);
        TableLayoutPanel1 = new TableLayoutPanel();
        EulaBrowser = new WebBrowser();
        ActionButton = new QlmButton();
        ((ISupportInitialize)IconPictureBox).BeginInit();
        ((ISupportInitialize)ErrorProvider1).BeginInit();
        TableLayoutPanel1.SuspendLayout();
        SuspendLayout();
        IconPictureBox.Enabled = false;
        IconPictureBox.Image = Properties.Resources.EulaIcon;
        IconPictureBox.Location = new Point(13, 12);
        IconPictureBox.Margin = new System.Windows.Forms.Padding(8, 12, 8, 8);
        IconPictureBox.MinimumSize = new Size(32, 32);
        IconPictureBox.Name = "PictureBox1";
        IconPictureBox.Size = new Size(32, 32);
        IconPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
        IconPictureBox.TabIndex = 52;
        IconPictureBox.TabStop = false;
        MessageLabel.AutoSize = true;
        MessageLabel.Font = new Font("FONT_FAMILY_NAME", 20f);
        MessageLabel.ForeColor = Color.Black;
        MessageLabel.Location = new Point(61, 8);
        MessageLabel.Margin = new System.Windows.Forms.Padding(8);
        MessageLabel.Name = "LabelDesc";
        MessageLabel.Size = new Size(325, 33);
        MessageLabel.TabIndex = 0;
        MessageLabel.Text = "The Application update wizard performs simple steps to generate an updated license key for this software. Read the instructions provided below to complete the update process.";
        ErrorProvider1.ContainerControl = this;
        TableLayoutPanel1.ColumnCount = 2;
        TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 48f));
        TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        TableLayoutPanel1.Controls.Add(EulaBrowser, 1, 1);
        TableLayoutPanel1.Controls.Add(IconPictureBox, 0, 0);
        TableLayoutPanel1.Controls.Add(MessageLabel, 1, 0);
        TableLayoutPanel1.Controls.Add(ActionButton, 1, 2);
        TableLayoutPanel1.Dock = DockStyle.Fill;
        TableLayoutPanel1.Location = new Point(0, 0);
        TableLayoutPanel1.Name = "TableLayoutPanel1";
        TableLayoutPanel1.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
        TableLayoutPanel1.RowCount = 3;
        TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 52f));
        TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 51f));
        TableLayoutPanel1.Size = new Size(598, 452);
        TableLayoutPanel1.TabIndex = 0;
        EulaBrowser.BackColor = SystemColors.Window;
        EulaBrowser.Dock = DockStyle.Fill;
        EulaBrowser.Location = new Point(63, 62);
        EulaBrowser.Margin = new System.Windows.Forms.Padding(10);
        EulaBrowser.Name = "wbEula";
        EulaBrowser.Padding = new System.Windows.Forms.Padding(10);
        EulaBrowser.Size = new Size(525, 280);
        EulaBrowser.TabIndex = 100;
        ActionButton.AllowToggling = false;
        ActionButton.ButtonBackColor = Color.DodgerBlue;
        ActionButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        ActionButton.AutoSize = true;
        ActionButton.BackColor = Color.DodgerBlue;
        ActionButton.BackgroundImageLayout = ImageLayout.Stretch;
        ActionButton.BorderRadius = 25;
        ActionButton.ButtonText = "I accept the terms";
        ActionButton.DisabledBackColor = Color.Silver;
        ActionButton.DisabledForeColor = Color.Black;
        ActionButton.Font = new Font("FONT_FAMILY_NAME", 12f);
        ActionButton.HoverCursor = Cursors.Hand;
        ActionButton.IconLeftImage = null;
        ActionButton.IconLeftHover = null;
        ActionButton.IconRight = null;
        ActionButton.IconRightHover = null;
        ActionButton.IconLeftPadding = 0;
        ActionButton.IconRightPadding = 0;
        ActionButton.IdleBorderVisible = true;
        ActionButton.IdleBorderThickness = 0d;
        ActionButton.IdleFillVisible = true;
        ActionButton.IdleOpacity = 50d;
        ActionButton.ImeMode = ImeMode.Off;
        ActionButton.IsToggled = false;
        ActionButton.Location = new Point(431, 357);
        ActionButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        ActionButton.MaximumSize = new Size(0, 31);
        ActionButton.MinimumSize = new Size(109, 31);
        ActionButton.Name = "chkAgree";
        ActionButton.NormalBackColor = Color.DodgerBlue;
        ActionButton.HoverBackColor = Color.RoyalBlue;
        ActionButton.HoverForeColor = Color.White;
        ActionButton.ShowBorder = false;
        ActionButton.Size = new Size(140, 31);
        ActionButton.TabIndex = 11;
        ActionButton.Text = "I accept the terms";
        ActionButton.TextAlign = ContentAlignment.MiddleCenter;
        ActionButton.ButtonForeColor = Color.White;
        ActionButton.ButtonFont = new Font("FONT_FAMILY_NAME", 12f);
        ActionButton.Click += new EventHandler(ActionButton_Click);
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = SystemColors.Window;
        Controls.Add(TableLayoutPanel1);
        Name = "wizardPageEula";
        Padding = new System.Windows.Forms.Padding(24, 20, 24, 56);
        Size = new Size(598, 452);
        Tag = "";
        Load += new EventHandler(wizardPageEula_Load);
        ParentChanged += new EventHandler(wizardPageEula_ParentChanged);
        ((ISupportInitialize)IconPictureBox).EndInit();
        ((ISupportInitialize)ErrorProvider1).EndInit();
        TableLayoutPanel1.ResumeLayout(false);
        TableLayoutPanel1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
