/*
 * Lets the user pick how to activate and sends the wizard to the matching page. Each button
 * records the choice in performOnlineActivation and then calls NextPage, which reads that flag. A
 * ticked floating-licence box on the welcome page overrides the choice. When the page has no
 * wizardParent, NextPage does nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QlmControls.v10
{
    /// <summary>
    /// The page on which the user chooses how to activate: online, offline (with a computer key
    /// taken to another machine) or, where the wizard allows it, a floating licence.
    /// </summary>
    [ToolboxItem(false)]
    public class wizardPageActivationMethod : QlmWizardPage
    {
        internal Label labelTitle;
        internal Label labelDescription;
        internal PictureBox iconPicture;
        internal QlmButton buttonOnline;
        internal QlmButton buttonOffline;
        private TableLayoutPanel tableLayoutPanel;

        /// <summary>True while online activation is the chosen method.</summary>
        internal bool performOnlineActivation = true;

        /// <summary>
        /// Only the ShowAllMethods setter changes the offline button's visibility, so the button
        /// keeps its designer default until the property is assigned.
        /// </summary>
        private bool showAllMethods;

        public wizardPageActivationMethod()
        {
            InitializeComponent();
        }

        /// <summary>Shows both methods; otherwise only online activation is offered.</summary>
        public bool ShowAllMethods
        {
            get { return showAllMethods; }
            set { showAllMethods = value; buttonOffline.Visible = value; }
        }

        /// <summary>True when the user ticked the welcome page's floating-licence box.</summary>
        public bool FloatingLicenseSelected
        {
            get
            {
                // Both conditions must hold: the checkbox must be visible and checked. The
                // short-circuit keeps welcomePage from being read when there is no wizard.
                return wizardParent != null && wizardParent.floatingLicenseCheckBoxVisible
                    && wizardParent.welcomePage.backgroundPicture.Checked;
            }
        }

        public bool IsFloatingLicenseSelected
        {
            get { return FloatingLicenseSelected; }
        }

        protected override Control CardContentControl
        {
            get { return tableLayoutPanel; }
        }

        public override void PostInitialize()
        {
            SetPageStatus();
        }

        public override void NextPage()
        {
            if (wizardParent == null)
                return;
            // The floating check comes first, so either button leads to the floating page while
            // the box is ticked.
            if (FloatingLicenseSelected)
                wizardParent.GetPage(wizardParent.FloatingLicensePageIndex).ShowPage();
            else if (performOnlineActivation)
                wizardParent.GetPage(wizardParent.OnlineActivationPageIndex).ShowPage();
            else
                wizardParent.GetPage(wizardParent.OfflineActivationPageIndex).ShowPage();
        }

        public override void SetFinishButton()
        {
            // The finish button acts as Next here, because this page only routes onward.
            SetFinishButtonAction(EFinishButtonAction.Next);
            wgFunc.SetFinishButtonAppearance(wizardParent, this, Msgs.ButtonNext, true);
        }

        private void buttonOnline_Click(object sender, EventArgs e)
        {
            // The flag is set before NextPage because NextPage reads it to choose the target page.
            performOnlineActivation = true;
            NextPage();
        }

        private void buttonOffline_Click(object sender, EventArgs e)
        {
            performOnlineActivation = false;
            NextPage();
        }

        /// <summary>
        /// The table has a fixed 48-pixel icon column and a stretching content column, with five
        /// auto-sized rows. The inherited lblIconMsg sits in the last row.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(wizardPageActivationMethod));
            tableLayoutPanel = new TableLayoutPanel();
            labelTitle = new Label();
            labelDescription = new Label();
            iconPicture = new PictureBox();
            buttonOnline = new QlmButton();
            buttonOffline = new QlmButton();
            tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            tableLayoutPanel.ColumnCount = 2;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 48F));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel.Controls.Add(iconPicture, 0, 0);
            tableLayoutPanel.Controls.Add(labelTitle, 1, 0);
            tableLayoutPanel.Controls.Add(labelDescription, 1, 1);
            tableLayoutPanel.Controls.Add(buttonOnline, 1, 2);
            tableLayoutPanel.Controls.Add(buttonOffline, 1, 3);
            tableLayoutPanel.Controls.Add(lblIconMsg, 1, 4);
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 5;
            for (int i = 0; i < 5; i++)
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            iconPicture.Image = (Image)resources.GetObject("iconPicture.Image");
            iconPicture.Name = "iconPicture";
            iconPicture.Size = new Size(32, 32);
            iconPicture.SizeMode = PictureBoxSizeMode.Zoom;
            labelTitle.AutoSize = true;
            labelTitle.Font = new Font("Microsoft Sans Serif", 14F);
            labelTitle.Name = "labelTitle";
            labelTitle.Text = resources.GetString("labelTitle.Text");
            labelDescription.AutoSize = true;
            labelDescription.MaximumSize = new Size(520, 0);
            labelDescription.Name = "labelDescription";
            labelDescription.Text = resources.GetString("labelDescription.Text");
            buttonOnline.Name = "buttonOnline";
            buttonOnline.Size = new Size(240, 36);
            buttonOnline.Text = resources.GetString("buttonOnline.Text");
            buttonOnline.Click += new EventHandler(buttonOnline_Click);
            buttonOffline.Name = "buttonOffline";
            buttonOffline.Size = new Size(240, 36);
            buttonOffline.Text = resources.GetString("buttonOffline.Text");
            buttonOffline.Click += new EventHandler(buttonOffline_Click);
            lblIconMsg.AutoSize = true;
            lblIconMsg.Name = "lblIconMsg";
            Controls.Add(tableLayoutPanel);
            Name = "wizardPageActivationMethod";
            Size = new Size(660, 512);
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
