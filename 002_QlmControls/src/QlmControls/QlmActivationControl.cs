using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;

using QlmLicenseLib;

namespace QlmControls
{
    //------------------------------------------------------------------------------

    /// <summary>
    /// The QlmActivationControl is a Windows Forms custom control created for use in .NET Windows Forms 
    /// applications.  The QlmActivationControl contains all the necessary elements
    /// required to simplify license activation for products that use QLM.  The control can be used to activate a license 
    /// online or offline and to check if a license is valid.  
    /// </summary>
    /// <remarks>
    /// The QlmActivationControl is designed to simplify license activation for your end users.
    /// Instead of managing the events in QlmLicense, the license activation control allows you to accomplish 
    /// the same task with just one use of the control.
    /// </remarks>

    [ToolboxItem(false)]
    public class QlmActivationControl : QlmBaseControl
    {
        //------------------------------------------------------------------------------

        private const string MessageBoxTitle = "License Activation";
        private const string MessageSeparator = ": ";
        private const string ProxySettingsName = "proxy.settings";

        private const string ImageKeySuccess = "success";
        private const string ImageKeyError = "error";
        private const string ImageKeyWarning = "warning";
        private const string ImageKeyEvaluation = "evaluation";
        private const string ImageKeyExpired = "expired";

        private const int StatusValid = 2;
        private const int StatusEvaluation = 4;
        private const int StatusKeyInvalid = 8;
        private const int StatusProductInvalid = 16;
        private const int StatusVersionInvalid = 32;
        private const int StatusExpired = 64;
        private const int StatusMachineInvalid = 128;
        private const int StatusTampered = 256;
        private const int StatusNeedsActivation = 512;
        private const int StatusActivationFailed = 1024;

        private const int GenericLicenseType = 71;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageListIcons;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList imageListStatus;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblComputerID;
        private System.Windows.Forms.Label lblComputerKey;
        private System.Windows.Forms.TextBox txtComputerID;
        private System.Windows.Forms.TextBox txtComputerKey;
        private System.Windows.Forms.PictureBox picHelpMsg;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.PictureBox picERROR;
        private System.Windows.Forms.RadioButton rbOnline;
        private System.Windows.Forms.RadioButton rbOffline;
        private System.Windows.Forms.TextBox txtLicenseKey;
        private System.Windows.Forms.Label lblLicenseKey;
        private System.Windows.Forms.GroupBox gbActivation;
        private RoundedGradientPanel pnlMain;
        private System.Windows.Forms.Button btnSingleUserActivate;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnProxy;
        private System.Windows.Forms.ErrorProvider errorProvider;
        internal RoundedGradientPanel headerPanel;
        private System.Windows.Forms.ImageList imageListSmall;
        private QlmGlowTextBox glowLicenseKey;
        private QlmGlowTextBox glowComputerKey;
        private QlmGlowTextBox glowComputerID;

        //------------------------------------------------------------------------------

        public QlmActivationControl()
        {
            InitializeComponent();
            baseProps.control = this;
        }

        ////////////////////////////////////////////////////////////////################
        //
        //      EVENTS
        //
        ////////////////////////////////////////////////////////////////################

        #region EVENTS

        //------------------------------------------------------------------------------

        /// <summary>
        /// Delegate method used by the QlmClose event.
        /// </summary>

        public delegate void QlmCloseHandler();

        /// <summary>
        /// Occurs when the user clicks the Close button.
        /// </summary>
        /// <remarks>
        /// Handle this event in Visual Basic with the statement <b>Private Sub NameOfSubHandler() Handles NameOfControl.QlmClose</b> or 
        /// by using the AddHandler statement.  Handle the event in C# with the statement <b>NameOfControl.QlmClose += NameOfSubHandler;</b>
        /// </remarks>
        /// <example>
        /// This example shows how to trap the <b>QlmClose</b> event.
        /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmClose"></code>
        /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="QlmClose"></code>
        /// </example>

        public event QlmCloseHandler QlmClose;
        
        /// <summary>
        /// Fires custom handlers attached to the QlmClose event.
        /// </summary>
        /// <remarks>
        /// Called by the control when the user clicks the Close button.
        /// </remarks>
        /// <param name="sender">The <c>Object</c> that fired the QlmClose event.</param>
        /// <param name="e">An empty <c>EventArgs</c> object.</param>
        
        public void OnQlmClose(object sender, EventArgs e)
        {
            if (QlmClose != null)
                QlmClose();
        }

        //------------------------------------------------------------------------------

        /// <summary>
        /// Class that defines event arguments available in the QlmActivate and QlmOfflineActivation events.
        /// </summary>

        public class
        ActivateEventArgs : EventArgs
        {
            /// <summary>
            /// Access the license key sent by the user for activation.
            /// </summary>
            /// <value>The license key that the user entered to activate the license.</value>
            /// <example>
            /// This example shows how to find the license key during the <b>QlmActivate</b> event.
            /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmActivate_ActivationKey"></code>
            /// </example>
            public string activationKey;
            
            /// <summary>
            /// Access computer key information.
            /// </summary>
            /// <value>The computer key.</value>
            /// <example>
            /// This example shows how to find the computer key during the <b>QlmActivate</b> event.
            /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmActivate_ComputerKey"></code>
            /// </example>
            public string computerKey;

            /// <summary>
            /// Access computer ID information.
            /// </summary>
            /// <value>The computer ID.</value>
            /// <example>
            /// This example shows how to find the computer ID during the <b>QlmActivate</b> event.
            /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmActivate_ComputerID"></code>
            /// </example>
            public string computerID;

            /// <summary>
            /// Access status of the activation attempt.
            /// </summary>
            /// <value>A value from the ELicenseStatus enumeration.</value>
            /// <example>
            /// This example shows how to find the status code during the <b>QlmActivate</b> event.
            /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmActivate_Status"></code>
            /// </example>
            public QlmLicenseLib.ELicenseStatus status;
            
            /// <summary>
            /// Access the message text shown by the control.
            /// </summary>
            /// <value>The result message displayed after the activation attempt.</value>
            /// <example>
            /// This example shows how to find the message text during the <b>QlmActivate</b> event.
            /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmActivate_Message"></code>
            /// </example>
            public string message;
        }

        //------------------------------------------------------------------------------

        /// <summary>
        /// Delegate method that accepts 2 parameters (sender and args) that matches System.EventArgs.
        /// </summary>
        /// <param name="sender">The <c>object</c> that fired the event.</param>
        /// <param name="args">This ActivateEventArgs class is derived from EventArgs.</param>

        public delegate void QlmActivateHandler(object sender, ActivateEventArgs args);

        /// <summary>
        /// Occurs when the user clicks the Activate button.
        /// </summary>
        /// <remarks>
        /// Handle this event in Visual Basic with the statement <b>Private Sub NameOfSubHandler() Handles NameOfControl.QlmActivate</b> or 
        /// by using the AddHandler statement.  Handle the event in C# with the statement <b>NameOfControl.QlmActivate += NameOfSubHandler;</b>
        /// </remarks>
        /// <example>
        /// This example shows how to trap the <b>QlmActivate</b> event.
        /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmActivate"></code>
        /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="QlmActivate"></code>
        /// </example>
        
        public event QlmActivateHandler QlmActivate;
        
        /// <summary>
        /// Fires custom handlers attached to the QlmActivate event.
        /// </summary>
        /// <remarks>
        /// Called by the control after an activation attempt.
        /// </remarks>
        /// <param name="sender">The <c>Object</c> that fired the QlmActivate event.</param>
        /// <param name="e">An <c>EventArgs</c> object.</param>

        public void OnQlmActivate(object sender, EventArgs e)
        {
            if (QlmActivate != null)
            {
                var args = new ActivateEventArgs();
                args.activationKey = activationKey;
                args.computerID = GetComputerID();
                args.computerKey = GetComputerKey();
                args.message = lblResult.Text;

                // A value of -1 in activateStatus means no activation attempt has recorded a
                // status yet. In that case the license's current status is reported instead.
                if ((int)baseProps.activateStatus != -1)
                {
                    args.status = baseProps.activateStatus;
                }
                else
                {
                    args.status = baseProps.license.GetStatus();
                }

                QlmActivate(sender, args);
            }
        }

        //------------------------------------------------------------------------------

        /// <summary>
        /// Delegate method that accepts 2 parameters (sender and args) that matches System.EventArgs.
        /// </summary>
        /// <param name="sender">The <c>object</c> that fired the event.</param>
        /// <param name="args">This ActivateEventArgs class is derived from EventArgs.</param>

        public delegate void QlmOfflineActivationHandler(object sender, ActivateEventArgs args);

        /// <summary>
        /// Occurs when an offline activation is reported.
        /// </summary>
        /// <remarks>
        /// Handle this event in Visual Basic with the statement <b>Private Sub NameOfSubHandler() Handles NameOfControl.QlmOfflineActivation</b> or 
        /// by using the AddHandler statement.  Handle the event in C# with the statement <b>NameOfControl.QlmOfflineActivation += NameOfSubHandler;</b>
        /// </remarks>
        /// <example>
        /// This example shows how to trap the <b>QlmOfflineActivation</b> event.
        /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmOfflineActivation"></code>
        /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="QlmOfflineActivation"></code>
        /// </example>

        public event QlmOfflineActivationHandler QlmOfflineActivation;

        /// <summary>
        /// Fires custom handlers attached to the QlmOfflineActivation event.
        /// </summary>
        /// <param name="sender">The <c>Object</c> that fired the QlmOfflineActivation event.</param>
        /// <param name="e">An <c>EventArgs</c> object.</param>

