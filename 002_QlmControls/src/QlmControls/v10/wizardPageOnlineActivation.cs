/*
 * Runs the online activation card of the license wizard. Each edit of the key box first asks
 * QlmLicenseWizard.checkMail, but only while the wizard is online, and stores the answer in
 * _lostFocus. When that is true the text is handled as mail: the status visuals are reset and the
 * activate button saves the mail. Otherwise, if key entry is enabled, the text is normalized and
 * validated as a license key, and a completed result is copied into the offline activation and
 * deactivation pages. SetFinishButton turns the parent's activation state and mail validity into
 * the finish action; it runs on Load, on a click on the page and at the end of PostInitialize.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using QlmLicenseLib;

namespace QlmControls.v10
{
    [ToolboxItemAttribute(false)]
    public partial class wizardPageOnlineActivation : QlmWizardPage
    {
        /// <summary>
        /// Matches a local part of allowed symbols and dot-separated atoms, then an @, then one or
        /// more dot-terminated domain labels and a final label.
        /// </summary>
        public const string MATCH_EMAIL_REGEXP = @"[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[A-Za-z0-9](?:[A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z0-9](?:[A-Z-a-z0-9-]*[A-Za-z0-9])?";

        /// <summary>
        /// Result of the latest checkMail call, forced to false when the wizard is not online; true
        /// routes the box text down the mail path instead of key validation.
        /// </summary>
        private bool _lostFocus;
        /// <summary>
        /// Raw box text last sent to key validation, kept before KeyText.Normalize is applied.
        /// </summary>
        private string _lastMail = string.Empty;

        public wizardPageOnlineActivation()
        {
            this.InitializeComponent();

            // These assignments replace the designer texts, so they must come after
            // InitializeComponent has created the controls.
            instructionLabel.Text = WizardTexts.InstructionText;
            requestButton.Text = WizardTexts.RequestButtonText;
            headingLabel.Text = WizardTexts.HeadingText;
        }

        protected override Control CardContentControl
        {
            get
            {
                return mainTableLayoutPanel;
            }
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

        internal void OnPlaceholderEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Empties the box on click only while it still shows the resolved placeholder string, so
        /// text the user typed survives a click.
        /// </summary>
        internal void OnClearKeyClicked(object sender, EventArgs e)
        {
            if (activationKeyBox.Text == StringResolver.GetString(63004))
            {
                activationKeyBox.Text = string.Empty;
            }
        }

        internal void OnKeyBoxLoaded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Refreshes _lostFocus whenever the box validates; e is never cancelled, so focus is
        /// always allowed to leave.
        /// </summary>
        internal void OnKeyBoxValidating(object sender, CancelEventArgs e)
        {
            if (QlmLicenseWizard.isOnlineState(WizardParent) == true)
            {
                _lostFocus = QlmLicenseWizard.checkMail(this);
            }
            else
            {
                _lostFocus = false;
            }
        }

        internal void OnKeyBoxKeyDown(object sender, KeyEventArgs e)
        {
        }

        internal void OnKeyBoxKeyPress(object sender, KeyPressEventArgs e)
        {
        }

        internal void OnKeyBoxKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void activateButton_Click(object sender, EventArgs e)
        {
            // Recomputes the mail decision here so the button acts on the current online state,
            // not on whatever the last text event left behind.
            if (QlmLicenseWizard.isOnlineState(WizardParent) == true)
            {
                _lostFocus = QlmLicenseWizard.checkMail(this);
            }
            else
            {
                _lostFocus = false;
            }

            if (_lostFocus)
            {
                WizardParent.SaveMail(activationKeyBox.Text);
            }
            else
            {
                WizardParent.CleanMail();
            }

            // Call the ActivationControl NextButtonFromEvent method to set the status of the Next button
            WizardParent.NextButtonFromEvent(sender, e);

            // Read after NextButtonFromEvent, so it reflects the parent's state once that call has
            // run.
            if (WizardParent.IsActivated)
            {
                // Broker authentication is reset only when the card was reached from the logon
                // page and privacy consent is anything other than Published.
                if (QlmLicenseWizard.isFromLogonPage(WizardParent) == true && WizardParent.getPrivacyConsentStatus() != QlmWizardControl.EPrivacyConsentStatus.Published)
                {
                    QlmLicenseWizard.Reset_Broker_Authentication(WizardParent);
                }

                bool saveMailOk = WizardParent.isMailValid(this);

                // Stores MAIL when isMailValid passes and NULL_TXT otherwise; for example,
                // activated with an invalid mail stores NULL_TXT.
                WizardParent.SaveTextData(this, saveMailOk ? QlmWizardControl.WizardData.MAIL : QlmWizardControl.WizardData.NULL_TXT, true);
            }
        }

        public override void NextPage()
        {
            wizardParent.ActivateOnline();
        }

        /// <summary>
        /// Activated with a valid mail stores MAIL and gives Finish; activated with an invalid mail
        /// stores NULL_TXT and gives Next; not activated stores CANCEL and gives Cancel.
        /// </summary>
        public override void SetFinishButton()
        {
            if (WizardParent.IsActivated)
            {
                if (WizardParent.isMailValid(this))
                {
                    this.WizardParent.SaveTextData(this, QlmWizardControl.WizardData.MAIL, true);

                    this.CardFinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;
                }
                else
                {
                    this.WizardParent.SaveTextData(this, QlmWizardControl.WizardData.NULL_TXT, true);

                    this.CardFinishButtonAction = QlmWizardPage.EFinishButtonAction.Next;
                }
            }
            else
            {
                this.WizardParent.SaveTextData(this, QlmWizardControl.WizardData.CANCEL, true);

                this.CardFinishButtonAction = QlmWizardPage.EFinishButtonAction.Cancel;
            }
        }

        private void wizardPageOnlineActivation_Load(object sender, EventArgs e)
        {
            this.SetFinishButton();
        }

        public override void PositionControls()
        {
            activateButton.Anchor = AnchorStyles.Right;
        }

        private void requestButton_Click(object sender, EventArgs e)
        {
            QlmLicenseWizard.requestActivationKey(WizardParent);
        }

        private void activationKeyBox_TextChanged(object sender, EventArgs e)
        {
            if (QlmLicenseWizard.isOnlineState(WizardParent) == true)
            {
                _lostFocus = QlmLicenseWizard.checkMail(this);
            }
            else
            {
                _lostFocus = false;
            }

            // Mail path: clears the status text and side image, shows the wizard's status icon,
            // and returns before any key validation.
            if (_lostFocus == true)
            {
                statusLabel.Text = string.Empty;
                sideImage.Image = null;
                iconPicture.Image = QlmLicenseWizard.getStatusImage(WizardParent);
                return;
            }

            if (QlmLicenseWizard.isKeyEntryEnabled(WizardParent))
            {
                this._lastMail = activationKeyBox.Text;

                string activationKey = KeyText.Normalize(this._lastMail);
                bool needsActivation = false;
                string errorMessage = string.Empty;
                // Activation is cleared before every validation, so each edit leaves the wizard
                // unactivated unless validation sets it again.
                WizardParent.IsActivated = false;
                bool keyChanged = false;

                QlmLicenseWizard.validateLicenseKey(WizardParent, activationKey, true, true, true, ref needsActivation, ref errorMessage, ref keyChanged);

                // Pages are prepared before the normalized key is written into them, and refreshed
                // only after setActivationKey. The computer key is fetched last, into the offline
                // page's code box.
                if (WizardParent.IsCompleted)
                {
                    QlmLicenseWizard.prepareActivationPages(WizardParent);

                    WizardParent.offlineActivationPage.keyTextBox.Text = activationKey;
                    WizardParent.deactivationPage.inputTextBox.Text = activationKey;
                    QlmLicenseWizard.setActivationKey(WizardParent, activationKey);
                    QlmLicenseWizard.refreshActivationPages(WizardParent);
                    WizardParent.offlineActivationPage.codeTextBox.Text = QlmLicenseWizard.getComputerKey(WizardParent);
                }
            }
        }

        private void wizardPageOnlineActivation_Click(object sender, EventArgs e)
        {
            this.SetFinishButton();
        }

        public override void PostInitialize()
        {
            // Everything in this block reads from the parent, so it is skipped when no parent is
            // set; SetFinishButton below still runs either way.
            if ((WizardParent != null))
            {
                introLabel.Text = QlmLicenseWizard.getOnlineActivationText(WizardParent);

                this.iconPicture.Image = QlmLicenseWizard.scaleImageToDpi(WizardParent, iconPicture.Image);
                this.headerPicture.Image = QlmLicenseWizard.scaleImageToDpi(WizardParent, headerPicture.Image);
                this.sideImage.Image = QlmLicenseWizard.scaleImageToDpi(WizardParent, sideImage.Image);

                // Makes the activate button font 1.2 times the regular size.
                QlmLicenseWizard.setRegularFont(WizardParent, activateButton, 1.2);
            }

            this.SetFinishButton();
        }

        private void iconPicture_Click(object sender, EventArgs e)
        {
            QlmLicenseWizard.showHelp(WizardParent);
        }

        private void sideImage_Click(object sender, EventArgs e)
        {
            QlmLicenseWizard.showHelp(WizardParent);
        }

        /// <summary>
        /// Returns true only when the box is non-empty and equal, by QlmStringUtils.IsEqual, to the
        /// resolved resource string; in that case it re-applies the wizard's current status message
        /// and image. Empty text returns false.
        /// </summary>
        private bool checkEmptyText()
        {
            bool success = false;

            if (activationKeyBox.Text.Length > 0)
            {
                if (QlmStringUtils.IsEqual(activationKeyBox.Text, StringResolver.GetString(63144)))
                {
                    success = true;
                    QlmLicenseWizard.setStatusMessage(WizardParent, QlmLicenseWizard.getStatusMessage(WizardParent), false);
                    QlmLicenseWizard.setStatusImage(WizardParent, QlmLicenseWizard.getStatusImage(WizardParent), false);
                }
            }

            return (success);
        }

        /// <summary>
        /// Builds a 5-column, 6-row table. The outer columns are fixed at 52 and 66 pixels and the
        /// middle three are percentages. The key box spans columns 0 to 3 of row 3, with the status
        /// icon in column 4. Both buttons sit in row 4 and the status line in row 5. Scaling
        /// follows DPI from a 96 baseline.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizardPageOnlineActivation));
            this.headerPicture = new System.Windows.Forms.PictureBox();
            this.instructionLabel = new System.Windows.Forms.Label();
            this.activationKeyBox = new QlmControls.ActivationTextBox();
            this.requestButton = new QlmControls.QlmButton();
            this.iconPicture = new System.Windows.Forms.PictureBox();
            this.sideImage = new System.Windows.Forms.PictureBox();
            this.statusLabel = new System.Windows.Forms.Label();
            this.activateButton = new QlmControls.QlmButton();
            this.introLabel = new System.Windows.Forms.Label();
            this.headingLabel = new System.Windows.Forms.Label();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.headerPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requestButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.iconPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sideImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.activateButton)).BeginInit();
            this.mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerPicture
            // 
            this.headerPicture.Enabled = false;
            this.headerPicture.Image = QlmControlResourceBitmaps.activate_32x32_blue;
            this.headerPicture.Location = new System.Drawing.Point(13, 12);
            this.headerPicture.Margin = new System.Windows.Forms.Padding(8, 12, 8, 8);
            this.headerPicture.MinimumSize = new System.Drawing.Size(32, 32);
            this.headerPicture.Name = StringResolver.GetString(63406);
            this.headerPicture.Size = new System.Drawing.Size(32, 32);
            this.headerPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.headerPicture.TabIndex = 53;
            this.headerPicture.TabStop = false;
            // 
            // instructionLabel
            // 
            this.instructionLabel.AutoSize = true;
            this.mainTableLayoutPanel.SetColumnSpan(this.instructionLabel, 3);
            this.instructionLabel.Font = new System.Drawing.Font(StringResolver.GetString(6448), 12F);
            this.instructionLabel.ForeColor = SystemColors.ControlText;
            this.instructionLabel.Location = new System.Drawing.Point(8, 133);
            this.instructionLabel.Name = StringResolver.GetString(8129);
            this.instructionLabel.Size = new System.Drawing.Size(214, 19);
            this.instructionLabel.TabIndex = 2;
            this.instructionLabel.Text = StringResolver.GetString(5719);
            // 
            // activationKeyBox
            // 
            this.activationKeyBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.activationKeyBox.BackColor = SystemColors.ControlText;
            this.activationKeyBox.FocusColor = Color.DodgerBlue;
            this.activationKeyBox.BorderColor = SystemColors.ControlText;
            this.activationKeyBox.HoverColor = Color.DodgerBlue;
            this.activationKeyBox.BorderSize = 1;
            this.activationKeyBox.ForeColor = SystemColors.WindowText;
            this.mainTableLayoutPanel.SetColumnSpan(this.activationKeyBox, 4);
            this.activationKeyBox.Multiline = false;
            this.activationKeyBox.UsePasswordChar = false;
            this.activationKeyBox.Location = new System.Drawing.Point(7, 154);
            this.activationKeyBox.PlaceholderText = "";
            this.activationKeyBox.Name = StringResolver.GetString(5139);
            this.activationKeyBox.ReadOnly = false;
            this.activationKeyBox.Size = new System.Drawing.Size(522, 32);
            this.activationKeyBox.TabIndex = 3;
            this.activationKeyBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.activationKeyBox.TextBoxBackColor = SystemColors.Window;
            this.activationKeyBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.activationKeyBox.TextBoxHeight = 32;
            this.activationKeyBox.TextBoxSize = new System.Drawing.Size(522, 32);
            this.activationKeyBox.TextChanged += new System.EventHandler(this.activationKeyBox_TextChanged);
            this.activationKeyBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyBoxKeyDown);
            this.activationKeyBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyBoxKeyUp);
            this.activationKeyBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyBoxKeyPress);
            this.activationKeyBox.Click += new System.EventHandler(this.OnClearKeyClicked);
            this.activationKeyBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnKeyBoxValidating);
            this.activationKeyBox.Leave += new System.EventHandler(this.OnKeyBoxLoaded);
            // 
            // requestButton
            // 
            this.requestButton.AutoEllipsis = false;
            this.requestButton.ButtonBackColor = Color.RoyalBlue;
            this.requestButton.AutoSize = true;
            this.requestButton.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.requestButton.BackColor = Color.RoyalBlue;
            this.requestButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.requestButton.BorderColor = SystemColors.ControlText;
            this.requestButton.BorderRadius = 25;
            this.requestButton.ButtonText = StringResolver.GetString(6089);
            this.mainTableLayoutPanel.SetColumnSpan(this.requestButton, 2);
            this.requestButton.DisabledBackColor = SystemColors.Window;
            this.requestButton.DisabledBorderColor = SystemColors.ControlText;
            this.requestButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.requestButton.Font = new System.Drawing.Font(StringResolver.GetString(6448), 12F);
            this.requestButton.ForeColor = Color.White;
            this.requestButton.IconAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.requestButton.Icon = null;
            this.requestButton.IconHover = null;
            this.requestButton.IconPressed = null;
            this.requestButton.IconDisabled = null;
            this.requestButton.IconPaddingLeft = 0;
            this.requestButton.IconPaddingRight = 0;
            this.requestButton.IconVisible = true;
            this.requestButton.GradientAngle = 0D;
            this.requestButton.ShowBorder = true;
            this.requestButton.BorderOpacity = 50D;
            this.requestButton.HoverImage = null;
            this.requestButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.requestButton.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.requestButton.IsDefault = false;
            this.requestButton.Location = new System.Drawing.Point(9, 194);
            this.requestButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.requestButton.MaximumSize = new System.Drawing.Size(0, 31);
            this.requestButton.MinimumSize = new System.Drawing.Size(109, 31);
            this.requestButton.Name = StringResolver.GetString(6128);
            this.requestButton.NormalBackColor = Color.RoyalBlue;
            this.requestButton.OnHoverBackColor = Color.DodgerBlue;
            this.requestButton.OnHoverForeColor = Color.White;
            this.requestButton.ShowShadow = false;
            this.requestButton.Size = new System.Drawing.Size(124, 31);
            this.requestButton.IconSizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.requestButton.TabIndex = 4;
            this.requestButton.Text = StringResolver.GetString(6089);
            this.requestButton.TextColor = Color.White;
            this.requestButton.TextFont = new System.Drawing.Font(StringResolver.GetString(6448), 12F);
            this.requestButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.requestButton.UseVisualStyleBackColor = false;
            this.requestButton.ShadowDepth = 0;
            this.requestButton.Click += new System.EventHandler(this.requestButton_Click);
            // 
            // iconPicture
            // 
            this.iconPicture.BackColor = SystemColors.Window;
            this.iconPicture.Image = QlmControlResourceBitmaps.cloud_check_24x24_blue;
            this.iconPicture.Location = new System.Drawing.Point(534, 162);
            this.iconPicture.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.iconPicture.MinimumSize = new System.Drawing.Size(24, 24);
            this.iconPicture.Name = StringResolver.GetString(8191);
            this.iconPicture.Size = new System.Drawing.Size(24, 24);
            this.iconPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.iconPicture.TabIndex = 35;
            this.iconPicture.TabStop = false;
            this.iconPicture.Click += new System.EventHandler(this.iconPicture_Click);
            // 
            // sideImage
            // 
            this.sideImage.BackColor = SystemColors.Window;
            this.sideImage.Image = QlmControlResourceBitmaps.user_auth_blue;
            this.sideImage.Location = new System.Drawing.Point(5, 250);
            this.sideImage.Margin = new System.Windows.Forms.Padding(0, 20, 0, 3);
            this.sideImage.MinimumSize = new System.Drawing.Size(45, 45);
            this.sideImage.Name = StringResolver.GetString(63423);
            this.sideImage.Size = new System.Drawing.Size(48, 48);
            this.sideImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.sideImage.TabIndex = 34;
            this.sideImage.TabStop = false;
            this.sideImage.Click += new System.EventHandler(this.sideImage_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.mainTableLayoutPanel.SetColumnSpan(this.statusLabel, 3);
            this.statusLabel.Font = new System.Drawing.Font(StringResolver.GetString(6448), 12F);
            this.statusLabel.ForeColor = SystemColors.ControlText;
            this.statusLabel.Location = new System.Drawing.Point(60, 255);
            this.statusLabel.Margin = new System.Windows.Forms.Padding(3, 25, 3, 0);
            this.statusLabel.Name = StringResolver.GetString(5999);
            this.statusLabel.Size = new System.Drawing.Size(0, 19);
            this.statusLabel.TabIndex = 6;
            // 
            // activateButton
            // 
            this.activateButton.AutoEllipsis = false;
            this.activateButton.ButtonBackColor = Color.RoyalBlue;
            this.activateButton.AutoSize = true;
            this.activateButton.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.activateButton.BackColor = Color.RoyalBlue;
            this.activateButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.activateButton.BorderColor = SystemColors.ControlText;
            this.activateButton.BorderRadius = 25;
            this.activateButton.ButtonText = StringResolver.GetString(5964);
            this.mainTableLayoutPanel.SetColumnSpan(this.activateButton, 2);
            this.activateButton.DisabledBackColor = SystemColors.Window;
            this.activateButton.DisabledBorderColor = SystemColors.ControlText;
            this.activateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.activateButton.Font = new System.Drawing.Font(StringResolver.GetString(6448), 12F);
            this.activateButton.ForeColor = Color.White;
            this.activateButton.IconAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.activateButton.Icon = null;
            this.activateButton.IconHover = null;
            this.activateButton.IconPressed = null;
            this.activateButton.IconDisabled = null;
            this.activateButton.IconPaddingLeft = 0;
            this.activateButton.IconPaddingRight = 0;
            this.activateButton.IconVisible = true;
            this.activateButton.GradientAngle = 0D;
            this.activateButton.ShowBorder = true;
            this.activateButton.BorderOpacity = 50D;
            this.activateButton.HoverImage = null;
            this.activateButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.activateButton.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.activateButton.IsDefault = false;
            this.activateButton.Location = new System.Drawing.Point(170, 194);
            this.activateButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.activateButton.MaximumSize = new System.Drawing.Size(0, 31);
            this.activateButton.MinimumSize = new System.Drawing.Size(109, 31);
            this.activateButton.Name = StringResolver.GetString(7720);
            this.activateButton.NormalBackColor = Color.RoyalBlue;
            this.activateButton.OnHoverBackColor = Color.DodgerBlue;
            this.activateButton.OnHoverForeColor = Color.White;
            this.activateButton.ShowShadow = false;
            this.activateButton.Size = new System.Drawing.Size(109, 31);
            this.activateButton.IconSizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.activateButton.TabIndex = 5;
            this.activateButton.Text = StringResolver.GetString(5964);
            this.activateButton.TextColor = Color.White;
            this.activateButton.TextFont = new System.Drawing.Font(StringResolver.GetString(6448), 12F);
            this.activateButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.activateButton.UseVisualStyleBackColor = false;
            this.activateButton.ShadowDepth = 0;
            this.activateButton.Click += new System.EventHandler(this.activateButton_Click);
            // 
            // introLabel
            // 
            this.introLabel.AutoSize = true;
            this.mainTableLayoutPanel.SetColumnSpan(this.introLabel, 5);
            this.introLabel.Font = new System.Drawing.Font(StringResolver.GetString(6448), 12F);
            this.introLabel.ForeColor = SystemColors.ControlText;
            this.introLabel.Location = new System.Drawing.Point(8, 60);
            this.introLabel.Margin = new System.Windows.Forms.Padding(3, 8, 3, 16);
            this.introLabel.Name = StringResolver.GetString(5209);
            this.introLabel.Size = new System.Drawing.Size(585, 57);
            this.introLabel.TabIndex = 1;
            this.introLabel.Text = resources.GetString(StringResolver.GetString(5298));
            // 
            // headingLabel
            // 
            this.headingLabel.AutoSize = true;
            this.mainTableLayoutPanel.SetColumnSpan(this.headingLabel, 2);
            this.headingLabel.Font = new System.Drawing.Font(StringResolver.GetString(6448), 20F);
            this.headingLabel.ForeColor = SystemColors.ControlText;
            this.headingLabel.Location = new System.Drawing.Point(65, 8);
            this.headingLabel.Margin = new System.Windows.Forms.Padding(8, 8, 8, 8);
            this.headingLabel.Name = StringResolver.GetString(5905);
            this.headingLabel.Size = new System.Drawing.Size(202, 33);
            this.headingLabel.TabIndex = 0;
            this.headingLabel.Text = StringResolver.GetString(5852);
            // 
            // mainTableLayoutPanel
            // 
            this.mainTableLayoutPanel.ColumnCount = 5;
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23.14005F));
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 53.27011F));
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23.58983F));
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 66F));
            this.mainTableLayoutPanel.Controls.Add(this.headerPicture, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.statusLabel, 1, 5);
            this.mainTableLayoutPanel.Controls.Add(this.sideImage, 0, 5);
            this.mainTableLayoutPanel.Controls.Add(this.requestButton, 0, 4);
            this.mainTableLayoutPanel.Controls.Add(this.activationKeyBox, 0, 3);
            this.mainTableLayoutPanel.Controls.Add(this.activateButton, 2, 4);
            this.mainTableLayoutPanel.Controls.Add(this.iconPicture, 4, 3);
            this.mainTableLayoutPanel.Controls.Add(this.instructionLabel, 0, 2);
            this.mainTableLayoutPanel.Controls.Add(this.headingLabel, 1, 0);
            this.mainTableLayoutPanel.Controls.Add(this.introLabel, 0, 1);
            this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mainTableLayoutPanel.Name = StringResolver.GetString(6054);
            this.mainTableLayoutPanel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.mainTableLayoutPanel.RowCount = 6;
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.Size = new System.Drawing.Size(598, 452);
            this.mainTableLayoutPanel.TabIndex = 54;
            // 
            // wizardPageOnlineActivation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.Name = StringResolver.GetString(10575);
            this.Padding = new System.Windows.Forms.Padding(24, 20, 24, 56);
            this.Size = new System.Drawing.Size(598, 452);
            this.Load += new System.EventHandler(this.wizardPageOnlineActivation_Load);
            this.Click += new System.EventHandler(this.wizardPageOnlineActivation_Click);
            ((System.ComponentModel.ISupportInitialize)(this.headerPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requestButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.iconPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sideImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.activateButton)).EndInit();
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// InitializeComponent never assigns this, so the null check in Dispose is what keeps it
        /// from throwing.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        internal ActivationTextBox activationKeyBox;
        internal System.Windows.Forms.Label statusLabel;
        internal System.Windows.Forms.PictureBox iconPicture;
        internal QlmButton activateButton;
        internal System.Windows.Forms.Label introLabel;
        internal QlmButton requestButton;
        internal System.Windows.Forms.PictureBox sideImage;
        internal System.Windows.Forms.PictureBox headerPicture;
        internal System.Windows.Forms.Label instructionLabel;
        internal System.Windows.Forms.Label headingLabel;
        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
    }
}
