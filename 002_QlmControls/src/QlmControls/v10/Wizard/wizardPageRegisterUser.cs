/*
 * Collects the user's registration details before activation. NextPage asks FindMissingField for
 * the first required field that is blank, using the wizard's QlmUserRegistration*Required flags.
 * If one is blank, it shows a message and focuses that field; otherwise it clears the message and
 * opens the activation-method page. The password and device text boxes are created hidden and sit
 * on the page outside the layout table. The trial and support buttons forward to the wizard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QlmControls.v10
{
    /// <summary>
    /// User registration: name, e-mail, company, phone and country, with the fields that the
    /// wizard's QlmUserRegistration*Required settings ask for checked before moving on.
    /// </summary>
    [ToolboxItem(false)]
    public class wizardPageRegisterUser : QlmWizardPage
    {
        internal Label TitleLabel;
        internal Label HeaderLabel;
        internal Label NameLabel;
        internal Label EmailLabel;
        internal Label OrganizationLabel;
        internal Label PhoneLabel;
        internal Label CountryLabel;
        internal Label StatusLabel;
        internal PictureBox BrandIcon;
        internal ActivationTextBox UserNameBox;
        internal ActivationTextBox EmailBox;
        internal ActivationTextBox OrganizationBox;
        internal ActivationTextBox PhoneBox;
        internal QlmCustomComboBox CountryDropDown;
        internal ActivationTextBox PasswordBox;
        internal ActivationTextBox ConfirmPasswordBox;
        internal ActivationTextBox DeviceUser;
        internal ActivationTextBox DeviceUserAppName;
        internal ActivationTextBox DeviceUserAppDataLocation;
        internal ActivationTextBox DeviceUserScreenName;
        internal ActivationTextBox DeviceUserMac;
        internal QlmButton TrialButton;
        internal QlmButton SupportButton;
        private TableLayoutPanel tableLayoutPanel;

        public wizardPageRegisterUser()
        {
            InitializeComponent();
        }

        protected override Control CardContentControl
        {
            get { return tableLayoutPanel; }
        }

        /// <summary>The first required field left empty, or null when all are filled in.</summary>
        internal Control FindMissingField()
        {
            // With no wizard, no field is required, so the result is null.
            if (wizardParent == null)
                return null;
            // Trim makes whitespace-only input count as empty. The fixed check order decides which
            // field is reported. For example, if email and phone are both required and blank,
            // EmailBox is returned.
            if (wizardParent.QlmUserRegistrationFullNameRequired && UserNameBox.Text.Trim().Length == 0)
                return UserNameBox;
            if (wizardParent.QlmUserRegistrationEmailRequired && EmailBox.Text.Trim().Length == 0)
                return EmailBox;
            if (wizardParent.QlmUserRegistrationCompanyRequired && OrganizationBox.Text.Trim().Length == 0)
                return OrganizationBox;
            if (wizardParent.QlmUserRegistrationPhoneRequired && PhoneBox.Text.Trim().Length == 0)
                return PhoneBox;
            // The country is checked by the combo box's displayed text.
            if (wizardParent.QlmUserRegistrationCountryRequired && CountryDropDown.Text.Trim().Length == 0)
                return CountryDropDown;
            return null;
        }

        public override void NextPage()
        {
            if (wizardParent == null)
                return;
            Control missing = FindMissingField();
            if (missing != null)
            {
                // Only the first missing field is reported and focused. Navigation stops here.
                StatusLabel.Text = Properties.Resources.RequiredField;
                missing.Focus();
                return;
            }
            // This clears any earlier warning before the page moves on.
            StatusLabel.Text = string.Empty;
            wizardParent.GetPage(wizardParent.ActivationMethodPageIndex).ShowPage();
        }

        public override void SetFinishButton()
        {
            // The finish button acts as Next, so it passes through the same required-field check.
            SetFinishButtonAction(EFinishButtonAction.Next);
            wgFunc.SetFinishButtonAppearance(wizardParent, this, Msgs.ButtonNext, true);
        }

        private void TrialButton_Click(object sender, EventArgs e)
        {
            if (wizardParent != null)
                wizardParent.OnQlmTry(sender, e);
        }

        private void SupportButton_Click(object sender, EventArgs e)
        {
            // This button opens the wizard's proxy settings rather than another page.
            if (wizardParent != null)
                wizardParent.ShowProxySettings();
        }

        /// <summary>
        /// The label's text comes from the resource key "&lt;name&gt;.Text", so "EmailLabel" reads
        /// "EmailLabel.Text". The control's name must therefore match its resource entry.
        /// </summary>
        private static Label NewLabel(ComponentResourceManager resources, string name)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Name = name;
            label.Text = resources.GetString(name + ".Text");
            return label;
        }

        /// <summary>
        /// Every box gets the same 360x28 size. The visibility is passed in so the hidden fields
        /// can share this helper.
        /// </summary>
        private static ActivationTextBox NewTextBox(string name, bool visible)
        {
            ActivationTextBox box = new ActivationTextBox();
            box.Name = name;
            box.Size = new Size(360, 28);
            box.Visible = visible;
            return box;
        }

        /// <summary>
        /// The table has three columns: a 48-pixel icon column, an auto-sized label column and a
        /// stretching input column. The title, header and status span the last two columns, and the
        /// buttons share row 8. The hidden password and device boxes are added to the page itself,
        /// so they take no table row.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(wizardPageRegisterUser));
            tableLayoutPanel = new TableLayoutPanel();
            TitleLabel = NewLabel(resources, "TitleLabel");
            HeaderLabel = NewLabel(resources, "HeaderLabel");
            NameLabel = NewLabel(resources, "NameLabel");
            EmailLabel = NewLabel(resources, "EmailLabel");
            OrganizationLabel = NewLabel(resources, "OrganizationLabel");
            PhoneLabel = NewLabel(resources, "PhoneLabel");
            CountryLabel = NewLabel(resources, "CountryLabel");
            StatusLabel = new Label();
            BrandIcon = new PictureBox();
            UserNameBox = NewTextBox("UserNameBox", true);
            EmailBox = NewTextBox("EmailBox", true);
            OrganizationBox = NewTextBox("OrganizationBox", true);
            PhoneBox = NewTextBox("PhoneBox", true);
            CountryDropDown = new QlmCustomComboBox();
            PasswordBox = NewTextBox("PasswordBox", false);
            ConfirmPasswordBox = NewTextBox("ConfirmPasswordBox", false);
            DeviceUser = NewTextBox("DeviceUser", false);
            DeviceUserAppName = NewTextBox("DeviceUserAppName", false);
            DeviceUserAppDataLocation = NewTextBox("DeviceUserAppDataLocation", false);
            DeviceUserScreenName = NewTextBox("DeviceUserScreenName", false);
            DeviceUserMac = NewTextBox("DeviceUserMac", false);
            TrialButton = new QlmButton();
            SupportButton = new QlmButton();
            tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            TitleLabel.Font = new Font("Microsoft Sans Serif", 14F);
            HeaderLabel.MaximumSize = new Size(520, 0);
            StatusLabel.AutoSize = true;
            StatusLabel.ForeColor = Color.Firebrick;
            StatusLabel.Name = "StatusLabel";
            lblIconMsg.Name = "lblIconMsg";
            BrandIcon.Image = (Image)resources.GetObject("BrandIcon.Image");
            BrandIcon.Name = "BrandIcon";
            BrandIcon.Size = new Size(32, 32);
            BrandIcon.SizeMode = PictureBoxSizeMode.Zoom;
            CountryDropDown.Name = "CountryDropDown";
            CountryDropDown.Size = new Size(360, 24);
            PasswordBox.isPassword = true;
            ConfirmPasswordBox.isPassword = true;
            TrialButton.Name = "TrialButton";
            TrialButton.Size = new Size(140, 31);
            TrialButton.Text = resources.GetString("TrialButton.Text");
            TrialButton.Click += new EventHandler(TrialButton_Click);
            SupportButton.Name = "SupportButton";
            SupportButton.Size = new Size(140, 31);
            SupportButton.Text = resources.GetString("SupportButton.Text");
            SupportButton.Click += new EventHandler(SupportButton_Click);
            tableLayoutPanel.ColumnCount = 3;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 48F));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel.Controls.Add(BrandIcon, 0, 0);
            tableLayoutPanel.Controls.Add(TitleLabel, 1, 0);
            tableLayoutPanel.SetColumnSpan(TitleLabel, 2);
            tableLayoutPanel.Controls.Add(HeaderLabel, 1, 1);
            tableLayoutPanel.SetColumnSpan(HeaderLabel, 2);
            tableLayoutPanel.Controls.Add(NameLabel, 1, 2);
            tableLayoutPanel.Controls.Add(UserNameBox, 2, 2);
            tableLayoutPanel.Controls.Add(EmailLabel, 1, 3);
            tableLayoutPanel.Controls.Add(EmailBox, 2, 3);
            tableLayoutPanel.Controls.Add(OrganizationLabel, 1, 4);
            tableLayoutPanel.Controls.Add(OrganizationBox, 2, 4);
            tableLayoutPanel.Controls.Add(PhoneLabel, 1, 5);
            tableLayoutPanel.Controls.Add(PhoneBox, 2, 5);
            tableLayoutPanel.Controls.Add(CountryLabel, 1, 6);
            tableLayoutPanel.Controls.Add(CountryDropDown, 2, 6);
            tableLayoutPanel.Controls.Add(StatusLabel, 1, 7);
            tableLayoutPanel.SetColumnSpan(StatusLabel, 2);
            tableLayoutPanel.Controls.Add(TrialButton, 1, 8);
            tableLayoutPanel.Controls.Add(SupportButton, 2, 8);
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 9;
            for (int i = 0; i < 9; i++)
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            Controls.Add(tableLayoutPanel);
            Controls.Add(PasswordBox);
            Controls.Add(ConfirmPasswordBox);
            Controls.Add(DeviceUser);
            Controls.Add(DeviceUserAppName);
            Controls.Add(DeviceUserAppDataLocation);
            Controls.Add(DeviceUserScreenName);
            Controls.Add(DeviceUserMac);
            Name = "wizardPageRegisterUser";
            Size = new Size(660, 512);
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