        public void OnQlmOfflineActivation(object sender, EventArgs e)
        {
            if (QlmOfflineActivation != null)
            {
                var args = new ActivateEventArgs();
                args.activationKey = activationKey;
                args.computerID = GetComputerID();
                args.computerKey = GetComputerKey();
                args.message = lblResult.Text;

                // The same -1 sentinel applies here as in OnQlmActivate. The rest of the argument
                // filling has to stay in step with that method.
                if ((int)baseProps.activateStatus != -1)
                {
                    args.status = baseProps.activateStatus;
                }
                else
                {
                    args.status = baseProps.license.GetStatus();
                }

                QlmOfflineActivation(sender, args);
            }
        }

        //------------------------------------------------------------------------------

        /// <summary>
        /// Class that defines event arguments available in the <c>QlmEvaluate</c> event.
        /// </summary>
        
        public class
        EvaluateEventArgs : EventArgs
        {
            /// <summary>
            /// Indicates whether the control should go to evaluation mode.
            /// </summary>
            /// <value>Initially set to false.</value>
            /// <example>
            /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmEvaluate"></code>
            /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="QlmEvaluate"></code>
            /// </example>
            public bool evaluate;
        }

        //------------------------------------------------------------------------------

        /// <summary>
        /// Delegate method that accepts 2 parameters (sender and args) that matches System.EventArgs.
        /// </summary>
        /// <param name="sender">The <c>object</c> that fired the event.</param>
        /// <param name="args">This EvaluateEventArgs class is derived from EventArgs.</param>

        public delegate void QlmEvaluateHandler(object sender, EvaluateEventArgs args);

        /// <summary>
        /// Occurs when an evaluation is requested.
        /// </summary>
        /// <remarks>
        /// Handle this event in Visual Basic with the statement <b>Private Sub NameOfSubHandler() Handles NameOfControl.QlmEvaluate</b> or 
        /// by using the AddHandler statement.  Handle the event in C# with the statement <b>NameOfControl.QlmEvaluate += NameOfSubHandler;</b>
        /// </remarks>
        /// <example>
        /// This example shows how to trap the <b>QlmEvaluate</b> event.
        /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmEvaluate"></code>
        /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="QlmEvaluate"></code>
        /// </example>
        
        [Browsable(false)]
        public event QlmEvaluateHandler QlmEvaluate;

        /// <summary>
        /// Fires custom handlers attached to the QlmEvaluate event.
        /// </summary>
        /// <param name="sender">The <c>Object</c> that fired the QlmEvaluate event.</param>
        /// <param name="e">An <c>EventArgs</c> object.</param>
        
        public void OnQlmEvaluate(object sender, EventArgs e)
        {
            if (QlmEvaluate != null)
            {
                EvaluateEventArgs args = new EvaluateEventArgs();
                // The handler's choice in args.evaluate is not read back after the call, so
                // setting it has no effect on the control.
                args.evaluate = false;
                QlmEvaluate(sender, args);
            }
        }

        //------------------------------------------------------------------------------

        /// <summary>
        /// Class that defines event arguments available in the QlmReadKeys event.
        /// </summary>

        public class
        ReadKeysEventArgs : EventArgs
        {
            /// <summary>
            /// The activation key to pass to the control.
            /// </summary>
            /// <example>
            /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmReadKeys"></code>
            /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="QlmReadKeys"></code>
            /// </example>
            public string activationKey;
            /// <summary>
            /// The computer key to pass to the control.
            /// </summary>
            /// <example>
            /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmReadKeys"></code>
            /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="QlmReadKeys"></code>
            /// </example>
            public string computerKey;
        }

        //------------------------------------------------------------------------------

        /// <summary>
        /// Delegate method that accepts 2 parameters (sender and args) that matches System.EventArgs.
        /// </summary>
        /// <param name="sender">The <c>object</c> that fired the event.</param>
        /// <param name="args">This ReadKeysEventArgs class is derived from EventArgs.</param>
        
        public delegate void QlmReadKeysHandler(object sender, ReadKeysEventArgs args);

        /// <summary>
        /// Occurs when the control loads its data and needs the stored keys.
        /// </summary>
        /// <remarks>
        /// Handle this event in Visual Basic with the statement <b>Private Sub NameOfSubHandler() Handles NameOfControl.QlmReadKeys</b> or 
        /// by using the AddHandler statement.  Handle the event in C# with the statement <b>NameOfControl.QlmReadKeys += NameOfSubHandler;</b>
        /// </remarks>
        /// <example>
        /// This example shows how to trap the <b>QlmReadKeys</b> event.
        /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmReadKeys"></code>
        /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="QlmReadKeys"></code>
        /// </example>
        public event QlmReadKeysHandler QlmReadKeys;
        
        /// <summary>
        /// Fires custom handlers attached to the QlmReadKeys event.
        /// </summary>
        /// <remarks>
        /// Called by the control when it loads its data.
        /// </remarks>
        /// <param name="sender">The <c>Object</c> that fired the QlmReadKeys event.</param>
        /// <param name="e">An <c>EventArgs</c> object.</param>

        public void OnQlmReadKeys(object sender, EventArgs e)
        {
            if (QlmReadKeys != null)
            {
                QlmActivationControl.ReadKeysEventArgs args = new QlmActivationControl.ReadKeysEventArgs();
                QlmReadKeys(sender, args);
                // Whatever the handler leaves in args replaces the stored keys, including null
                // when the handler sets nothing. LoadData later reads computerKey.Length, so a
                // handler must assign both fields.
                activationKey = args.activationKey;
                computerKey = args.computerKey;
            }
        }
        
        //------------------------------------------------------------------------------
        
        /// <summary>
        /// Class that defines event arguments available in the QlmWriteKeys event.
        /// </summary>

        public class
        WriteKeysEventArgs : EventArgs
        {
            /// <summary>
            /// Access the activation key.
            /// </summary>
            /// <value>The activation key of the successful activation.</value>
            /// <example>
            /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmWriteKeys"></code>
            /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="QlmWriteKeys"></code>
            /// </example>
            public string activationKey;
            /// <summary>
            /// The computer key of the successful activation.
            /// </summary>
            /// <example>
            /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmWriteKeys"></code>
            /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="QlmWriteKeys"></code>
            /// </example>
            public string computerKey;
        }

        //------------------------------------------------------------------------------

        /// <summary>
        /// Delegate method that accepts 2 parameters (sender and args) that matches System.EventArgs.
        /// </summary>
        /// <param name="sender">The <c>object</c> that fired the event.</param>
        /// <param name="args">This WriteKeysEventArgs class is derived from EventArgs.</param>
        
        public delegate void QlmWriteKeysHandler(object sender, WriteKeysEventArgs args);

        /// <summary>
        /// Occurs when a successful activation is completed.
        /// </summary>
        /// <remarks>
        /// Handle this event in Visual Basic with the statement <b>Private Sub NameOfSubHandler() Handles NameOfControl.QlmWriteKeys</b> or 
        /// by using the AddHandler statement.  Handle the event in C# with the statement <b>NameOfControl.QlmWriteKeys += NameOfSubHandler;</b>
        /// If no handler is attached, the control stores the keys itself.
        /// </remarks>
        /// <example>
        /// This example shows how to trap the <b>QlmWriteKeys</b> event.
        /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="QlmWriteKeys"></code>
        /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="QlmWriteKeys"></code>
        /// </example>
        
        public event QlmWriteKeysHandler QlmWriteKeys;
        
        /// <summary>
        /// Fires custom handlers attached to the QlmWriteKeys event.
        /// </summary>
        /// <remarks>
        /// Called by the ActivationControl when a successful activation has just been completed.
        /// </remarks>
        /// <param name="sender">The <c>Object</c> that fired the QlmWriteKeys event.</param>
        /// <param name="e">An <c>EventArgs</c> object.</param>
        public void OnQlmWriteKeys(object sender, EventArgs e)
        {
            if (QlmWriteKeys != null)
            {
                QlmActivationControl.WriteKeysEventArgs args = new QlmActivationControl.WriteKeysEventArgs();
                args.activationKey = activationKey;
                // The computer key is taken from the field on the form, while activationKey comes
                // from the last value stored in the control.
                args.computerKey = GetComputerKey();
                QlmWriteKeys(sender, args);
            }
        }

        #endregion EVENTS

        //------------------------------------------------------------------------------

        #region PROPERTIES

        // [QlmComputerID]

        /// <summary>
        /// Gets/sets the computer ID to use when generating a computer bound key.
        /// </summary>

