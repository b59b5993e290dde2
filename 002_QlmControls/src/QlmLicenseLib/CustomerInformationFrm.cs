/*
 * Shows a modal dialog that collects a customer's company, name, address and e-mail, checks that
 * the last name and e-mail are filled in, and reports the data to a web service. Callers open it
 * through Show, which copies the license, service URL, computer ID and user data into fields
 * before the dialog appears, because the OK handler reads them from those fields. On OK, the
 * customer info is stored first and its returned text is passed to GetLicenseTypeCode. A license
 * request is sent only if that call returns true. The last text received, or an exception message,
 * goes back through Show's out parameter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Web;

namespace QlmLicenseLib
{
    public class CustomerInformationFrm : System.Windows.Forms.Form
	{
		private QlmLicense license = null;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblNewsLetter;
        private System.Windows.Forms.CheckBox chkNewsLetter;
        private System.Windows.Forms.GroupBox grpName;
        private System.Windows.Forms.MaskedTextBox edtMiddleName;
        private System.Windows.Forms.Label lblFirstName;
        private System.Windows.Forms.Label lblMiddleName;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.MaskedTextBox edtTitle;
        private System.Windows.Forms.MaskedTextBox edtFirstName;
        private System.Windows.Forms.GroupBox grpAddress;
        private System.Windows.Forms.TextBox edtZipCode;
        private System.Windows.Forms.Label lblCity;
        private System.Windows.Forms.TextBox edtCity;
        private System.Windows.Forms.TextBox edtPhone;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Label lblPhone;
        private System.Windows.Forms.TextBox edtState;
        private System.Windows.Forms.TextBox edtFax;
        private System.Windows.Forms.Label lblZipCode;
        private System.Windows.Forms.Label lblFax;
        private System.Windows.Forms.Label lblCountry;
        private System.Windows.Forms.TextBox edtCountry;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.MaskedTextBox edtLastName;
        private System.Windows.Forms.TextBox edtAddress;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label lblLastName;
        private System.Windows.Forms.TextBox edtCompany;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.Panel pnlDetails;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.PictureBox picHeader;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Label lblEMailAddress;
        private System.Windows.Forms.TextBox edtEMailAddress;
        private System.Windows.Forms.GroupBox grpCompany;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.GroupBox grpAddressLabels;
        private System.Windows.Forms.Label lblCity2;
        private System.Windows.Forms.Label lblState2;
        private System.Windows.Forms.Label lblPhone2;
        private System.Windows.Forms.Label lblZipCode2;
        private System.Windows.Forms.Label lblFax2;
        private System.Windows.Forms.Label lblCountry2;
        private string webServiceUrl = String.Empty;
        private string computerID = String.Empty;
        private string userData1 = String.Empty;
		/// <summary>
		/// Receives the out value of both web service calls, or an exception message, so after OK
		/// it holds whatever was written last; Show copies it to response.
		/// </summary>
		private string licenseServerUrl = String.Empty;
		public CustomerInformationFrm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Blocks in ShowDialog until the dialog closes and returns true only for DialogResult.OK.
		/// The OK handler sets OK even after an exception, so true does not mean the calls
		/// succeeded; in that case response holds the exception message.
		/// </summary>
		public bool Show( QlmLicense license, 
            string webServiceUrl,
            string computerID,
			string userData1,
            Control parentWindow, out string response)
		{
			this.license = license;
            this.webServiceUrl = webServiceUrl;
            this.computerID = computerID;
			this.userData1 = userData1;
			
			DialogResult result = this.ShowDialog(parentWindow);
            response = this.licenseServerUrl;
			return ( result == DialogResult.OK );
		}
		/// <summary>
		/// Checks the last name first and then the e-mail, and stops at the first empty one, so
		/// only one error marker shows at a time. A field's marker is cleared once it passes. Text
		/// of only spaces counts as filled, because it is compared with "".
		/// </summary>
		bool _Validate()
		{
			if ( string.Compare( edtLastName.Text, "" ) == 0 )
			{
				QlmFunctions.SetError(errorProvider1, edtLastName, QlmStringTable.GetStringByID(56051));
				return false;
			}
			QlmFunctions.SetError(errorProvider1, edtLastName, "");

			if ( string.Compare( edtEMailAddress.Text, "" ) == 0 )
			{
				QlmFunctions.SetError(errorProvider1, edtEMailAddress, QlmStringTable.GetStringByID(55857));
				return false;
			}
			QlmFunctions.SetError( errorProvider1, edtEMailAddress, "" );

			return true;
		}
		private void btnOK_Click(object sender, System.EventArgs e)
		{
            try
			{
				// Returning here skips setting DialogResult, so the dialog stays open for the user
				// to correct the field.
				if ( !_Validate() )
					return;

                // The e-mail address is not passed to this call; it goes only to
                // SendLicenseRequest below.
                QlmLicenseWebService.StoreCustomerInfo(license, this.webServiceUrl,
                    edtCompany.Text,
                    edtLastName.Text,
                    edtFirstName.Text,
                    edtMiddleName.Text,
                    edtTitle.Text,
                    edtAddress.Text,
                    edtCity.Text,
                    edtState.Text,
                    edtZipCode.Text,
                    edtCountry.Text,
                    edtPhone.Text,
                    edtFax.Text,
                    string.Empty,
                    string.Empty,
                    chkNewsLetter.Checked,
                    out this.licenseServerUrl);

				ILicenseInfo licenseInfo = new LicenseInfo();
				string keyData = string.Empty;

				// The text returned by StoreCustomerInfo is the input here; licenseInfo and
				// keyData are filled by ref but not read again in this handler.
				if ( QlmLicense.GetLicenseTypeCode( license, this.licenseServerUrl, ref licenseInfo, ref keyData ) )
				{
                    // Overwrites licenseServerUrl, so when this runs, response reports this call
                    // instead of StoreCustomerInfo.
                    QlmLicenseWebService.SendLicenseRequest( license, this.webServiceUrl, 
                        this.edtEMailAddress.Text, 
                        this.edtLastName.Text, 
                        this.computerID,
                        QlmLicenseWebService.CurrentDateTime(), 
                        QlmLicenseWebService.GetLicenseModeName(license), 
                        this.userData1,
                        string.Empty, out this.licenseServerUrl );
				}
			
			}
            catch ( Exception exp )
			{
                // Catches failures from either call, so the dialog still closes with OK and the
                // caller gets the message through response.
                this.licenseServerUrl = QlmLicense.ExceptionMessage( exp );
			}
			DialogResult = DialogResult.OK;
			Close();
		}
		/// <summary>
		/// Does nothing because the designer gives btnCancel DialogResult.Cancel, which closes the
		/// dialog and makes Show return false.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
		}

        private void edtLastName_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Marks an empty last name as soon as the dialog opens, using a different string ID from
        /// the one in _Validate.
        /// </summary>
        private void CustomerInformationFrm_Load(object sender, EventArgs e)
        {
            if ( string.Compare( edtLastName.Text, "" ) == 0 )
            {
                QlmFunctions.SetError(errorProvider1, edtLastName, QlmStringTable.GetStringByID(55826));
                return;
            }
            QlmFunctions.SetError(errorProvider1, edtLastName, "");
        }

        private void edtCompany_TextChanged(object sender, EventArgs e)
        {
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
        /// Control names, captions, the header font and the icon's resource key all come from
        /// QlmStringTable by numeric ID. grpAddressLabels has the same location and size as
        /// grpAddress. Enter triggers btnOK through AcceptButton and Esc triggers btnCancel. The
        /// size limits keep the height at 450 and let the width range from 300 to 1024.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerInformationFrm));
            this.lblNewsLetter = new System.Windows.Forms.Label();
            this.chkNewsLetter = new System.Windows.Forms.CheckBox();
            this.grpName = new System.Windows.Forms.GroupBox();
            this.edtMiddleName = new System.Windows.Forms.MaskedTextBox();
            this.lblFirstName = new System.Windows.Forms.Label();
            this.lblMiddleName = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.edtTitle = new System.Windows.Forms.MaskedTextBox();
            this.edtFirstName = new System.Windows.Forms.MaskedTextBox();
            this.grpAddress = new System.Windows.Forms.GroupBox();
            this.edtZipCode = new System.Windows.Forms.TextBox();
            this.lblCity = new System.Windows.Forms.Label();
            this.edtCity = new System.Windows.Forms.TextBox();
            this.lblState = new System.Windows.Forms.Label();
            this.lblPhone = new System.Windows.Forms.Label();
            this.edtState = new System.Windows.Forms.TextBox();
            this.edtFax = new System.Windows.Forms.TextBox();
            this.lblZipCode = new System.Windows.Forms.Label();
            this.lblFax = new System.Windows.Forms.Label();
            this.lblCountry = new System.Windows.Forms.Label();
            this.edtCountry = new System.Windows.Forms.TextBox();
            this.edtPhone = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.edtLastName = new System.Windows.Forms.MaskedTextBox();
            this.edtAddress = new System.Windows.Forms.TextBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblLastName = new System.Windows.Forms.Label();
            this.edtCompany = new System.Windows.Forms.TextBox();
            this.lblCompany = new System.Windows.Forms.Label();
            this.pnlDetails = new System.Windows.Forms.Panel();
            this.grpCompany = new System.Windows.Forms.GroupBox();
            this.grpAddressLabels = new System.Windows.Forms.GroupBox();
            this.lblCity2 = new System.Windows.Forms.Label();
            this.lblState2 = new System.Windows.Forms.Label();
            this.lblPhone2 = new System.Windows.Forms.Label();
            this.lblZipCode2 = new System.Windows.Forms.Label();
            this.lblFax2 = new System.Windows.Forms.Label();
            this.lblCountry2 = new System.Windows.Forms.Label();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.lblHeader = new System.Windows.Forms.Label();
            this.lblEMailAddress = new System.Windows.Forms.Label();
            this.edtEMailAddress = new System.Windows.Forms.TextBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
            this.grpName.SuspendLayout();
            this.grpAddress.SuspendLayout();
            this.pnlDetails.SuspendLayout();
            this.grpCompany.SuspendLayout();
            this.grpAddressLabels.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblNewsLetter
            // 
            this.lblNewsLetter.AutoSize = true;
            this.lblNewsLetter.Location = new System.Drawing.Point(7, 103);
            this.lblNewsLetter.Name = QlmStringTable.GetStringByID(64412);
            this.lblNewsLetter.Size = new System.Drawing.Size(48, 13);
            this.lblNewsLetter.TabIndex = 6;
            this.lblNewsLetter.Text = QlmStringTable.GetStringByID(64490);
            // 
            // chkNewsLetter
            // 
            this.chkNewsLetter.AutoSize = true;
            this.chkNewsLetter.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkNewsLetter.Location = new System.Drawing.Point(70, 104);
            this.chkNewsLetter.Name = QlmStringTable.GetStringByID(64308);
            this.chkNewsLetter.Size = new System.Drawing.Size(15, 14);
            this.chkNewsLetter.TabIndex = 7;
            this.chkNewsLetter.UseVisualStyleBackColor = true;
            // 
            // grpName
            // 
            this.grpName.Controls.Add(this.edtMiddleName);
            this.grpName.Controls.Add(this.lblFirstName);
            this.grpName.Controls.Add(this.lblMiddleName);
            this.grpName.Controls.Add(this.lblTitle);
            this.grpName.Controls.Add(this.edtTitle);
            this.grpName.Controls.Add(this.edtFirstName);
            this.grpName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpName.Location = new System.Drawing.Point(12, 151);
            this.grpName.Name = QlmStringTable.GetStringByID(55492);
            this.grpName.Size = new System.Drawing.Size(269, 107);
            this.grpName.TabIndex = 1;
            this.grpName.TabStop = false;
            this.grpName.Text = QlmStringTable.GetStringByID(55329);
            // 
            // edtMiddleName
            // 
            this.edtMiddleName.Location = new System.Drawing.Point(70, 48);
            this.edtMiddleName.Name = QlmStringTable.GetStringByID(57412);
            this.edtMiddleName.Size = new System.Drawing.Size(176, 20);
            this.edtMiddleName.TabIndex = 3;
            // 
            // lblFirstName
            // 
            this.lblFirstName.AutoSize = true;
            this.lblFirstName.Location = new System.Drawing.Point(7, 26);
            this.lblFirstName.Name = QlmStringTable.GetStringByID(57791);
            this.lblFirstName.Size = new System.Drawing.Size(41, 13);
            this.lblFirstName.TabIndex = 0;
            this.lblFirstName.Text = QlmStringTable.GetStringByID(57753);
            // 
            // lblMiddleName
            // 
            this.lblMiddleName.AutoSize = true;
            this.lblMiddleName.Location = new System.Drawing.Point(7, 52);
            this.lblMiddleName.Name = QlmStringTable.GetStringByID(57837);
            this.lblMiddleName.Size = new System.Drawing.Size(27, 13);
            this.lblMiddleName.TabIndex = 2;
            this.lblMiddleName.Text = QlmStringTable.GetStringByID(57797);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(7, 78);
            this.lblTitle.Name = QlmStringTable.GetStringByID(59955);
            this.lblTitle.Size = new System.Drawing.Size(41, 13);
            this.lblTitle.TabIndex = 4;
            this.lblTitle.Text = QlmStringTable.GetStringByID(59904);
            // 
            // edtTitle
            // 
            this.edtTitle.Location = new System.Drawing.Point(70, 75);
            this.edtTitle.Name = QlmStringTable.GetStringByID(60011);
            this.edtTitle.Size = new System.Drawing.Size(176, 20);
            this.edtTitle.TabIndex = 5;
            // 
            // edtFirstName
            // 
            this.edtFirstName.Location = new System.Drawing.Point(70, 22);
            this.edtFirstName.Name = QlmStringTable.GetStringByID(60336);
            this.edtFirstName.Size = new System.Drawing.Size(176, 20);
            this.edtFirstName.TabIndex = 1;
            // 
            // grpAddress
            // 
            this.grpAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAddress.Controls.Add(this.edtZipCode);
            this.grpAddress.Controls.Add(this.lblCity);
            this.grpAddress.Controls.Add(this.edtCity);
            this.grpAddress.Controls.Add(this.lblState);
            this.grpAddress.Controls.Add(this.lblPhone);
            this.grpAddress.Controls.Add(this.edtState);
            this.grpAddress.Controls.Add(this.edtFax);
            this.grpAddress.Controls.Add(this.lblZipCode);
            this.grpAddress.Controls.Add(this.lblFax);
            this.grpAddress.Controls.Add(this.lblCountry);
            this.grpAddress.Controls.Add(this.edtCountry);
            this.grpAddress.Controls.Add(this.edtPhone);
            this.grpAddress.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpAddress.Location = new System.Drawing.Point(287, 12);
            this.grpAddress.Name = QlmStringTable.GetStringByID(58531);
            this.grpAddress.Size = new System.Drawing.Size(313, 200);
            this.grpAddress.TabIndex = 2;
            this.grpAddress.TabStop = false;
            this.grpAddress.Text = QlmStringTable.GetStringByID(57560);
            // 
            // edtZipCode
            // 
            this.edtZipCode.Location = new System.Drawing.Point(72, 73);
            this.edtZipCode.Name = QlmStringTable.GetStringByID(58802);
            this.edtZipCode.Size = new System.Drawing.Size(234, 20);
            this.edtZipCode.TabIndex = 5;
            // 
            // lblCity
            // 
            this.lblCity.AutoSize = true;
            this.lblCity.Location = new System.Drawing.Point(9, 25);
            this.lblCity.Name = QlmStringTable.GetStringByID(58792);
            this.lblCity.Size = new System.Drawing.Size(57, 13);
            this.lblCity.TabIndex = 0;
            this.lblCity.Text = QlmStringTable.GetStringByID(57368);
            // 
            // edtCity
            // 
            this.edtCity.BackColor = System.Drawing.SystemColors.Window;
            this.edtCity.Location = new System.Drawing.Point(72, 21);
            this.edtCity.Name = QlmStringTable.GetStringByID(58867);
            this.edtCity.Size = new System.Drawing.Size(234, 20);
            this.edtCity.TabIndex = 1;
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(9, 51);
            this.lblState.Name = QlmStringTable.GetStringByID(58483);
            this.lblState.Size = new System.Drawing.Size(57, 13);
            this.lblState.TabIndex = 2;
            this.lblState.Text = QlmStringTable.GetStringByID(60321);
            // 
            // lblPhone
            // 
            this.lblPhone.AutoSize = true;
            this.lblPhone.Location = new System.Drawing.Point(9, 155);
            this.lblPhone.Name = QlmStringTable.GetStringByID(58466);
            this.lblPhone.Size = new System.Drawing.Size(53, 13);
            this.lblPhone.TabIndex = 10;
            this.lblPhone.Text = QlmStringTable.GetStringByID(60847);
            // 
            // edtState
            // 
            this.edtState.Location = new System.Drawing.Point(72, 47);
            this.edtState.Name = QlmStringTable.GetStringByID(58456);
            this.edtState.Size = new System.Drawing.Size(234, 20);
            this.edtState.TabIndex = 3;
            // 
            // edtFax
            // 
            this.edtFax.Location = new System.Drawing.Point(72, 125);
            this.edtFax.Name = QlmStringTable.GetStringByID(56500);
            this.edtFax.Size = new System.Drawing.Size(234, 20);
            this.edtFax.TabIndex = 9;
            // 
            // lblZipCode
            // 
            this.lblZipCode.AutoSize = true;
            this.lblZipCode.Location = new System.Drawing.Point(9, 77);
            this.lblZipCode.Name = QlmStringTable.GetStringByID(56326);
            this.lblZipCode.Size = new System.Drawing.Size(27, 13);
            this.lblZipCode.TabIndex = 4;
            this.lblZipCode.Text = QlmStringTable.GetStringByID(54746);
            // 
            // lblFax
            // 
            this.lblFax.AutoSize = true;
            this.lblFax.Location = new System.Drawing.Point(9, 129);
            this.lblFax.Name = QlmStringTable.GetStringByID(60116);
            this.lblFax.Size = new System.Drawing.Size(46, 13);
            this.lblFax.TabIndex = 8;
            this.lblFax.Text = QlmStringTable.GetStringByID(55315);
            // 
            // lblCountry
            // 
            this.lblCountry.AutoSize = true;
            this.lblCountry.Location = new System.Drawing.Point(9, 103);
            this.lblCountry.Name = QlmStringTable.GetStringByID(55408);
            this.lblCountry.Size = new System.Drawing.Size(35, 13);
            this.lblCountry.TabIndex = 6;
            this.lblCountry.Text = QlmStringTable.GetStringByID(55416);
            // 
            // edtCountry
            // 
            this.edtCountry.Location = new System.Drawing.Point(72, 99);
            this.edtCountry.Name = QlmStringTable.GetStringByID(55406);
            this.edtCountry.Size = new System.Drawing.Size(234, 20);
            this.edtCountry.TabIndex = 7;
            // 
            // edtPhone
            // 
            this.edtPhone.Location = new System.Drawing.Point(72, 151);
            this.edtPhone.Name = QlmStringTable.GetStringByID(55379);
            this.edtPhone.Size = new System.Drawing.Size(234, 20);
            this.edtPhone.TabIndex = 11;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(323, 388);
            this.btnCancel.Name = QlmStringTable.GetStringByID(58216);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = QlmStringTable.GetStringByID(58184);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOK.Location = new System.Drawing.Point(226, 388);
            this.btnOK.Name = QlmStringTable.GetStringByID(57519);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = QlmStringTable.GetStringByID(57479);
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // edtLastName
            // 
            this.edtLastName.Location = new System.Drawing.Point(70, 76);
            this.edtLastName.Name = QlmStringTable.GetStringByID(55681);
            this.edtLastName.Size = new System.Drawing.Size(176, 20);
            this.edtLastName.TabIndex = 5;
            this.edtLastName.TextChanged += new System.EventHandler(this.edtLastName_TextChanged);
            // 
            // edtAddress
            // 
            this.edtAddress.Location = new System.Drawing.Point(70, 49);
            this.edtAddress.Name = QlmStringTable.GetStringByID(55641);
            this.edtAddress.Size = new System.Drawing.Size(176, 20);
            this.edtAddress.TabIndex = 3;
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(7, 53);
            this.lblAddress.Name = QlmStringTable.GetStringByID(57014);
            this.lblAddress.Size = new System.Drawing.Size(54, 13);
            this.lblAddress.TabIndex = 2;
            this.lblAddress.Text = QlmStringTable.GetStringByID(57303);
            // 
            // lblLastName
            // 
            this.lblLastName.AutoSize = true;
            this.lblLastName.Location = new System.Drawing.Point(7, 79);
            this.lblLastName.Name = QlmStringTable.GetStringByID(58499);
            this.lblLastName.Size = new System.Drawing.Size(35, 13);
            this.lblLastName.TabIndex = 4;
            this.lblLastName.Text = QlmStringTable.GetStringByID(58508);
            // 
            // edtCompany
            // 
            this.edtCompany.Location = new System.Drawing.Point(70, 19);
            this.edtCompany.Name = QlmStringTable.GetStringByID(58566);
            this.edtCompany.Size = new System.Drawing.Size(176, 20);
            this.edtCompany.TabIndex = 1;
            this.edtCompany.TextChanged += new System.EventHandler(this.edtCompany_TextChanged);
            // 
            // lblCompany
            // 
            this.lblCompany.AutoSize = true;
            this.lblCompany.Location = new System.Drawing.Point(7, 23);
            this.lblCompany.Name = QlmStringTable.GetStringByID(58418);
            this.lblCompany.Size = new System.Drawing.Size(57, 13);
            this.lblCompany.TabIndex = 0;
            this.lblCompany.Text = QlmStringTable.GetStringByID(58386);
            // 
            // pnlDetails
            // 
            this.pnlDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDetails.Controls.Add(this.grpCompany);
            this.pnlDetails.Controls.Add(this.grpName);
            this.pnlDetails.Controls.Add(this.grpAddress);
            this.pnlDetails.Controls.Add(this.grpAddressLabels);
            this.pnlDetails.Location = new System.Drawing.Point(8, 108);
            this.pnlDetails.Name = QlmStringTable.GetStringByID(56134);
            this.pnlDetails.Size = new System.Drawing.Size(612, 272);
            this.pnlDetails.TabIndex = 3;
            // 
            // grpCompany
            // 
            this.grpCompany.Controls.Add(this.edtCompany);
            this.grpCompany.Controls.Add(this.lblCompany);
            this.grpCompany.Controls.Add(this.edtLastName);
            this.grpCompany.Controls.Add(this.lblNewsLetter);
            this.grpCompany.Controls.Add(this.edtAddress);
            this.grpCompany.Controls.Add(this.lblAddress);
            this.grpCompany.Controls.Add(this.chkNewsLetter);
            this.grpCompany.Controls.Add(this.lblLastName);
            this.grpCompany.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpCompany.Location = new System.Drawing.Point(12, 12);
            this.grpCompany.Name = QlmStringTable.GetStringByID(55462);
            this.grpCompany.Size = new System.Drawing.Size(269, 133);
            this.grpCompany.TabIndex = 0;
            this.grpCompany.TabStop = false;
            this.grpCompany.Text = QlmStringTable.GetStringByID(55447);
            // 
            // grpAddressLabels
            // 
            this.grpAddressLabels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAddressLabels.Controls.Add(this.lblCity2);
            this.grpAddressLabels.Controls.Add(this.lblState2);
            this.grpAddressLabels.Controls.Add(this.lblPhone2);
            this.grpAddressLabels.Controls.Add(this.lblZipCode2);
            this.grpAddressLabels.Controls.Add(this.lblFax2);
            this.grpAddressLabels.Controls.Add(this.lblCountry2);
            this.grpAddressLabels.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpAddressLabels.Location = new System.Drawing.Point(287, 12);
            this.grpAddressLabels.Name = QlmStringTable.GetStringByID(57594);
            this.grpAddressLabels.Size = new System.Drawing.Size(313, 200);
            this.grpAddressLabels.TabIndex = 2;
            this.grpAddressLabels.TabStop = false;
            this.grpAddressLabels.Text = QlmStringTable.GetStringByID(57560);
            // 
            // lblCity2
            // 
            this.lblCity2.AutoSize = true;
            this.lblCity2.Location = new System.Drawing.Point(9, 25);
            this.lblCity2.Name = QlmStringTable.GetStringByID(57404);
            this.lblCity2.Size = new System.Drawing.Size(57, 13);
            this.lblCity2.TabIndex = 0;
            this.lblCity2.Text = QlmStringTable.GetStringByID(57368);
            // 
            // lblState2
            // 
            this.lblState2.AutoSize = true;
            this.lblState2.Location = new System.Drawing.Point(9, 51);
            this.lblState2.Name = QlmStringTable.GetStringByID(57442);
            this.lblState2.Size = new System.Drawing.Size(57, 13);
            this.lblState2.TabIndex = 2;
            this.lblState2.Text = QlmStringTable.GetStringByID(60321);
            // 
            // lblPhone2
            // 
            this.lblPhone2.AutoSize = true;
            this.lblPhone2.Location = new System.Drawing.Point(9, 155);
            this.lblPhone2.Name = QlmStringTable.GetStringByID(60482);
            this.lblPhone2.Size = new System.Drawing.Size(53, 13);
            this.lblPhone2.TabIndex = 10;
            this.lblPhone2.Text = QlmStringTable.GetStringByID(60847);
            // 
            // lblZipCode2
            // 
            this.lblZipCode2.AutoSize = true;
            this.lblZipCode2.Location = new System.Drawing.Point(9, 77);
            this.lblZipCode2.Name = QlmStringTable.GetStringByID(58148);
            this.lblZipCode2.Size = new System.Drawing.Size(27, 13);
            this.lblZipCode2.TabIndex = 4;
            this.lblZipCode2.Text = QlmStringTable.GetStringByID(54746);
            // 
            // lblFax2
            // 
            this.lblFax2.AutoSize = true;
            this.lblFax2.Location = new System.Drawing.Point(9, 129);
            this.lblFax2.Name = QlmStringTable.GetStringByID(58143);
            this.lblFax2.Size = new System.Drawing.Size(46, 13);
            this.lblFax2.TabIndex = 8;
            this.lblFax2.Text = QlmStringTable.GetStringByID(55315);
            // 
            // lblCountry2
            // 
            this.lblCountry2.AutoSize = true;
            this.lblCountry2.Location = new System.Drawing.Point(9, 103);
            this.lblCountry2.Name = QlmStringTable.GetStringByID(58120);
            this.lblCountry2.Size = new System.Drawing.Size(35, 13);
            this.lblCountry2.TabIndex = 6;
            this.lblCountry2.Text = QlmStringTable.GetStringByID(55416);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHeader.BackColor = System.Drawing.Color.White;
            this.pnlHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlHeader.Controls.Add(this.picHeader);
            this.pnlHeader.Controls.Add(this.lblHeader);
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = QlmStringTable.GetStringByID(55455);
            this.pnlHeader.Size = new System.Drawing.Size(625, 65);
            this.pnlHeader.TabIndex = 0;
            // 
            // picHeader
            // 
            this.picHeader.ErrorImage = null;
            this.picHeader.Image = global::QlmLicenseLib.Properties.Resources.HeaderImage;
            this.picHeader.Location = new System.Drawing.Point(11, 12);
            this.picHeader.Name = QlmStringTable.GetStringByID(55448);
            this.picHeader.Size = new System.Drawing.Size(45, 33);
            this.picHeader.TabIndex = 9;
            this.picHeader.TabStop = false;
            // 
            // lblHeader
            // 
            this.lblHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHeader.Font = new System.Drawing.Font(QlmStringTable.GetStringByID(55436), 8F, System.Drawing.FontStyle.Bold);
            this.lblHeader.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHeader.Location = new System.Drawing.Point(60, 7);
            this.lblHeader.Name = QlmStringTable.GetStringByID(55522);
            this.lblHeader.Size = new System.Drawing.Size(524, 52);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = QlmStringTable.GetStringByID(58847);
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEMailAddress
            // 
            this.lblEMailAddress.AutoSize = true;
            this.lblEMailAddress.Location = new System.Drawing.Point(22, 80);
            this.lblEMailAddress.Name = QlmStringTable.GetStringByID(64025);
            this.lblEMailAddress.Size = new System.Drawing.Size(78, 13);
            this.lblEMailAddress.TabIndex = 1;
            this.lblEMailAddress.Text = QlmStringTable.GetStringByID(64123);
            // 
            // edtEMailAddress
            // 
            this.edtEMailAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtEMailAddress.Location = new System.Drawing.Point(126, 77);
            this.edtEMailAddress.Name = QlmStringTable.GetStringByID(64091);
            this.edtEMailAddress.Size = new System.Drawing.Size(475, 20);
            this.edtEMailAddress.TabIndex = 2;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // CustomerInformationFrm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(624, 414);
            this.Controls.Add(this.lblEMailAddress);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.edtEMailAddress);
            this.Controls.Add(this.pnlDetails);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(QlmStringTable.GetStringByID(55384))));
            this.MaximumSize = new System.Drawing.Size(1024, 450);
            this.MinimumSize = new System.Drawing.Size(300, 450);
            this.Name = QlmStringTable.GetStringByID(55373);
            this.Text = QlmStringTable.GetStringByID(55718);
            this.Load += new System.EventHandler(this.CustomerInformationFrm_Load);
            this.grpName.ResumeLayout(false);
            this.grpName.PerformLayout();
            this.grpAddress.ResumeLayout(false);
            this.grpAddress.PerformLayout();
            this.pnlDetails.ResumeLayout(false);
            this.grpCompany.ResumeLayout(false);
            this.grpCompany.PerformLayout();
            this.grpAddressLabels.ResumeLayout(false);
            this.grpAddressLabels.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
