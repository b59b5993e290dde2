/*
 * A Windows Forms control that lets the end user type a license key or pick a preset evaluation
 * key, and checks that key through the license object held in the inherited baseProps. Most public
 * properties pass straight through to the inherited baseProps and basePropsUI settings, while a
 * few drive the radio buttons, labels and buttons directly. Each time the control becomes visible
 * it reads the stored key into the text box and validates it quietly, then hooks the text box's
 * TextChanged handler. Clicking Continue runs Activate, which checks the chosen key, updates the
 * status picture and message, and raises QlmActivate. LoadWebUI recomputes the vertical layout and
 * runs again whenever the evaluation options change; Close only raises QlmClose and leaves closing
 * to the host.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using QlmLicenseLib;
using System.Xml.Serialization;

namespace QlmControls
{
	/// <summary>
	/// Hidden from the designer toolbox; activationKey, computerKey, baseProps, basePropsUI and
	/// IsSet are not declared in this class and come from QlmBaseControl.
	/// </summary>
	[ToolboxItem(false)]
	public class QlmExpressLicenseValidationControl : QlmBaseControl
	{
		//variables used for software control
		public delegate void QlmCloseHandler();
		/// <summary>
		/// Receives the license object's LicenseStatus cast to ELicenseStatus, together with the
		/// text lblMessage holds at the end of Activate.
		/// </summary>
		public delegate void QlmActivateHandler(ELicenseStatus status, string message);

		//events used for software control
		public event QlmCloseHandler QlmClose;
		/// <summary>
		/// Raised at the end of Activate once a non-empty key has been checked, including when the
		/// check threw; an empty key returns before it fires.
		/// </summary>
		public event QlmActivateHandler QlmActivate;

		/// <summary>
		/// Owns the two image lists and the tooltip created in InitializeComponent, so Dispose
		/// releases them together.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Both image lists are loaded from resources and given the same five key names;
		/// validationImages feeds pbValidate beside the text box, statusImages feeds pbActivate in
		/// the header panel.
		/// </summary>
		private System.Windows.Forms.ImageList validationImages;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ImageList statusImages;
		private System.Windows.Forms.PictureBox pbKey;
		private System.Windows.Forms.Label lblInstruct;
		private System.Windows.Forms.RadioButton optEvalLicense;
		private System.Windows.Forms.PictureBox pbActivate;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.PictureBox pbValidate;
		private System.Windows.Forms.TextBox txtActivationKey;
		private System.Windows.Forms.Label lblActivation;
		private System.Windows.Forms.GroupBox pnlActivation;
		/// <summary>
		/// Gradient panel hosting the radio buttons, buttons and key panel; its two colors back
		/// QlmFormBackColor and QlmFormBackColor2.
		/// </summary>
		private RoundedGradientPanel pnlWeb;
		private System.Windows.Forms.Button btnContinue;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.RadioButton optActivationKey;
		/// <summary>
		/// Header panel that holds lblMessage and pbActivate; declared internal, so other types in
		/// the assembly can reach it.
		/// </summary>
		internal RoundedGradientPanel logoPanel;

        /// <summary>
        /// Like most settings below, a plain pass-through with no checks; Activate and
        /// ValidateLicenseKey call baseProps.LoadSettings before each key check.
        /// </summary>
        [Category("Quick License Manager"),
        Description("Encryption key associated with the product. Not required for QLM version 5 or higher."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string QlmEncryptionKey
		{
            get { return baseProps.encryptionKey; }

            set { baseProps.encryptionKey = value; }

		}

        /// <summary>
        /// XmlIgnore keeps this value out of XmlSerializer output, while the designer attribute
        /// still lets the designer serialize it.
        /// </summary>
        [Category("Quick License Manager"),
        Description("GUID associated to the product. The GUID can be found in the Define Products page in the QLM Console."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), XmlIgnore()]
        public string QlmGUID
        {
            get { return baseProps.ProductGUID; }
            set { baseProps.ProductGUID = value; }
        }

        [Category("Quick License Manager Web UI"),
        Description("Background color to display on the header of the form."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color QlmHeaderBackColor
        {
            get { return basePropsUI.HeaderBackColor; }
            set
            {
                // Any exception from the settings object is discarded, so assigning this property
                // never throws to the caller.
                try { basePropsUI.HeaderBackColor = value; }
                catch { }
            }
        }

        [Category("Quick License Manager Web UI"),
        Description("Second Background color to display a gradient color on the header of the form."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color QlmHeaderBackColor2
        {
            get { return basePropsUI.HeaderBackColor2; }
            set
            {
                try { basePropsUI.HeaderBackColor2 = value; }
                catch { }
            }
        }

        [Category("Quick License Manager"),
        Description("Type of license key."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public LicenseType QlmLicenseType
        {
            get { return baseProps.LicenseKeyType; }
            set { baseProps.LicenseKeyType = value; }
        }

        [Category("Quick License Manager Web UI"),
        Description("Font to use on the header of the form."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font QlmLogoFont
        {
            get { return basePropsUI.LogoFont; }
            set { basePropsUI.LogoFont = value; }
        }

        [Category("Quick License Manager Web UI"),
        Description("Image to display on the header of the form."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Image QlmLogoImage
        {
            get { return basePropsUI.LogoImage; }
            set {
                // As with the header colors, an exception while storing the image is discarded.
                try { basePropsUI.LogoImage = value; }
                catch { }
                 }
        }

        [Category("Quick License Manager Web UI"),
        Description("Text to display on the header of the form."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmLogoText
        {
            get { return basePropsUI.LogoText; }
            set { basePropsUI.LogoText = value; }
        }

        [Category("Quick License Manager"),
        Description("Major version of the product. The major version can be found in the Define Products page in the QLM Console."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int QlmMajorVersion
        {
            get { return baseProps.majorVersion; }
            set { baseProps.majorVersion = value; }
        }

        [Category("Quick License Manager"),
        Description("Minor version of the product. The minor version can be found in the Define Products page in the QLM Console."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int QlmMinorVersion
        {
            get { return baseProps.minorVersion; }
            set { baseProps.minorVersion = value; }
        }

        [Category("Quick License Manager"),
        Description("ID associated to the product. The product ID can be found in the Define Products page in the QLM Console."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int QlmProductID
        {
            get { return baseProps.ProductId; }
            set { baseProps.ProductId = value; }
        }

        [Category("Quick License Manager"),
        Description("Name of the product."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmProductName
        {
            get { return baseProps.productName; }
            set { baseProps.productName = value; }
        }

        [Category("Quick License Manager"),
        Description("Public Key. The public key can be found in the Keys tab on the Define Products page in the QLM Console."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmPublicKey
        {
            get { return baseProps.publicKey; }
            set { baseProps.publicKey = value; }
        }

        [Category("Quick License Manager"),
        Description("Location where to store the license keys. Keys can be stored in a file on the end user system or in the registry."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public EStoreKeysTo QlmStoreKeysLocation
        {
            get { return baseProps.storeKeysLocation; }
            set { baseProps.storeKeysLocation = value; }
        }

        [Category("Quick License Manager"),
        Description("Option to specify whether the keys will be stored per user, per machine or both."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public EStoreKeysOptions QlmStoreKeysOptions
        {
            get { return baseProps.storeKeysOptions; }
            set { baseProps.storeKeysOptions = value; }
        }

        [Category("Quick License Manager"),
        Description("Validate the certificate of the QLM DLL."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool QlmValidateCertificate
        {
            get { return baseProps.validateCertificate; }
            set { baseProps.validateCertificate = value; }
        }

        [Category("Quick License Manager"),
        Description("Version of QLM Engine used to create license keys."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmVersion
        {
            get { return baseProps.QlmVersion; }
            set { baseProps.QlmVersion = value; }
        }

        [Category("Quick License Manager"),
        Description("Key used to encrypt communication with the QLM License Server. The communication encryption key can be found in the Manage Keys tab in the Sites options."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmCommunicationEncryptionKey
        {
            get { return baseProps.CommunicationEncryptionKey; }
            set { baseProps.CommunicationEncryptionKey = value; }
        }

        [Category("Quick License Manager"),
        Description("URL to the QLM License Server."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmWebServiceUrl
        {
            get { return baseProps.WebServiceUrl; }
            set { baseProps.WebServiceUrl = value; }
        }

        [Category("Quick License Manager"),
        Description("Computer ID to use when generating computer bound key."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmComputerID
        {
            get { return baseProps.computerId; }
            set
            {
                // Case-sensitive comparison: assigning the same ID again leaves computerIdWasSet
                // untouched, while "ABC" replacing "abc", or any value replacing null, counts as a
                // change and marks the ID as set.
                if (string.Compare(baseProps.computerId, value, false) != 0)
                {
                    baseProps.computerId = value;
                    baseProps.computerIdWasSet = true;
                }
            }
        }

		//license control constructor
		public QlmExpressLicenseValidationControl()
		{
			// Only builds the child controls; the stored key is read later, on Load and on
			// VisibleChanged.
			InitializeComponent();
		}

		private void btnContinue_Click(object sender, EventArgs e)
		{
			Activate(sender, e);
		}

		private void QlmExpressLicenseValidationControl_Load(object sender, EventArgs e)
		{
			// LoadData reads the stored key, so it is skipped in the designer; the layout pass
			// runs in both cases.
			if (!DesignMode)
			{
				LoadData(sender, e);
			}

			LoadWebUI();
		}

		private void txtActivationKey_TextChanged(object sender, EventArgs e)
		{
			// Wired only from the VisibleChanged handler, after the stored key has been loaded and
			// checked, so the user's edits clear the status that check left behind.
			UpdateControlState();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			OnQlmClose(sender, e);
		}

		//this function displays the license information to the end user
		public virtual void Activate(object sender, System.EventArgs e)
		{
			// Order: refresh settings, pick the key, reject an empty one, run IsValidLicenseKey,
			// and on success run IsValidKey as a second check that can raise a message box.
			bool isTrialLicense = false;
			bool isPermanent = false;
			string keyMessage = null;

			try
			{
				//load/refresh settings
				baseProps.LoadSettings();

				//get activation key
				if (optEvalLicense.Visible && optEvalLicense.Checked)
				{
					// The evaluation key is used only when its radio button is both visible and
					// checked; a checked but hidden evaluation option falls back to the typed
					// text.
					activationKey = QlmEvaluationLicenseKey;
				}
				else
				{
					activationKey = txtActivationKey.Text;
				}

                //prompt the user if no license key could be found
                if (string.IsNullOrEmpty(activationKey))
				{
					// Returns before OnQlmActivate, so an empty key shows the prompt but raises no
					// QlmActivate event.
					UpdateStatus(statusImages.Images[StringResolver.jxd(20102)], EnterKeyMessage.GetMessage());
					return;
				}

				// Filled by reference; on success a non-empty errMsg replaces the standard valid
				// message, and on failure it is joined onto the invalid message.
				string errMsg = string.Empty;

				//check to see if license key is valid
				if (baseProps.license.IsValidLicenseKey(activationKey, string.Empty, baseProps.certificateValidationOptions, ref errMsg))
				{
					//create friendly license status message
					if (string.IsNullOrEmpty(errMsg))
					{
						lblMessage.Text = ValidKeyMessage.GetMessage();
					}
					else
					{
						lblMessage.Text = errMsg;
					}

					//set picture to valid
					pbActivate.Image = statusImages.Images[StringResolver.jxd(20170)];
					pbValidate.Image = validationImages.Images[StringResolver.jxd(20170)];

					// IsValidKey takes these three by reference as both input and output, so they
					// are reset before the call.
					isTrialLicense = true;
					isPermanent = true;
					keyMessage = string.Empty;

					//check to see if license key is still valid
					if (!baseProps.license.IsValidKey(activationKey, string.Empty, ref isTrialLicense, ref isPermanent, ref keyMessage))
					{
						// The stop box appears when the key is not a trial, or when it is not
						// permanent and SingletonHolder539.ply returns true for the license
						// object; otherwise the failed check stays silent and the valid images set
						// above remain.
						if (!isTrialLicense || (!isPermanent && SingletonHolder539.ply(baseProps.license)))
						{
							MessageBox.Show(this, keyMessage, StringResolver.jxd(20433), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						}
					}

					toolTip.SetToolTip(pbValidate, ValidKeyMessage.GetMessage());
				}
				else
				{
					// UpdateStatus also writes the full message into the tooltip, and the next
					// line replaces it with the shorter invalid message.
					UpdateStatus(statusImages.Images[StringResolver.jxd(20102)], MessageFormatter2.Join(InvalidKeyMessage.GetMessage(), StringResolver.jxd(19495), errMsg));

					toolTip.SetToolTip(pbValidate, InvalidKeyMessage.GetMessage());
				}
			}
			catch (Exception ex)
			{
				//let user know something happened.
				lblMessage.Text = MessageFormatter2.Join(InvalidKeyMessage.GetMessage(), StringResolver.jxd(19495), ExceptionFormatter.Format(ex));

				// Any exception from loading settings or checking the key ends here; the tooltip
				// gets only the short message, pbActivate keeps its previous image, and the method
				// still falls through to raise QlmActivate.
				toolTip.SetToolTip(pbValidate, InvalidKeyMessage.GetMessage());
			}
			
			// Reached after a valid key, an invalid key or an exception; subscribers receive the
			// lblMessage text set above.
			OnQlmActivate(sender, e);
		}

		private void UpdateStatus(Image img, string message)
		{
			// Keeps the header label and the validation tooltip in step and makes both header
			// elements visible; passing null and an empty string clears the header picture and
			// text without hiding them.
			lblMessage.Text = message;
			pbActivate.Image = img;
			pbActivate.Visible = true;
			lblMessage.Visible = true;
			toolTip.SetToolTip(pbValidate, message);
		}

		/// <summary>
		/// overloaded function used to load license activation control
		/// </summary>
		public virtual bool ValidateLicenseKey(string licenseKey, bool updateStatus)
		{
			// Writes the key to storage before reading LicenseStatus, so the status describes the
			// key just written. Returns true in the designer and false for an empty key; after an
			// exception it shows a message box and returns whatever result was reached before it.
			int status = 0;
			string activationResultMessage = null;

			//prevent design mode from executing
			if (DesignMode)
			{
				return true;
			}

			bool returnResult = false;

			//is there an activation key
			if (string.IsNullOrEmpty(licenseKey))
			{
				return false;
			}

			try
			{
				//load/refresh settings
				baseProps.LoadSettings();

				//write out current license key
				baseProps.license.WriteKeysToFile(licenseKey, baseProps.certificateValidationOptions);

				// LicenseStatus is handled as a set of bit flags, tested one by one with IsSet.
				status = (int)baseProps.license.LicenseStatus;

				activationResultMessage = LicenseStatusMessage.DescribeStatus(baseProps.license, licenseKey, status);
				toolTip.SetToolTip(pbValidate, activationResultMessage);

				// Any of flags 8, 16, 32, 128 or 256 means failure; this test comes first, so flag
				// 4 is considered only when none of them is set.
				if (IsSet(status, 8) || IsSet(status, 16) || IsSet(status, 32) || IsSet(status, 256) || IsSet(status, 128))
				{
					pbValidate.Image = validationImages.Images[StringResolver.jxd(17161)];

					if (updateStatus)
					{
						pbActivate.Image = statusImages.Images[StringResolver.jxd(17383)];
					}
					returnResult = false;
				}
				else if (IsSet(status, 4))
				{
					// With flag 4 present, flag 64 still means failure; flag 4 without 64 means
					// success.
					if (IsSet(status, 64))
					{
						pbValidate.Image = validationImages.Images[StringResolver.jxd(17383)];

						if (updateStatus)
						{
							pbActivate.Image = statusImages.Images[StringResolver.jxd(17383)];
						}
						returnResult = false;
					}
					else
					{
						pbValidate.Image = validationImages.Images[StringResolver.jxd(17356)];

						if (updateStatus)
						{
							pbActivate.Image = statusImages.Images[StringResolver.jxd(16434)];
						}
						returnResult = true;
					}
				}

				// This chain runs after the first one and independently of it, so flag 512 or flag
				// 2 overrides the earlier result. Example: status 10 (8 | 2) first gives false,
				// then the flag-2 branch sets true and replaces the message with the valid text.
				if (IsSet(status, 512))
				{
					pbValidate.Image = validationImages.Images[StringResolver.jxd(16423)];
					// Set even when updateStatus is false; in that mode the UpdateStatus(null,
					// ...) call below clears pbActivate again.
					pbActivate.Image = statusImages.Images[StringResolver.jxd(16423)];
					returnResult = true;
				}
				else if (IsSet(status, 2))
				{
					pbValidate.Image = validationImages.Images[StringResolver.jxd(16434)];

					if (updateStatus)
					{
						pbActivate.Image = statusImages.Images[StringResolver.jxd(16434)];
					}
					activationResultMessage = ValidKeyMessage.GetMessage();
					returnResult = true;
				}

				// In quiet mode the header text, the header picture and the tooltip set earlier
				// are all cleared, leaving only pbValidate to show the outcome.
				if (updateStatus)
				{
					lblMessage.Text = activationResultMessage;
				}
				else
				{
					UpdateStatus(null, string.Empty);
				}
            }
			catch (Exception ex)
			{
				MessageBox.Show(ExceptionFormatter.Format(ex), StringResolver.jxd(16399), MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			return returnResult;
		}

		public virtual void LoadData(object sender, EventArgs e)
		{
			// Both keys are reset before ReadKeysFromFile fills them by reference; the text box is
			// changed only when a key was read, so text already in it survives an empty read.
			activationKey = string.Empty;
			computerKey = string.Empty;

			//load the key from the file/registry
			baseProps.license.ReadKeysFromFile(ref activationKey, ref computerKey);

			//if activation exists update
			if (activationKey.Length > 0)
			{
				txtActivationKey.Text = activationKey;
			}
		}

		public void OnQlmClose(object sender, EventArgs e)
		{
			// Only raises the event; hiding or closing the host is left to subscribers.
			if (!(QlmClose == null))
			{
				QlmClose();
			}
		}

		public void OnQlmActivate(object sender, EventArgs e)
		{
			if (!(QlmActivate == null))
			{
				// Raised without sender or event args; the status is read from the license object
				// when the event fires.
				QlmActivate((ELicenseStatus)baseProps.license.LicenseStatus, lblMessage.Text);
			}
		}

        [Category("Quick License Manager"),
        Description("Displays a radio button to allow the user to select whether to enter a license key or evaluate the software."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool QlmEvaluationVisible
        {
            get { return basePropsUI.EvaluationVisible; }
            set
            {
                basePropsUI.EvaluationVisible = value;

                // Turning the option off hides both radio buttons and always shows the key panel;
                // turning it on shows them and restores the checked state from
                // QlmEvaluationTrialChecked. The layout is rebuilt in both cases.
                if (value == false)
                {
                    optEvalLicense.Visible = false;
                    optActivationKey.Visible = false;
                    pnlActivation.Visible = true;
                }
                else
                {
                    optEvalLicense.Visible = true;
                    optActivationKey.Visible = true;
                    pnlActivation.Visible = !QlmEvaluationTrialChecked;
                    optActivationKey.Checked = !QlmEvaluationTrialChecked;
                    optEvalLicense.Checked = QlmEvaluationTrialChecked;
                }

                LoadWebUI();
            }
        }

        [Category("Quick License Manager"),
        Description("Determines if the evaluation option is checked by default."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool QlmEvaluationTrialChecked
        {
            get {return basePropsUI.EvaluationTrial;}
            set
            {
                // Setting both radio buttons raises their CheckedChanged handlers, which update
                // the message and layout outside design mode.
                basePropsUI.EvaluationTrial = value;
                optEvalLicense.Checked = value;
                optActivationKey.Checked = !value;
            }
        }

        [Category("Quick License Manager"),
        Description("Specifies the license key to use when the evaluation option is selected"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmEvaluationLicenseKey
        {
            get { return basePropsUI.EvaluationKey; }
            set { basePropsUI.EvaluationKey = value; }
        }

        [Category("Quick License Manager"),
        Description("Specifies the text to display for the evaluation option if the user has a license key."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmEvaluationHaveKeyRadioButtonText
        {
            get { return basePropsUI.EvaluationActivationRadioButtonText; }
            // The chained assignment stores the text and shows it on the radio button in one step.
            set { optActivationKey.Text = basePropsUI.EvaluationActivationRadioButtonText = value; }
        }

        [Category("Quick License Manager"),
        Description("Specifies the text to display for the evaluation option if the user does not have a license key and wants to evaluate."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmEvaluationTrialRadioButtonText
        {
            get { return basePropsUI.EvaluationTrialRadioButtonText; }
            set { optEvalLicense.Text = basePropsUI.EvaluationTrialRadioButtonText = value; }
        }

        [Category("Quick License Manager"),
        Description("Specifies the help text to display for the evaluation option if the user does not have a license key and wants to evaluate."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmEvaluationTrialHelpText
        {
            get { return basePropsUI.EvaluationTrialHelpText; }
            // Also writes the text into lblMessage at once, whichever option is checked;
            // UpdateControlState shows it again whenever the evaluation option is selected.
            set { lblMessage.Text = basePropsUI.EvaluationTrialHelpText = value; }
        }

        [Category("Quick License Manager Web UI"),
        Description("Background color of the control."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color QlmFormBackColor
        {
            get { return pnlWeb.BackColor; }
            set
            {
                try { pnlWeb.BackColor = value; }
                catch { }
            }
        }

        [Category("Quick License Manager Web UI"),
        Description("Second Background color to display a gradient color on the form."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color QlmFormBackColor2
        {
            get { return pnlWeb.SecondaryColor; }
            set
            {
                try {  pnlWeb.SecondaryColor = value; }
                catch { }
            }
        }

        [Category("Quick License Manager Web UI"),
        Description("Show the Close button"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool QlmCloseButtonVisible
        {
            // Returns btnClose.Visible, which in Windows Forms reads false while any parent is
            // hidden, so a LoadWebUI pass before the control is shown treats Close as hidden.
            get { return btnClose.Visible; }
            set
            {
                try { btnClose.Visible = value; }
                catch { }
            }
        }

		private void optActivationKey_CheckedChanged(object sender, System.EventArgs e)
		{
			// Both radio buttons sit in pnlWeb and raise CheckedChanged when the selection moves,
			// so one switch runs UpdateControlState and LoadWebUI through both handlers.
			if (DesignMode)
			{
				return;
			}
			UpdateControlState();
            LoadWebUI();
		}

		private void optEvalLicense_CheckedChanged(object sender, System.EventArgs e)
		{
			// Layout runs first, even in design mode; outside it the Continue caption switches
			// between the two literal texts.
			LoadWebUI();
			if (!DesignMode)
			{
				UpdateControlState();
				if (optEvalLicense.Checked)
				{
					btnContinue.Text = "Start Evaluation";
					return;
				}
				btnContinue.Text = "Continue";
			}
		}

		private void UpdateControlState()
		{
			// Clears the header status and the validation icon, then shows the evaluation help
			// text only when the evaluation option is visible and checked; every other state ends
			// with an empty message.
			UpdateStatus(null, string.Empty);
			pbValidate.Image = null;

			if (optEvalLicense.Visible && optEvalLicense.Checked)
			{
				lblMessage.Text = QlmEvaluationTrialHelpText;
				return;
			}

			lblMessage.Text = string.Empty;
		}

		private void LoadWebUI()
		{
			// Stacks the children top to bottom with a 10-pixel gap and keeps the running y
			// position in top. Example with the key panel shown: optActivationKey.Bottom 40 and a
			// panel height of 80 put the panel at 50 and the evaluation option at 140; a 20-pixel
			// option then puts both buttons at 170.
			int margin = 10;
			int top = 0;
			int leftMargin = 10;
			int rightMargin = 10;
			int panelWidth = pnlWeb.Width;

			if (QlmEvaluationVisible)
			{
				optEvalLicense.Visible = true;
				optActivationKey.Visible = true;

				if (optActivationKey.Checked)
				{
					pnlActivation.Visible = true;
					pnlActivation.Top = optActivationKey.Bottom + margin;
					top = pnlActivation.Top + pnlActivation.Height + margin;
					optEvalLicense.Top = top;
					top += optEvalLicense.Height + margin;
					pnlActivation.Left = leftMargin;
					pnlActivation.Width = Width - leftMargin - rightMargin;
					pnlActivation.Width = panelWidth;
					lblActivation.Anchor = AnchorStyles.None;
					txtActivationKey.Anchor = AnchorStyles.None;
					lblActivation.Left = leftMargin;
					txtActivationKey.Top = lblActivation.Bottom + 5;
					txtActivationKey.Left = leftMargin;
					// Leaves room for pbValidate plus eight margins: a 400-pixel panel and a
					// 28-pixel icon give 400 - 28 - 80 = 292, and the icon then sits at 10 + 292 +
					// 10 = 312.
					txtActivationKey.Width = panelWidth - pbValidate.Width - 8 * margin;
					pbValidate.Visible = true;
					pbValidate.Anchor = AnchorStyles.None;
					pbValidate.Left = txtActivationKey.Right + margin;
					pbValidate.Width = 28;
					pbValidate.Height = 28;
				}
				else
				{
					pnlActivation.Visible = false;
					// With the key panel hidden, the evaluation option sits two margins below the
					// key option.
					top = optActivationKey.Bottom + 2 * margin;
					optEvalLicense.Top = top;
					top += optEvalLicense.Height + margin;
				}

				btnClose.Top = top;
				btnContinue.Top = top;
				top += btnContinue.Height + margin;
			}
			else
			{
				// With the radio buttons hidden, the key panel moves to the top and the buttons go
				// straight below it; top, left and right anchors are set again at the end so later
				// resizes stretch the panel and the text box.
				optEvalLicense.Visible = false;
				optActivationKey.Visible = false;
				pnlActivation.Visible = true;
				pnlActivation.Top = 0;
				pnlActivation.Left = leftMargin;
				pnlActivation.Width = Width - leftMargin - rightMargin;
				top = pnlActivation.Height + margin;
				btnClose.Top = top;
				btnContinue.Top = top;
				top += btnContinue.Height + margin;
				pnlActivation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				pnlActivation.Width = panelWidth;
				lblActivation.Anchor = AnchorStyles.None;
				txtActivationKey.Anchor = AnchorStyles.None;
				lblActivation.Left = leftMargin;
				txtActivationKey.Top = lblActivation.Bottom + 5;
				txtActivationKey.Left = leftMargin;
				txtActivationKey.Width = panelWidth - pbValidate.Width - 8 * margin;
				pbValidate.Left = txtActivationKey.Right + margin;
				pbValidate.Width = 28;
				pbValidate.Height = 28;
				btnClose.Left = txtActivationKey.Right - btnClose.Width + margin;
				btnContinue.Left = btnClose.Left - margin;
				lblActivation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				txtActivationKey.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			}

			if (QlmCloseButtonVisible)
			{
				// Continue sits 10 pixels left of Close when Close is shown and otherwise takes
				// Close's position, overriding any Left given to it above.
				btnContinue.Left = btnClose.Left - 10 - btnContinue.Width;
				return;
			}

			btnContinue.Left = btnClose.Left;
		}

		private void QlmExpressLicenseValidationControl_VisibleChanged(object sender, EventArgs e)
		{
			// Runs every time the control becomes visible outside design mode: it reloads the
			// stored key, checks it without header messages, and only then attaches the
			// TextChanged handler, so loading the text does not clear the status.
			if (!DesignMode && Visible)
			{
				LoadData(sender, e);
				ValidateLicenseKey(txtActivationKey.Text, false);
				txtActivationKey.TextChanged += new System.EventHandler(txtActivationKey_TextChanged);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// components holds the image lists and tooltip, so they are disposed before the base
			// control's own disposal.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the children and loads their images and layout from the control's resources. It
		/// nests the key text box, its label and pbValidate in pnlActivation, lblMessage and
		/// pbActivate in logoPanel, and the buttons, radio buttons and both panels in pnlWeb. It
		/// wires every handler except TextChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QlmExpressLicenseValidationControl));
			this.validationImages = new System.Windows.Forms.ImageList(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pbValidate = new System.Windows.Forms.PictureBox();
			this.optEvalLicense = new System.Windows.Forms.RadioButton();
			this.pbActivate = new System.Windows.Forms.PictureBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.txtActivationKey = new System.Windows.Forms.TextBox();
			this.lblActivation = new System.Windows.Forms.Label();
			this.pnlActivation = new System.Windows.Forms.GroupBox();
			this.pnlWeb = new RoundedGradientPanel();
			this.logoPanel = new RoundedGradientPanel();
			this.btnContinue = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.optActivationKey = new System.Windows.Forms.RadioButton();
			this.statusImages = new System.Windows.Forms.ImageList(this.components);
			this.pbKey = new System.Windows.Forms.PictureBox();
			this.lblInstruct = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pbValidate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbActivate)).BeginInit();
			this.pnlActivation.SuspendLayout();
			this.pnlWeb.SuspendLayout();
			this.logoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbKey)).BeginInit();
			this.SuspendLayout();
			// 
			// validationImages
			// 
			this.validationImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringResolver.jxd(23737))));
			this.validationImages.TransparentColor = System.Drawing.Color.Transparent;
			this.validationImages.Images.SetKeyName(0, StringResolver.jxd(23425));
			this.validationImages.Images.SetKeyName(1, StringResolver.jxd(23451));
			this.validationImages.Images.SetKeyName(2, StringResolver.jxd(18129));
			this.validationImages.Images.SetKeyName(3, StringResolver.jxd(23512));
			this.validationImages.Images.SetKeyName(4, StringResolver.jxd(23502));
			// 
			// pbValidate
			// 
			resources.ApplyResources(this.pbValidate, StringResolver.jxd(22561));
			this.pbValidate.Name = StringResolver.jxd(22561);
			this.pbValidate.TabStop = false;
			// 
			// optEvalLicense
			// 
			resources.ApplyResources(this.optEvalLicense, StringResolver.jxd(22547));
			this.optEvalLicense.Name = StringResolver.jxd(22547);
			this.optEvalLicense.UseVisualStyleBackColor = true;
			this.optEvalLicense.CheckedChanged += new System.EventHandler(this.optEvalLicense_CheckedChanged);
			// 
			// pbActivate
			// 
			this.pbActivate.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pbActivate, StringResolver.jxd(23021));
			this.pbActivate.Name = StringResolver.jxd(23021);
			this.pbActivate.TabStop = false;
			// 
			// lblMessage
			// 
			resources.ApplyResources(this.lblMessage, StringResolver.jxd(23686));
			this.lblMessage.BackColor = System.Drawing.Color.Transparent;
			this.lblMessage.Name = StringResolver.jxd(23686);
			// 
			// txtActivationKey
			// 
			resources.ApplyResources(this.txtActivationKey, StringResolver.jxd(23792));
			this.txtActivationKey.Name = StringResolver.jxd(23792);
			// 
			// lblActivation
			// 
			resources.ApplyResources(this.lblActivation, StringResolver.jxd(24123));
			this.lblActivation.Name = StringResolver.jxd(24123);
			// 
			// pnlActivation
			// 
			resources.ApplyResources(this.pnlActivation, StringResolver.jxd(24106));
			this.pnlActivation.Controls.Add(this.txtActivationKey);
			this.pnlActivation.Controls.Add(this.lblActivation);
			this.pnlActivation.Controls.Add(this.pbValidate);
			this.pnlActivation.Name = StringResolver.jxd(24106);
			this.pnlActivation.TabStop = false;
			// 
			// pnlWeb
			// 
			this.pnlWeb.BackColor = Color.White;
			this.pnlWeb.SecondaryColor = Color.WhiteSmoke;
			this.pnlWeb.BorderColor = Color.FromArgb(45, 45, 48);
			this.pnlWeb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlWeb.Controls.Add(this.logoPanel);
			this.pnlWeb.Controls.Add(this.pnlActivation);
			this.pnlWeb.Controls.Add(this.btnContinue);
			this.pnlWeb.Controls.Add(this.btnClose);
			this.pnlWeb.Controls.Add(this.optActivationKey);
			this.pnlWeb.Controls.Add(this.optEvalLicense);
			this.pnlWeb.CornerRadius = 8;
			this.pnlWeb.CornerCurves = CornerCurveMode.None;
			resources.ApplyResources(this.pnlWeb, StringResolver.jxd(23700));
			this.pnlWeb.GradientMode = LinearGradientMode.Vertical;
			this.pnlWeb.Name = StringResolver.jxd(23700);
			// 
			// logoPanel
			// 
			this.logoPanel.BackColor = Color.FromArgb(45, 45, 48);
			this.logoPanel.SecondaryColor = Color.FromArgb(0, 122, 204);
			this.logoPanel.BorderColor = Color.FromArgb(45, 45, 48);
			this.logoPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.logoPanel.Controls.Add(this.lblMessage);
			this.logoPanel.Controls.Add(this.pbActivate);
			this.logoPanel.CornerRadius = 8;
			this.logoPanel.CornerCurves = CornerCurveMode.None;
			resources.ApplyResources(this.logoPanel, StringResolver.jxd(22531));
			this.logoPanel.ForeColor = Color.White;
			this.logoPanel.GradientMode = LinearGradientMode.Vertical;
			this.logoPanel.Name = StringResolver.jxd(22531);
			// 
			// btnContinue
			// 
			resources.ApplyResources(this.btnContinue, StringResolver.jxd(22637));
			this.btnContinue.Name = StringResolver.jxd(22637);
			this.btnContinue.UseVisualStyleBackColor = true;
			this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, StringResolver.jxd(23624));
			this.btnClose.Name = StringResolver.jxd(23624);
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// optActivationKey
			// 
			resources.ApplyResources(this.optActivationKey, StringResolver.jxd(23671));
			this.optActivationKey.Checked = true;
			this.optActivationKey.Name = StringResolver.jxd(23671);
			this.optActivationKey.TabStop = true;
			this.optActivationKey.UseVisualStyleBackColor = true;
			this.optActivationKey.CheckedChanged += new System.EventHandler(this.optActivationKey_CheckedChanged);
			// 
			// statusImages
			// 
			this.statusImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringResolver.jxd(23538))));
			this.statusImages.TransparentColor = System.Drawing.Color.Transparent;
			this.statusImages.Images.SetKeyName(0, StringResolver.jxd(23425));
			this.statusImages.Images.SetKeyName(1, StringResolver.jxd(23451));
			this.statusImages.Images.SetKeyName(2, StringResolver.jxd(18129));
			this.statusImages.Images.SetKeyName(3, StringResolver.jxd(23512));
			this.statusImages.Images.SetKeyName(4, StringResolver.jxd(23502));
			// 
			// pbKey
			// 
			resources.ApplyResources(this.pbKey, StringResolver.jxd(22582));
			this.pbKey.Image = new Bitmap(16, 16);
			this.pbKey.Name = StringResolver.jxd(22582);
			this.pbKey.TabStop = false;
			// 
			// lblInstruct
			// 
			resources.ApplyResources(this.lblInstruct, StringResolver.jxd(18050));
			this.lblInstruct.ForeColor = SystemColors.ControlText;
			this.lblInstruct.Name = StringResolver.jxd(18050);
			// 
			// QlmExpressLicenseValidationControl
			// 
			resources.ApplyResources(this, StringResolver.jxd(18139));
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(205, 228, 255);
			this.Controls.Add(this.pnlWeb);
			this.Name = StringResolver.jxd(23014);
			this.Load += new System.EventHandler(this.QlmExpressLicenseValidationControl_Load);
			this.VisibleChanged += new System.EventHandler(this.QlmExpressLicenseValidationControl_VisibleChanged);
			this.Controls.SetChildIndex(this.pnlWeb, 0);
			((System.ComponentModel.ISupportInitialize)(this.pbValidate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbActivate)).EndInit();
			this.pnlActivation.ResumeLayout(false);
			this.pnlActivation.PerformLayout();
			this.pnlWeb.ResumeLayout(false);
			this.pnlWeb.PerformLayout();
			this.logoPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbKey)).EndInit();
			this.ResumeLayout(false);
		}
    }
}
