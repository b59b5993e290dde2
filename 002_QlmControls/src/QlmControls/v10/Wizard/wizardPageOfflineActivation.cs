/*
 * Runs offline activation. The page shows this computer's identifier and takes the keys the user
 * brings back. Activation itself happens in the wizard: the next button hands off to
 * ActivateOffline, and SetFinishButton reads the wizard's IsActivated to offer Finish or Cancel.
 * The links open the wizard's help for getting a computer key, or a modal QR code form built from
 * wizard settings. Every handler does nothing without a wizardParent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QlmControls.v10
{
    /// <summary>
    /// Offline activation: shows this computer's identifier to send to the vendor and takes back
    /// the activation key and the computer key, which the wizard validates when Activate is clicked.
    /// </summary>
    [ToolboxItem(false)]
    public class wizardPageOfflineActivation : QlmWizardPage
    {
        internal Label titleLabel;
        internal Label introLabel;
        internal Label captionLabel;
        internal Label hintLabel;
        internal Label noteLabel;
        internal Label footerLabel;
        internal Label providerControl;
        internal Label providerName;
        internal Label providerEmail;
        internal PictureBox headerIcon;
        internal PictureBox logoPicture;
        internal PictureBox statusIcon;
        internal ActivationTextBox resultTextBox;
        internal ActivationTextBox keyTextBox;
        internal ActivationTextBox codeTextBox;
        internal LinkLabel helpLink;
        internal LinkLabel purchaseLink;
        internal QlmButton nextButton;
        internal QlmButton actionButton;
        private TableLayoutPanel tableLayoutPanel;

        public wizardPageOfflineActivation()
        {
            InitializeComponent();
        }

        protected override Control CardContentControl
        {
            get { return tableLayoutPanel; }
        }

        public override void NextPage()
        {
            // Moving on always returns to the home page, whether or not activation succeeded.
            if (wizardParent != null)
                wizardParent.GetPage(wizardParent.HomePageIndex).ShowPage();
        }

        public override void SetFinishButton()
        {
            // The state is computed once, so the button's label and its action cannot disagree:
            // Finish after activation, Cancel otherwise.
            bool activated = wizardParent != null && wizardParent.IsActivated;
            wgFunc.SetFinishButtonAppearance(wizardParent, this, activated ? Msgs.ButtonFinish : Msgs.ButtonCancel, true);
            SetFinishButtonAction(activated ? EFinishButtonAction.Finish : EFinishButtonAction.Cancel);
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            // The page holds no activation state. The wizard reads the entered keys and validates
            // them.
            if (wizardParent != null)
                wizardParent.ActivateOffline(sender, e);
        }

        private void helpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (wizardParent != null)
                wizardParent.OnQlmHowToGetComputerKey(sender, e);
        }

        /// <summary>The QR code link shows the wizard's QR code form, as its deactivation does.</summary>
        private void purchaseLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The QR form is built from the wizard's caption, URL and download settings. It is
            // shown modally with the wizard as owner.
            if (wizardParent != null)
                QrFormFactory.Create(wizardParent, wizardParent.QlmScanQRCodeCaption, QrUrlBuilder.Build(wizardParent), StringResolver.Get(31919),
                    wizardParent.QlmDownloadLicenseFile, wizardParent.QlmDownloadProductProperties).ShowDialog(wizardParent);
        }

        /// <summary>
        /// Twelve auto-sized rows stack the fields in order. statusIcon shares row 10 with
        /// footerLabel in the icon column. resultTextBox is read-only because it only displays a
        /// value.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(wizardPageOfflineActivation));
            tableLayoutPanel = new TableLayoutPanel();
            titleLabel = new Label();
            introLabel = new Label();
            captionLabel = new Label();
            hintLabel = new Label();
            noteLabel = new Label();
            footerLabel = new Label();
            providerControl = new Label();
            providerName = new Label();
            providerEmail = new Label();
            headerIcon = new PictureBox();
            logoPicture = new PictureBox();
            statusIcon = new PictureBox();
            resultTextBox = new ActivationTextBox();
            keyTextBox = new ActivationTextBox();
            codeTextBox = new ActivationTextBox();
            helpLink = new LinkLabel();
            purchaseLink = new LinkLabel();
            nextButton = new QlmButton();
            actionButton = new QlmButton();
            tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            tableLayoutPanel.ColumnCount = 2;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 48F));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel.Controls.Add(headerIcon, 0, 0);
            tableLayoutPanel.Controls.Add(titleLabel, 1, 0);
            tableLayoutPanel.Controls.Add(introLabel, 1, 1);
            tableLayoutPanel.Controls.Add(captionLabel, 1, 2);
            tableLayoutPanel.Controls.Add(resultTextBox, 1, 3);
            tableLayoutPanel.Controls.Add(helpLink, 1, 4);
            tableLayoutPanel.Controls.Add(hintLabel, 1, 5);
            tableLayoutPanel.Controls.Add(keyTextBox, 1, 6);
            tableLayoutPanel.Controls.Add(noteLabel, 1, 7);
            tableLayoutPanel.Controls.Add(codeTextBox, 1, 8);
            tableLayoutPanel.Controls.Add(nextButton, 1, 9);
            tableLayoutPanel.Controls.Add(statusIcon, 0, 10);
            tableLayoutPanel.Controls.Add(footerLabel, 1, 10);
            tableLayoutPanel.Controls.Add(purchaseLink, 1, 11);
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 12;
            for (int i = 0; i < 12; i++)
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            headerIcon.Image = (Image)resources.GetObject("headerIcon.Image");
            headerIcon.Name = "headerIcon";
            headerIcon.Size = new Size(32, 32);
            headerIcon.SizeMode = PictureBoxSizeMode.Zoom;
            statusIcon.Name = "statusIcon";
            statusIcon.Size = new Size(32, 32);
            statusIcon.SizeMode = PictureBoxSizeMode.Zoom;
            logoPicture.Name = "logoPicture";
            logoPicture.Visible = false;
            titleLabel.AutoSize = true;
            titleLabel.Font = new Font("Microsoft Sans Serif", 14F);
            titleLabel.Name = "titleLabel";
            titleLabel.Text = resources.GetString("titleLabel.Text");
            introLabel.AutoSize = true;
            introLabel.MaximumSize = new Size(520, 0);
            introLabel.Name = "introLabel";
            introLabel.Text = resources.GetString("introLabel.Text");
            captionLabel.AutoSize = true;
            captionLabel.Name = "captionLabel";
            captionLabel.Text = resources.GetString("captionLabel.Text");
            hintLabel.AutoSize = true;
            hintLabel.Name = "hintLabel";
            hintLabel.Text = resources.GetString("hintLabel.Text");
            noteLabel.AutoSize = true;
            noteLabel.Name = "noteLabel";
            noteLabel.Text = resources.GetString("noteLabel.Text");
            footerLabel.AutoSize = true;
            footerLabel.MaximumSize = new Size(520, 0);
            footerLabel.Name = "footerLabel";
            lblIconMsg.Name = "lblIconMsg";
            providerControl.Name = "providerControl";
            providerName.Name = "providerName";
            providerEmail.Name = "providerEmail";
            resultTextBox.Name = "resultTextBox";
            resultTextBox.Size = new Size(480, 28);
            resultTextBox.isReadOnly = true;
            keyTextBox.Name = "keyTextBox";
            keyTextBox.Size = new Size(480, 28);
            codeTextBox.Name = "codeTextBox";
            codeTextBox.Size = new Size(480, 28);
            helpLink.AutoSize = true;
            helpLink.Name = "helpLink";
            helpLink.Text = resources.GetString("helpLink.Text");
            helpLink.LinkClicked += new LinkLabelLinkClickedEventHandler(helpLink_LinkClicked);
            purchaseLink.AutoSize = true;
            purchaseLink.Name = "purchaseLink";
            purchaseLink.Text = resources.GetString("purchaseLink.Text");
            purchaseLink.LinkClicked += new LinkLabelLinkClickedEventHandler(purchaseLink_LinkClicked);
            nextButton.Name = "nextButton";
            nextButton.Size = new Size(140, 31);
            nextButton.Text = resources.GetString("nextButton.Text");
            nextButton.Click += new EventHandler(nextButton_Click);
            actionButton.Name = "actionButton";
            actionButton.Visible = false;
            Controls.Add(tableLayoutPanel);
            Name = "wizardPageOfflineActivation";
            Size = new Size(660, 512);
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
