/*
 * Builds a URL from the parent wizard's user, license, product and subscription IDs, a combined
 * email and password value and the machine name, then shows it as a QR code in a borderless popup.
 * The constructor assembles cUrl, adds at most one download suffix and, when the wizard's feature
 * check passes, any non-empty device fields. On Load, ShowPanel works out a bitmap size from the
 * wizard's display scale, lets AdjustBitmapSize pick the picture box size from the current
 * screen's resolution, and renders cUrl into it. The setter-only theme overrides pass colors and
 * fonts to this form's few controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace QlmControls.v10
{
    public class QlmScanQrCodeFrm : wizardPopupForm
    {
        private const string className = "QlmScanQrCodeFrm";

        /// <summary>
        /// QR payload; written only in the constructor and encoded in ShowPanel, so changes made
        /// after construction are not shown.
        /// </summary>
        private string cUrl;
        /// <summary>
        /// Source of every ID and device field; the constructor dereferences it at once, so a null
        /// parent throws.
        /// </summary>
        QlmWizardControl wiz;

        private IContainer components;
        private QlmButton btnOK;
        internal Label captionLabel;
        private QlmButton btnHelp;
        private Label lblModelNumberValue;
        private Panel pnlTop;
        private Panel pnlBottom;
        private PictureBox pbQRCode;
        private Panel pnlMain;

        public QlmScanQrCodeFrm(QlmWizardControl parent, string caption, string baseUrl,
            string webPage, bool downloadLicenseFile, bool downloadProductProperties)
        {
            InitializeComponent();
            this.wiz = parent;
            // A null or empty caption keeps the text loaded from the form's resources.
            if (!string.IsNullOrEmpty(caption))
            {
                captionLabel.Text = caption;
            }
            // Folds the user ID, encoded password, license email and license key into one value,
            // used below as format argument 7.
            string email = QlmLicenseLib.QlmLicense.GetEmailAndPassword(wiz.GetUserID(), wiz.GetEncodedPassword(),
                wiz.license.EmailAddress, QlmLicenseLib.QmLicenseKey.GetLicenseKey());
            // Arguments are positional (0 to 8); the resource format string decides where each
            // lands and which of them appear.
            cUrl = string.Format(QlmLicenseLib.ResourceIds.QlmScanQrCodeFrmGetUrlPath, baseUrl, webPage,
                wiz.GetUserID(), wiz.GetEncodedPassword(), wiz.GetLicenseID(),
                wiz.GetProductID(), wiz.GetSubscriptionID(), email, Environment.MachineName);
            // The branches exclude each other, so if both flags are true only the license-file
            // suffix is added.
            if (downloadLicenseFile)
            {
                cUrl = string.Concat(cUrl, QlmLicenseLib.ResourceIds.QlmScanQrCodeFrmDownloadLicenseFile);
            }
            else if (downloadProductProperties)
            {
                cUrl = string.Concat(cUrl, QlmLicenseLib.ResourceIds.QlmScanQrCodeFrmDownloadProductProperties);
            }
            // Each non-empty device field is appended in this fixed order through its own format
            // string; empty ones are left out completely.
            if (wiz.IsFeatureWebServiceMiscUrl())
            {
                StringBuilder b = new StringBuilder();
                if (!string.IsNullOrEmpty(wiz.registerUserPage.DeviceUserAppName.Text))
                {
                    b.AppendFormat(
                        QlmLicenseLib.ResourceIds.QlmLicenseWebAppName, wiz.registerUserPage.DeviceUserAppName.Text);
                }
                if (!string.IsNullOrEmpty(wiz.registerUserPage.DeviceUserAppDataLocation.Text))
                {
                    b.AppendFormat(
                        QlmLicenseLib.ResourceIds.QlmLicenseWebLocalAppDataLocation, wiz.registerUserPage.DeviceUserAppDataLocation.Text);
                }
                if (!string.IsNullOrEmpty(wiz.registerUserPage.DeviceUserScreenName.Text))
                {
                    b.AppendFormat(
                        QlmLicenseLib.ResourceIds.QlmLicenseWebScreenName, wiz.registerUserPage.DeviceUserScreenName.Text);
                }
                if (!string.IsNullOrEmpty(wiz.registerUserPage.DeviceUser.Text))
                {
                    b.AppendFormat(
                        QlmLicenseLib.ResourceIds.QlmLicenseUser, wiz.registerUserPage.DeviceUser.Text);
                }
                if (!string.IsNullOrEmpty(wiz.registerUserPage.DeviceUserMac.Text))
                {
                    b.AppendFormat(
                        QlmLicenseLib.ResourceIds.QlmLicenseWebMac, wiz.registerUserPage.DeviceUserMac.Text);
                }
                // If every field was empty, cUrl stays as built above.
                if (b.Length > 0)
                {
                    cUrl = string.Concat(cUrl, b.ToString());
                }
            }
            // Replaces the design-time title text in the top panel.
            lblModelNumberValue.Text = QlmControlsEng.GetSerialNumber();
            btnOK.Text = QlmControlsEng.GetOkText();
            InitControls(pnlTop, null, pnlBottom, pnlMain, lblModelNumberValue);
        }

        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Index values passed to GetDeviceCaps: VERTRES is the height in pixels the device
        /// reports, DESKTOPVERTRES the true desktop height.
        /// </summary>
        public enum DeviceCap
        {
            VERTRES = 10,
            DESKTOPVERTRES = 117
        }

        [DllImport("gdi32.dll")]
        static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData);

        /// <summary>
        /// Returns true height over reported height; for example 2160 / 1440 gives 1.5. The
        /// division is in float, so a zero height yields infinity or NaN, not an exception.
        /// </summary>
        private float GetScalingFactor(string deviceName)
        {
            IntPtr g = CreateDC(null, deviceName, null, IntPtr.Zero);

            // Get the actual pixel height resolution.
            int PhysicalHeight = GetDeviceCaps(g, (int)DeviceCap.VERTRES);

            // Get the desktop pixel height resolution.
            int LogPixelsY = GetDeviceCaps(g, (int)DeviceCap.DESKTOPVERTRES);

            return (float)LogPixelsY / PhysicalHeight;
        }

        /// <summary>
        /// Chooses the picture box size from the screen holding this form. The large branch also
        /// sets the bitmap size; the normal branch leaves the caller's values alone, and
        /// StretchImage then fits the bitmap to 128 by 128.
        /// </summary>
        private void AdjustBitmapSize(ref int bmpWidth, ref int bmpHeight)
        {
            // Get the screen we are current on
            Screen currScreen = Screen.FromHandle(this.Handle);
            string screenResolution = null;
            var screenName = currScreen.DeviceName;
            var width = currScreen.Bounds.Width;
            var height = currScreen.Bounds.Height;
            var isPrimary = currScreen.Primary;
            // Get the bounds of that screen
            var workingArea = currScreen.Bounds;

            double scaling = GetScalingFactor(screenName);
            screenResolution = string.Format(QlmLicenseLib.ResourceIds.QlmScanQrCodeFrmScreenResolutionAdjusted,
                screenName, width, height, isPrimary, scaling, workingArea.Width, workingArea.Height);
            QlmControlsEng.Log(5, QlmLicenseLib.ResourceIds.QlmScanQrCodeFrmQlmSetup, screenResolution);
            // Calculate the ACTUAL height as specified in the device manager
            double scaleValue = workingArea.Height * scaling;
            double scaleValue2 = workingArea.Width * scaling;
            // Either dimension alone is enough to pick the larger size.
            if (scaleValue2 >= 3840 || scaleValue >= 2160)
            {
                bmpWidth = 160;
                bmpHeight = 160;
                pbQRCode.Size = new Size(bmpWidth, bmpHeight);
                screenResolution = string.Format(QlmLicenseLib.ResourceIds.QlmScanQrCodeFrmScreenResolutionHigh,
                    bmpWidth, bmpHeight);
            }
            else
            {
                pbQRCode.Size = new Size(128, 128);
                screenResolution = string.Format(QlmLicenseLib.ResourceIds.QlmScanQrCodeFrmScreenResolution,
                    128, 128);
            }
            QlmControlsEng.Log(10, QlmLicenseLib.ResourceIds.QlmScanQrCodeFrmQlmSetup, screenResolution);
        }

        /// <summary>
        /// Theme setters are hidden from designer serialization and change only the controls named
        /// in each body; those with empty bodies ignore the value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColorControls
        {
            set
            {
                captionLabel.ForeColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColorButtons
        {
            set
            {
                btnOK.ActiveBackColor = value;
                btnOK.NormalBackColor = value;
            }
        }

        /// <summary>
        /// The base runs first, then the help button's border is matched to the form background.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color FormBackColor
        {
            set
            {
                base.FormBackColor = value;
                btnHelp.BorderColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColorText
        {
            set
            {
                // does nothing on this form
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColorButtons
        {
            set
            {
                btnOK.TextColor = value;
            }
        }

        /// <summary>
        /// HoverColor below writes the same OK button property, so whichever is set last wins.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color HoverBackColorButtons
        {
            set
            {
                btnOK.OnHoverBackColor = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color HoverForeColorButtons
        {
            set
            {
                btnOK.OnHoverForeColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color HoverColor
        {
            set
            {
                btnOK.OnHoverBackColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BorderColorText
        {
            set
            {
                // does nothing on this form
            }
        }

        /// <summary>
        /// Passes to the base and also to the OK button, the only bordered button this setter
        /// updates.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BorderColorButtons
        {
            set
            {
                base.BorderColorButtons = value;
                btnOK.BorderColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int ButtonBorderRadius
        {
            set
            {
                btnOK.SetBorderRadius(value, 20);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font LabelsFont
        {
            set
            {
                captionLabel.Font = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font TextFont
        {
            set
            {
                // does nothing on this form
            }
        }

        /// <summary>
        /// Runs after the constructor has built cUrl, so the QR code always encodes the final URL.
        /// </summary>
        private void QlmScanQrCodeFrm_Load(object sender, EventArgs e)
        {
            ShowPanel();
        }

        /// <summary>
        /// load the form
        /// </summary>
        private void ShowPanel()
        {
            QrCode qrCode = new QrCode();
            // The scale is multiplied as a decimal and rounded; for example 1.25 gives 160.
            int bmpHeight = Convert.ToInt32(wiz.GetDisplayScale() * 128m);
            int bmpWidth = Convert.ToInt32(wiz.GetDisplayScale() * 128m);
            // calculate screen resolution here
            AdjustBitmapSize(ref bmpWidth, ref bmpHeight);
            // Height is passed before width; the two are always equal here.
            Bitmap bmp = qrCode.GetBitmap(cUrl, Color.Black, bmpHeight, bmpWidth);
            // Stretching makes the bitmap fill whatever size AdjustBitmapSize gave the picture
            // box.
            pbQRCode.SizeMode = PictureBoxSizeMode.StretchImage;
            pbQRCode.Image = bmp;
            pbQRCode.Margin = new Padding(0);
        }

        /// <summary>
        /// Also wired to the help button, so both buttons only close the form.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the 160 by 160 picture box size set here is replaced at Load by
        /// AdjustBitmapSize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QlmScanQrCodeFrm));
            this.btnOK = new QlmButton();
            this.captionLabel = new Label();
            this.btnHelp = new QlmButton();
            this.lblModelNumberValue = new Label();
            this.pnlTop = new Panel();
            this.pnlBottom = new Panel();
            this.pbQRCode = new PictureBox();
            this.pnlMain = new Panel();
            ((ISupportInitialize)(this.btnOK)).BeginInit();
            ((ISupportInitialize)(this.btnHelp)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            ((ISupportInitialize)(this.pbQRCode)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Active = false;
            this.btnOK.ActiveBackColor = Color.DodgerBlue;
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.AutoValidate = AutoValidate.Disable;
            this.btnOK.BackColor = Color.DodgerBlue;
            this.btnOK.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnOK.BorderColor = Color.Gray;
            this.btnOK.BorderRadius = 20;
            this.btnOK.ButtonText = "OK";
            this.btnOK.ClickBackColor = Color.DimGray;
            this.btnOK.DisabledBorderColor = Color.Gray;
            this.btnOK.FlatStyle = FlatStyle.Flat;
            this.btnOK.Font = new Font("Segoe UI", 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.btnOK.ForeColor = Color.White;
            this.btnOK.HoverBorderColor = Color.Transparent;
            this.btnOK.HoverImage = null;
            this.btnOK.IconDisabled = null;
            this.btnOK.IconHover = null;
            this.btnOK.IconNormal = null;
            this.btnOK.IconOffsetX = 0;
            this.btnOK.IconOffsetY = 0;
            this.btnOK.IconOnLeft = true;
            this.btnOK.IconRotation = 0D;
            this.btnOK.IconVisible = true;
            this.btnOK.IconZoom = 50D;
            this.btnOK.Image = null;
            this.btnOK.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnOK.ImeMode = ImeMode.Off;
            this.btnOK.IsPressed = false;
            this.btnOK.Location = new Point(415, 5);
            this.btnOK.Margin = new Padding(4, 5, 4, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.NormalBackColor = Color.DodgerBlue;
            this.btnOK.OnHoverBackColor = Color.RoyalBlue;
            this.btnOK.OnHoverForeColor = Color.White;
            this.btnOK.ShowFocusRectangle = false;
            this.btnOK.Size = new Size(94, 28);
            this.btnOK.SizeMode = PictureBoxSizeMode.Normal;
            this.btnOK.TabIndex = 56;
            this.btnOK.Text = "OK";
            this.btnOK.TextColor = Color.White;
            this.btnOK.TextFont = new Font("Segoe UI", 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.btnOK.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.BorderSize = 0;
            this.btnOK.Click += new EventHandler(this.btnUpdate_Click);
            // 
            // captionLabel
            // 
            this.captionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.captionLabel.Font = new Font("Segoe UI", 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.captionLabel.ForeColor = Color.Black;
            this.captionLabel.Location = new Point(12, 7);
            this.captionLabel.Name = "captionLabel";
            this.captionLabel.Size = new Size(496, 178);
            this.captionLabel.TabIndex = 80;
            this.captionLabel.Text = resources.GetString("captionLabel.Text");
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnHelp.BackColor = Color.Transparent;
            this.btnHelp.BorderColor = Color.Gray;
            this.btnHelp.ButtonImage = Properties.Resources.Help;
            this.btnHelp.Image = null;
            this.btnHelp.Location = new Point(488, 4);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new Size(32, 32);
            this.btnHelp.SizeMode = PictureBoxSizeMode.Zoom;
            this.btnHelp.TabIndex = 75;
            this.btnHelp.TabStop = false;
            this.btnHelp.BorderSize = 10;
            this.btnHelp.BorderRadius = 6;
            this.btnHelp.Click += new EventHandler(this.btnUpdate_Click);
            // 
            // lblModelNumberValue
            // 
            this.lblModelNumberValue.AutoSize = true;
            this.lblModelNumberValue.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblModelNumberValue.ForeColor = Color.White;
            this.lblModelNumberValue.Location = new Point(6, 9);
            this.lblModelNumberValue.Name = "lblModelNumberValue";
            this.lblModelNumberValue.Size = new Size(100, 19);
            this.lblModelNumberValue.TabIndex = 58;
            this.lblModelNumberValue.Text = "Scan QR Code";
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = Color.SteelBlue;
            this.pnlTop.Controls.Add(this.btnHelp);
            this.pnlTop.Controls.Add(this.lblModelNumberValue);
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(520, 38);
            this.pnlTop.TabIndex = 81;
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = Color.SteelBlue;
            this.pnlBottom.Controls.Add(this.btnOK);
            this.pnlBottom.Dock = DockStyle.Bottom;
            this.pnlBottom.Location = new Point(0, 410);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new Size(520, 38);
            this.pnlBottom.TabIndex = 83;
            // 
            // pbQRCode
            // 
            this.pbQRCode.Location = new Point(196, 195);
            this.pbQRCode.Name = "pbQRCode";
            this.pbQRCode.Size = new Size(160, 160);
            this.pbQRCode.TabIndex = 85;
            this.pbQRCode.TabStop = false;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.captionLabel);
            this.pnlMain.Controls.Add(this.pbQRCode);
            this.pnlMain.Location = new Point(0, 38);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new Size(520, 371);
            this.pnlMain.TabIndex = 86;
            // 
            // QlmScanQrCodeFrm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(520, 448);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "QlmScanQrCodeFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "QlmScanQrCodeFrm";
            this.Load += new EventHandler(this.QlmScanQrCodeFrm_Load);
            ((ISupportInitialize)(this.btnOK)).EndInit();
            ((ISupportInitialize)(this.btnHelp)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            ((ISupportInitialize)(this.pbQRCode)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