        [Category("QLM Activation Control")]
        [Description("Computer ID to use when generating computer bound key.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string QlmComputerID
        {
            get
            {
                return baseProps.computerId;
            }
            set
            {
                //	decide if anything changed
                int cmpResult = String.Compare(baseProps.computerId, value, false);

                // if the value is changed, update the properties class
                if (cmpResult != 0)
                {
                    baseProps.computerId = value;
                    baseProps.computerIdChanged = true;

                    try
                    {
                        // Update the control on the form
                        txtComputerID.Text = value;
                    }
                    catch
                    {
                        // avoid crashes
                    }
                }
            }
        }

        //------------------------------------------------------------------------------
        
        // [QlmEvaluationLicenseKey]
        
        /// <summary>
        /// Gets/sets the license key the control uses when no stored license key is found.
        /// </summary>
        /// <value>A license key that is used for evaluation.</value>
        /// <remarks>
        /// <para>If set, the license key is shown in the license key field and validated when the control loads data without a stored license key.</para>
        /// </remarks>

        [Category("QLM Activation Control")]
        [Description("Specifies the license key to use when the evaluation option is selected")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string
        QlmEvaluationLicenseKey
        {
            get
            {
                return basePropsUI.evaluationLicenseKey;
            }
            set
            {
                basePropsUI.evaluationLicenseKey = value;

                try
                {
                    // A null value is shown as empty text.
                    if (String.IsNullOrEmpty(value))
                    {
                        // Update the control on the form
                        txtLicenseKey.Text = String.Empty;
                    }
                    else
                    {
                        txtLicenseKey.Text = value;
                    }
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------
        
        // [QlmEvaluationTrialHelpText]

        /// <summary>
        /// Gets/sets the help text that displays in the result panel if the user is trying to use the trial version.
        /// </summary>
        /// <value>Text to display to the user.</value>
        
        [Category("QLM Activation Control")]
        [Description("Specifies the help text to display for the evaluation option if the user does not have a license key and wants to evaluate.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string
        QlmEvaluationTrialHelpText
        {
            get
            {
                return basePropsUI.evaluationTrialHelpText;
            }
            set
            {
                basePropsUI.evaluationTrialHelpText = value;
                // Setting the help text overwrites the current result message immediately.
                lblResult.Text = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmFormBackColor]

        /// <summary>
        /// Gets/sets the control background color.
        /// </summary>
        /// <value>A color to paint the background of the control.</value>

        [Category("QLM Activation Control UI")]
        [Description("Background color of the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color
        QlmFormBackColor
        {
            get
            {
                return pnlMain.BackColor;
            }
            set
            {
                try
                {
                    pnlMain.BackColor = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmFormBackColor2]

        /// <summary>
        /// Gets/sets the second background color used for the gradient of the control.
        /// </summary>

        [Category("QLM Activation Control UI")]
        [Description("Second Background color to display a gradient color on the form.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color
        QlmFormBackColor2
        {
            get
            {
                return pnlMain.SecondaryColor;
            }
            set
            {
                try
                {
                    pnlMain.SecondaryColor = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmForeColorControls]

        /// <summary>
        /// Gets/sets the foreground color of labels and buttons.
        /// </summary>

        [Category("QLM Activation Control UI")]
        [Description("Foreground color of all control fields such as labels and buttons.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color
        QlmForeColorControls
        {
            get
            {
                return lblLicenseKey.ForeColor;
            }
            set
            {
                try
                {
                    lblLicenseKey.ForeColor = value;
                    lblComputerID.ForeColor = value;
                    lblComputerKey.ForeColor = value;
                    rbOnline.ForeColor = value;
                    rbOffline.ForeColor = value;
                    btnSingleUserActivate.ForeColor = value;
                    btnClose.ForeColor = value;
                    btnProxy.ForeColor = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmForeColorText]

        /// <summary>
        /// Gets/sets the foreground color of the text fields.
        /// </summary>

        [Category("QLM Activation Control UI")]
        [Description("Foreground color of all text fields.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color
        QlmForeColorText
        {
            get
            {
                return txtLicenseKey.ForeColor;
            }
            set
            {
                try
                {
                    txtLicenseKey.ForeColor = value;
                    txtComputerID.ForeColor = value;
                    txtComputerKey.ForeColor = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmForeColorResult]

        /// <summary>
        /// Gets/sets the foreground color of the result field.
        /// </summary>

        [Category("QLM Activation Control UI")]
        [Description("Foreground color of the result field that displays the status message.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color
        QlmForeColorResult
        {
            get
            {
                return lblResult.ForeColor;
            }
            set
            {
                try
                {
                    lblResult.ForeColor = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmGlowColor]

        /// <summary>
        /// Gets/sets the color of the shadow around the text fields when in focus.
        /// </summary>

        [Category("QLM Activation Control UI")]
        [Description("Color of shadow around text fields when in focus.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color
        QlmGlowColor
        {
            get
            {
                return glowLicenseKey.GlowColor;
            }
            set
            {
                try
                {
                    glowLicenseKey.GlowColor = value;
                    glowComputerID.GlowColor = value;
                    glowComputerKey.GlowColor = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmCloseButtonVisible]

        /// <summary>
        /// Gets / Sets the Close button visibility.
        /// </summary>

        [Category("QLM Activation Control UI")]
        [Description("Show the Close button")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool
        QlmCloseButtonVisible
        {
            get
            {
                return btnClose.Visible;
            }
            set
            {
                try
                {
                    btnClose.Visible = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmProxyButtonVisible]

        /// <summary>
        /// Gets / Sets the Proxy button visibility.
        /// </summary>
        /// <value> Returns the value of the button visibility.
        /// If set to false, hide the button.
        /// If set to true, show the button.</value> 

        [Category("QLM Activation Control UI")]
        [Description("Show the Proxy Settings button")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool
        QlmProxyButtonVisible
        {
            get
            {
                return btnProxy.Visible;
            }
            set
            {
                try
                {
                    // Update the control on the form
                    btnProxy.Visible = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmHeaderVisible]

        /// <summary>
        /// Gets / Sets the header area visibility.
        /// </summary>
        /// <value>Returns the value of the header area visibility.
        /// If set to false, hide the header area.
        /// If set to true, show the header area.</value>

        [Category("QLM Activation Control UI")]
        [Description("Show the header panel")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool
        QlmHeaderVisible
        {
            get
            {
                return headerPanel.Visible;
            }
            set
            {
                try
                {
                    // Update the control on the form
                    headerPanel.Visible = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmEnableSoapExtension]

        /// <summary>
        /// Gets / Sets QLM EnableSoapExtension.
        /// </summary>
        /// <value>Returns the value of the EnableSoapExtension property.
        /// </value> 

        [Category("QLM Activation Control")]
        [Description("Option to enable the QLM SOAP Extension.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool
        QlmEnableSoapExtension
        {
            get
            {
                return baseProps.enableSoapExtension;
            }
            set
            {
                baseProps.enableSoapExtension = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmEncryptionKey]

        /// <summary>
        /// Gets/sets the encryption key associated with the product.</summary>
        /// <value>A string value that contains the custom encryption key.</value>
        /// <remarks>Not required for QLM version 5 or higher.</remarks>

        [Category("QLM Activation Control")]
        [Description("Encryption key associated with the product. Not required for QLM version 5 or higher.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string
        QlmEncryptionKey
        {
            get
            {
                return baseProps.encryptionKey;
            }
            set
            {
                baseProps.encryptionKey = value;
            }
        }

        //------------------------------------------------------------------------------
        // [QlmGUID]

        /// <summary>
        /// Gets/sets the GUID of the product this control is accessing.</summary>
        /// <value>The GUID of the product.</value>

        [Category("QLM Activation Control")]
        [Description("GUID associated with the product. The GUID can be found in the Define Products page in the QLM Console.")]
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string
        QlmGUID
        {
            get
            {
                return baseProps.productGUID;
            }
            set
            {
                baseProps.productGUID = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmHeaderBackColor]

        /// <summary>
        /// Gets/sets the header background color.
        /// </summary>
        /// <value>A color to paint the background of the header.</value>

        [Category("QLM Activation Control UI")]
        [Description("Background color to display on the header of the form.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color
        QlmHeaderBackColor
        {
            get
            {
                return basePropsUI.headerBackColor;
            }
            set
            {
                try
                {
                    basePropsUI.headerBackColor = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmHeaderBackColor2]

        /// <summary>
        /// Gets/sets the second header background color used for the gradient.
        /// </summary>

        [Category("QLM Activation Control UI")]
        [Description("Second Background color to display a gradient color on the header of the form.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color
        QlmHeaderBackColor2
        {
            get
            {
                return basePropsUI.headerBackColor2;
            }
            set
            {
                try
                {
                    basePropsUI.headerBackColor2 = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmLicenseType]

        /// <summary>
        /// Type of license key.
        /// </summary>
        /// <value>One of the values from QlmBaseControl.LicenseType</value>

        [Category("QLM Activation Control")]
        [Description("Type of license key.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public QlmBaseControl.LicenseType
        QlmLicenseType
        {
            get
            {
                return baseProps.licenseType;
            }
            set
            {
                baseProps.licenseType = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmLogoFont]

        /// <summary>
        /// Gets/sets the header font.
        /// </summary>
        /// <value>Font to use on the header of the form.</value>

        [Category("QLM Activation Control UI")]
        [Description("Font to use on the header of the form.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font
        QlmLogoFont
        {
            get
            {
                return basePropsUI.logoFont;
            }
            set
            {
                basePropsUI.logoFont = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmLogoImage]

        /// <summary>
        /// Gets/sets the header image.
        /// </summary>
        /// <value>Image to display on the header of the form.</value>

        [Category("QLM Activation Control UI")]
        [Description("Image to display on the header of the form.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image
        QlmLogoImage
        {
            get
            {
                return basePropsUI.logoImage;
            }
            set
            {
                try
                {
                    basePropsUI.logoImage = value;
                }
                catch
                {
                    // avoid crashes
                }
            }
        }

        //------------------------------------------------------------------------------

        // [QlmLogoText]

        /// <summary>
        /// Gets/sets the header text.
        /// </summary>
        /// <value>Text to display on the header of the form.</value>

        [Category("QLM Activation Control UI")]
        [Description("Text to display on the header of the form.")]
        [DefaultValue(typeof(string), "License Activation Form")]
        public string
        QlmLogoText
        {
            get
            {
                return basePropsUI.logoText;
            }
            set
            {
                basePropsUI.logoText = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmMajorVersion]

        /// <summary>
        /// Gets/sets the major version of the product.
        /// </summary>
        /// <value>Integer that contain the major version number.</value>

        [Category("QLM Activation Control")]
        [Description("Major version of the product. The major version can be found in the Define Products page in the QLM Console.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int
        QlmMajorVersion
        {
            get
            {
                return baseProps.majorVersion;
            }
            set
            {
                baseProps.majorVersion = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmMinorVersion]

        /// <summary>
        /// Gets/sets the minor version of the product.
        /// </summary>
        /// <value>Integer that contain the minor version number.</value>

        [Category("QLM Activation Control")]
        [Description("Minor version of the product. The minor version can be found in the Define Products page in the QLM Console.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int
        QlmMinorVersion
        {
            get
            {
                return baseProps.minorVersion;
            }
            set
            {
                baseProps.minorVersion = value;
            }
        }

        //------------------------------------------------------------------------------
        
        // [QlmProductID]

        /// <summary>
        /// Gets/sets the product ID of the product this control is accessing.
        /// </summary>
        /// <value>Product ID number that this control should access.</value>

        [Category("QLM Activation Control")]
        [Description("ID associated with the product. The product ID can be found in the Define Products page in the QLM Console.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int
        QlmProductID
        {
            get
            {
                return baseProps.productID;
            }
            set
            {
                baseProps.productID = value;
            }
        }

        //------------------------------------------------------------------------------
        
        // [QlmFormatLicenseKey]

        /// <summary>
        /// Gets/sets whether the license key is formatted with dash separators.
        /// </summary>
        /// <value>True to format the license key.</value>

        [Category("QLM Activation Control")]
        [Description("Formats the license key by adding dash separators")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool
        QlmFormatLicenseKey
        {
            get
            {
                return baseProps.formatLicenseKey;
            }
            set
            {
                baseProps.formatLicenseKey = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmFormatLicenseKeyGroupSize]

        /// <summary>
        /// Gets/sets the number of characters in each group when formatting a license key.
        /// </summary>
        /// <value>Number of characters in each group.</value>

        [Category("QLM Activation Control")]
        [Description("Size of group of characters in a formattted license. The QlmFormatLicenseKey property must be true.")]
        [XmlAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int
        QlmFormatLicenseKeyGroupSize
        {
            get
            {
                return baseProps.formatLicenseKeyGroupSize;
            }
            set
            {
                baseProps.formatLicenseKeyGroupSize = value;
            }
        }

        [Category("QLM Activation Control")]
        [Description("Max size of group of characters in a formattted license. The QlmFormatLicenseKey property must be true.")]
        [XmlAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int
        QlmFormatLicenseKeyMaxGroupSize
        {
            get
            {
                return baseProps.formatLicenseKeyMaxGroupSize;
            }
            set
            {
                baseProps.formatLicenseKeyMaxGroupSize = value;
            }
        }
        //------------------------------------------------------------------------------

        // [QlmProductName]

    /// <summary>
    /// Gets/sets the name of the product.
    /// </summary>
    /// <value>Name of product this control is accessing.</value>

    [Category("QLM Activation Control")]
    [Description("Name of the product.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string
    QlmProductName
    {
        get
        {
            return baseProps.productName;
        }
        set
        {
            baseProps.productName = value;
        }
    }

    //------------------------------------------------------------------------------

    // [QlmPublicKey]

    /// <summary>
    /// Gets/sets the public key of the product.
    /// </summary>
    /// <value>Public key for the product this control is accessing.</value>

    [Category("QLM Activation Control")]
    [Description("Public Key. The public key can be found in the Keys tab on the Define Products page in the QLM Console.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string
    QlmPublicKey
    {
        get
        {
            return baseProps.qlmPublicKey;
        }
        set
        {
            baseProps.qlmPublicKey = value;
        }
    }

    //------------------------------------------------------------------------------

    // [QlmStoreKeysLocation]

    /// <summary>
    /// Gets/sets the location where the license keys are stored.
    /// </summary>
    /// <value>A file on the end user system or the registry.</value>
        
    [Category("QLM Activation Control")]
    [Description("Location where to store the license keys. Keys can be stored in a file on the end user system or in the registry. EFileCommonData stores the keys in the Windows CommonData folder (C:\\ProgramData) where the keys will be accessible to any user on the system.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public QlmLicenseLib.EStoreKeysTo
    QlmStoreKeysLocation
    {
        get
        {
            return baseProps.storeKeysIn;
        }
        set
        {
            baseProps.storeKeysIn = value;
        }
    }

        //------------------------------------------------------------------------------

        // [QlmOverrideKeyStoreRegistry]

        /// <summary>
        /// Gets/sets the registry key where the license key information is stored.
        /// </summary>
        /// <value>The registry key to use for permanent licenses.</value>

        [Category("QLM Activation Control")]
        [Description("Change the default registry key where QLM stores license key information. This is strictly for permanent licenses and does not affect trial licenses.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string
        QlmOverrideKeyStoreRegistry
        {
            get
            {
                return baseProps.overrideKeyStoreRegistry;
            }
            set
            {
                baseProps.overrideKeyStoreRegistry = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmEvaluationPerUser]

        /// <summary>
        /// Gets/sets the value that indicates if the evaluation information is stored on a per user or per machine basis.
        /// </summary>
        /// <value>Returns <c>true</c> if the evaluation information is stored per user.</value>

        [Category("QLM Activation Control")]
        [Description("Option to specify whether evaluation information will be stored per user or per machine.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool
        QlmEvaluationPerUser
        {
            get
            {
                return baseProps.evaluationPerUser;
            }
            set
            {
                baseProps.evaluationPerUser = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmStoreKeysOptions]

        /// <summary>
        /// Gets/sets the setting that indicates whether to store keys on per user or per machine or both.
        /// </summary>

        [Category("QLM Activation Control")]
        [Description("Option to specify whether the keys will be stored per user, per machine or both.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public QlmLicenseLib.EStoreKeysOptions
        QlmStoreKeysOptions
        {
            get
            {
                return baseProps.storeKeysOptions;
            }
            set
            {
                baseProps.storeKeysOptions = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmFavorMachineLevelLicenseKey]

        /// <summary>
        /// Gets/sets whether the license key will be retrieved from machine level over user level if found at both locations.
        /// </summary>

        [Category("QLM Activation Control")]
        [Description("If a license key is stored both at the user level and the machine level, set this property to true to favor the key stored at the machine level.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool
        QlmFavorMachineLevelLicenseKey
        {
            get
            {
                return baseProps.favorMachineLevelLicenseKey;
            }
            set
            {
                baseProps.favorMachineLevelLicenseKey = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmValidateCertificate]

        /// <summary>
        /// Gets/sets the setting that determines whether to validate the certificate of the QLM DLL.
        /// </summary>

        [Category("QLM Activation Control")]
        [Description("Validate the certificate of the QLM DLL.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool
        QlmValidateCertificate
        {
            get
            {
                return baseProps.validateCertificate;
            }
            set
            {
                baseProps.validateCertificate = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmVersion]

        /// <summary>
        /// Gets/sets the version of the QLM Engine used to create license keys.
        /// </summary>

        [Category("QLM Activation Control")]
        [Description("Version of QLM Engine used to create license keys.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string
        QlmVersion
        {
            get
            {
                return baseProps.qlmVersion;
            }
            set
            {
                baseProps.qlmVersion = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmCommunicationEncryptionKey]

        /// <summary>
        /// Gets/sets the key used to encrypt communication with the QLM License Server.
        /// </summary>
        /// <remarks>The communication encryption key can be found in the Manage Keys tab in the Sites options.</remarks>

        [Category("QLM Activation Control")]
        [Description("Key used to encrypt communication with the QLM License Server. The communication encryption key can be found in the Manage Keys tab in the Sites options.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string
        QlmCommunicationEncryptionKey
        {
            get
            {
                return baseProps.communicationEncryptionKey;
            }
            set
            {
                baseProps.communicationEncryptionKey = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmWebServiceUrl]

        /// <summary>
        /// Gets/sets the URL to the QLM License Server.
        /// </summary>

        [Category("QLM Activation Control")]
        [Description("URL to the QLM License Server.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string
        QlmWebServiceUrl
        {
            get
            {
                return baseProps.webServiceUrl;
            }
            set
            {
                baseProps.webServiceUrl = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmStoreKeysCommonDataFilename]

        /// <summary>
        /// Gets/sets the filename to be used to store the license keys within the CommonData folder.
        /// </summary>
        /// <value>A string to be used as the filename.</value>

        [Category("QLM Activation Control")]
        [Description("Name of the file in the CommonData folder where license keys will be stored.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string
        QlmStoreKeysCommonDataFilename
        {
            get
            {
                return baseProps.storeKeysCommonDataFilename;
            }
            set
            {
                baseProps.storeKeysCommonDataFilename = value;
            }
        }

        //------------------------------------------------------------------------------

        // [QlmStoreKeysCommonDataFolder]

        /// <summary>
        /// Gets/sets the folder to be used to store the license keys within the CommonData folder.
        /// </summary>
        /// <value>A string to be used as the folder name.</value>

        [Category("QLM Activation Control")]
        [Description("Name of the folder in the CommonData folder where license keys will be stored.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string
        QlmStoreKeysCommonDataFolder
        {
            get
            {
                return baseProps.storeKeysCommonDataFolder;
            }
            set
            {
                baseProps.storeKeysCommonDataFolder = value;
            }
        }


        //------------------------------------------------------------------------------ -
        // [QlmEnableMultiByte]
        /// <summary>
        /// Gets/sets whether multibyte is supported for the computer ID and the computer key.
        /// </summary>
        /// <value>Whether to support multibyte string or not represented by boolean value.</value> 
        [Category("QLM Activation Control")]
        [Description("Option to support computer IDs with multibyte strings")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool
        QlmEnableMultiByte
        {
            get
            {
                return baseProps.enableMultiByte;
            }
            set
            {
                baseProps.enableMultiByte = value;
            }
        }


        #endregion

        //------------------------------------------------------------------------------

        #region FORM BUTTONS

        //------------------------------------------------------------------------------

        private void
        btnSingleUserActivate_Click(Object sender, EventArgs e)
        {
            Activate(sender, e);
        }

        //------------------------------------------------------------------------------

        private void
        btnClose_Click(Object sender, EventArgs e)
        {
            OnQlmClose(sender, e);
        }

        //------------------------------------------------------------------------------

        private void
        btnProxy_Click(Object sender, EventArgs e)
        {
            ViewProxyInfo(pnlMain.BackColor, pnlMain.SecondaryColor);
        }

        //------------------------------------------------------------------------------

        // [Activate]

        /// <summary>
        /// Activates the license when the user clicks the Activate button.
        /// </summary>
        /// <param name="sender">Object that fired the event.</param>
        /// <param name="e">Empty EventsArgs object.</param>
        /// <remarks>
        /// <p>In online mode the license key is validated locally and, if required, activated against the QLM License Server.
        /// In offline mode the computer key entered by the user is used to activate the license.
        /// Any messages that result from the activation display in the result field.</p>
        /// </remarks>
        /// <example>
        /// This example shows how to work with activation.
        /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="Activate"></code>
        /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="Activate"></code>
        /// </example>

        public
        virtual void
        Activate(Object sender, EventArgs e)
        {
            try
            {
                // bind all the public properties to the internal class
                baseProps.BindProperties();

                // Get the values the user has entered on the form
                activationKey = QlmHelper.Trim(txtLicenseKey.Text);

                if (String.IsNullOrEmpty(activationKey))
                {
                    lblResult.Text = Properties.Resources.HelpMessageNoLicenseKey;
                    picHelpMsg.Image = imageListStatus.Images[ImageKeyError];
                    toolTip1.SetToolTip(picERROR, Properties.Resources.HelpMessageNoLicenseKey);
                    return;
                }

                string computerID = baseProps.ResolveComputerId();
                string enteredComputerKey = string.Empty;

                if (rbOnline.Checked)
                {
                    txtComputerKey.Text = string.Empty;
                }
                else
                {
                    enteredComputerKey = QlmHelper.Trim(txtComputerKey.Text);

                    if (String.IsNullOrEmpty(enteredComputerKey))
                    {
                        lblResult.Text = Properties.Resources.ErrorNoComputerKey;
                        picHelpMsg.Image = imageListStatus.Images[ImageKeyError];
                        return;
                    }

                    // Offline activation validates the license key first with other versions
                    // allowed. This call also updates the status icons and the result text.
                    if (!ValidateLicenseKey(activationKey, true, true))
                    {
                        int status = (int)baseProps.license.GetStatus();

                        // An expired key in offline mode is still passed on to
                        // ValidateLicenseKeys, because the computer key entered by the user may
                        // carry a renewed expiry. Any other validation failure stops the
                        // activation here.
                        if (!QlmHelper.CheckStatus(this, status, StatusExpired))
                        {
                            lblResult.Text = Properties.Resources.ErrorInvalidLicenseKey;
                            return;
                        }
                    }
                }

                string statusMessage = string.Empty;

                // In online mode enteredComputerKey is empty, so this call succeeds only when the
                // key needs no activation. If the call fails and activation is required, the
                // server round trip in ActivateOnline runs instead.
                if (baseProps.license.ValidateLicenseKeys(activationKey, enteredComputerKey, computerID, ref statusMessage))
                {
                    // Update status box
                    if (String.IsNullOrEmpty(statusMessage))
                        lblResult.Text = Properties.Resources.ActivationSuccessful;
                    else
                        lblResult.Text = statusMessage;

                    picHelpMsg.Image = imageListStatus.Images[ImageKeySuccess];
                    picERROR.Image = imageListSmall.Images[ImageKeySuccess];

                    bool storedPerUser = true;
                    bool storedPerMachine = true;
                    string storeError = string.Empty;

                    // The computer key is read back from the text box. In offline mode it is the
                    // key the user typed; in online mode the field was cleared above, so only an
                    // empty key is stored.
                    computerKey = txtComputerKey.Text;

                    // store the keys unless the application stores them itself
                    if (QlmWriteKeys == null)
                    {
                        if (!baseProps.license.StoreKeysEx(activationKey, computerKey, ref storedPerUser, ref storedPerMachine, ref storeError))
                        {
                            // StoreKeysEx can fail partly. The error is shown only if the per-user
                            // store failed, or if the machine-level store failed and the license
                            // requires it. A machine-level failure that is not required is
                            // silently accepted.
                            if (!storedPerUser || (!storedPerMachine && baseProps.license.RequiresMachineLevelStore()))
                            {
                                CustomMessageBox.Show(this, storeError, MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    else
                    {
                        OnQlmWriteKeys(sender, e);
                    }

                    toolTip1.SetToolTip(picERROR, Properties.Resources.ActivationSuccessful);
                }
                else if (baseProps.license.IsActivationRequired(baseProps.license.LicenseType) && rbOnline.Checked)
                {
                    ActivateOnline();
                }
                else
                {
                    lblResult.Text = String.Concat(Properties.Resources.ActivationFailed, MessageSeparator, statusMessage);
                    picHelpMsg.Image = imageListStatus.Images[ImageKeyError];
                    toolTip1.SetToolTip(picERROR, Properties.Resources.ActivationFailed);
                }

            } // end try

            catch (Exception ex)
            {
                lblResult.Text = String.Concat(Properties.Resources.ActivationFailed, MessageSeparator, ex.Message);
                picHelpMsg.Image = imageListStatus.Images[ImageKeyError];
                toolTip1.SetToolTip(picERROR, Properties.Resources.ActivationFailed);
            }

            // fire event, so user code can validate the event
            OnQlmActivate(sender, e);
        }
        
        //------------------------------------------------------------------------------

        // activates the license key against the QLM License Server

        private
        void
        ActivateOnline()
        {
            string computerID = baseProps.ResolveComputerId();
            string response = string.Empty;
            string statusMessage = null;

            try
            {
                baseProps.BindProperties();

                string licenseKey = QlmHelper.Trim(txtLicenseKey.Text);

                // The machine name is sent with the computer ID, the version and qlmUserData. The
                // raw server reply comes back in response and is then parsed.
                baseProps.license.ActivateLicense(baseProps.webServiceUrl, licenseKey, computerID, Environment.MachineName, baseProps.qlmVersion, qlmUserData, ref response);

                ILicenseInfo licenseInfo = new LicenseInfo();
                statusMessage = string.Empty;

                // ParseResults returning false means the reply could not be used. activateStatus
                // is then forced to the activation-failed flag, so handlers of QlmActivate see a
                // failure rather than a stale local status.
                if (baseProps.license.ParseResults(response, ref licenseInfo, ref statusMessage))
                {
                    bool valid = baseProps.license.ValidateLicenseKeys(licenseKey, licenseInfo.ComputerKey, computerID, ref statusMessage);
                    // The status after validating with the server's computer key is stored so that
                    // QlmActivate reports the outcome of this attempt.
                    baseProps.activateStatus = baseProps.license.GetStatus();

                    if (valid)
                    {
                        lblResult.Text = Properties.Resources.ActivationSuccessful;
                        txtComputerKey.Text = licenseInfo.ComputerKey;
                        picHelpMsg.Image = imageListStatus.Images[ImageKeySuccess];
                        picERROR.Image = imageListSmall.Images[ImageKeySuccess];
                        licenseInfo.LicenseKey = licenseKey;

                        bool storedPerUser = true;
                        bool storedPerMachine = true;
                        string storeError = string.Empty;

                        // After a server activation the stored activation key is the one the
                        // server returned. It is not necessarily the same as the text the user
                        // typed.
                        activationKey = licenseInfo.ActivationKey;
                        computerKey = licenseInfo.ComputerKey;

                        // store the keys unless the application stores them itself
                        if (QlmWriteKeys == null)
                        {
                            if (!baseProps.license.StoreKeysEx(activationKey, computerKey, ref storedPerUser, ref storedPerMachine, ref storeError))
                            {
                                if (!storedPerUser || (!storedPerMachine && baseProps.license.RequiresMachineLevelStore()))
                                {
                                    CustomMessageBox.Show(storeError, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        else
                        {
                            // The event is raised with null arguments. Handlers must not rely on
                            // the EventArgs they receive.
                            OnQlmWriteKeys(this, null);
                        }

                        toolTip1.SetToolTip(picERROR, Properties.Resources.ActivationSuccessful);
                        return;
                    }

                    lblResult.Text = String.Concat(Properties.Resources.ActivationFailed, MessageSeparator, statusMessage);
                    picHelpMsg.Image = imageListStatus.Images[ImageKeyError];
                    toolTip1.SetToolTip(picERROR, Properties.Resources.ActivationFailed);
                    return;
                }

                baseProps.activateStatus = (ELicenseStatus)StatusActivationFailed;

                lblResult.Text = String.Concat(Properties.Resources.ActivationFailed, MessageSeparator, statusMessage);
                picHelpMsg.Image = imageListStatus.Images[ImageKeyError];
                toolTip1.SetToolTip(picERROR, Properties.Resources.ActivationFailed);
            }
            catch (Exception ex)
            {
                // Any exception during online activation is reported to handlers as an invalid
                // key, whatever its cause.
                baseProps.activateStatus = (ELicenseStatus)StatusKeyInvalid;

                lblResult.Text = String.Concat(Properties.Resources.ActivationFailed, MessageSeparator, ex.Message);
                picHelpMsg.Image = imageListStatus.Images[ImageKeyError];
                toolTip1.SetToolTip(picERROR, Properties.Resources.ActivationFailed);
            }
        }

        //------------------------------------------------------------------------------

        // [ValidateLicenseKey]

        /// <summary>
        /// Validates the specified license key with the current settings.
        /// </summary>
        /// <param name="licenseKey">License key to validate.</param>
        /// <param name="updateStatus">Set to true if you want to update the status controls.  Set to false to only make the validation call.</param>
        /// <returns>Returns true if the license key is valid; otherwise false.</returns>

        public
        virtual bool
        ValidateLicenseKey(string licenseKey, bool updateStatus)
        {
            return ValidateLicenseKey(licenseKey, false, updateStatus);
        }

        /// <summary>
        /// When allowInvalidVersion is true, a key for another version of the same product is
        /// treated as usable if it still needs activation. Every call inside this control passes
        /// true, apart from LoadData when a computer key was stored.
        /// </summary>
        protected bool
        ValidateLicenseKey(string licenseKey, bool allowInvalidVersion, bool updateStatus)
        {
            // if in design mode, just return true
            if (QlmHelper.IsFormInDesign(this))
                return true;

            bool            retVal = true;

            try
            {
                licenseKey = QlmHelper.Trim(licenseKey);

                baseProps.BindProperties();

                // Validate the license key
                baseProps.license.ValidateLicenseEx(licenseKey, baseProps.ResolveComputerId());

                ELicenseStatus status = baseProps.license.GetStatus();
                // The raw status is recorded before it is interpreted, so the activation events
                // see it even when the key is rejected below.
                baseProps.activateStatus = status;

                string message = baseProps.license.GetStatusMessage(licenseKey, (int)status);

                int nStatus = (int)status;

                //	a key of another version is accepted if the caller allows it
                bool acceptedInvalidVersion = allowInvalidVersion &&
                    QlmHelper.CheckStatus(this, nStatus, StatusVersionInvalid) &&
                    !QlmHelper.CheckStatus(this, nStatus, StatusProductInvalid) &&
                    baseProps.license.IsActivationRequired(baseProps.license.LicenseType);

                // A status can carry several flags at once, so each failure flag is tested
                // separately. When the caller allows it, a key flagged only as another version of
                // the same product is still accepted if its license type needs activation. Such a
                // key can then be activated against the server for this version instead of being
                // rejected outright.
                if (!acceptedInvalidVersion &&
                    (QlmHelper.CheckStatus(this, nStatus, StatusKeyInvalid) ||
                     QlmHelper.CheckStatus(this, nStatus, StatusProductInvalid) ||
                     QlmHelper.CheckStatus(this, nStatus, StatusVersionInvalid) ||
                     QlmHelper.CheckStatus(this, nStatus, StatusTampered) ||
                     QlmHelper.CheckStatus(this, nStatus, StatusMachineInvalid)))
                {
                    // show failure image
                    picERROR.Image = imageListSmall.Images[ImageKeyError];
                    if (updateStatus)
                        picHelpMsg.Image = imageListStatus.Images[ImageKeyError];

                    retVal = false;
                }

                if (retVal)
                {
                    // Evaluation keys split into expired, which is rejected, and running, which is
                    // accepted with the evaluation icon.
                    if (QlmHelper.CheckStatus(this, nStatus, StatusEvaluation))
                    {
                        if (QlmHelper.CheckStatus(this, nStatus, StatusExpired))
                        {
                            picERROR.Image = imageListSmall.Images[ImageKeyExpired];
                            if (updateStatus)
                                picHelpMsg.Image = imageListStatus.Images[ImageKeyExpired];

                            retVal = false;
                        }
                        else
                        {
                            picERROR.Image = imageListSmall.Images[ImageKeyEvaluation];
                            if (updateStatus)
                                picHelpMsg.Image = imageListStatus.Images[ImageKeySuccess];

                            retVal = true;
                        }
                    }

                    // A key that still needs activation counts as valid for this method and shows
                    // the warning state. The warning images are set even when updateStatus is
                    // false, although the result image is cleared again further down in that case.
                    if (baseProps.license.IsActivationRequired(baseProps.license.LicenseType))
                    {
                        picERROR.Image = imageListSmall.Images[ImageKeyWarning];
                        picHelpMsg.Image = imageListStatus.Images[ImageKeyWarning];
                        message = baseProps.license.GetStatusMessage(licenseKey, StatusNeedsActivation);
                        retVal = true;
                    }
                    else if (QlmHelper.CheckStatus(this, nStatus, StatusValid))
                    {
                        picERROR.Image = imageListSmall.Images[ImageKeySuccess];
                        if (updateStatus)
                            picHelpMsg.Image = imageListStatus.Images[ImageKeySuccess];

                        message = Properties.Resources.ActivationSuccessful;

                        // For every license type except the generic type 71, a valid key is also
                        // copied into the computer key field. This means an already activated key
                        // is shown in both fields.
                        if ((int)baseProps.license.LicenseType != GenericLicenseType)
                            txtComputerKey.Text = FormatKey(licenseKey);

                        retVal = true;
                    }
                }

                toolTip1.SetToolTip(picERROR, message);

                // if we're supposed to update the status
                if (updateStatus)
                {
                    lblResult.Text = message;
                }
                else // do not update status, reset it to plain vanilla
                {
                    picHelpMsg.Image = null;
                    lblResult.Text = String.Empty;
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are shown to the user, and the method then returns whatever retVal
                // held, which is true if the failure happened before any check.
                CustomMessageBox.Show(ex.Message, MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return retVal;
        }
        
                
        //------------------------------------------------------------------------------

        // [LoadData]

        /// <summary>
        /// Loads the data into the control.
        /// </summary>
        /// <param name="sender">The object that fired the event.</param>
        /// <param name="e">An empty EventArgs object.</param>
        /// <remarks>Call this method to fill the form with the information that QLM knows about the current existing activation keys.</remarks>
        /// <example>
        /// <code source="QlmTestApp_CS/QlmTestFormActivationControl.cs" region="LoadData"></code>
        /// <code source="QlmTestApp_VB/QlmTestFormActivationControl.cs" region="LoadData"></code>
        /// </example>

        public virtual void 
        LoadData(Object sender, EventArgs e)
        {
            // default behavior
            SetActivationMode(true);

            // Both keys are reset first, so a failed read leaves them empty rather than holding
            // values from a previous load.
            activationKey = string.Empty;
            computerKey = string.Empty;
            string licenseKey = string.Empty;

            //	read the license keys
            if (QlmReadKeys == null)
                baseProps.license.ReadKeys(ref activationKey, ref computerKey);
            else
                OnQlmReadKeys(sender, e);

            bool allowInvalidVersion = true;

            if (!String.IsNullOrEmpty(activationKey))
            {
                txtLicenseKey.Text = FormatKey(activationKey);
                licenseKey = activationKey;
            }
            else
            {
                txtLicenseKey.Text = QlmHelper.Trim(activationKey);
                licenseKey = activationKey;
            }
            
            // A stored computer key takes precedence over the activation key for validation. It is
            // checked with allowInvalidVersion false, because an activated key has to match this
            // exact version.
            if (computerKey.Length > 0)
            {
                txtComputerKey.Text = FormatKey(computerKey);
                licenseKey = computerKey;
                allowInvalidVersion = false;
            }

            // no stored key, use the evaluation license key
            bool usingEvaluationKey = false;

            // The evaluation key is used only when neither key was stored.
            if (String.IsNullOrEmpty(licenseKey))
            {
                licenseKey = QlmEvaluationLicenseKey;

                if (String.IsNullOrEmpty(licenseKey))
                    txtLicenseKey.Text = String.Empty;
                else
                    txtLicenseKey.Text = FormatKey(licenseKey);

                usingEvaluationKey = true;
            }

            if (!String.IsNullOrEmpty(licenseKey))
            {
                // The non-short-circuit & ensures the key is always validated and the status is
                // shown. The evaluation key is stored only when it is valid and no stored key
                // existed. Unlike the activation paths, no QlmWriteKeys event is raised here when
                // a handler is attached.
                if (ValidateLicenseKey(licenseKey, allowInvalidVersion, true) & usingEvaluationKey)
                {
                    bool storedPerUser = true;
                    bool storedPerMachine = true;
                    string storeError = string.Empty;

                    if (QlmWriteKeys == null)
                    {
                        // The evaluation key is stored as the activation key with an empty
                        // computer key.
                        if (!baseProps.license.StoreKeysEx(licenseKey, string.Empty, ref storedPerUser, ref storedPerMachine, ref storeError))
                        {
                            if (!storedPerUser || (!storedPerMachine && baseProps.license.RequiresMachineLevelStore()))
                            {
                                // notify user of license key error
                                CustomMessageBox.Show(this, storeError, MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }

            txtComputerID.Text = baseProps.ResolveComputerId();

            // load the proxy settings
            try
            {
                // The proxy settings file sits in the license data folder. It holds fields
                // separated by semicolons: enabled, user, domain and password, and optionally
                // address and port as the fifth and sixth fields.
                string      proxyData = QlmHelper.ReadProxySettings(String.Concat(baseProps.license.GetDataLocation(), ProxySettingsName));
                string[]    words;
                char[]      sep;
                
                if (proxyData.Length > 0)
                {
                    proxyData = QlmHelper.DecodeProxySettings(proxyData, QlmHelper.GetProxyKey(QlmHelper.GetProxyKeySource()), QlmHelper.GetProxySalt());

                    sep = new char[] { ';' };
                    words = proxyData.Split(sep, StringSplitOptions.None);

                    // With fewer than four fields the settings are ignored. The address and port
                    // apply only when there are exactly six fields.
                    if (words.Length >= 4)
                    {
                        this.proxyEnabled  = Convert.ToBoolean(words[0]);
                        this.proxyUser     = words[1];
                        this.proxyDomain   = words[2];
                        this.proxyPassword = QlmHelper.InflateString(words[3]);

                        baseProps.license.SetProxyUser(proxyUser);
                        baseProps.license.SetProxyDomain(proxyDomain);
                        // The license receives the password field as read, while the control keeps
                        // the inflated form in proxyPassword.
                        baseProps.license.SetProxyPassword(words[3]);
                        baseProps.license.SetProxyEnabled(proxyEnabled);

                        if (words.Length == 6)
                        {
                            try
                            {
                                baseProps.license.SetProxyAddress(words[4]);
                                baseProps.license.SetProxyPortNumber(Convert.ToInt32(QlmHelper.Trim(words[5]), 10));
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
        }
        
        //------------------------------------------------------------------------------
        
        // [SetActivationMode]
        /// <summary>
        /// Method that sets the activation mode of the control.
        /// </summary>
        /// <param name="online">Set to true to put control in online mode; false will put it in offline mode.</param>
        
        public virtual void
        SetActivationMode(bool online)
        {
            EnableFields(online);

            if (online)
                rbOnline.Checked = true;
            else
                rbOffline.Checked = true;
        }

        //------------------------------------------------------------------------------

        // [EnableFields]

        /// <summary>
        /// Enables the fields on the design surface.
        /// </summary>
        /// <param name="online">Indicates whether the control is in online or offline activation mode.</param>

        public 
        virtual void
        EnableFields(bool online)
        {
            // if online activation
            if (online)
            {
                txtComputerID.Enabled = false;
                txtComputerID.ReadOnly = true;
                txtComputerKey.Enabled = false;
                txtComputerKey.ReadOnly = true;
            }
            else
            {
                txtComputerID.Enabled = true;
                // The computer ID stays read-only in both modes. Offline mode only enables it so
                // it can be selected and copied.
                txtComputerID.ReadOnly = true;
                txtComputerKey.Enabled = true;
                txtComputerKey.ReadOnly = false;
            }
        }
        
        #endregion
    
        //------------------------------------------------------------------------------

        private
        void
        QlmActivationControl_Load(object sender, EventArgs e)
        {
            if (QlmHelper.IsFormInDesign(this))
            {
                CustomMessageBox.Show(this, Properties.Resources.DesignModeMessage, MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                LoadData(sender, e);
                // This subscription comes on top of the one made in InitializeComponent, so each
                // text change validates the key twice. It is added after LoadData, so the texts
                // set while loading are validated by the subscription made in InitializeComponent
                // only.
                txtLicenseKey.TextChanged += new EventHandler(txtLicenseKey_TextChanged);
            }

            btnSingleUserActivate.BringToFront();
            rbOffline.BringToFront();
            rbOnline.BringToFront();
            ArrangeControls();
        }

        //------------------------------------------------------------------------------

        private
        void
        rbOffline_CheckedChanged(object sender, EventArgs e)
        {
            // This handler fires for both radio buttons changing, through rbOffline, and it reads
            // the current state from rbOnline.
            EnableFields(rbOnline.Checked);
            RefreshStatus(sender, e);
        }

        //------------------------------------------------------------------------------

        private
        void
        txtLicenseKey_TextChanged(object sender, EventArgs e)
        {
            // if the form is in design mode then don't do anything
            if (QlmHelper.IsFormInDesign(this))
                return;

            ValidateLicenseKey(txtLicenseKey.Text, true, true);
        }

        //------------------------------------------------------------------------------

        private
        void
        RefreshStatus(object sender, EventArgs e)
        {
            if (QlmHelper.IsFormInDesign(this))
                return;

            ValidateCurrentKey();
        }

        //------------------------------------------------------------------------------

        private
        void
        RefreshControl(object sender, EventArgs e)
        {
            ArrangeControls();

            if (!QlmHelper.IsFormInDesign(this))
            {
                ValidateCurrentKey();
                QlmActivationControl_VisibleChanged(sender, e);
            }
        }

        //------------------------------------------------------------------------------

        // validates the key shown in the computer key field or else in the license key field

        private
        void
        ValidateCurrentKey()
        {
            picHelpMsg.Image = null;
            picERROR.Image = null;
            lblResult.Text = string.Empty;
            lblResult.Text = string.Empty;

            string key = string.Empty;

            // A computer key, when present, is validated in preference to the license key,
            // matching the order used in LoadData.
            if (!String.IsNullOrEmpty(txtComputerKey.Text))
                key = txtComputerKey.Text;
            else
                key = txtLicenseKey.Text;

            ValidateLicenseKey(QlmHelper.Trim(key), true, true);
        }

        //------------------------------------------------------------------------------

        // positions the group box, the buttons and the result panel

        private
        void
        ArrangeControls()
        {
            int top = 0;
            int spacing = 10;

            gbActivation.Visible = true;
            gbActivation.Top = 10;

            // Buttons sit one spacing unit below the group box plus a further spacing. The result
            // panel comes below the buttons.
            top = gbActivation.Height + spacing;
            top += spacing;

            btnProxy.Top = top;
            btnClose.Top = top;
            btnSingleUserActivate.Top = top;

            top += btnSingleUserActivate.Height + spacing;
            headerPanel.Top = top;

            // With the Close button visible, Activate sits 10 pixels to its left; otherwise
            // Activate takes the Close button's position.
            if (QlmCloseButtonVisible)
                btnSingleUserActivate.Left = btnClose.Left - 10 - btnSingleUserActivate.Width;
            else
                btnSingleUserActivate.Left = btnClose.Left;
        }

        //------------------------------------------------------------------------------

        // [QlmActivationControl_VisibleChanged]
        // reload the data if the computer ID was changed while the control was hidden

        private
        void
        QlmActivationControl_VisibleChanged(object sender, EventArgs e)
        {
            if (QlmHelper.IsFormInDesign(this))
                return;

            // computerIdChanged is set by the QlmComputerID setter. Data is reloaded only once the
            // control becomes visible, and the flag is not reset here.
            if (this.Visible && baseProps.computerIdChanged)
            {
                baseProps.BindProperties();
                LoadData(null, null);
            }
        }

        //------------------------------------------------------------------------------

        private
        string
        FormatKey(string key)
        {
            // The group sizes apply only when QlmFormatLicenseKey is on; otherwise the key is only
            // trimmed.
            if (baseProps.formatLicenseKey)
                return QlmHelper.FormatLicenseKey(QlmHelper.Trim(key), baseProps.formatLicenseKeyGroupSize, baseProps.formatLicenseKeyMaxGroupSize);

            return QlmHelper.Trim(key);
        }

        //------------------------------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //------------------------------------------------------------------------------

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QlmActivationControl));
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.picERROR = new System.Windows.Forms.PictureBox();
            this.lblComputerID = new System.Windows.Forms.Label();
            this.lblComputerKey = new System.Windows.Forms.Label();
            this.txtComputerID = new System.Windows.Forms.TextBox();
            this.txtComputerKey = new System.Windows.Forms.TextBox();
            this.picHelpMsg = new System.Windows.Forms.PictureBox();
            this.lblResult = new System.Windows.Forms.Label();
            this.rbOnline = new System.Windows.Forms.RadioButton();
            this.rbOffline = new System.Windows.Forms.RadioButton();
            this.txtLicenseKey = new System.Windows.Forms.TextBox();
            this.lblLicenseKey = new System.Windows.Forms.Label();
            this.gbActivation = new System.Windows.Forms.GroupBox();
            this.glowComputerKey = new QlmGlowTextBox();
            this.glowComputerID = new QlmGlowTextBox();
            this.glowLicenseKey = new QlmGlowTextBox();
            this.pnlMain = new RoundedGradientPanel();
            this.headerPanel = new RoundedGradientPanel();
            this.btnSingleUserActivate = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnProxy = new System.Windows.Forms.Button();
            this.imageListStatus = new System.Windows.Forms.ImageList(this.components);
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.imageListSmall = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picERROR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHelpMsg)).BeginInit();
            this.gbActivation.SuspendLayout();
            this.glowComputerKey.SuspendLayout();
            this.glowComputerID.SuspendLayout();
            this.glowLicenseKey.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcons.Images.SetKeyName(0, "image0");
            this.imageListIcons.Images.SetKeyName(1, "image1");
            this.imageListIcons.Images.SetKeyName(2, ImageKeySuccess);
            this.imageListIcons.Images.SetKeyName(3, "image3");
            this.imageListIcons.Images.SetKeyName(4, ImageKeyWarning);
            this.imageListIcons.Images.SetKeyName(5, "image5");
            this.imageListIcons.Images.SetKeyName(6, "image6");
            this.imageListIcons.Images.SetKeyName(7, ImageKeyEvaluation);
            this.imageListIcons.Images.SetKeyName(8, "image8");
            this.imageListIcons.Images.SetKeyName(9, ImageKeyError);
            this.imageListIcons.Images.SetKeyName(10, "image10");
            this.imageListIcons.Images.SetKeyName(11, "image11");
            this.imageListIcons.Images.SetKeyName(12, ImageKeyExpired);
            // 
            // picERROR
            // 
            resources.ApplyResources(this.picERROR, "picERROR");
            this.picERROR.Name = "picERROR";
            this.picERROR.TabStop = false;
            this.toolTip1.SetToolTip(this.picERROR, resources.GetString("picERROR.ToolTip"));
            // 
            // lblComputerID
            // 
            resources.ApplyResources(this.lblComputerID, "lblComputerID");
            this.lblComputerID.Name = "lblComputerID";
            // 
            // lblComputerKey
            // 
            resources.ApplyResources(this.lblComputerKey, "lblComputerKey");
            this.lblComputerKey.Name = "lblComputerKey";
            // 
            // txtComputerID
            // 
            resources.ApplyResources(this.txtComputerID, "txtComputerID");
            this.txtComputerID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtComputerID.Name = "txtComputerID";
            // 
            // txtComputerKey
            // 
            resources.ApplyResources(this.txtComputerKey, "txtComputerKey");
            this.txtComputerKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtComputerKey.Name = "txtComputerKey";
            // 
            // picHelpMsg
            // 
            this.picHelpMsg.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picHelpMsg, "picHelpMsg");
            this.picHelpMsg.Name = "picHelpMsg";
            this.picHelpMsg.TabStop = false;
            // 
            // lblResult
            // 
            resources.ApplyResources(this.lblResult, "lblResult");
            this.lblResult.BackColor = System.Drawing.Color.Transparent;
            this.lblResult.Name = "lblResult";
            // 
            // rbOnline
            // 
            resources.ApplyResources(this.rbOnline, "rbOnline");
            this.rbOnline.Checked = true;
            this.rbOnline.Name = "rbOnline";
            this.rbOnline.TabStop = true;
            this.rbOnline.UseVisualStyleBackColor = true;
            // 
            // rbOffline
            // 
            resources.ApplyResources(this.rbOffline, "rbOffline");
            this.rbOffline.Name = "rbOffline";
            this.rbOffline.UseVisualStyleBackColor = true;
            this.rbOffline.CheckedChanged += new System.EventHandler(this.rbOffline_CheckedChanged);
            // 
            // txtLicenseKey
            // 
            resources.ApplyResources(this.txtLicenseKey, "txtLicenseKey");
            this.txtLicenseKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLicenseKey.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtLicenseKey.Name = "txtLicenseKey";
            this.txtLicenseKey.TextChanged += new System.EventHandler(this.txtLicenseKey_TextChanged);
            // 
            // lblLicenseKey
            // 
            resources.ApplyResources(this.lblLicenseKey, "lblLicenseKey");
            this.lblLicenseKey.Name = "lblLicenseKey";
            // 
            // gbActivation
            // 
            resources.ApplyResources(this.gbActivation, "gbActivation");
            this.gbActivation.Controls.Add(this.glowComputerKey);
            this.gbActivation.Controls.Add(this.glowComputerID);
            this.gbActivation.Controls.Add(this.glowLicenseKey);
            this.gbActivation.Controls.Add(this.rbOnline);
            this.gbActivation.Controls.Add(this.rbOffline);
            this.gbActivation.Controls.Add(this.lblLicenseKey);
            this.gbActivation.Controls.Add(this.lblComputerID);
            this.gbActivation.Controls.Add(this.picERROR);
            this.gbActivation.Controls.Add(this.lblComputerKey);
            this.gbActivation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbActivation.Name = "gbActivation";
            this.gbActivation.TabStop = false;
            // 
            // glowComputerKey
            // 
            resources.ApplyResources(this.glowComputerKey, "glowComputerKey");
            this.glowComputerKey.Controls.Add(this.txtComputerKey);
            this.glowComputerKey.GlowColor = System.Drawing.Color.DeepSkyBlue;
            this.glowComputerKey.Name = "glowComputerKey";
            // 
            // glowComputerID
            // 
            resources.ApplyResources(this.glowComputerID, "glowComputerID");
            this.glowComputerID.Controls.Add(this.txtComputerID);
            this.glowComputerID.GlowColor = System.Drawing.Color.DeepSkyBlue;
            this.glowComputerID.Name = "glowComputerID";
            // 
            // glowLicenseKey
            // 
            resources.ApplyResources(this.glowLicenseKey, "glowLicenseKey");
            this.glowLicenseKey.Controls.Add(this.txtLicenseKey);
            this.glowLicenseKey.GlowColor = System.Drawing.Color.DeepSkyBlue;
            this.glowLicenseKey.Name = "glowLicenseKey";
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.SecondaryColor = System.Drawing.Color.GhostWhite;
            this.pnlMain.BorderColor = System.Drawing.Color.Gainsboro;
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMain.Controls.Add(this.headerPanel);
            this.pnlMain.Controls.Add(this.gbActivation);
            this.pnlMain.Controls.Add(this.btnSingleUserActivate);
            this.pnlMain.Controls.Add(this.btnClose);
            this.pnlMain.Controls.Add(this.btnProxy);
            this.pnlMain.CornerRadius = 8;
            this.pnlMain.CornerCurves = CornerCurveMode.None;
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.GradientMode = LinearGradientMode.Vertical;
            this.pnlMain.Name = "pnlMain";
            // 
            // headerPanel
            // 
            this.headerPanel.PrimaryColor = System.Drawing.Color.Gainsboro;
            this.headerPanel.SecondaryColor = System.Drawing.Color.WhiteSmoke;
            this.headerPanel.BorderColor = System.Drawing.Color.Gainsboro;
            this.headerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.headerPanel.Controls.Add(this.lblResult);
            this.headerPanel.Controls.Add(this.picHelpMsg);
            this.headerPanel.CornerRadius = 8;
            this.headerPanel.CornerCurves = CornerCurveMode.None;
            resources.ApplyResources(this.headerPanel, "headerPanel");
            this.headerPanel.ForeColor = System.Drawing.Color.White;
            this.headerPanel.GradientMode = LinearGradientMode.Vertical;
            this.headerPanel.Name = "headerPanel";
            // 
            // btnSingleUserActivate
            // 
            resources.ApplyResources(this.btnSingleUserActivate, "btnSingleUserActivate");
            this.btnSingleUserActivate.Name = "btnSingleUserActivate";
            this.btnSingleUserActivate.UseVisualStyleBackColor = true;
            this.btnSingleUserActivate.Click += new System.EventHandler(this.btnSingleUserActivate_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnProxy
            // 
            resources.ApplyResources(this.btnProxy, "btnProxy");
            this.btnProxy.Name = "btnProxy";
            this.btnProxy.UseVisualStyleBackColor = true;
            this.btnProxy.Click += new System.EventHandler(this.btnProxy_Click);
            // 
            // imageListStatus
            // 
            this.imageListStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListStatus.ImageStream")));
            this.imageListStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListStatus.Images.SetKeyName(0, ImageKeySuccess);
            this.imageListStatus.Images.SetKeyName(1, ImageKeyExpired);
            this.imageListStatus.Images.SetKeyName(2, ImageKeyError);
            this.imageListStatus.Images.SetKeyName(3, ImageKeyWarning);
            this.imageListStatus.Images.SetKeyName(4, ImageKeyEvaluation);
            // 
            // picLogo
            // 
            resources.ApplyResources(this.picLogo, "picLogo");
            this.picLogo.Name = "picLogo";
            this.picLogo.TabStop = false;
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblInfo.Name = "lblInfo";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // imageListSmall
            // 
            this.imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmall.ImageStream")));
            this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSmall.Images.SetKeyName(0, ImageKeySuccess);
            this.imageListSmall.Images.SetKeyName(1, ImageKeyError);
            this.imageListSmall.Images.SetKeyName(2, ImageKeyWarning);
            this.imageListSmall.Images.SetKeyName(3, ImageKeyEvaluation);
            this.imageListSmall.Images.SetKeyName(4, ImageKeyExpired);
            // 
            // QlmActivationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Name = "QlmActivationControl";
            this.Load += new System.EventHandler(this.QlmActivationControl_Load);
            this.VisibleChanged += new System.EventHandler(this.QlmActivationControl_VisibleChanged);
            this.Controls.SetChildIndex(this.pnlMain, 0);
            ((System.ComponentModel.ISupportInitialize)(this.picERROR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHelpMsg)).EndInit();
            this.gbActivation.ResumeLayout(false);
            this.gbActivation.PerformLayout();
            this.glowComputerKey.ResumeLayout(false);
            this.glowComputerKey.PerformLayout();
            this.glowComputerID.ResumeLayout(false);
            this.glowComputerID.PerformLayout();
            this.glowLicenseKey.ResumeLayout(false);
            this.glowLicenseKey.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.headerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }
    }

    //------------------------------------------------------------------------------
}
