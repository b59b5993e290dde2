/*
 * Shows a borderless sign-in popup that proves the user owns the email address passed to the
 * constructor, through an emailed code, a host-supplied custom check, or a Google, Facebook or
 * Azure sign-in. Each click handler calls Reset, runs its flow, and sets Verified and AuthProvider
 * when it succeeds. The Google, Facebook and Azure paths also store the provider's access token
 * and call RequestAuthorizationCode, which trades it for an authorization code through the license
 * web service. The caller sets the provider IDs through the properties before showing the form,
 * since the Load handler hides buttons for blank IDs, and reads Verified, AuthorizationCode,
 * AccessToken and LastStatus after it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Versioning;
using System.Security;
using System.Web;
using System.Windows.Forms;
using QlmLicenseLib;
using QlmAuthentication.Google;
using QlmAuthentication.Azure;
using QlmAuthentication.Facebook;

namespace QlmControls.v10
{
    public class QlmAuthenticationFrm : wizardPopupForm
    {
        /// <summary>
        /// Static, so every instance shares it; it is passed as the permission list to
        /// FacebookAuth.Authenticate on each Facebook click.
        /// </summary>
        public static string ExtendedPermissions = "public_profile,email";
        /// <summary>
        /// Provider settings are filled through the public properties, and the Load handler reads
        /// the Google, Facebook and Azure IDs, so they must be assigned before the form is shown.
        /// </summary>
        private string googleClientID;
        private SecureString googleClientSecret;
        private string googleAuthorizationEndpoint;
        private string facebookAppId;
        private SecureString facebookAppSecret;
        private string facebookOAuthRedirectUri;
        private string azureClientID;
        private string azureTenant;
        /// <summary>
        /// Outcome flag returned to the caller through Verified; each sign-in path sets it on its
        /// own terms, and the form can close with OK while it is false.
        /// </summary>
        private bool verified;
        /// <summary>
        /// Token from the Google, Facebook or Azure response; RequestAuthorizationCode sends it to
        /// the web service, so it must be stored before that call.
        /// </summary>
        private string accessToken;
        /// <summary>
        /// Address that every provider's reported email is compared against, ignoring case; it is
        /// also sent with both web service requests.
        /// </summary>
        private string email;
        private string webServiceUrl;
        private string machineID;
        /// <summary>
        /// Result code: taken from the code dialog on the email path, or from the web service
        /// response in RequestAuthorizationCode; Reset clears it.
        /// </summary>
        private string authorizationCode;
        private QlmLicense license;
        /// <summary>
        /// Records which path succeeded; RequestAuthorizationCode sends it to the web service, so
        /// each provider handler sets it before calling that method.
        /// </summary>
        private EAuthProvider authProvider;
        /// <summary>
        /// Supplies the icons, theme values, the enabled authentication method flags and the custom
        /// authentication callback.
        /// </summary>
        private QlmWizardControl wizardControl;
        /// <summary>
        /// Last error or service message, exposed as LastStatus; Reset empties it at the start of
        /// each attempt.
        /// </summary>
        private string lastStatus;

        private System.ComponentModel.IContainer components;
        private QlmButton cancelButton;
        private QlmButton signOutButton;
        internal System.Windows.Forms.Label headerLabel;
        private System.Windows.Forms.Label titleLabel;
        private QlmButton closeButton;
        private System.Windows.Forms.Panel titlePanel;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        internal System.Windows.Forms.Panel contentPanel;
        private QlmButton googleButton;
        private QlmButton customButton;
        private QlmButton facebookButton;
        private QlmButton azureButton;
        private QlmButton emailButton;

        /// <summary>
        /// Stores the licensing context used by every handler, then replaces the designer
        /// placeholder texts with resource strings and gives the email and custom buttons their
        /// icons from the wizard control.
        /// </summary>
        public QlmAuthenticationFrm(QlmWizardControl wizardControl, QlmLicense license, string webServiceUrl, string email, string machineID)
        {
            // Must run first, because every following line writes to controls that it creates.
            InitializeComponent();
            this.wizardControl = wizardControl;
            this.license = license;
            this.webServiceUrl = webServiceUrl;
            this.email = email;
            this.machineID = machineID;
            this.titleLabel.Text = Properties.Resources.AuthenticationTitle;
            this.headerLabel.Text = Properties.Resources.AuthenticationHeader;
            this.signOutButton.Text = Properties.Resources.ButtonOK;
            this.cancelButton.Text = Properties.Resources.ButtonCancel;
            // The title, button and content panels and the title label go to the base class
            // InitControls; the second argument is passed as null.
            InitControls(this.titlePanel, null, this.buttonPanel, this.contentPanel, this.titleLabel);
            // The email and custom buttons show an extra icon from the wizard control, with 8 px
            // of padding.
            this.emailButton.IconImage = wizardControl.QlmAuthSendCodeImage;
            this.emailButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.emailButton.ShowIcon = true;
            this.emailButton.IconPadding = 8;
            this.customButton.IconImage = wizardControl.QlmAuthUserPasswordImage;
            this.emailButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.customButton.ShowIcon = true;
            this.customButton.IconPadding = 8;
        }

        /// <summary>
        /// Builds a 501 x 388 client area: a 38 px title panel docked at the top, a 38 px button
        /// panel docked at the bottom, and a 312 px content panel filling the rest (38 + 312 + 38 =
        /// 388). The content holds a three-column table whose middle column, about 73 percent of
        /// the width, stacks the sign-in buttons in rows 2 to 6: email, custom, Google, Facebook,
        /// Azure. The header label spans all three columns in row 0. Each sign-in button is 50 px
        /// high, the figure the Load handler subtracts for every button it hides.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.signOutButton = new QlmControls.QlmButton();
            this.cancelButton = new QlmControls.QlmButton();
            this.headerLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.closeButton = new QlmControls.QlmButton();
            this.titlePanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.emailButton = new QlmControls.QlmButton();
            this.azureButton = new QlmControls.QlmButton();
            this.facebookButton = new QlmControls.QlmButton();
            this.googleButton = new QlmControls.QlmButton();
            this.customButton = new QlmControls.QlmButton();
            this.contentPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.signOutButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeButton)).BeginInit();
            this.titlePanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();

            // signOutButton
            this.signOutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.signOutButton.BorderColor = SystemColors.Control;
            this.signOutButton.ButtonBorderRadius = 20;
            this.signOutButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.signOutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.signOutButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.signOutButton.Location = new System.Drawing.Point(292, 5);
            this.signOutButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.signOutButton.Name = "signOutButton";
            this.signOutButton.Size = new System.Drawing.Size(94, 28);
            this.signOutButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.signOutButton.TabIndex = 0;
            this.signOutButton.Text = "Sign Out";
            this.signOutButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.signOutButton.UseVisualStyleBackColor = false;
            this.signOutButton.Click += new System.EventHandler(this.signOutButton_Click);

            // cancelButton
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.BorderColor = SystemColors.Control;
            this.cancelButton.ButtonBorderRadius = 20;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cancelButton.Location = new System.Drawing.Point(394, 5);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(94, 28);
            this.cancelButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);

            // headerLabel
            this.headerLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.headerLabel.AutoSize = true;
            this.headerLabel.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel.SetColumnSpan(this.headerLabel, 3);
            this.headerLabel.Location = new System.Drawing.Point(3, 2);
            this.headerLabel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new System.Drawing.Size(495, 18);
            this.headerLabel.TabIndex = 1;
            this.headerLabel.Text = "If you don\'t have a profile picture, here is a generic option:";

            // titleLabel
            this.titleLabel.AutoSize = true;
            this.titleLabel.BackColor = System.Drawing.Color.Transparent;
            this.titleLabel.Location = new System.Drawing.Point(6, 9);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(138, 19);
            this.titleLabel.TabIndex = 58;
            this.titleLabel.Text = "Authenticate this system";

            // closeButton
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.BackColor = System.Drawing.Color.Transparent;
            this.closeButton.Image = Properties.Resources.Close;
            this.closeButton.Location = new System.Drawing.Point(469, 4);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(32, 32);
            this.closeButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.closeButton.TabIndex = 75;
            this.closeButton.TabStop = false;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);

            // titlePanel
            this.titlePanel.BackColor = QlmControls.v10.QlmColors.BackgroundColor;
            this.titlePanel.Controls.Add(this.closeButton);
            this.titlePanel.Controls.Add(this.titleLabel);
            this.titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titlePanel.Location = new System.Drawing.Point(0, 0);
            this.titlePanel.Name = "titlePanel";
            this.titlePanel.Size = new System.Drawing.Size(501, 38);
            this.titlePanel.TabIndex = 76;

            // buttonPanel
            this.buttonPanel.BackColor = QlmControls.v10.QlmColors.BackgroundColor;
            this.buttonPanel.Controls.Add(this.signOutButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 350);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(501, 38);
            this.buttonPanel.TabIndex = 78;

            // tableLayoutPanel
            this.tableLayoutPanel.AutoSize = true;
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.51351F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 72.97298F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.51351F));
            this.tableLayoutPanel.Controls.Add(this.emailButton, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.azureButton, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.facebookButton, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.googleButton, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.headerLabel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.customButton, 1, 3);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 7;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(501, 312);
            this.tableLayoutPanel.TabIndex = 80;

            // emailButton
            this.emailButton.ButtonBorderRadius = 45;
            this.emailButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.emailButton.Image = Properties.Resources.Email;
            this.emailButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.emailButton.Location = new System.Drawing.Point(70, 35);
            this.emailButton.Name = "emailButton";
            this.emailButton.Size = new System.Drawing.Size(359, 50);
            this.emailButton.TabIndex = 27;
            this.emailButton.Text = "     Sign in with Facebook";
            this.emailButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.emailButton.UseVisualStyleBackColor = true;
            this.emailButton.Click += new System.EventHandler(this.emailButton_Click);

            // azureButton
            this.azureButton.ButtonBorderRadius = 45;
            this.azureButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.azureButton.Image = Properties.Resources.Azure;
            this.azureButton.Location = new System.Drawing.Point(70, 259);
            this.azureButton.Name = "azureButton";
            this.azureButton.Size = new System.Drawing.Size(359, 50);
            this.azureButton.TabIndex = 25;
            this.azureButton.UseVisualStyleBackColor = true;
            this.azureButton.Click += new System.EventHandler(this.azureButton_Click);

            // facebookButton
            this.facebookButton.ButtonBorderRadius = 45;
            this.facebookButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.facebookButton.Image = Properties.Resources.Facebook;
            this.facebookButton.Location = new System.Drawing.Point(70, 203);
            this.facebookButton.Name = "facebookButton";
            this.facebookButton.Size = new System.Drawing.Size(359, 50);
            this.facebookButton.TabIndex = 24;
            this.facebookButton.UseVisualStyleBackColor = true;
            this.facebookButton.Click += new System.EventHandler(this.facebookButton_Click);

            // googleButton
            this.googleButton.ButtonBorderRadius = 45;
            this.googleButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.googleButton.Image = Properties.Resources.Google;
            this.googleButton.Location = new System.Drawing.Point(70, 147);
            this.googleButton.Name = "googleButton";
            this.googleButton.Size = new System.Drawing.Size(359, 50);
            this.googleButton.TabIndex = 23;
            this.googleButton.UseVisualStyleBackColor = true;
            this.googleButton.Click += new System.EventHandler(this.googleButton_Click);

            // customButton
            this.customButton.ButtonBorderRadius = 45;
            this.customButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customButton.Image = Properties.Resources.Custom;
            this.customButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.customButton.Location = new System.Drawing.Point(70, 91);
            this.customButton.Name = "customButton";
            this.customButton.Size = new System.Drawing.Size(359, 50);
            this.customButton.TabIndex = 21;
            this.customButton.Text = "Sign in with Azure";
            this.customButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.customButton.UseVisualStyleBackColor = true;
            this.customButton.Click += new System.EventHandler(this.customButton_Click);

            // contentPanel
            this.contentPanel.Controls.Add(this.tableLayoutPanel);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 38);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(501, 312);
            this.contentPanel.TabIndex = 81;

            // QlmAuthenticationFrm
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new Size(501, 388);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.titlePanel);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "QlmAuthenticationFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sign In";
            this.Load += new System.EventHandler(this.QlmAuthenticationFrm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.signOutButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeButton)).EndInit();
            this.titlePanel.ResumeLayout(false);
            this.titlePanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs at the start of every sign-in attempt so a code or status left by an earlier click
        /// is not mistaken for the result of this one.
        /// </summary>
        private void Reset()
        {
            this.authorizationCode = string.Empty;
            this.lastStatus = string.Empty;
        }

        /// <summary>
        /// The email path does not call RequestAuthorizationCode. The web service sends the code,
        /// and the user types it into a second dialog. The button stays disabled for the whole
        /// synchronous round trip, which blocks a second request from a double click.
        /// </summary>
        private void emailButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.emailButton.Enabled = false;

                // Reset status
                Reset();

                // Send the authorization code by email
                string response = null;
                // The response string is filled through ref and then handed to ParseResults.
                this.license.SendAuthorizationCode(this.webServiceUrl, this.email, "", this.machineID, ref response);
                ILicenseInfo licenseInfo = new LicenseInfo();
                string message = string.Empty;
                // ParseResults returns true on success and fills message in both cases; that
                // message becomes the prompt of the code dialog or the text of the error box.
                if (this.license.ParseResults(response, ref licenseInfo, ref message))
                {
                    QlmAuthorizationCodeFrm authorizationCodeFrm = new QlmAuthorizationCodeFrm(message);
                    // Passes the wizard's colors, fonts, radius, border and curvature so the code
                    // dialog matches this form.
                    authorizationCodeFrm.SetAppearance(this.wizardControl.QlmForeColorControls, this.wizardControl.QlmForeColorText, this.wizardControl.QlmBackColorButtons, this.wizardControl.QlmFormBackColor, this.wizardControl.QlmBackColorText, this.wizardControl.QlmBorderColorText, this.wizardControl.QlmBorderColorButtons, this.wizardControl.QlmForeColorButtons, this.wizardControl.QlmHoverBackColorButtons, this.wizardControl.QlmHoverForeColorButtons, this.wizardControl.QlmHoverColor, this.wizardControl.QlmFontButtons, this.wizardControl.QlmFontLabels, this.wizardControl.QlmFontText, this.wizardControl.QlmTitlesFont, this.wizardControl.QlmTitlesForeColor, this.wizardControl.QlmFormHeaderBackColor, this.wizardControl.QlmButtonBorderRadius, new Color?(this.wizardControl.FormBorderColor), new int?(this.wizardControl.FormBorderWidth), new int?(this.wizardControl.QlmFormCurvature));
                    // If the code dialog is cancelled, nothing is recorded and this form stays
                    // open for another attempt.
                    if (authorizationCodeFrm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        this.authorizationCode = authorizationCodeFrm.AuthorizationCode;
                        this.authProvider = EAuthProvider.Email;
                        // A blank entry leaves Verified false, yet the form still closes with OK,
                        // so callers must check Verified and not only the dialog result.
                        this.Verified = !string.IsNullOrWhiteSpace(this.authorizationCode);
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                        this.Close();
                    }
                }
                else
                {
                    // When the service rejects the request, its message is shown and the form
                    // stays open.
                    QlmMessageBoxFrm.Show(this, message, QlmLicenseLib.QlmLicense.QlmEventLog, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            catch (System.Exception exception)
            {
                // Error out
                this.lastStatus = exception.Message;
                QlmMessageBoxFrm.Show(this, exception.Message, QlmLicenseLib.QlmLicense.QlmEventLog, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            finally
            {
                // After Close the form may already be disposed, so the button is re-enabled only
                // while the form still exists.
                if (!this.IsDisposed)
                {
                    this.emailButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Hands the decision to the host through OnCustomAuthentication. True closes the form with
        /// OK and Verified set; false closes it with Cancel. No token or code is requested, so
        /// AuthorizationCode stays empty after Reset. Only an exception keeps the form open.
        /// </summary>
        private void customButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.customButton.Enabled = false;

                // Reset status
                Reset();

                if (this.wizardControl.OnCustomAuthentication(this.email, this.machineID))
                {
                    this.Verified = true;
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.authProvider = EAuthProvider.Custom;
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }

                // Runs for both outcomes, so a rejected custom check ends the dialog instead of
                // letting the user pick another provider.
                this.Close();
            }
            catch (System.Exception exception)
            {
                // Error out
                this.lastStatus = exception.Message;
                QlmMessageBoxFrm.Show(this, exception.Message, QlmLicenseLib.QlmLicense.QlmEventLog, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            finally
            {
                if (!this.IsDisposed)
                {
                    this.customButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Async void click handler: the await keeps the UI responsive during the browser sign-in,
        /// and every exception is caught here because none can reach a caller. A null response
        /// leaves Verified unchanged. A matching email stores the token and provider, then requests
        /// the authorization code before closing with OK.
        /// </summary>
        private async void googleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Reset status
                Reset();

                // Async authentication
                GoogleResponse response = await GoogleAuth.Authenticate(this.GoogleClientID, this.GoogleClientSecret, this.GoogleAuthorizationEndpoint);
                if (response != null)
                {
                    // Check that the email address matches...
                    this.Verified = string.Compare(this.email, response.email, true) == 0;
                    // Stored before RequestAuthorizationCode, which sends this token and the
                    // provider to the web service.
                    this.accessToken = response.access_token;
                    this.authProvider = EAuthProvider.Google;
                }

                // Close on success or lack of verification
                if (this.Verified)
                {
                    // Runs synchronously on the UI thread. If the service rejects the token, it
                    // shows its own message and the form still closes with OK and Verified true,
                    // so AuthorizationCode can be empty.
                    RequestAuthorizationCode();
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
                else
                {
                    // Show status
                    this.lastStatus = Properties.Resources.AuthenticationFailed;
                    // A mismatch or null response keeps the form open so another provider can be
                    // tried.
                    QlmMessageBoxFrm.Show(this, Properties.Resources.AuthenticationFailed, QlmLicenseLib.QlmLicense.QlmEventLog, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            catch (System.Exception exception)
            {
                // Error out
                this.lastStatus = exception.Message;
                // Appends any text collected in GoogleAuth.outputResult to the exception message,
                // so the error box carries the Google flow's own output as well.
                if (QlmAuthentication.Google.GoogleAuth.outputResult.Length > 0) this.lastStatus = this.lastStatus + QlmAuthentication.Google.GoogleAuth.outputResult.ToString();
                QlmMessageBoxFrm.Show(this, this.lastStatus, QlmLicenseLib.QlmLicense.QlmEventLog, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Same flow as Google, but the provider and token are recorded only inside the Verified
        /// branch, just before the authorization code request.
        /// </summary>
        private async void facebookButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Reset status
                Reset();

                // Async authentication
                FacebookResponse response = await FacebookAuth.Authenticate(this.FacebookAppId, ExtendedPermissions, this.facebookOAuthRedirectUri);
                if (response != null)
                {
                    // Check that the email address matches...
                    this.Verified = string.Compare(this.email, response.Email, true) == 0;
                }

                // Close on success or lack of verification
                if (this.Verified)
                {
                    // Set before RequestAuthorizationCode because that method sends authProvider
                    // with the token.
                    this.authProvider = EAuthProvider.Facebook;
                    this.accessToken = response.AccessToken;
                    RequestAuthorizationCode();
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
                else
                {
                    // Show status
                    this.lastStatus = Properties.Resources.AuthenticationFailed;
                    // Lets pending window messages, such as repaints, run before the modal message
                    // box opens.
                    Application.DoEvents();
                    QlmMessageBoxFrm.Show(this, Properties.Resources.AuthenticationFailed, QlmLicenseLib.QlmLicense.QlmEventLog, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            catch (System.Exception exception)
            {
                // Error out
                this.lastStatus = exception.Message;
                QlmMessageBoxFrm.Show(this, exception.Message, QlmLicenseLib.QlmLicense.QlmEventLog, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// A fresh AzureAuth is built on each click from the configured client ID and tenant.
        /// Provider, token and the code request are set only when the returned username matches the
        /// email. Any other result shows the failure and awaits SignOut on the same instance before
        /// the form returns to waiting.
        /// </summary>
        private async void azureButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Reset status
                Reset();

                // Async authentication
                AzureAuth azureAuth = new AzureAuth(this.azureClientID, this.azureTenant);
                AzureResponse response = await azureAuth.Authenticate();
                if (response != null)
                {
                    // Check that the email address matches...
                    if (string.Compare(response.Username, this.email, true) == 0)
                    {
                        this.authProvider = EAuthProvider.Azure;
                        this.Verified = true;
                        this.accessToken = response.AccessToken;
                        // Unlike the Google and Facebook handlers, this call sits inside the match
                        // branch, before the Verified check below.
                        RequestAuthorizationCode();
                    }
                }

                // Close on success or lack of verification
                if (this.Verified)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
                else
                {
                    this.lastStatus = Properties.Resources.AuthenticationFailed;
                    QlmMessageBoxFrm.Show(this, Properties.Resources.AuthenticationFailed, QlmLicenseLib.QlmLicense.QlmEventLog, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    // SignOut is awaited only on the failure path; a successful sign-in is left in
                    // place.
                    await azureAuth.SignOut();
                }
                azureAuth = null;
            }
            catch (System.Exception exception)
            {
                // Error out
                this.lastStatus = exception.Message;
                QlmMessageBoxFrm.Show(this, exception.Message, QlmLicenseLib.QlmLicense.QlmEventLog, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The close icon and Cancel button both end the dialog with Cancel and leave Verified as
        /// it is.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Labelled with the OK text by the constructor; it closes with OK without touching
        /// Verified, so the caller relies on Verified and not on this result.
        /// </summary>
        private void signOutButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Sends the email, machine ID, provider and access token to the license web service, then
        /// parses the reply. On success the code is read from the parsed license info; on failure
        /// the service message is shown. lastStatus receives the message in both cases, so after a
        /// success LastStatus holds the service's reply text. Callers must set authProvider and
        /// accessToken first.
        /// </summary>
        private void RequestAuthorizationCode()
        {
            string response = null;
            this.license.AuthenticateUser(this.webServiceUrl, this.email, "", this.machineID, this.authProvider, this.accessToken, ref response);

            // Prepare license info
            ILicenseInfo licenseInfo = new LicenseInfo();
            string message = string.Empty;
            if (this.license.ParseResults(response, ref licenseInfo, ref message))
            {
                this.authorizationCode = licenseInfo.GetAuthorizationCode();
            }
            else
            {
                QlmMessageBoxFrm.Show(this, message, QlmLicenseLib.QlmLicense.QlmEventLog, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            this.lastStatus = message;
        }

        /// <summary>
        /// Hides each button that cannot work: Google, Facebook or Azure when its ID is blank, and
        /// custom or email when the wizard's AuthenticationMethods lacks that flag. Each hidden
        /// button takes 50 px off the form. Example: only a Google ID is set and the Email flag is
        /// present but Custom is not, so Facebook, Azure and custom are hidden; 150 px are removed
        /// and the 388 px borderless form becomes 238 px.
        /// </summary>
        private void QlmAuthenticationFrm_Load(object sender, EventArgs e)
        {
            int buttonHeight = 0;
            int buttonHeightOffset = 50;
            if (string.IsNullOrWhiteSpace(this.googleClientID))
            {
                this.googleButton.Visible = false;
                buttonHeight += buttonHeightOffset;
            }
            if (string.IsNullOrWhiteSpace(this.facebookAppId))
            {
                this.facebookButton.Visible = false;
                buttonHeight += buttonHeightOffset;
            }
            if (string.IsNullOrWhiteSpace(this.azureClientID))
            {
                this.azureButton.Visible = false;
                buttonHeight += buttonHeightOffset;
            }
            if (this.wizardControl.AuthenticationMethods.HasFlag(EAuthenticationMethods.Custom) == false)
            {
                this.customButton.Visible = false;
                buttonHeight += buttonHeightOffset;
            }
            if (this.wizardControl.AuthenticationMethods.HasFlag(EAuthenticationMethods.Email) == false)
            {
                this.emailButton.Visible = false;
                buttonHeight += buttonHeightOffset;
            }

            // With FormBorderStyle None, Height equals the client height, so the subtraction maps
            // straight onto the docked panel layout.
            this.Height = this.Height - buttonHeight;
        }

        /// <summary>
        /// Disposes the designer container along with the form when called through Dispose().
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The overrides below are write-only theme hooks: each copies one theme value onto the
        /// matching controls of this form.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color ForeColorControls { set { this.headerLabel.ForeColor = value; } }

        /// <summary>
        /// Empty because the form has no text-entry controls.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color ForeColorText { set { } }

        /// <summary>
        /// Gives every button, the close icon included, the same NormalColor and ActiveColor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BackColorButtons
        {
            set
            {
                this.signOutButton.NormalColor = this.signOutButton.ActiveColor = value;
                this.cancelButton.NormalColor = this.cancelButton.ActiveColor = value;
                this.closeButton.NormalColor = this.closeButton.ActiveColor = value;
                this.googleButton.NormalColor = this.googleButton.ActiveColor = value;
                this.customButton.NormalColor = this.customButton.ActiveColor = value;
                this.facebookButton.NormalColor = this.facebookButton.ActiveColor = value;
                this.azureButton.NormalColor = this.azureButton.ActiveColor = value;
                this.emailButton.NormalColor = this.emailButton.ActiveColor = value;
            }
        }

        /// <summary>
        /// The close icon's border takes the form background color along with the form itself.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color FormBackColor
        {
            set
            {
                this.BackColor = value;
                this.closeButton.BorderColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BackColorText { set { } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BorderColorText { set { } }

        /// <summary>
        /// Calls the shared SetBorderColor on the whole form, then sets each button except the
        /// close icon directly.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BorderColorButtons
        {
            set
            {
                QlmControls.v10.QlmButtonBorders.SetBorderColor(this, value);
                this.signOutButton.BorderColor = value;
                this.cancelButton.BorderColor = value;
                this.googleButton.BorderColor = value;
                this.customButton.BorderColor = value;
                this.facebookButton.BorderColor = value;
                this.azureButton.BorderColor = value;
                this.emailButton.BorderColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int ButtonBorderRadius
        {
            // The second argument differs by button size: 20 for the 28 px high OK and Cancel
            // buttons, 40 for the 50 px sign-in buttons.
            set
            {
                QlmControls.v10.CtlRoundCorners.SetRoundedCorners(this.signOutButton, value, 20);
                QlmControls.v10.CtlRoundCorners.SetRoundedCorners(this.cancelButton, value, 20);
                QlmControls.v10.CtlRoundCorners.SetRoundedCorners(this.googleButton, value, 40);
                QlmControls.v10.CtlRoundCorners.SetRoundedCorners(this.customButton, value, 40);
                QlmControls.v10.CtlRoundCorners.SetRoundedCorners(this.facebookButton, value, 40);
                QlmControls.v10.CtlRoundCorners.SetRoundedCorners(this.azureButton, value, 40);
                QlmControls.v10.CtlRoundCorners.SetRoundedCorners(this.emailButton, value, 40);
            }
        }

        /// <summary>
        /// Unlike the hover setters, this one also covers the close icon.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color ForeColorButtons
        {
            set
            {
                QlmControls.v10.QlmButtons.SetForeColor(this.signOutButton, value);
                QlmControls.v10.QlmButtons.SetForeColor(this.cancelButton, value);
                QlmControls.v10.QlmButtons.SetForeColor(this.closeButton, value);
                QlmControls.v10.QlmButtons.SetForeColor(this.googleButton, value);
                QlmControls.v10.QlmButtons.SetForeColor(this.customButton, value);
                QlmControls.v10.QlmButtons.SetForeColor(this.facebookButton, value);
                QlmControls.v10.QlmButtons.SetForeColor(this.azureButton, value);
                QlmControls.v10.QlmButtons.SetForeColor(this.emailButton, value);
            }
        }

        /// <summary>
        /// Writes the same property as HoverColor on the same seven buttons, so whichever of the
        /// two is assigned last wins.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color HoverBackColorButtons
        {
            set
            {
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.signOutButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.cancelButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.googleButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.customButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.facebookButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.azureButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.emailButton, value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color HoverForeColorButtons
        {
            set
            {
                QlmControls.v10.QlmButtons.SetHoverForeColor(this.signOutButton, value);
                QlmControls.v10.QlmButtons.SetHoverForeColor(this.cancelButton, value);
                QlmControls.v10.QlmButtons.SetHoverForeColor(this.googleButton, value);
                QlmControls.v10.QlmButtons.SetHoverForeColor(this.customButton, value);
                QlmControls.v10.QlmButtons.SetHoverForeColor(this.facebookButton, value);
                QlmControls.v10.QlmButtons.SetHoverForeColor(this.azureButton, value);
                QlmControls.v10.QlmButtons.SetHoverForeColor(this.emailButton, value);
            }
        }

        /// <summary>
        /// Same calls as HoverBackColorButtons; the close icon is left out of both.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color HoverColor
        {
            set
            {
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.signOutButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.cancelButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.googleButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.customButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.facebookButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.azureButton, value);
                QlmControls.v10.QlmButtons.SetHoverBackColor(this.emailButton, value);
            }
        }

        /// <summary>
        /// The close icon shows only an image, so it is not given the font.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Font ButtonsFont
        {
            set
            {
                this.signOutButton.Font = value;
                this.cancelButton.Font = value;
                this.googleButton.Font = value;
                this.customButton.Font = value;
                this.facebookButton.Font = value;
                this.azureButton.Font = value;
                this.emailButton.Font = value;
            }
        }

        /// <summary>
        /// Only the header label receives this font here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Font LabelsFont { set { this.headerLabel.Font = value; } }

        /// <summary>
        /// Empty because no text-entry control exists on this form.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Font TextFont { set { } }

        /// <summary>
        /// A blank value hides the Google button when the form loads.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string GoogleClientID { get { return this.googleClientID; } set { this.googleClientID = value; } }

        /// <summary>
        /// Passed unchanged to GoogleAuth.Authenticate together with the client ID and endpoint.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SecureString GoogleClientSecret { get { return this.googleClientSecret; } set { this.googleClientSecret = value; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string GoogleAuthorizationEndpoint { get { return this.googleAuthorizationEndpoint; } set { this.googleAuthorizationEndpoint = value; } }

        /// <summary>
        /// A blank value hides the Facebook button when the form loads.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FacebookAppId { get { return this.facebookAppId; } set { this.facebookAppId = value; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SecureString FacebookAppSecret { get { return this.facebookAppSecret; } set { this.facebookAppSecret = value; } }

        /// <summary>
        /// Passed to FacebookAuth.Authenticate as the redirect target.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FacebookOAuthRedirectUri { get { return this.facebookOAuthRedirectUri; } set { this.facebookOAuthRedirectUri = value; } }

        /// <summary>
        /// A blank value hides the Azure button; together with AzureTenant it builds a new
        /// AzureAuth on each click.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string AzureClientID { get { return this.azureClientID; } set { this.azureClientID = value; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string AzureTenant { get { return this.azureTenant; } set { this.azureTenant = value; } }

        /// <summary>
        /// True when a provider's email matched, a code was entered, or the custom check passed;
        /// read it after the dialog closes.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Verified { get { return this.verified; } set { this.verified = value; } }

        /// <summary>
        /// Holds the code typed by the user on the email path, or the one returned by the web
        /// service on the provider paths.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string AuthorizationCode { get { return this.authorizationCode; } set { this.authorizationCode = value; } }

        /// <summary>
        /// Identifies which path produced Verified and AuthorizationCode.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EAuthProvider AuthProvider { get { return this.authProvider; } set { this.authProvider = value; } }

        /// <summary>
        /// Token from the last successful Google, Facebook or Azure sign-in; it is not set by the
        /// email or custom paths.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string AccessToken { get { return this.accessToken; } set { this.accessToken = value; } }

        /// <summary>
        /// Last error or service message; it is empty after a custom sign-in that raised no
        /// exception.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LastStatus { get { return this.lastStatus; } set { this.lastStatus = value; } }
    }
}
