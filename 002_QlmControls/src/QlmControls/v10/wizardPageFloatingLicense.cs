/*
 * A wizard page where the user chooses the kind and location of a floating-license database,
 * optionally creates the database file, and runs activation against it. The constructor fills the
 * drop-down with ItemData entries, and PostInitialize loads the stored connection string and
 * selects the matching entry through GetDatabaseFormatIndex. ChooseDatabaseButton_Click writes a
 * path or connection string into PathTextBox, and TestConnectionButton_Click reads it back and
 * hands it to activationWizardS.InvokeActivation. NextPage then moves to another page according to
 * the wizard flags. Both click handlers read activationWizardS, so they rely on it having been
 * set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using QlmLicenseLib;

namespace QlmControls.v10
{

    [ToolboxItem(false)]
    public partial class wizardPageFloatingLicense : QlmWizardPage, IDisposable
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox StatusPicture;
        internal System.Windows.Forms.Label TitleLabel;
        internal RoundedMaskedTextBox PathTextBox;
        internal System.Windows.Forms.Label DescriptionLabel;
        internal System.Windows.Forms.PictureBox LogoPicture;
        internal System.Windows.Forms.Label HeadingLabel;
        internal System.Windows.Forms.Label DetailLabel;
        internal System.Windows.Forms.Label ServerLabel;
        internal QlmButton TestConnectionButton;
        internal QlmButton ChooseDatabaseButton;
        private System.Windows.Forms.FolderBrowserDialog DatabaseFolderDialog;
        private System.Windows.Forms.OpenFileDialog DatabaseFileDialog;
        internal QlmDropDown DatabaseTypeDropDown;
        internal System.Windows.Forms.Label IntroLabel;
        internal System.Windows.Forms.PictureBox LicenseIcon;
        private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
        private QlmSeparator Separator;

        public wizardPageFloatingLicense()
        {
            InitializeComponent();

            // The order of these three entries has to match GetDatabaseFormatIndex: format 1 lands
            // at index 0, format 6 at index 1 and format 8 at index 2. Reordering them would make
            // PostInitialize select the wrong entry.
            ItemData item = new ItemData(StringResolver.jxd(9930), (FloatingDbFormat)1);
            DatabaseTypeDropDown.Items.Add(item);
            item = new ItemData(StringResolver.jxd(10032), (FloatingDbFormat)6);
            DatabaseTypeDropDown.Items.Add(item);
            item = new ItemData(StringResolver.jxd(10043), (FloatingDbFormat)8);
            DatabaseTypeDropDown.Items.Add(item);
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseTypeDropDown)).EndInit();

            // EndInit for the drop-down runs here rather than in InitializeComponent, so the items
            // are added while the control is still in its BeginInit state.
            DatabaseTypeDropDown.SelectionLength = 0;
        }

        protected override void Dispose(bool disposing) {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hands the table that holds every control on the page to the base page as its content.
        /// </summary>
        protected override Control CardContentControl
        {
            get
            {
                return tableLayoutMain;
            }
        }

        /// <summary>
        /// Clears the designer's status text and image so that nothing shows until a connection
        /// test has run.
        /// </summary>
        private void wizardPageFloatingLicense_Load(object sender, EventArgs e)
        {
            TitleLabel.Text = "";
            StatusPicture.Image = null;
            PositionControls();
        }

        /// <summary>
        /// Does nothing until activationWizardS is set. ReadConnectionString fills the local
        /// variable by reference, and the same string is passed to GetDatabaseType. For example, a
        /// stored string whose type casts to 6 selects index 1, the second drop-down entry.
        /// </summary>
        public override void PostInitialize()
        {
            if (activationWizardS != null)
            {
                QlmLicenseLib.QlmFloatingLicenseMgr floatingLicenseMgr = new QlmLicenseLib.QlmFloatingLicenseMgr(string.Empty, activationWizardS.license);
                string connectionString = string.Empty;
                floatingLicenseMgr.ReadConnectionString(ref connectionString);
                PathTextBox.Text = connectionString;

                LicenseIcon.Image = activationWizardS.GetHotspotImage(LicenseIcon.Image);
                StatusPicture.Image = activationWizardS.GetHotspotImage(StatusPicture.Image);
                LogoPicture.Image = activationWizardS.GetHotspotImage(LogoPicture.Image);

                QlmLicenseLib.FloatingDbType floatingDbType = floatingLicenseMgr.GetDatabaseType(connectionString);

                DatabaseTypeDropDown.SelectedIndex = GetDatabaseFormatIndex(floatingDbType);
                DatabaseTypeDropDown.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Reads the path or connection string from PathTextBox. For format 1 it resolves that
        /// value to a database file before activating. With a directory such as C:\Data, the value
        /// becomes C:\Data joined with FloatingDbFileName, and the file is created from the default
        /// database if it is missing.
        /// </summary>
        private void TestConnectionButton_Click(object sender, EventArgs e)
        {
            string connectionString = PathTextBox.Text;

            ItemData itemData = (ItemData)DatabaseTypeDropDown.SelectedItem;
            if (itemData == null)
            {
                // With nothing selected the test falls back to format 1, the same format as the
                // first drop-down entry.
                itemData = new ItemData(StringResolver.jxd(10155), (FloatingDbFormat)1);
            }

            if (itemData.dbType == (FloatingDbFormat)1)
            {
                if (!File.Exists(connectionString))
                {
                    try
                    {
                        if (Directory.Exists(connectionString))
                        {
                            connectionString = Path.Combine(connectionString, activationWizardS.FloatingDbFileName);
                        }

                        if (!File.Exists(connectionString))
                        {
                            QlmLicenseLib.Globals.CreateFloatingDb(QlmLicenseLib.Globals.DefaultFloatingDatabaseFile, connectionString);
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failure to create the file is only reported. Activation is still
                        // attempted below with the resolved path.
                        MessageBox.Show(this, exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            string errorMessage = string.Empty;
            // On failure the Next button becomes a Retry button and shows the error text and error
            // image. The database format is recorded on the wizard only on success.
            if (!activationWizardS.InvokeActivation(connectionString, ref errorMessage))
            {
                wizardParent.IsLastPage(this);
                wizardParent.SetNextButton(this, Properties.Resources.Retry, true);
                TitleLabel.Text = errorMessage;
                LogoPicture.Image = activationWizardS.ErrorImage;
                return;
            }

            // On success this page is shown again with the returned message and the success image.
            // The selected format is then stored on the wizard for later pages.
            ShowPage();
            TitleLabel.Text = errorMessage;
            LogoPicture.Image = activationWizardS.SuccessImage;
            wizardParent.SetFloatingDbFormat(itemData.dbType);
        }

        /// <summary>
        /// The checks run in order, and the first match wins. An activation wizard with an offline
        /// flag skips the first branch and reaches an offline page only if the read-license and
        /// license flags are both clear. When no flag matches, the page stays on itself.
        /// </summary>
        public override void NextPage()
        {
            if (wizardParent.IsEmailTransactionWizard || wizardParent.IsSuiteWizard)
            {
                // There is no return after finishing the suite or email transaction, so the page
                // routing below still runs.
                wizardParent.LicenseWizSuiteFinish(true);
            }

            // The deactivation wizard, or an activation wizard that has neither offline package flag
            // set, goes to the activation page.
            if ((wizardParent.IsActivationWizard && !wizardParent.IsEnableOfflinePackageWizard && !wizardParent.IsDisableOfflinePackageWizard)
                || wizardParent.IsDeactivationWizard)
            {
                wizardParent.GetPage(activationWizardS.ActivationPageIndex).ShowPage();
            }
            else if (wizardParent.IsReadLicenseWizard)
            {
                wizardParent.GetPage(activationWizardS.ReadLicensePageIndex).ShowPage();
            }
            else if (wizardParent.IsLicenseWizard)
            {
                wizardParent.GetPage(activationWizardS.LicensePageIndex).ShowPage();
            }
            else if(wizardParent.IsEnableOfflinePackageWizard)
            {
                wizardParent.GetPage(activationWizardS.EnableOfflinePageIndex).ShowPage();
            }
            else if(wizardParent.IsDisableOfflinePackageWizard)
            {
                wizardParent.GetPage(activationWizardS.DisableOfflinePageIndex).ShowPage();
            }
            else
            {
                ShowPage();
            }
        }

        /// <summary>
        /// Only the caption and the button action depend on whether this is the last page. The
        /// enabled state is carried over from NextButtonEnabled.
        /// </summary>
        public override void SetFinishButton()
        {
            if (wizardParent.IsLastPage(this))
            {
                wizardParent.SetNextButton(this, Properties.Resources.Finish, wizardParent.NextButtonEnabled);
                SetButtonState(QlmWizardPage.EFinishButtonAction.Finish);
            }
            else
            {
                wizardParent.SetNextButton(this, Properties.Resources.Next, wizardParent.NextButtonEnabled);
                SetButtonState(QlmWizardPage.EFinishButtonAction.Next);
            }
        }

        /// <summary>
        /// Called on Load and on every SizeChanged event. It only re-anchors the test button to the
        /// right.
        /// </summary>
        public override void PositionControls()
        {
            TestConnectionButton.Anchor = AnchorStyles.Right;
        }

        private void wizardPageFloatingLicense_VisibleChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// Picks one of three ways to fill PathTextBox from the selected entry's display text. One
        /// way is a folder dialog that creates the database file, another is a file dialog, and the
        /// last is a connection form. With nothing selected, the folder branch's string is used.
        /// </summary>
        private void ChooseDatabaseButton_Click(object sender, EventArgs e)
        {
            string dbTypeName = StringResolver.jxd(14660);

            if (DatabaseTypeDropDown.SelectedItem != null)
            {
                // The entry's text is lowercased before the comparisons below, so a match needs
                // the resolved strings to be lowercase as well.
                dbTypeName = DatabaseTypeDropDown.SelectedItem.ToString().ToLower();
            }

            if (dbTypeName == StringResolver.jxd(14660))
            {
                DatabaseFolderDialog.Description = Properties.Resources.SelectDatabaseFolder;
                try
                {
                    // If PathTextBox holds something that is not a path, any exception from
                    // parsing it is ignored, and the dialog opens at its existing SelectedPath.
                    if (!string.IsNullOrEmpty(PathTextBox.Text))
                    {
                        DatabaseFolderDialog.SelectedPath = Path.GetDirectoryName(PathTextBox.Text);
                    }
                }
                catch
                {
                }

                // Cancelling leaves PathTextBox unchanged.
                if (DatabaseFolderDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                string path = Path.Combine(DatabaseFolderDialog.SelectedPath, activationWizardS.FloatingDbFileName);
                PathTextBox.Text = path;
                // An existing database file is kept as it is and is not replaced.
                if (File.Exists(path))
                {
                    return;
                }

                try
                {
                    QlmLicenseLib.Globals.CreateFloatingDb(QlmLicenseLib.Globals.DefaultFloatingDatabaseFile, path);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (dbTypeName == StringResolver.jxd(12921))
            {
                DatabaseFileDialog.Filter = StringResolver.jxd(12904);
                // Clears the file name so the dialog does not open with the designer's preset
                // name.
                DatabaseFileDialog.FileName = "";
                if (DatabaseFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    PathTextBox.Text = DatabaseFileDialog.FileName;
                }
            }
            else
            {
                // The form starts from the current text and takes the wizard's colors, fonts and
                // radii so that it matches the page.
                QlmConnectToDbFrm2 dbWizForm = new QlmConnectToDbFrm2(PathTextBox.Text);
                dbWizForm.ApplyTheme(
                    activationWizardS.BackgroundColor,
                    activationWizardS.ForegroundColor,
                    activationWizardS.TitleFont,
                    activationWizardS.TextFont,
                    activationWizardS.ButtonBackColor,
                    activationWizardS.ButtonForeColor,
                    activationWizardS.ButtonHoverBackColor,
                    activationWizardS.ButtonHoverForeColor,
                    activationWizardS.ButtonFont,
                    activationWizardS.TextBoxBackColor,
                    activationWizardS.TextBoxForeColor,
                    activationWizardS.TextBoxBorderColor,
                    activationWizardS.TextBoxFocusColor,
                    activationWizardS.LinkColor,
                    activationWizardS.HeaderBackColor,
                    activationWizardS.HeaderForeColor,
                    activationWizardS.LogoImage,
                    activationWizardS.BorderColor,
                    new Color?(activationWizardS.SeparatorColor),
                    new int?(activationWizardS.ButtonRadius),
                    new int?(activationWizardS.TextBoxRadius));

                if (dbWizForm.ShowDialog() == DialogResult.OK)
                {
                    // Only an OK result changes the text, which is built from a format string with
                    // the database type as argument 0 and the connection properties as argument 1.
                    PathTextBox.Text = string.Format(StringResolver.jxd(12971), dbWizForm.GetDatabaseType(), dbWizForm.GetConnectionProperties());
                }
            }
        }

        private void wizardPageFloatingLicense_SizeChanged(object sender, EventArgs e)
        {
            PositionControls();
        }

        /// <summary>
        /// Maps a database type to a drop-down index using the same numeric values as the
        /// constructor entries. Any unlisted type falls back to index 0, the first entry.
        /// </summary>
        private int GetDatabaseFormatIndex(QlmLicenseLib.FloatingDbType dbType)
        {
            switch (dbType)
            {
                case (QlmLicenseLib.FloatingDbType)1:
                    return 0;
                case (QlmLicenseLib.FloatingDbType)6:
                    return 1;
                case (QlmLicenseLib.FloatingDbType)8:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Lays the controls out in a 5-column, 9-row table whose last row, set to 100 percent,
        /// absorbs the spare height. It also wires the Load, SizeChanged and VisibleChanged events.
        /// </summary>
        private void InitializeComponent()
        {
            this.DatabaseFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.DatabaseFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.ChooseDatabaseButton = new QlmButton();
            this.TestConnectionButton = new QlmButton();
            this.DatabaseTypeDropDown = new QlmDropDown();
            this.ServerLabel = new System.Windows.Forms.Label();
            this.DetailLabel = new System.Windows.Forms.Label();
            this.IntroLabel = new System.Windows.Forms.Label();
            this.PathTextBox = new RoundedMaskedTextBox();
            this.StatusPicture = new System.Windows.Forms.PictureBox();
            this.LogoPicture = new System.Windows.Forms.PictureBox();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.DescriptionLabel = new System.Windows.Forms.Label();
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.LicenseIcon = new System.Windows.Forms.PictureBox();
            this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.Separator = new QlmSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.ChooseDatabaseButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TestConnectionButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseTypeDropDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LicenseIcon)).BeginInit();
            this.tableLayoutMain.SuspendLayout();
            this.SuspendLayout();

            this.DatabaseFileDialog.FileName = StringResolver.jxd(19138);

            this.ChooseDatabaseButton.AllowToggling = false;
            this.ChooseDatabaseButton.AnimationColor = System.Drawing.Color.Transparent;
            this.ChooseDatabaseButton.AutoSize = true;
            this.ChooseDatabaseButton.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.ChooseDatabaseButton.BackColor = System.Drawing.Color.Transparent;
            this.ChooseDatabaseButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ChooseDatabaseButton.BaseColor = System.Drawing.Color.Black;
            this.ChooseDatabaseButton.BorderRadius = 16;
            this.ChooseDatabaseButton.ButtonText = StringResolver.jxd(13881);
            this.ChooseDatabaseButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ChooseDatabaseButton.DisabledColor = System.Drawing.Color.Black;
            this.ChooseDatabaseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ChooseDatabaseButton.Font = new System.Drawing.Font(StringResolver.jxd(13286), 11F);
            this.ChooseDatabaseButton.ForeColor = System.Drawing.Color.White;
            this.ChooseDatabaseButton.HoverCursor = System.Windows.Forms.Cursors.Default;
            this.ChooseDatabaseButton.HoverImage = null;
            this.ChooseDatabaseButton.IconLeftImage = null;
            this.ChooseDatabaseButton.IconRightImage = null;
            this.ChooseDatabaseButton.IdleImage = null;
            this.ChooseDatabaseButton.IconLeftPadding = 0;
            this.ChooseDatabaseButton.IconRightPadding = 0;
            this.ChooseDatabaseButton.IconAutoSize = true;
            this.ChooseDatabaseButton.HoverContrast = 0D;
            this.ChooseDatabaseButton.IndicateFocus = true;
            this.ChooseDatabaseButton.PressedContrast = 50D;
            this.ChooseDatabaseButton.Image = null;
            this.ChooseDatabaseButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ChooseDatabaseButton.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.ChooseDatabaseButton.IsToggled = false;
            this.ChooseDatabaseButton.Location = new System.Drawing.Point(541, 241);
            this.ChooseDatabaseButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ChooseDatabaseButton.MaximumSize = new System.Drawing.Size(32, 32);
            this.ChooseDatabaseButton.MinimumSize = new System.Drawing.Size(32, 32);
            this.ChooseDatabaseButton.Name = StringResolver.jxd(19229);
            this.ChooseDatabaseButton.NormalBackColor = System.Drawing.Color.Transparent;
            this.ChooseDatabaseButton.OnHoverBackColor = System.Drawing.SystemColors.Highlight;
            this.ChooseDatabaseButton.OnHoverForeColor = System.Drawing.Color.White;
            this.ChooseDatabaseButton.ShowFocusRectangle = false;
            this.ChooseDatabaseButton.Size = new System.Drawing.Size(32, 32);
            this.ChooseDatabaseButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.ChooseDatabaseButton.TabIndex = 7;
            this.ChooseDatabaseButton.Text = StringResolver.jxd(13881);
            this.ChooseDatabaseButton.TextColor = System.Drawing.Color.White;
            this.ChooseDatabaseButton.TextFont = new System.Drawing.Font(StringResolver.jxd(13286), 11F);
            this.ChooseDatabaseButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ChooseDatabaseButton.UseVisualStyleBackColor = false;
            this.ChooseDatabaseButton.ToggleGroup = 0;
            this.ChooseDatabaseButton.Click += new System.EventHandler(this.ChooseDatabaseButton_Click);

            this.TestConnectionButton.AllowToggling = false;
            this.TestConnectionButton.AnimationColor = System.Drawing.Color.Transparent;
            this.TestConnectionButton.AutoSize = true;
            this.TestConnectionButton.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.TestConnectionButton.BackColor = System.Drawing.Color.Transparent;
            this.TestConnectionButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.TestConnectionButton.BaseColor = System.Drawing.Color.Black;
            this.TestConnectionButton.BorderRadius = 25;
            this.TestConnectionButton.ButtonText = StringResolver.jxd(18965);
            this.tableLayoutMain.SetColumnSpan(this.TestConnectionButton, 2);
            this.TestConnectionButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TestConnectionButton.DisabledColor = System.Drawing.Color.Black;
            this.TestConnectionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TestConnectionButton.Font = new System.Drawing.Font(StringResolver.jxd(13286), 12F);
            this.TestConnectionButton.ForeColor = System.Drawing.Color.White;
            this.TestConnectionButton.HoverCursor = System.Windows.Forms.Cursors.Default;
            this.TestConnectionButton.HoverImage = null;
            this.TestConnectionButton.IconLeftImage = null;
            this.TestConnectionButton.IconRightImage = null;
            this.TestConnectionButton.IdleImage = null;
            this.TestConnectionButton.IconLeftPadding = 0;
            this.TestConnectionButton.IconRightPadding = 0;
            this.TestConnectionButton.IconAutoSize = true;
            this.TestConnectionButton.HoverContrast = 0D;
            this.TestConnectionButton.IndicateFocus = true;
            this.TestConnectionButton.PressedContrast = 50D;
            this.TestConnectionButton.Image = null;
            this.TestConnectionButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.TestConnectionButton.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.TestConnectionButton.IsToggled = false;
            this.TestConnectionButton.Location = new System.Drawing.Point(57, 283);
            this.TestConnectionButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TestConnectionButton.MaximumSize = new System.Drawing.Size(0, 31);
            this.TestConnectionButton.MinimumSize = new System.Drawing.Size(140, 31);
            this.TestConnectionButton.Name = StringResolver.jxd(13901);
            this.TestConnectionButton.NormalBackColor = System.Drawing.Color.Transparent;
            this.TestConnectionButton.OnHoverBackColor = System.Drawing.SystemColors.Highlight;
            this.TestConnectionButton.OnHoverForeColor = System.Drawing.Color.White;
            this.TestConnectionButton.ShowFocusRectangle = false;
            this.TestConnectionButton.Size = new System.Drawing.Size(140, 31);
            this.TestConnectionButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.TestConnectionButton.TabIndex = 8;
            this.TestConnectionButton.Text = StringResolver.jxd(18965);
            this.TestConnectionButton.TextColor = System.Drawing.Color.White;
            this.TestConnectionButton.TextFont = new System.Drawing.Font(StringResolver.jxd(13286), 12F);
            this.TestConnectionButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.TestConnectionButton.UseVisualStyleBackColor = false;
            this.TestConnectionButton.ToggleGroup = 0;
            this.TestConnectionButton.Click += new System.EventHandler(this.TestConnectionButton_Click);

            this.DatabaseTypeDropDown.AnimateDropDown = false;
            this.DatabaseTypeDropDown.ArrowColor = System.Drawing.Color.White;
            this.DatabaseTypeDropDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DatabaseTypeDropDown.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.DatabaseTypeDropDown.BackColor = System.Drawing.Color.White;
            this.DatabaseTypeDropDown.BorderRadius = 6;
            this.DatabaseTypeDropDown.BorderColor = System.Drawing.Color.Black;
            this.DatabaseTypeDropDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DatabaseTypeDropDown.Font = new System.Drawing.Font(StringResolver.jxd(13509), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DatabaseTypeDropDown.ForeColor = System.Drawing.Color.White;
            this.DatabaseTypeDropDown.HighlightColor = System.Drawing.SystemColors.Highlight;
            this.DatabaseTypeDropDown.HoverBorderStyle = System.Windows.Forms.ButtonBorderStyle.None;
            this.DatabaseTypeDropDown.HoverButtonState = QlmCustomComboBox.QlmComboBoxButtonState.Flat;
            this.DatabaseTypeDropDown.IntegralHeight = false;
            this.DatabaseTypeDropDown.ItemHeight = 13;
            this.DatabaseTypeDropDown.Location = new System.Drawing.Point(390, 192);
            this.DatabaseTypeDropDown.MainBorderColor = System.Drawing.Color.Black;
            this.DatabaseTypeDropDown.MainBorderStyle = System.Windows.Forms.ButtonBorderStyle.None;
            this.DatabaseTypeDropDown.MainButtonState = QlmCustomComboBox.QlmComboBoxButtonState.Flat;
            this.DatabaseTypeDropDown.Margin = new System.Windows.Forms.Padding(4);
            this.DatabaseTypeDropDown.Name = StringResolver.jxd(19250);
            this.DatabaseTypeDropDown.NormalBackColor = System.Drawing.Color.White;
            this.DatabaseTypeDropDown.OnFocusBorderColor = System.Drawing.SystemColors.Highlight;
            this.DatabaseTypeDropDown.OnHoverBorderColor = System.Drawing.SystemColors.Highlight;
            this.DatabaseTypeDropDown.PlaceholderColor = System.Drawing.Color.Empty;
            this.DatabaseTypeDropDown.ReadOnly = false;
            this.DatabaseTypeDropDown.SelectedIndex = -1;
            this.DatabaseTypeDropDown.Size = new System.Drawing.Size(143, 21);
            this.DatabaseTypeDropDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.DatabaseTypeDropDown.TabIndex = 4;
            this.DatabaseTypeDropDown.TextColor = System.Drawing.Color.White;
            this.DatabaseTypeDropDown.TextFont = new System.Drawing.Font(StringResolver.jxd(13509), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DatabaseTypeDropDown.UseCustomBorder = true;
            this.DatabaseTypeDropDown.UseCustomColors = true;
            this.DatabaseTypeDropDown.VerticalTextOffset = 0;

            this.ServerLabel.AutoSize = true;
            this.tableLayoutMain.SetColumnSpan(this.ServerLabel, 2);
            this.ServerLabel.Font = new System.Drawing.Font(StringResolver.jxd(13286), 12F);
            this.ServerLabel.ForeColor = System.Drawing.Color.Black;
            this.ServerLabel.Location = new System.Drawing.Point(8, 217);
            this.ServerLabel.Name = StringResolver.jxd(13789);
            this.ServerLabel.Size = new System.Drawing.Size(177, 19);
            this.ServerLabel.TabIndex = 5;
            this.ServerLabel.Text = StringResolver.jxd(18984);

            this.DetailLabel.AutoSize = true;
            this.tableLayoutMain.SetColumnSpan(this.DetailLabel, 2);
            this.DetailLabel.Font = new System.Drawing.Font(StringResolver.jxd(13286), 12F);
            this.DetailLabel.ForeColor = System.Drawing.Color.Black;
            this.DetailLabel.Location = new System.Drawing.Point(8, 188);
            this.DetailLabel.Name = StringResolver.jxd(13744);
            this.DetailLabel.Size = new System.Drawing.Size(218, 19);
            this.DetailLabel.TabIndex = 3;
            this.DetailLabel.Text = StringResolver.jxd(13724);

            this.IntroLabel.AutoSize = true;
            this.tableLayoutMain.SetColumnSpan(this.IntroLabel, 5);
            this.IntroLabel.Font = new System.Drawing.Font(StringResolver.jxd(13286), 9F);
            this.IntroLabel.ForeColor = System.Drawing.Color.Black;
            this.IntroLabel.Location = new System.Drawing.Point(8, 106);
            this.IntroLabel.Name = StringResolver.jxd(13820);
            this.IntroLabel.Size = new System.Drawing.Size(391, 42);
            this.IntroLabel.TabIndex = 2;
            this.IntroLabel.Text = StringResolver.jxd(19445);

            this.PathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.PathTextBox.BackColor = System.Drawing.Color.Transparent;
            this.PathTextBox.BorderFocusColor = System.Drawing.SystemColors.Highlight;
            this.PathTextBox.BorderColor = System.Drawing.Color.Transparent;
            this.PathTextBox.BorderHoverColor = System.Drawing.SystemColors.Highlight;
            this.PathTextBox.BorderSize = 1;
            this.tableLayoutMain.SetColumnSpan(this.PathTextBox, 3);
            this.PathTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.PathTextBox.HidePromptOnLeave = false;
            this.PathTextBox.HideSelection = false;
            this.PathTextBox.Location = new System.Drawing.Point(8, 239);
            this.PathTextBox.Mask = "";
            this.PathTextBox.Name = StringResolver.jxd(13920);
            this.PathTextBox.Padding = new System.Windows.Forms.Padding(6);
            this.PathTextBox.ReadOnly = false;
            this.PathTextBox.Size = new System.Drawing.Size(526, 32);
            this.PathTextBox.TabIndex = 6;
            this.PathTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.PathTextBox.TextBackColor = System.Drawing.SystemColors.Window;
            this.PathTextBox.TextBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.PathTextBox.TextHeight = 32;
            this.PathTextBox.TextSize = new System.Drawing.Size(526, 32);

            this.StatusPicture.Enabled = false;
            this.StatusPicture.Image = Properties.Resources.DatabaseStatus;
            this.StatusPicture.Location = new System.Drawing.Point(569, 244);
            this.StatusPicture.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.StatusPicture.MinimumSize = new System.Drawing.Size(24, 24);
            this.StatusPicture.Name = StringResolver.jxd(12656);
            this.StatusPicture.Size = new System.Drawing.Size(26, 24);
            this.StatusPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.StatusPicture.TabIndex = 53;
            this.StatusPicture.TabStop = false;

            this.LogoPicture.Enabled = false;
            this.LogoPicture.Location = new System.Drawing.Point(5, 339);
            this.LogoPicture.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.LogoPicture.Name = StringResolver.jxd(12634);
            this.LogoPicture.Size = new System.Drawing.Size(48, 48);
            this.LogoPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.LogoPicture.TabIndex = 52;
            this.LogoPicture.TabStop = false;

            this.TitleLabel.AutoSize = true;
            this.tableLayoutMain.SetColumnSpan(this.TitleLabel, 3);
            this.TitleLabel.Font = new System.Drawing.Font(StringResolver.jxd(13286), 12F);
            this.TitleLabel.ForeColor = System.Drawing.Color.Black;
            this.TitleLabel.Location = new System.Drawing.Point(56, 344);
            this.TitleLabel.Margin = new System.Windows.Forms.Padding(3, 25, 3, 0);
            this.TitleLabel.Name = StringResolver.jxd(12583);
            this.TitleLabel.Size = new System.Drawing.Size(119, 19);
            this.TitleLabel.TabIndex = 9;
            this.TitleLabel.Text = StringResolver.jxd(12558);

            this.DescriptionLabel.AutoSize = true;
            this.tableLayoutMain.SetColumnSpan(this.DescriptionLabel, 5);
            this.DescriptionLabel.Font = new System.Drawing.Font(StringResolver.jxd(13286), 12F);
            this.DescriptionLabel.ForeColor = System.Drawing.Color.Black;
            this.DescriptionLabel.Location = new System.Drawing.Point(8, 60);
            this.DescriptionLabel.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.DescriptionLabel.Name = StringResolver.jxd(18956);
            this.DescriptionLabel.Size = new System.Drawing.Size(465, 38);
            this.DescriptionLabel.TabIndex = 1;
            this.DescriptionLabel.Text = StringResolver.jxd(19050);

            this.HeadingLabel.AutoSize = true;
            this.tableLayoutMain.SetColumnSpan(this.HeadingLabel, 4);
            this.HeadingLabel.Font = new System.Drawing.Font(StringResolver.jxd(13286), 20F);
            this.HeadingLabel.ForeColor = System.Drawing.Color.Black;
            this.HeadingLabel.Location = new System.Drawing.Point(61, 8);
            this.HeadingLabel.Margin = new System.Windows.Forms.Padding(8);
            this.HeadingLabel.Name = StringResolver.jxd(19162);
            this.HeadingLabel.Size = new System.Drawing.Size(324, 33);
            this.HeadingLabel.TabIndex = 0;
            this.HeadingLabel.Text = StringResolver.jxd(18606);

            this.LicenseIcon.Enabled = false;
            this.LicenseIcon.Image = Properties.Resources.FloatingLicense;
            this.LicenseIcon.Location = new System.Drawing.Point(13, 12);
            this.LicenseIcon.Margin = new System.Windows.Forms.Padding(8, 12, 8, 8);
            this.LicenseIcon.MinimumSize = new System.Drawing.Size(32, 32);
            this.LicenseIcon.Name = StringResolver.jxd(18673);
            this.LicenseIcon.Size = new System.Drawing.Size(32, 32);
            this.LicenseIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.LicenseIcon.TabIndex = 62;
            this.LicenseIcon.TabStop = false;

            this.tableLayoutMain.ColumnCount = 5;
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 61.19125F));
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27.8142F));
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.497275F));
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.497275F));
            this.tableLayoutMain.Controls.Add(this.LicenseIcon, 0, 0);
            this.tableLayoutMain.Controls.Add(this.TitleLabel, 1, 8);
            this.tableLayoutMain.Controls.Add(this.LogoPicture, 0, 8);
            this.tableLayoutMain.Controls.Add(this.ChooseDatabaseButton, 3, 6);
            this.tableLayoutMain.Controls.Add(this.StatusPicture, 4, 6);
            this.tableLayoutMain.Controls.Add(this.HeadingLabel, 1, 0);
            this.tableLayoutMain.Controls.Add(this.DescriptionLabel, 0, 1);
            this.tableLayoutMain.Controls.Add(this.PathTextBox, 0, 6);
            this.tableLayoutMain.Controls.Add(this.ServerLabel, 0, 5);
            this.tableLayoutMain.Controls.Add(this.IntroLabel, 0, 2);
            this.tableLayoutMain.Controls.Add(this.DetailLabel, 0, 4);
            this.tableLayoutMain.Controls.Add(this.DatabaseTypeDropDown, 2, 4);
            this.tableLayoutMain.Controls.Add(this.TestConnectionButton, 1, 7);
            this.tableLayoutMain.Controls.Add(this.Separator, 1, 3);
            this.tableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutMain.Name = StringResolver.jxd(14006);
            this.tableLayoutMain.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.tableLayoutMain.RowCount = 9;
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.Size = new System.Drawing.Size(598, 452);
            this.tableLayoutMain.TabIndex = 63;

            this.tableLayoutMain.SetColumnSpan(this.Separator, 3);
            this.Separator.AutoSize = false;
            this.Separator.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.Separator.LineThickness = 1;
            this.Separator.Location = new System.Drawing.Point(56, 151);
            this.Separator.Name = StringResolver.jxd(13976);
            this.Separator.Size = new System.Drawing.Size(507, 2);
            this.Separator.TabIndex = 63;

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutMain);
            this.Name = StringResolver.jxd(19362);
            this.Padding = new System.Windows.Forms.Padding(24, 20, 24, 56);
            this.Size = new System.Drawing.Size(598, 452);
            this.Load += new System.EventHandler(this.wizardPageFloatingLicense_Load);
            this.SizeChanged += new System.EventHandler(this.wizardPageFloatingLicense_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.wizardPageFloatingLicense_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.ChooseDatabaseButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TestConnectionButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LicenseIcon)).EndInit();
            this.tableLayoutMain.ResumeLayout(false);
            this.tableLayoutMain.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A drop-down entry that pairs display text with a database format. ToString returns the
        /// name, which is the text the drop-down shows and the text ChooseDatabaseButton_Click
        /// compares against.
        /// </summary>
        public class ItemData
        {
            public string name;
            public QlmLicenseLib.FloatingDbFormat dbType;

            public ItemData(string name, QlmLicenseLib.FloatingDbFormat dbt)
            {
                this.name = name;
                this.dbType = dbt;
            }

            public override string ToString()
            {
                return this.name;
            }
        }
    }
}
