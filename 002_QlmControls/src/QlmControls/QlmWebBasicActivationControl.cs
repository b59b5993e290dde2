/*
 * Provides a Windows Forms control where a user enters a license key or picks an evaluation key,
 * then activates it online through the license server or offline with a typed computer key, and
 * stores the resulting keys. On load, and when it is shown again after a new computer ID is set,
 * LoadData reads the stored keys, validates them and restores saved proxy settings. Typing a key
 * or switching radio buttons revalidates through ValidateLicenseKey, which sets the status icons,
 * tooltip and footer message. Activate checks the computer key locally and calls ActivateOnline
 * only when that check fails, the license type still needs activation and online mode is chosen.
 * State is shared through the base class's baseProps and basePropsUI objects, and outcomes are
 * reported through the four public events.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.Drawing.Drawing2D;
using QlmLicenseLib;


namespace QlmControls
{ 
	/// <summary>
	/// Hidden from the designer toolbox. The control keeps its license settings in baseProps and
	/// its evaluation and header settings in basePropsUI, both inherited from QlmBaseControl.
	/// </summary>
	[ToolboxItem(false)]
	public class QlmWebBasicActivationControl : QlmBaseControl
	{
    /// <summary>
    /// Status flags, each a distinct power of two, so one status value can carry several at once.
    /// IsTrue tests a single flag against a status cast to int.
    /// </summary>
    private const int KeyPermanent = 2;
    private const int KeyDemo = 4;
    private const int KeyInvalid = 8;
    private const int KeyProductInvalid = 16;
    private const int KeyVersionInvalid = 32;
    private const int KeyExpired = 64;
    private const int KeyTampered = 128;
    private const int KeyMachineInvalid = 256;
    /// <summary>
    /// Never tested against a status; it is only passed to GetStatusMessage to get the text shown
    /// when a key still needs activation.
    /// </summary>
    private const int KeyNeedsActivation = 512;

    /// <summary>
    /// Status values written into the shared base status. The invalid-key value equals KeyInvalid
    /// and is recorded when online activation throws; the failed-activation value is recorded when
    /// the server response cannot be parsed.
    /// </summary>
    private const QlmLicenseLib.ELicenseStatus InvalidKeyStatus = (QlmLicenseLib.ELicenseStatus)8;
    private const QlmLicenseLib.ELicenseStatus ActivationFailedStatus = (QlmLicenseLib.ELicenseStatus)1024;
    /// <summary>
    /// Compared against the library's LicenseType. For this type, a local activation clears the
    /// computer key box before storing, and validation does not copy the license key into that box.
    /// </summary>
    private const QlmLicenseLib.ELicenseType GenericLicenseType = (QlmLicenseLib.ELicenseType)71;

    /// <summary>
    /// Owns the image lists, tooltip and error provider created in InitializeComponent, so Dispose
    /// releases them together.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ImageList lstImages;
    private System.Windows.Forms.ToolTip toolTip1;
    /// <summary>
    /// Supplies the footer icon (picActivationResult); its images are looked up by the keys "ok",
    /// "error", "info", "warning" and "invalid".
    /// </summary>
    private System.Windows.Forms.ImageList lstResultImages;
    private System.Windows.Forms.PictureBox picLogo;
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.RadioButton rdUserEvaluates;
    private System.Windows.Forms.RadioButton rdUserHasKey;
    private System.Windows.Forms.Label lblLicenseKey;
    private System.Windows.Forms.Label lblComputerKey;
    private System.Windows.Forms.TextBox txtComputerID;
    private System.Windows.Forms.TextBox txtComputerKey;
    /// <summary>
    /// picActivationResult and lblActivationResult sit in footerPanel and show the result of the
    /// last action. picValidate sits beside the key box and carries the status message as its
    /// tooltip.
    /// </summary>
    private System.Windows.Forms.PictureBox picActivationResult;
    private System.Windows.Forms.Label lblActivationResult;
    private System.Windows.Forms.PictureBox picValidate;
    private System.Windows.Forms.RadioButton rdInputOnline;
    private System.Windows.Forms.RadioButton rdInputOffline;
    private System.Windows.Forms.TextBox txtActivationKey;
    private System.Windows.Forms.Label lblComputerID;
    private System.Windows.Forms.GroupBox grpActivation;
    /// <summary>
    /// Its two gradient colors are passed to the proxy settings dialog.
    /// </summary>
    private RoundedGradientPanel pnlMain;
    private System.Windows.Forms.Button cmdActivate;
    private System.Windows.Forms.Button cmdClose;
    private System.Windows.Forms.Button btnProxy;
    private System.Windows.Forms.ErrorProvider errorProvider1;
    /// <summary>
    /// Moved vertically by ArrangeControls so it always sits below the buttons.
    /// </summary>
    internal RoundedGradientPanel footerPanel;
    /// <summary>
    /// Supplies picValidate beside the key box, using the same key names as lstResultImages.
    /// </summary>
    private System.Windows.Forms.ImageList lstValidateImages;

    /// <summary>
    /// Builds the child controls, then records this instance in the shared baseProps object.
    /// </summary>
    public QlmWebBasicActivationControl()
    {
      InitializeComponent();

      this.baseProps.qlmWebBasicActivation = this;
    }

    /// <summary>
    /// Receives the reported license status and the current footer label text; see OnQlmActivate.
    /// </summary>
    public delegate void QlmActivateHandler(QlmLicenseLib.ELicenseStatus status, string message);

    public delegate void QlmCloseHandler();

    /// <summary>
    /// evaluate carries rdUserEvaluates.Checked at the moment of the change.
    /// </summary>
    public delegate void QlmEvaluateHandler(bool evaluate);

    /// <summary>
    /// offline carries rdInputOffline.Checked, so it is true when switching to offline and false
    /// when switching back.
    /// </summary>
    public delegate void QlmOfflineActivationHandler(bool offline);

    #region Event Handlers

    /// <summary>
    /// Routes the click through the virtual Activate so a subclass can replace the whole activation
    /// flow.
    /// </summary>
    private void cmdActivate_Click(object sender, System.EventArgs e)
    {
      this.Activate(sender, e);
    }

    /// <summary>
    /// In read-only mode a warning is shown and neither LoadData nor the extra text handler runs.
    /// Layout still happens in both modes, so the arrangement matches QlmEvaluationVisible.
    /// </summary>
    private void QlmWebBasicActivationControl_Load(object sender, System.EventArgs e)
    {
      if (this.ReadOnly)
      {
        MessageBox.Show(this, MyResources.GetResManString("ReadOnlyPropertyMessage"), MyResources.GetResManString("ReadOnlyPropertyCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else
      {
        this.LoadData(sender, e);
        this.txtActivationKey.TextChanged += new System.EventHandler(this.txtActivationKey_TextChanged);
      }

      // Moves these controls to the top of their parents' z-order so overlapping siblings cannot
      // hide them.
      this.cmdActivate.BringToFront();
      this.rdInputOffline.BringToFront();
      this.rdInputOnline.BringToFront();
      this.ArrangeControls();
    }

    /// <summary>
    /// The online and offline buttons share grpActivation, so checking either one unchecks the
    /// other and fires this handler. This is the only handler reacting to the mode switch, which
    /// makes it cover both directions.
    /// </summary>
    private void rdInputOffline_CheckedChanged(object sender, System.EventArgs e)
    {
      this.EnableFields(this.rdInputOnline.Checked);
      this.OnQlmOfflineActivation(sender, e);
    }

    /// <summary>
    /// Runs on every edit. With updateStatus false, only picValidate and its tooltip reflect the
    /// key; the footer icon and label are cleared.
    /// </summary>
    private void txtActivationKey_TextChanged(object sender, System.EventArgs e)
    {
      if (this.ReadOnly) return;

      this.ValidateLicenseKey(this.txtActivationKey.Text, true, false);
    }

    private void cmdClose_Click(object sender, System.EventArgs e)
    {
      this.OnQlmClose(sender, e);
    }

    /// <summary>
    /// Passes the main panel's colors so the dialog is painted to match this control.
    /// </summary>
    private void btnProxy_Click(object sender, System.EventArgs e)
    {
      this.ShowProxySettings(this.pnlMain.BackColor, this.pnlMain.SecondaryColor);
    }

    /// <summary>
    /// Fires on both check and uncheck. In read-only mode the status is left as it was.
    /// </summary>
    private void rdUserHasKey_CheckedChanged(object sender, System.EventArgs e)
    {
      if (this.ReadOnly) return;

      this.RefreshStatus();
    }

    /// <summary>
    /// Layout is updated before the read-only check, so hiding or showing the group works even in
    /// read-only mode. Because the two evaluation radios toggle together, one switch reaches
    /// RefreshStatus from both handlers.
    /// </summary>
    private void rdUserEvaluates_CheckedChanged(object sender, System.EventArgs e)
    {
      this.ArrangeControls();
      if (!this.ReadOnly)
      {
        this.RefreshStatus();
        this.OnQlmEvaluate(sender, e);
      }
    }

    /// <summary>
    /// Reloads only when the control becomes visible, is not read-only, and the QlmComputerID
    /// setter has raised qlmComputerIDFlag. The flag is not cleared here, so every later showing
    /// reloads as well.
    /// </summary>
    private void QlmWebBasicActivationControl_VisibleChanged(object sender, System.EventArgs e)
    {
      if (!this.ReadOnly && this.Visible && this.baseProps.qlmComputerIDFlag)
      {
        QlmBaseControl.ControlsBase.SetLicenseInfo(this.baseProps);
        this.LoadData(null, null);
      }
    }

    #endregion 

    #region Overrideable Methods

    /// <summary>
    /// Returns early without raising QlmActivate when the key is empty, when an offline computer
    /// key is missing, or when an offline key fails validation without being expired. Every other
    /// path, including exceptions, ends by raising QlmActivate.
    /// </summary>
    public virtual void Activate(object sender, System.EventArgs e)
    {
      try
      {
        // This reloads any license key information that may have been updated via code
        QlmBaseControl.ControlsBase.SetLicenseInfo(this.baseProps);

        // The evaluation key is used only when its radio is both visible and checked. For example,
        // with QlmEvaluationVisible false, a checked but hidden rdUserEvaluates still leaves the
        // typed key in use.
        if (this.rdUserEvaluates.Visible && this.rdUserEvaluates.Checked)
          this.activationKey = this.QlmEvaluationLicenseKey;
        else
          this.activationKey = this.txtActivationKey.Text.Trim();

        // Clear all errors in the Error Provider
        this.errorProvider1.SetError(this.txtActivationKey, "");
        this.errorProvider1.SetError(this.txtComputerKey, "");

        // The return sits inside the try, so QlmActivate is not raised for an empty key.
        if (string.IsNullOrEmpty(this.activationKey))
        {
          this.lblActivationResult.Text = MyResources.GetResManString("ActivationResult_NoActivationKey");
          this.picActivationResult.Image = this.lstResultImages.Images["error"];
          this.toolTip1.SetToolTip(this.picValidate, MyResources.GetResManString("ActivationResult_NoActivationKey"));
          return;
        }

        string computerID = QlmBaseControl.ControlsBase.GetComputerID(this.baseProps);
        string enteredComputerKey = string.Empty;

        // In online mode enteredComputerKey stays empty, so ValidateComputerKey below receives an
        // empty computer key, and a failure puts the error icon on the activation key box.
        if (this.rdInputOnline.Checked)
        {
          this.txtComputerKey.Text = string.Empty;
        }
        else
        {
          // Offline activation
          enteredComputerKey = this.txtComputerKey.Text.Trim();
          // An offline activation needs both keys; a missing computer key is flagged on its box
          // and ends the attempt.
          if (string.IsNullOrEmpty(enteredComputerKey))
          {
            this.lblActivationResult.Text = MyResources.GetResManString("ActivationResult_NoComputerKey");
            this.picActivationResult.Image = this.lstResultImages.Images["error"];
            this.errorProvider1.SetError(this.txtComputerKey, MyResources.GetResManString("ActivationResult_NoComputerKey"));
            return;
          }

          // Validation allows an invalid version and updates the footer. A failing key may still
          // continue only when the library status carries the expired flag, so an expired key can
          // be reactivated with a new computer key.
          if (!this.ValidateLicenseKey(this.activationKey, true, true))
          {
            int status = (int)this.baseProps.license.GetStatus();
            if (!this.IsTrue(status, KeyExpired))
            {
              this.errorProvider1.SetError(this.txtActivationKey, MyResources.GetResManString("ActivationResult_InvalidKey"));
              return;
            }
          }
        }

        string message = string.Empty;

        // ValidateComputerKey fills message by ref; on success that message, if any, replaces the
        // default success text.
        if (this.baseProps.license.ValidateComputerKey(this.activationKey, enteredComputerKey, computerID, ref message))
        {
          if (string.IsNullOrEmpty(message))
            this.lblActivationResult.Text = MyResources.GetResManString("ActivationResult_Success");
          else
            this.lblActivationResult.Text = message;

          // For the generic type the box is cleared first, so StoreKeysEx stores an empty computer
          // key and the computerKey field also becomes empty.
          if (this.baseProps.license.LicenseType == GenericLicenseType)
          {
            this.txtComputerKey.Text = string.Empty;
          }
          this.picActivationResult.Image = this.lstResultImages.Images["ok"];
          this.picValidate.Image = this.lstValidateImages.Images["ok"];

          // Both flags start true and are set by StoreKeysEx. An error box appears only when the
          // per-user store failed, or the per-machine store failed while the machine-level key is
          // favored. Example: per-user true, per-machine false, favor false gives no message.
          bool storedPerUser = true;
          bool storedPerMachine = true;
          string storeError = string.Empty;
          if (!this.baseProps.license.StoreKeysEx(this.activationKey, this.txtComputerKey.Text, ref storedPerUser, ref storedPerMachine, ref storeError))
          {
            if (!storedPerUser || (!storedPerMachine && this.baseProps.license.FavorMachineLevelLicenseKey))
            {
              MessageBox.Show(this, storeError, MyResources.GetResManString("Common1"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
          }

          // Read after the generic-type clearing above, so the field matches what was stored.
          this.computerKey = this.txtComputerKey.Text;
          this.toolTip1.SetToolTip(this.picValidate, MyResources.GetResManString("ActivationResult_Success"));
        }
        else if (this.baseProps.license.IsActivationRequired(this.baseProps.license.LicenseType) && this.rdInputOnline.Checked)
        {
          // Reached only when the local check failed, the license type still requires activation
          // and online mode is selected. Offline failures always take the error branch below.
          this.ActivateOnline();
        }
        else
        {
          this.lblActivationResult.Text = MyResources.GetResManString("ActivationResult_Failed") + "\n" + message;
          this.picActivationResult.Image = this.lstResultImages.Images["error"];
          this.toolTip1.SetToolTip(this.picValidate, MyResources.GetResManString("ActivationResult_Failed"));

          // An empty computer key means online mode, so the error is attached to the key the user
          // typed; otherwise it goes on the computer key box.
          if (string.IsNullOrEmpty(enteredComputerKey))
            this.errorProvider1.SetError(this.txtActivationKey, message);
          else
            this.errorProvider1.SetError(this.txtComputerKey, message);
        }
      }
      catch (Exception ex)
      {
        // Exceptions are shown in the footer rather than rethrown, and execution continues to
        // raise QlmActivate.
        this.lblActivationResult.Text = MyResources.GetResManString("ActivationResult_Failed") + "\n" + ex.Message;
        this.picActivationResult.Image = this.lstResultImages.Images["error"];
        this.toolTip1.SetToolTip(this.picValidate, MyResources.GetResManString("ActivationResult_Failed"));
      }

      // OnQlmActivate reports the base status when one is recorded, so an ActivateOnline result
      // takes precedence over the library's own status.
      this.OnQlmActivate(sender, e);
    }

    /// <summary>
    /// Sends the typed key to the license server, parses the reply, checks the returned computer
    /// key locally and stores both keys when it passes. Every path records a base status, which
    /// OnQlmActivate then reports.
    /// </summary>
    private void ActivateOnline()
    {
      string licenseKey;
      QlmLicenseLib.ILicenseInfo licInfo;
      string message;
      bool storedPerUser;
      bool storedPerMachine;
      string storeError;

      // This call sits outside the try, so an exception from it reaches Activate's catch, and no
      // base status is recorded.
      string computerID = QlmBaseControl.ControlsBase.GetComputerID(this.baseProps);
      string response = string.Empty;

      try
      {
        // This reloads any license key information that may have been updated via code
        QlmBaseControl.ControlsBase.SetLicenseInfo(this.baseProps);

        // The key comes from the text box, not from the activationKey field chosen by Activate.
        licenseKey = this.txtActivationKey.Text.Trim();
        // The server reply arrives by ref in response and is parsed next; qlmUserData and the
        // machine name are sent along with the computer ID.
        this.baseProps.license.ActivateLicense(this.baseProps.webservice, licenseKey, computerID, System.Environment.MachineName, this.baseProps.qlmVersion, this.qlmUserData, ref response);

        licInfo = new QlmLicenseLib.LicenseInfo();
        message = string.Empty;

        // ParseResults fills licInfo, including the returned computer key, and message; a false
        // result means the reply could not be used.
        if (this.baseProps.license.ParseResults(response, ref licInfo, ref message))
        {
          bool isValid = this.baseProps.license.ValidateComputerKey(licenseKey, licInfo.ComputerKey, computerID, ref message);
          // Recorded whether the returned computer key is valid or not, so QlmActivate reports the
          // library's status after this check.
          QlmBaseControl.ControlsBase.SetBaseStatus(this.baseProps, this.baseProps.license.GetStatus());

          if (isValid)
          {
            this.lblActivationResult.Text = MyResources.GetResManString("ActivationResult_Success");
            this.txtComputerKey.Text = licInfo.ComputerKey;
            this.picActivationResult.Image = this.lstResultImages.Images["ok"];
            this.picValidate.Image = this.lstValidateImages.Images["ok"];
            // Copied into licInfo so the stored pair and the activationKey field both use the
            // typed key.
            licInfo.ActivationKey = licenseKey;

            storedPerUser = true;
            storedPerMachine = true;
            storeError = string.Empty;
            if (!this.baseProps.license.StoreKeysEx(licInfo.ActivationKey, licInfo.ComputerKey, ref storedPerUser, ref storedPerMachine, ref storeError))
            {
              if (!storedPerUser || (!storedPerMachine && this.baseProps.license.FavorMachineLevelLicenseKey))
              {
                // Same store-error rule as in Activate; this box has no owner window and no
                // caption.
                MessageBox.Show(storeError, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
              }
            }

            this.activationKey = licInfo.ActivationKey;
            this.computerKey = licInfo.ComputerKey;
            this.toolTip1.SetToolTip(this.picValidate, MyResources.GetResManString("ActivationResult_Success"));
          }
          else
          {
            this.lblActivationResult.Text = MyResources.GetResManString("ActivationResult_Failed") + "\n" + message;
            this.picActivationResult.Image = this.lstResultImages.Images["error"];
            this.toolTip1.SetToolTip(this.picValidate, MyResources.GetResManString("ActivationResult_Failed"));
          }
        }
        else
        {
          // An unparseable reply records the failed-activation status; the parser's message is
          // appended to the footer.
          QlmBaseControl.ControlsBase.SetBaseStatus(this.baseProps, ActivationFailedStatus);
          this.lblActivationResult.Text = MyResources.GetResManString("ActivationResult_Failed") + "\n" + message;
          this.picActivationResult.Image = this.lstResultImages.Images["error"];
          this.toolTip1.SetToolTip(this.picValidate, MyResources.GetResManString("ActivationResult_Failed"));
        }
      }
      catch (Exception ex)
      {
        // Any exception during the call or the parsing records the invalid-key status.
        QlmBaseControl.ControlsBase.SetBaseStatus(this.baseProps, InvalidKeyStatus);
        this.lblActivationResult.Text = MyResources.GetResManString("ActivationResult_Failed") + "\n" + ex.Message;
        this.picActivationResult.Image = this.lstResultImages.Images["error"];
        this.toolTip1.SetToolTip(this.picValidate, MyResources.GetResManString("ActivationResult_Failed"));
      }
    }

    /// <summary>
    /// The public overload never allows an invalid version.
    /// </summary>
    public virtual bool ValidateLicenseKey(string licenseKey, bool updateStatus)
    {
      return this.ValidateLicenseKey(licenseKey, false, updateStatus);
    }

    /// <summary>
    /// Returns true at once in read-only mode without touching the UI. Otherwise it validates
    /// against the current computer ID, records the status, and picks icons and a message from the
    /// status flags. matchResult starts true, so an exception thrown before any flag test returns
    /// true after its message box.
    /// </summary>
    protected bool ValidateLicenseKey(string licenseKey, bool allowInvalidVersion, bool updateStatus)
    {
      if (this.ReadOnly) return true;

      string resultMessage = string.Empty;
      bool matchResult = true;

      try
      {
        // This reloads any license key information that may have been updated via code
        QlmBaseControl.ControlsBase.SetLicenseInfo(this.baseProps);

        // The return value is not used; the outcome is read through GetStatus just below.
        this.baseProps.license.ValidateLicenseEx(licenseKey, QlmBaseControl.ControlsBase.GetComputerID(this.baseProps));
        QlmLicenseLib.ELicenseStatus status = this.baseProps.license.GetStatus();

        // Save status in case of evaluations, we want to display how long is left
        QlmBaseControl.ControlsBase.SetBaseStatus(this.baseProps, status);

        // The default message for the raw status, replaced below for keys that need activation or
        // are permanent.
        resultMessage = this.baseProps.license.GetStatusMessage(licenseKey, (int)status);

        // Example: a status with KeyVersionInvalid (32) set and KeyProductInvalid (16) clear, for
        // a license type that requires activation, is accepted when allowInvalidVersion is true.
        // When this branch is taken, the invalid-flag test below is skipped.
        if (allowInvalidVersion &&
            this.IsTrue((int)status, KeyVersionInvalid) &&
            !this.IsTrue((int)status, KeyProductInvalid) &&
            this.baseProps.license.IsActivationRequired(this.baseProps.license.LicenseType))
        {
          matchResult = true;
        }
        else if (this.IsTrue((int)status, KeyInvalid) ||
                 this.IsTrue((int)status, KeyProductInvalid) ||
                 this.IsTrue((int)status, KeyVersionInvalid) ||
                 this.IsTrue((int)status, KeyMachineInvalid) ||
                 this.IsTrue((int)status, KeyTampered))
        {
          // picValidate always shows the result; the footer icon changes only when updateStatus is
          // true.
          this.picValidate.Image = this.lstValidateImages.Images["invalid"];
          if (updateStatus) this.picActivationResult.Image = this.lstResultImages.Images["error"];
          matchResult = false;
        }

        if (matchResult)
        {
          // A demo key is rejected only once expired; an unexpired demo shows a warning beside the
          // key and "ok" in the footer.
          if (this.IsTrue((int)status, KeyDemo))
          {
            if (this.IsTrue((int)status, KeyExpired))
            {
              this.picValidate.Image = this.lstValidateImages.Images["error"];
              if (updateStatus) this.picActivationResult.Image = this.lstResultImages.Images["error"];
              matchResult = false;
            }
            else
            {
              this.picValidate.Image = this.lstValidateImages.Images["warning"];
              if (updateStatus) this.picActivationResult.Image = this.lstResultImages.Images["ok"];
              matchResult = true;
            }
          }

          // This branch runs after the demo checks and forces true, so a demo key whose type still
          // requires activation passes even when expired. The footer icon set here is cleared
          // below when updateStatus is false.
          if (this.baseProps.license.IsActivationRequired(this.baseProps.license.LicenseType))
          {
            this.picValidate.Image = this.lstValidateImages.Images["info"];
            this.picActivationResult.Image = this.lstResultImages.Images["info"];
            resultMessage = this.baseProps.license.GetStatusMessage(licenseKey, KeyNeedsActivation);
            matchResult = true;
          }
          else if (this.IsTrue((int)status, KeyPermanent))
          {
            // A permanent key shows "ok" and the success text. For other than the generic type,
            // the formatted key is also written into the computer key box.
            this.picValidate.Image = this.lstValidateImages.Images["ok"];
            if (updateStatus) this.picActivationResult.Image = this.lstResultImages.Images["ok"];
            resultMessage = MyResources.GetResManString("ActivationResult_Success");
            if (this.baseProps.license.LicenseType != GenericLicenseType)
            {
              this.txtComputerKey.Text = this.FormatKey(licenseKey);
            }
            matchResult = true;
          }
        }

        // The tooltip always gets the message. The footer shows it only with updateStatus, and is
        // blanked otherwise.
        this.toolTip1.SetToolTip(this.picValidate, resultMessage);
        if (updateStatus == true)
        {
          this.lblActivationResult.Text = resultMessage;
        }
        else
        {
          this.picActivationResult.Image = null;
          this.lblActivationResult.Text = String.Empty;
        }
      }
      catch (System.Exception ex)
      {
        // Errors are shown in a message box rather than rethrown.
        MessageBox.Show(ex.Message, MyResources.GetResManString("Common1"), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      return matchResult;
    }

    /// <summary>
    /// Forces online mode first, which clears the computer key box, then reads the stored keys. A
    /// stored computer key takes precedence over the activation key for validation, and the
    /// evaluation key is used when neither exists. Example: nothing stored and an evaluation key
    /// set means that key is shown, validated and, if it passes, stored with an empty computer key.
    /// </summary>
    public virtual void LoadData(System.Object sender, System.EventArgs e)
    {
      this.SetActivationMode(true);

      this.activationKey = string.Empty;
      this.computerKey = string.Empty;
      string licenseKey = string.Empty;

      // ReadKeys fills both fields by ref; they start empty, so a missing key stays empty.
      this.baseProps.license.ReadKeys(ref this.activationKey, ref this.computerKey);

      bool allowInvalidVersion = true;
      // Setting the text fires the designer-attached TextChanged handler, which validates once
      // with updateStatus false before the full validation below.
      this.txtActivationKey.Text = this.FormatKey(this.activationKey);
      licenseKey = this.activationKey;

      // With a stored computer key, the invalid-version allowance is dropped.
      if (this.computerKey.Length > 0)
      {
        this.txtComputerKey.Text = this.FormatKey(this.computerKey);
        licenseKey = this.computerKey;
        allowInvalidVersion = false;
      }

      bool isEvaluationKey = false;
      if (string.IsNullOrEmpty(licenseKey))
      {
        licenseKey = this.QlmEvaluationLicenseKey;
        this.txtActivationKey.Text = this.FormatKey(licenseKey);
        isEvaluationKey = true;
      }

      if (!string.IsNullOrEmpty(licenseKey))
      {
        // The single & evaluates both sides, so the status display is always refreshed. The
        // evaluation key is stored only when it is both valid and the fallback key.
        if (this.ValidateLicenseKey(licenseKey, allowInvalidVersion, true) & isEvaluationKey)
        {
          bool storedPerUser = true;
          bool storedPerMachine = true;
          string storeError = string.Empty;
          if (!this.baseProps.license.StoreKeysEx(licenseKey, string.Empty, ref storedPerUser, ref storedPerMachine, ref storeError))
          {
            if (!storedPerUser || (!storedPerMachine && this.baseProps.license.FavorMachineLevelLicenseKey))
            {
              MessageBox.Show(this, storeError, MyResources.GetResManString("Verification"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
          }
        }
      }

      // Shown even when validation failed, so the user can read the ID for an offline request.
      this.txtComputerID.Text = QlmBaseControl.ControlsBase.GetComputerID(this.baseProps);

      //************************************************************************************
      // QLM web proxy server values.
      string AuthorizedProxyValues = "";

      try
      {
        // The setting is stored encrypted as semicolon-separated fields:
        // enabled;user;domain;password, optionally followed by server;port. Fewer than four fields
        // are ignored, and the outer catch discards any error so loading never fails over proxy
        // data.
        AuthorizedProxyValues = QlmBaseControl.ControlsBase.ReadSetting(this.baseProps.license.DataFolder + "QlmAuthorizedProxy");
        if (AuthorizedProxyValues.Length > 0)
        {
          AuthorizedProxyValues = QlmBaseControl.ControlsBase.Decrypt(AuthorizedProxyValues, System.Convert.ToString(QlmBaseControl.ControlsBase.GetProxyKey()), QlmBaseControl.ControlsBase.GetProxyIV());
          string[] AuthorizedProxyValuesArray = AuthorizedProxyValues.Split(new char[] { ';' }, StringSplitOptions.None);

          if (AuthorizedProxyValuesArray.Length >= 4)
          {
            this.proxyEnabled = System.Convert.ToBoolean(AuthorizedProxyValuesArray[0]);
            this.proxyUser = AuthorizedProxyValuesArray[1];
            this.proxyDomain = AuthorizedProxyValuesArray[2];
            // Only the local field gets the decrypted password; the license object receives the
            // field as read.
            this.proxyPwd = QlmBaseControl.ControlsBase.Decrypt(AuthorizedProxyValuesArray[3]);

            this.baseProps.license.ProxyUser = this.proxyUser;
            this.baseProps.license.ProxyDomain = this.proxyDomain;
            this.baseProps.license.ProxyPassword = AuthorizedProxyValuesArray[3];
            this.baseProps.license.UseProxyServer = this.proxyEnabled;
            // Server and port are applied only when there are exactly six fields. The port is
            // parsed as base 10, and a bad port leaves the server already assigned.
            if (AuthorizedProxyValuesArray.Length == 6)
            {
              try
              {
                this.baseProps.license.ProxyServer = AuthorizedProxyValuesArray[4];
                this.baseProps.license.ProxyPort = System.Convert.ToInt32(AuthorizedProxyValuesArray[5].Trim(), 10);
              }
              catch
              {
              }
            }
          }
        }
      }
      catch
      {
      }
      //************************************************************************************
    }

    /// <summary>
    /// EnableFields runs first. Checking a radio that was not already checked then fires
    /// rdInputOffline_CheckedChanged, which repeats EnableFields and raises QlmOfflineActivation;
    /// if the mode is unchanged, no event is raised.
    /// </summary>
    public virtual void SetActivationMode(bool online)
    {
      EnableFields(online);

      if (online == true)
        rdInputOnline.Checked = true;
      else
        rdInputOffline.Checked = true;
    }

    /// <summary>
    /// Online disables both boxes and empties the computer key, so a typed offline key is lost on
    /// switching back. Offline enables both, but the computer ID stays read-only and can only be
    /// selected and copied.
    /// </summary>
    public virtual void EnableFields(bool online)
    {
      if (online == true)
      {
        txtComputerID.Enabled = false;
        txtComputerID.ReadOnly = true;
        txtComputerKey.Enabled = false;
        txtComputerKey.ReadOnly = true;
        txtComputerKey.Text = "";
      }
      else
      {
        txtComputerID.Enabled = true;
        txtComputerID.ReadOnly = true;
        txtComputerKey.Enabled = true;
        txtComputerKey.ReadOnly = false;
      }
    }

    /// <summary>
    /// Only raises the event; closing any host window is left to the subscriber.
    /// </summary>
    public void OnQlmClose(object sender, System.EventArgs e)
    {
      if (this.QlmClose != null)
      {
        this.QlmClose();
      }
    }

    /// <summary>
    /// The base status is reported unless it reads -1, in which case the library's current status
    /// is used instead. The message is whatever the footer label shows at that moment.
    /// </summary>
    public void OnQlmActivate(object sender, System.EventArgs e)
    {
      if (this.QlmActivate != null)
      {
        if ((int)QlmBaseControl.ControlsBase.GetBaseStatus(this.baseProps) == -1)
          this.QlmActivate(this.baseProps.license.GetStatus(), this.lblActivationResult.Text);
        else
          this.QlmActivate(QlmBaseControl.ControlsBase.GetBaseStatus(this.baseProps), this.lblActivationResult.Text);
      }
    }

    /// <summary>
    /// Passes the evaluation radio's current state; callers invoke it only outside read-only mode.
    /// </summary>
    public void OnQlmEvaluate(object sender, System.EventArgs e)
    {
      if (this.QlmEvaluate != null)
      {
        this.QlmEvaluate(this.rdUserEvaluates.Checked);
      }
    }

    /// <summary>
    /// Passes true when offline is now selected.
    /// </summary>
    public void OnQlmOfflineActivation(object sender, System.EventArgs e)
    {
      if (this.QlmOfflineActivation != null)
      {
        this.QlmOfflineActivation(this.rdInputOffline.Checked);
      }
    }

    #endregion


    #region Private Methods

    /// <summary>
    /// Clears both icons and the footer, shows the trial help text when evaluation is visible and
    /// checked, then revalidates one key. The evaluation key comes first when that radio is checked
    /// and the key is set, then the computer key box, then the activation key box.
    /// ValidateLicenseKey with updateStatus true then writes its own message to the same footer
    /// label.
    /// </summary>
    private void RefreshStatus()
    {
      this.picActivationResult.Image = null;
      this.picValidate.Image = null;
      this.lblActivationResult.Text = string.Empty;

      if (this.rdUserEvaluates.Visible)
      {
        if (this.rdUserEvaluates.Checked)
        {
          this.lblActivationResult.Text = this.QlmEvaluationTrialHelpText;
        }
      }
      else
      {
        this.lblActivationResult.Text = string.Empty;
      }

      string licenseKey = string.Empty;
      // Unlike Activate, this test does not require the evaluation radio to be visible.
      if (this.rdUserEvaluates.Checked && !string.IsNullOrEmpty(this.QlmEvaluationLicenseKey))
      {
        licenseKey = this.FormatKey(this.QlmEvaluationLicenseKey);
      }
      else if (!string.IsNullOrEmpty(this.txtComputerKey.Text))
      {
        licenseKey = this.txtComputerKey.Text;
      }
      else
      {
        licenseKey = this.txtActivationKey.Text;
      }

      this.ValidateLicenseKey(licenseKey.Trim(), true, true);
    }

    /// <summary>
    /// Stacks the sections top-down with a 10-pixel gap. Example with evaluation shown and a key
    /// chosen: rdUserHasKey.Bottom 40, group height 150, radio height 20 and button height 25 give
    /// group top 50, evaluate radio 210, buttons 250 and footer 285.
    /// </summary>
    private void ArrangeControls()
    {
      int spacing = 10;
      int top = 0;

      if (this.QlmEvaluationVisible)
      {
        this.rdUserEvaluates.Visible = true;
        this.rdUserHasKey.Visible = true;

        if (this.rdUserHasKey.Checked)
        {
          this.grpActivation.Visible = true;
          this.grpActivation.Top = this.rdUserHasKey.Bottom + spacing;
          top = this.grpActivation.Top + this.grpActivation.Height + spacing;
          this.rdUserEvaluates.Top = top;
          top += this.rdUserEvaluates.Height + spacing;
        }
        else
        {
          // With the group hidden, the evaluate radio sits right under the has-key radio.
          this.grpActivation.Visible = false;
          top = this.rdUserHasKey.Bottom + spacing;
          this.rdUserEvaluates.Top = top;
          top += this.rdUserEvaluates.Height + spacing;
        }

        top += spacing;
        this.btnProxy.Top = top;
        this.cmdClose.Top = top;
        this.cmdActivate.Top = top;
        top += this.cmdActivate.Height + spacing;
        this.footerPanel.Top = top;
      }
      else
      {
        // Without the evaluation choice, the group starts at the top and the buttons go at its
        // height plus two gaps.
        this.rdUserEvaluates.Visible = false;
        this.rdUserHasKey.Visible = false;
        this.grpActivation.Visible = true;
        this.grpActivation.Top = 0;
        top = this.grpActivation.Height + spacing;
        top += spacing;
        this.btnProxy.Top = top;
        this.cmdClose.Top = top;
        this.cmdActivate.Top = top;
        top += this.cmdActivate.Height + spacing;
        this.footerPanel.Top = top;
      }

      // Example: close button at Left 300 and an 80-wide Activate button give Activate Left 210, a
      // 10-pixel gap. Without the close button, Activate takes its place.
      if (this.QlmCloseButtonVisible)
        this.cmdActivate.Left = this.cmdClose.Left - 10 - this.cmdActivate.Width;
      else
        this.cmdActivate.Left = this.cmdClose.Left;
    }

    /// <summary>
    /// Always trims. When baseProps.formatKey is set, the key is regrouped using the configured
    /// group size and separator. A null key throws on Trim.
    /// </summary>
    private string FormatKey(string key)
    {
      if (this.baseProps.formatKey)
      {
        return QlmBaseControl.ControlsBase.FormatKey(key.Trim(), this.baseProps.keyGroupSize, this.baseProps.keySeparator);
      }
      return key.Trim();
    }

    /// <summary>
    /// Disposing components releases the image lists, tooltip and error provider; the child
    /// controls are released by the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the child controls from the resource file and nests them: pnlMain holds the group,
    /// the buttons, the evaluation radios and footerPanel. It sets the has-key and online radios as
    /// checked by default, names the image list entries used for lookups, and wires the event
    /// handlers, including the key box's TextChanged.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QlmWebBasicActivationControl));
      this.lstImages = new System.Windows.Forms.ImageList(this.components);
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.picValidate = new System.Windows.Forms.PictureBox();
      this.rdUserEvaluates = new System.Windows.Forms.RadioButton();
      this.rdUserHasKey = new System.Windows.Forms.RadioButton();
      this.lblLicenseKey = new System.Windows.Forms.Label();
      this.lblComputerKey = new System.Windows.Forms.Label();
      this.txtComputerID = new System.Windows.Forms.TextBox();
      this.txtComputerKey = new System.Windows.Forms.TextBox();
      this.picActivationResult = new System.Windows.Forms.PictureBox();
      this.lblActivationResult = new System.Windows.Forms.Label();
      this.rdInputOnline = new System.Windows.Forms.RadioButton();
      this.rdInputOffline = new System.Windows.Forms.RadioButton();
      this.txtActivationKey = new System.Windows.Forms.TextBox();
      this.lblComputerID = new System.Windows.Forms.Label();
      this.grpActivation = new System.Windows.Forms.GroupBox();
      this.pnlMain = new RoundedGradientPanel();
      this.footerPanel = new RoundedGradientPanel();
      this.cmdActivate = new System.Windows.Forms.Button();
      this.cmdClose = new System.Windows.Forms.Button();
      this.btnProxy = new System.Windows.Forms.Button();
      this.lstResultImages = new System.Windows.Forms.ImageList(this.components);
      this.picLogo = new System.Windows.Forms.PictureBox();
      this.lblTitle = new System.Windows.Forms.Label();
      this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
      this.lstValidateImages = new System.Windows.Forms.ImageList(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.picValidate)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picActivationResult)).BeginInit();
      this.grpActivation.SuspendLayout();
      this.pnlMain.SuspendLayout();
      this.footerPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
      this.SuspendLayout();
      // 
      // lstImages
      // 
      this.lstImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("lstImages.ImageStream")));
      this.lstImages.TransparentColor = System.Drawing.Color.Transparent;
      this.lstImages.Images.SetKeyName(0, "image0");
      this.lstImages.Images.SetKeyName(1, "image1");
      this.lstImages.Images.SetKeyName(2, "error");
      this.lstImages.Images.SetKeyName(3, "image3");
      this.lstImages.Images.SetKeyName(4, "info");
      this.lstImages.Images.SetKeyName(5, "image5");
      this.lstImages.Images.SetKeyName(6, "image6");
      this.lstImages.Images.SetKeyName(7, "ok");
      this.lstImages.Images.SetKeyName(8, "image8");
      this.lstImages.Images.SetKeyName(9, "warning");
      this.lstImages.Images.SetKeyName(10, "image10");
      this.lstImages.Images.SetKeyName(11, "image11");
      this.lstImages.Images.SetKeyName(12, "invalid");
      // 
      // picValidate
      // 
      resources.ApplyResources(this.picValidate, "picValidate");
      this.errorProvider1.SetError(this.picValidate, resources.GetString("picValidate.Error"));
      this.errorProvider1.SetIconAlignment(this.picValidate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("picValidate.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.picValidate, ((int)(resources.GetObject("picValidate.IconPadding"))));
      this.picValidate.Name = "picValidate";
      this.picValidate.TabStop = false;
      this.toolTip1.SetToolTip(this.picValidate, resources.GetString("picValidate.ToolTip"));
      // 
      // rdUserEvaluates
      // 
      resources.ApplyResources(this.rdUserEvaluates, "rdUserEvaluates");
      this.errorProvider1.SetError(this.rdUserEvaluates, resources.GetString("rdUserEvaluates.Error"));
      this.errorProvider1.SetIconAlignment(this.rdUserEvaluates, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rdUserEvaluates.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.rdUserEvaluates, ((int)(resources.GetObject("rdUserEvaluates.IconPadding"))));
      this.rdUserEvaluates.Name = "rdUserEvaluates";
      this.toolTip1.SetToolTip(this.rdUserEvaluates, resources.GetString("rdUserEvaluates.ToolTip"));
      this.rdUserEvaluates.UseVisualStyleBackColor = true;
      this.rdUserEvaluates.CheckedChanged += new System.EventHandler(this.rdUserEvaluates_CheckedChanged);
      // 
      // rdUserHasKey
      // 
      resources.ApplyResources(this.rdUserHasKey, "rdUserHasKey");
      this.rdUserHasKey.Checked = true;
      this.errorProvider1.SetError(this.rdUserHasKey, resources.GetString("rdUserHasKey.Error"));
      this.errorProvider1.SetIconAlignment(this.rdUserHasKey, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rdUserHasKey.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.rdUserHasKey, ((int)(resources.GetObject("rdUserHasKey.IconPadding"))));
      this.rdUserHasKey.Name = "rdUserHasKey";
      this.rdUserHasKey.TabStop = true;
      this.toolTip1.SetToolTip(this.rdUserHasKey, resources.GetString("rdUserHasKey.ToolTip"));
      this.rdUserHasKey.UseVisualStyleBackColor = true;
      this.rdUserHasKey.CheckedChanged += new System.EventHandler(this.rdUserHasKey_CheckedChanged);
      // 
      // lblLicenseKey
      // 
      resources.ApplyResources(this.lblLicenseKey, "lblLicenseKey");
      this.errorProvider1.SetError(this.lblLicenseKey, resources.GetString("lblLicenseKey.Error"));
      this.errorProvider1.SetIconAlignment(this.lblLicenseKey, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblLicenseKey.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.lblLicenseKey, ((int)(resources.GetObject("lblLicenseKey.IconPadding"))));
      this.lblLicenseKey.Name = "lblLicenseKey";
      this.toolTip1.SetToolTip(this.lblLicenseKey, resources.GetString("lblLicenseKey.ToolTip"));
      // 
      // lblComputerKey
      // 
      resources.ApplyResources(this.lblComputerKey, "lblComputerKey");
      this.errorProvider1.SetError(this.lblComputerKey, resources.GetString("lblComputerKey.Error"));
      this.errorProvider1.SetIconAlignment(this.lblComputerKey, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblComputerKey.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.lblComputerKey, ((int)(resources.GetObject("lblComputerKey.IconPadding"))));
      this.lblComputerKey.Name = "lblComputerKey";
      this.toolTip1.SetToolTip(this.lblComputerKey, resources.GetString("lblComputerKey.ToolTip"));
      // 
      // txtComputerID
      // 
      resources.ApplyResources(this.txtComputerID, "txtComputerID");
      this.txtComputerID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.errorProvider1.SetError(this.txtComputerID, resources.GetString("txtComputerID.Error"));
      this.errorProvider1.SetIconAlignment(this.txtComputerID, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtComputerID.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.txtComputerID, ((int)(resources.GetObject("txtComputerID.IconPadding"))));
      this.txtComputerID.Name = "txtComputerID";
      this.toolTip1.SetToolTip(this.txtComputerID, resources.GetString("txtComputerID.ToolTip"));
      // 
      // txtComputerKey
      // 
      resources.ApplyResources(this.txtComputerKey, "txtComputerKey");
      this.txtComputerKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.errorProvider1.SetError(this.txtComputerKey, resources.GetString("txtComputerKey.Error"));
      this.errorProvider1.SetIconAlignment(this.txtComputerKey, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtComputerKey.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.txtComputerKey, ((int)(resources.GetObject("txtComputerKey.IconPadding"))));
      this.txtComputerKey.Name = "txtComputerKey";
      this.toolTip1.SetToolTip(this.txtComputerKey, resources.GetString("txtComputerKey.ToolTip"));
      // 
      // picActivationResult
      // 
      resources.ApplyResources(this.picActivationResult, "picActivationResult");
      this.picActivationResult.BackColor = System.Drawing.Color.Transparent;
      this.errorProvider1.SetError(this.picActivationResult, resources.GetString("picActivationResult.Error"));
      this.errorProvider1.SetIconAlignment(this.picActivationResult, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("picActivationResult.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.picActivationResult, ((int)(resources.GetObject("picActivationResult.IconPadding"))));
      this.picActivationResult.Name = "picActivationResult";
      this.picActivationResult.TabStop = false;
      this.toolTip1.SetToolTip(this.picActivationResult, resources.GetString("picActivationResult.ToolTip"));
      // 
      // lblActivationResult
      // 
      resources.ApplyResources(this.lblActivationResult, "lblActivationResult");
      this.lblActivationResult.BackColor = System.Drawing.Color.Transparent;
      this.errorProvider1.SetError(this.lblActivationResult, resources.GetString("lblActivationResult.Error"));
      this.errorProvider1.SetIconAlignment(this.lblActivationResult, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblActivationResult.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.lblActivationResult, ((int)(resources.GetObject("lblActivationResult.IconPadding"))));
      this.lblActivationResult.Name = "lblActivationResult";
      this.toolTip1.SetToolTip(this.lblActivationResult, resources.GetString("lblActivationResult.ToolTip"));
      // 
      // rdInputOnline
      // 
      resources.ApplyResources(this.rdInputOnline, "rdInputOnline");
      this.rdInputOnline.Checked = true;
      this.errorProvider1.SetError(this.rdInputOnline, resources.GetString("rdInputOnline.Error"));
      this.errorProvider1.SetIconAlignment(this.rdInputOnline, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rdInputOnline.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.rdInputOnline, ((int)(resources.GetObject("rdInputOnline.IconPadding"))));
      this.rdInputOnline.Name = "rdInputOnline";
      this.rdInputOnline.TabStop = true;
      this.toolTip1.SetToolTip(this.rdInputOnline, resources.GetString("rdInputOnline.ToolTip"));
      this.rdInputOnline.UseVisualStyleBackColor = true;
      // 
      // rdInputOffline
      // 
      resources.ApplyResources(this.rdInputOffline, "rdInputOffline");
      this.errorProvider1.SetError(this.rdInputOffline, resources.GetString("rdInputOffline.Error"));
      this.errorProvider1.SetIconAlignment(this.rdInputOffline, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rdInputOffline.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.rdInputOffline, ((int)(resources.GetObject("rdInputOffline.IconPadding"))));
      this.rdInputOffline.Name = "rdInputOffline";
      this.toolTip1.SetToolTip(this.rdInputOffline, resources.GetString("rdInputOffline.ToolTip"));
      this.rdInputOffline.UseVisualStyleBackColor = true;
      this.rdInputOffline.CheckedChanged += new System.EventHandler(this.rdInputOffline_CheckedChanged);
      // 
      // txtActivationKey
      // 
      resources.ApplyResources(this.txtActivationKey, "txtActivationKey");
      this.txtActivationKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.errorProvider1.SetError(this.txtActivationKey, resources.GetString("txtActivationKey.Error"));
      this.errorProvider1.SetIconAlignment(this.txtActivationKey, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtActivationKey.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.txtActivationKey, ((int)(resources.GetObject("txtActivationKey.IconPadding"))));
      this.txtActivationKey.Name = "txtActivationKey";
      this.toolTip1.SetToolTip(this.txtActivationKey, resources.GetString("txtActivationKey.ToolTip"));
      this.txtActivationKey.TextChanged += new System.EventHandler(this.txtActivationKey_TextChanged);
      // 
      // lblComputerID
      // 
      resources.ApplyResources(this.lblComputerID, "lblComputerID");
      this.errorProvider1.SetError(this.lblComputerID, resources.GetString("lblComputerID.Error"));
      this.errorProvider1.SetIconAlignment(this.lblComputerID, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblComputerID.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.lblComputerID, ((int)(resources.GetObject("lblComputerID.IconPadding"))));
      this.lblComputerID.Name = "lblComputerID";
      this.toolTip1.SetToolTip(this.lblComputerID, resources.GetString("lblComputerID.ToolTip"));
      // 
      // grpActivation
      // 
      resources.ApplyResources(this.grpActivation, "grpActivation");
      this.grpActivation.Controls.Add(this.rdInputOnline);
      this.grpActivation.Controls.Add(this.rdInputOffline);
      this.grpActivation.Controls.Add(this.lblComputerID);
      this.grpActivation.Controls.Add(this.txtComputerID);
      this.grpActivation.Controls.Add(this.txtActivationKey);
      this.grpActivation.Controls.Add(this.lblLicenseKey);
      this.grpActivation.Controls.Add(this.txtComputerKey);
      this.grpActivation.Controls.Add(this.picValidate);
      this.grpActivation.Controls.Add(this.lblComputerKey);
      this.errorProvider1.SetError(this.grpActivation, resources.GetString("grpActivation.Error"));
      this.grpActivation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.errorProvider1.SetIconAlignment(this.grpActivation, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("grpActivation.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.grpActivation, ((int)(resources.GetObject("grpActivation.IconPadding"))));
      this.grpActivation.Name = "grpActivation";
      this.grpActivation.TabStop = false;
      this.toolTip1.SetToolTip(this.grpActivation, resources.GetString("grpActivation.ToolTip"));
      // 
      // pnlMain
      // 
      resources.ApplyResources(this.pnlMain, "pnlMain");
      this.pnlMain.BackColor = System.Drawing.SystemColors.Control;
      this.pnlMain.SecondaryColor = System.Drawing.Color.WhiteSmoke;
      this.pnlMain.BorderColor = System.Drawing.Color.White;
      this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pnlMain.Controls.Add(this.footerPanel);
      this.pnlMain.Controls.Add(this.grpActivation);
      this.pnlMain.Controls.Add(this.cmdActivate);
      this.pnlMain.Controls.Add(this.cmdClose);
      this.pnlMain.Controls.Add(this.btnProxy);
      this.pnlMain.Controls.Add(this.rdUserHasKey);
      this.pnlMain.Controls.Add(this.rdUserEvaluates);
      this.pnlMain.CornerRadius = 8;
      this.pnlMain.CornerCurves = CornerCurveMode.BottomRight_BottomLeft;
      this.errorProvider1.SetError(this.pnlMain, resources.GetString("pnlMain.Error"));
      this.pnlMain.GradientMode = LinearGradientMode.Vertical;
      this.errorProvider1.SetIconAlignment(this.pnlMain, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlMain.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.pnlMain, ((int)(resources.GetObject("pnlMain.IconPadding"))));
      this.pnlMain.Name = "pnlMain";
      this.toolTip1.SetToolTip(this.pnlMain, resources.GetString("pnlMain.ToolTip"));
      // 
      // footerPanel
      // 
      resources.ApplyResources(this.footerPanel, "footerPanel");
      this.footerPanel.BackColor = System.Drawing.Color.White;
      this.footerPanel.SecondaryColor = System.Drawing.Color.Gainsboro;
      this.footerPanel.BorderColor = System.Drawing.Color.White;
      this.footerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.footerPanel.Controls.Add(this.lblActivationResult);
      this.footerPanel.Controls.Add(this.picActivationResult);
      this.footerPanel.CornerRadius = 8;
      this.footerPanel.CornerCurves = CornerCurveMode.BottomRight_BottomLeft;
      this.errorProvider1.SetError(this.footerPanel, resources.GetString("footerPanel.Error"));
      this.footerPanel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.footerPanel.GradientMode = LinearGradientMode.Vertical;
      this.errorProvider1.SetIconAlignment(this.footerPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("footerPanel.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.footerPanel, ((int)(resources.GetObject("footerPanel.IconPadding"))));
      this.footerPanel.Name = "footerPanel";
      this.toolTip1.SetToolTip(this.footerPanel, resources.GetString("footerPanel.ToolTip"));
      // 
      // cmdActivate
      // 
      resources.ApplyResources(this.cmdActivate, "cmdActivate");
      this.errorProvider1.SetError(this.cmdActivate, resources.GetString("cmdActivate.Error"));
      this.errorProvider1.SetIconAlignment(this.cmdActivate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmdActivate.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.cmdActivate, ((int)(resources.GetObject("cmdActivate.IconPadding"))));
      this.cmdActivate.Name = "cmdActivate";
      this.toolTip1.SetToolTip(this.cmdActivate, resources.GetString("cmdActivate.ToolTip"));
      this.cmdActivate.UseVisualStyleBackColor = true;
      this.cmdActivate.Click += new System.EventHandler(this.cmdActivate_Click);
      // 
      // cmdClose
      // 
      resources.ApplyResources(this.cmdClose, "cmdClose");
      this.errorProvider1.SetError(this.cmdClose, resources.GetString("cmdClose.Error"));
      this.errorProvider1.SetIconAlignment(this.cmdClose, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmdClose.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.cmdClose, ((int)(resources.GetObject("cmdClose.IconPadding"))));
      this.cmdClose.Name = "cmdClose";
      this.toolTip1.SetToolTip(this.cmdClose, resources.GetString("cmdClose.ToolTip"));
      this.cmdClose.UseVisualStyleBackColor = true;
      this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
      // 
      // btnProxy
      // 
      resources.ApplyResources(this.btnProxy, "btnProxy");
      this.errorProvider1.SetError(this.btnProxy, resources.GetString("btnProxy.Error"));
      this.errorProvider1.SetIconAlignment(this.btnProxy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnProxy.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.btnProxy, ((int)(resources.GetObject("btnProxy.IconPadding"))));
      this.btnProxy.Name = "btnProxy";
      this.toolTip1.SetToolTip(this.btnProxy, resources.GetString("btnProxy.ToolTip"));
      this.btnProxy.UseVisualStyleBackColor = true;
      this.btnProxy.Click += new System.EventHandler(this.btnProxy_Click);
      // 
      // lstResultImages
      // 
      this.lstResultImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("lstResultImages.ImageStream")));
      this.lstResultImages.TransparentColor = System.Drawing.Color.Transparent;
      this.lstResultImages.Images.SetKeyName(0, "error");
      this.lstResultImages.Images.SetKeyName(1, "invalid");
      this.lstResultImages.Images.SetKeyName(2, "warning");
      this.lstResultImages.Images.SetKeyName(3, "ok");
      this.lstResultImages.Images.SetKeyName(4, "info");
      // 
      // picLogo
      // 
      resources.ApplyResources(this.picLogo, "picLogo");
      this.errorProvider1.SetError(this.picLogo, resources.GetString("picLogo.Error"));
      this.errorProvider1.SetIconAlignment(this.picLogo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("picLogo.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.picLogo, ((int)(resources.GetObject("picLogo.IconPadding"))));
      this.picLogo.Name = "picLogo";
      this.picLogo.TabStop = false;
      this.toolTip1.SetToolTip(this.picLogo, resources.GetString("picLogo.ToolTip"));
      // 
      // lblTitle
      // 
      resources.ApplyResources(this.lblTitle, "lblTitle");
      this.errorProvider1.SetError(this.lblTitle, resources.GetString("lblTitle.Error"));
      this.lblTitle.ForeColor = System.Drawing.Color.Black;
      this.errorProvider1.SetIconAlignment(this.lblTitle, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblTitle.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this.lblTitle, ((int)(resources.GetObject("lblTitle.IconPadding"))));
      this.lblTitle.Name = "lblTitle";
      this.toolTip1.SetToolTip(this.lblTitle, resources.GetString("lblTitle.ToolTip"));
      // 
      // errorProvider1
      // 
      this.errorProvider1.ContainerControl = this;
      resources.ApplyResources(this.errorProvider1, "errorProvider1");
      // 
      // lstValidateImages
      // 
      this.lstValidateImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("lstValidateImages.ImageStream")));
      this.lstValidateImages.TransparentColor = System.Drawing.Color.Transparent;
      this.lstValidateImages.Images.SetKeyName(0, "error");
      this.lstValidateImages.Images.SetKeyName(1, "warning");
      this.lstValidateImages.Images.SetKeyName(2, "info");
      this.lstValidateImages.Images.SetKeyName(3, "ok");
      this.lstValidateImages.Images.SetKeyName(4, "invalid");
      // 
      // QlmWebBasicActivationControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.pnlMain);
      this.errorProvider1.SetError(this, resources.GetString("$this.Error"));
      this.errorProvider1.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
      this.errorProvider1.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
      this.Name = "QlmWebBasicActivationControl";
      this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
      this.Load += new System.EventHandler(this.QlmWebBasicActivationControl_Load);
      this.VisibleChanged += new System.EventHandler(this.QlmWebBasicActivationControl_VisibleChanged);
      this.Controls.SetChildIndex(this.pnlMain, 0);
      ((System.ComponentModel.ISupportInitialize)(this.picValidate)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picActivationResult)).EndInit();
      this.grpActivation.ResumeLayout(false);
      this.grpActivation.PerformLayout();
      this.pnlMain.ResumeLayout(false);
      this.pnlMain.PerformLayout();
      this.footerPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion Private Methods

    #region Proprerties

    /// <summary>
    /// Computer ID kept in baseProps; GetComputerID on baseProps supplies the ID used for
    /// validation and activation.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Computer ID to use when generating computer bound key.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmComputerID
    {
      get
      {
        return this.baseProps.computerID;
      }
      set
      {
        // A case-sensitive compare; only a real change sets the value and raises
        // qlmComputerIDFlag, which makes the next showing reload through VisibleChanged.
        if (string.Compare(this.baseProps.computerID, value, false) != 0)
        {
          this.baseProps.computerID = value;
          this.baseProps.qlmComputerIDFlag = true;
          // Wrapped in a try so a failing text box assignment does not stop the property from
          // being set.
          try { this.txtComputerID.Text = value; }
          catch { }
        }
      }
    }

    public event QlmCloseHandler QlmClose; // handler is invoked when user closes the user control

    public event QlmActivateHandler QlmActivate; // Handler is invoked when an activation attempt completes

    public event QlmEvaluateHandler QlmEvaluate; // Handler is invoked when the user changes the evaluation option

    public event QlmOfflineActivationHandler QlmOfflineActivation; // Handler is invoked when the user changes the offline activation option

    /// <summary>
    /// Showing the choice restores the radios from QlmEvaluationTrialChecked. Checking them fires
    /// their handlers, which lay out, refresh and raise QlmEvaluate; the closing ArrangeControls
    /// applies the final layout either way.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Displays a radio button to allow the user to select whether to enter a license key or evaluate the software.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool QlmEvaluationVisible
    {
      get
      {
        return this.basePropsUI.evaluationVisible;
      }
      set
      {
        this.basePropsUI.evaluationVisible = value;
        if (!value)
        {
          this.rdUserEvaluates.Visible = false;
          this.rdUserHasKey.Visible = false;
          this.grpActivation.Visible = true;
        }
        else
        {
          this.rdUserEvaluates.Visible = true;
          this.rdUserHasKey.Visible = true;
          this.grpActivation.Visible = !this.QlmEvaluationTrialChecked;
          this.rdUserHasKey.Checked = !this.QlmEvaluationTrialChecked;
          this.rdUserEvaluates.Checked = this.QlmEvaluationTrialChecked;
        }
        this.ArrangeControls();
      }
    }

    /// <summary>
    /// Setting the radios fires their CheckedChanged handlers when the state actually changes, so
    /// this setter can trigger layout, revalidation and QlmEvaluate.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Determines if the evaluation option is checked by default.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool QlmEvaluationTrialChecked
    {
      get
      {
        return this.basePropsUI.evaluationTrialChecked;
      }
      set
      {
        this.basePropsUI.evaluationTrialChecked = value;
        this.rdUserEvaluates.Checked = value;
        this.rdUserHasKey.Checked = !value;
      }
    }

    /// <summary>
    /// The setter writes the unformatted key into the box, which fires TextChanged and revalidates
    /// it; FormatKey is applied only where the key is loaded or refreshed.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Specifies the license key to use when the evaluation option is selected")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmEvaluationLicenseKey
    {
      get
      {
        return this.basePropsUI.evaluationLicenseKey;
      }
      set
      {
        this.basePropsUI.evaluationLicenseKey = value;
        try { this.txtActivationKey.Text = value; }
        catch { }
      }
    }

    /// <summary>
    /// Stored in basePropsUI and applied directly to the has-key radio's caption.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Specifies the text to display for the evaluation option if the user has a license key.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmEvaluationHaveKeyRadioButtonText
    {
      get
      {
        return this.basePropsUI.evaluationHaveKeyRadioButtonText;
      }
      set
      {
        this.basePropsUI.evaluationHaveKeyRadioButtonText = value;
        this.rdUserHasKey.Text = value;
      }
    }

    /// <summary>
    /// Stored in basePropsUI and applied directly to the evaluate radio's caption.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Specifies the text to display for the evaluation option if the user does not have a license key and wants to evaluate.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmEvaluationTrialRadioButtonText
    {
      get
      {
        return this.basePropsUI.evaluationTrialRadioButtonText;
      }
      set
      {
        this.basePropsUI.evaluationTrialRadioButtonText = value;
        this.rdUserEvaluates.Text = value;
      }
    }

    /// <summary>
    /// Written straight to the footer label; RefreshStatus shows it again when the evaluation
    /// option is selected.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Specifies the help text to display for the evaluation option if the user does not have a license key and wants to evaluate.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmEvaluationTrialHelpText
    {
      get
      {
        return this.basePropsUI.evaluationTrialHelpText;
      }
      set
      {
        this.basePropsUI.evaluationTrialHelpText = value;
        this.lblActivationResult.Text = value;
      }
    }

    /// <summary>
    /// The main panel's primary color, also handed to the proxy dialog as its first color.
    /// </summary>
    [Category("Quick License Manager Web UI")]
    [Description("Background color of the control.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color QlmFormBackColor
    {
      get
      {
        return this.pnlMain.BackColor;
      }
      set
      {
        try { this.pnlMain.BackColor = value; }
        catch { }
      }
    }

    /// <summary>
    /// The panel's gradient end color, also handed to the proxy dialog as its second color.
    /// </summary>
    [Category("Quick License Manager Web UI")]
    [Description("Second Background color to display a gradient color on the form.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color QlmFormBackColor2
    {
      get
      {
        return this.pnlMain.SecondaryColor;
      }
      set
      {
        try { this.pnlMain.SecondaryColor = value; }
        catch { }
      }
    }

    /// <summary>
    /// ArrangeControls reads this to place the Activate button, but the setter does not re-run
    /// layout; the position updates at the next load or evaluation change.
    /// </summary>
    [Category("Quick License Manager Web UI")]
    [Description("Show the Close button")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Boolean QlmCloseButtonVisible
    {
      get
      {
        return this.cmdClose.Visible;
      }
      set
      {
        try
        {
          this.cmdClose.Visible = value;
        }
        catch { }
      }
    }

    /// <summary>
    /// Only toggles the proxy button; saved proxy settings are still restored by LoadData.
    /// </summary>
    [Category("Quick License Manager Web UI")]
    [Description("Show the Proxy Settings button")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Boolean QlmProxyButtonVisible
    {
      get
      {
        return this.btnProxy.Visible;
      }
      set
      {
        try
        {
          this.btnProxy.Visible = value;
        }
        catch { }
      }
    }

    /// <summary>
    /// Stored in baseProps with no immediate effect on the controls.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Encryption key associated to the product. Not required for QLM version 5 or higher.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmEncryptionKey
    {
      get
      {
        return this.baseProps.encryptionKey;
      }
      set
      {
        this.baseProps.encryptionKey = value;
      }
    }

    /// <summary>
    /// XmlIgnore keeps this value out of XmlSerializer output of the control.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("GUID associated to the product. The GUID can be found in the Define Products page in the QLM Console.")]
    [XmlIgnoreAttribute()]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmGUID
    {
      get
      {
        return this.baseProps.guid;
      }
      set
      {
        this.baseProps.guid = value;
      }
    }

    /// <summary>
    /// Stored in basePropsUI; nothing in this class reads it back besides the getter.
    /// </summary>
    [Category("Quick License Manager Web UI")]
    [Description("Background color to display on the header of the form.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color QlmHeaderBackColor
    {
      get
      {
        return this.basePropsUI.UIheaderBackColor;
      }
      set
      {
        try
        {
          this.basePropsUI.UIheaderBackColor = value;
        }
        catch { }
      }
    }

    [Category("Quick License Manager Web UI")]
    [Description("Second Background color to display a gradient color on the header of the form.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color QlmHeaderBackColor2
    {
      get
      {
        return this.basePropsUI.UIheaderBackColor2;
      }
      set
      {
        try
        {
          this.basePropsUI.UIheaderBackColor2 = value;
        }
        catch { }
      }
    }

    /// <summary>
    /// Stored in baseProps; the checks above use the license object's LicenseType rather than this
    /// field.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Type of license key.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public LicenseType QlmLicenseType
    {
      get
      {
        return this.baseProps.licenseType;
      }
      set
      {
        this.baseProps.licenseType = value;
      }
    }

    [Category("Quick License Manager Web UI")]
    [Description("Font to use on the header of the form.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Font QlmLogoFont
    {
      get
      {
        return this.basePropsUI.UIlogoFont;
      }
      set
      {
        this.basePropsUI.UIlogoFont = value;
      }
    }

    [Category("Quick License Manager Web UI")]
    [Description("Image to display on the header of the form.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Image QlmLogoImage
    {
      get
      {
        return this.basePropsUI.UIlogoImage;
      }
      set
      {
        try
        {
          this.basePropsUI.UIlogoImage = value;
        }
        catch { }
      }
    }

    [Category("Quick License Manager Web UI")]
    [Description("Text to display on the header of the form.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmLogoText
    {
      get
      {
        return this.basePropsUI.UIlogoText;
      }
      set
      {
        this.basePropsUI.UIlogoText = value;
      }
    }

    /// <summary>
    /// Stored in baseProps with no immediate effect on the controls.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Major version of the product. The major version can be found in the Define Products page in the QLM Console.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int QlmMajorVersion
    {
      get
      {
        return this.baseProps.majorVersion;
      }
      set
      {
        this.baseProps.majorVersion = value;
      }
    }

    [Category("Quick License Manager")]
    [Description("Minor version of the product. The minor version can be found in the Define Products page in the QLM Console.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int QlmMinorVersion
    {
      get
      {
        return this.baseProps.minorVersion;
      }
      set
      {
        this.baseProps.minorVersion = value;
      }
    }

   [Category("Quick License Manager")]
    [Description("ID associated to the product. The product ID can be found in the Define Products page in the QLM Console.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int QlmProductID
    {
      get
      {
        return this.baseProps.productID;
      }
      set
      {
        this.baseProps.productID = value;
      }
    }

    [Category("Quick License Manager")]
    [Description("Name of the product.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmProductName
    {
      get
      {
        return this.baseProps.productName;
      }
      set
      {
        this.baseProps.productName = value;
      }
    }

    [Category("Quick License Manager")]
    [Description("Public Key. The public key can be found in the Keys tab on the Define Products page in the QLM Console.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmPublicKey
    {
      get
      {
        return this.baseProps.publicKey;
      }
      set
      {
        this.baseProps.publicKey = value;
      }
    }

    /// <summary>
    /// Stored in baseProps; the keys themselves are written through StoreKeysEx on the license
    /// object.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Location where to store the license keys. Keys can be stored in a file on the end user system or in the registry.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public EStoreKeysTo QlmStoreKeysLocation
    {
      get
      {
        return this.baseProps.keyStorageLocation;
      }
      set
      {
        this.baseProps.keyStorageLocation = value;
      }
    }

    [Category("Quick License Manager")]
    [Description("Change the default registry key where QLM stores license key information. This is strictly for permanent licenses and does not affect trial licenses.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmOverrideKeyStoreRegistry
    {
      get
      {
        return this.baseProps.overrideKeyStoreRegistry;
      }
      set
      {
        this.baseProps.overrideKeyStoreRegistry = value;
      }
    }

    [Category("Quick License Manager")]
    [Description("Option to specify whether evaluation information will be stored per user or per machine.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool QlmEvaluationPerUser
    {
      get
      {
        return this.baseProps.saveEvaluationPerUser;
      }
      set
      {
        this.baseProps.saveEvaluationPerUser = value;
      }
    }

    [Category("Quick License Manager")]
    [Description("Option to specify whether the keys will be stored per user, per machine or both.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public EStoreKeysOptions QlmStoreKeysOptions
    {
      get
      {
        return this.baseProps.storeKeysOptions;
      }
      set
      {
        this.baseProps.storeKeysOptions = value;
      }
    }

   /// <summary>
   /// Stored in baseProps; the store-error checks read FavorMachineLevelLicenseKey from the license
   /// object.
   /// </summary>
   [Category("Quick License Manager")]
   [Description("If a license key is stored both at the user level and the machine level, set this property to true to favor the key stored at the machine level.")]
   [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
   public bool QlmFavorMachineLevelLicenseKey
   {
      get
      {
         return this.baseProps.favorMachineLevelLicenseKey;
      }
      set
      {
         this.baseProps.favorMachineLevelLicenseKey = value;
      }
   }

   [Category("Quick License Manager")]
    [Description("Validate the certificate of the QLM DLL.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool QlmValidateCertificate
    {
      get
      {
        return this.baseProps.validateCert;
      }
      set
      {
        this.baseProps.validateCert = value;
      }
    }

    /// <summary>
    /// Sent to the license server with each online activation.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Version of QLM Engine used to create license keys.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmVersion
    {
      get
      {
        return this.baseProps.qlmVersion;
      }
      set
      {
        this.baseProps.qlmVersion = value;
      }
    }

    [Category("Quick License Manager")]
    [Description("Key used to encrypt communication with the QLM License Server. The communication encryption key can be found in the Manage Keys tab in the Sites options.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmCommunicationEncryptionKey
    {
      get
      {
        return this.baseProps.communicationEncryptionKey;
      }
      set
      {
        this.baseProps.communicationEncryptionKey = value;
      }
    }

    /// <summary>
    /// The server address passed to ActivateLicense during online activation.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("URL to the QLM License Server.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string QlmWebServiceUrl
    {
      get
      {
        return this.baseProps.webservice;
      }
      set
      {
        this.baseProps.webservice = value;
      }
    }

    /// <summary>
    /// Stored in baseProps with no immediate effect on the controls.
    /// </summary>
    [Category("Quick License Manager")]
    [Description("Option to support computer IDs with multibyte strings")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool QlmEnableMultiByte
    {
      get
      {
        return this.baseProps.enableMultiByte;
      }
      set
      {
        this.baseProps.enableMultiByte = value;
      }
    }

    #endregion Proprerties

  }

}
