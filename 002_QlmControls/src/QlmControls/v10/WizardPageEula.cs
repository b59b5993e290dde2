/*
 * Shows the licence text from the parent wizard in an embedded browser, tracks whether the user
 * pressed the accept button, and picks the page that follows. Clicking the button sets a private
 * flag and refreshes the wizard's finish button, which reads Cancel until then and Next or Finish
 * afterwards. PostInitialize fills the message label, browser and logo from wizardParent, and only
 * refreshes page status when no parent is set. NextPage tests an ordered chain of wizard settings
 * and moves to the page of the first rule that matches.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace QlmControls.v10
{
    [ToolboxItem(false)]
    public partial class wizardPageEula : QlmWizardPage
    {

        #region " Windows Form Designer generated code "

        internal PictureBox IconPictureBox;
        internal Label MessageLabel;
        internal WebBrowser EulaBrowser;
        internal QlmButton ActionButton;
        private TableLayoutPanel TableLayoutPanel1;
        private ToolTip TTPMain;
        private ErrorProvider ErrorProvider1;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Starts false and is only set true by ActionButton_Click. SetFinishButton reads it to
        /// choose between Cancel and Next or Finish.
        /// </summary>
        private bool _EulaAccepted = false;

        /// <summary>
        /// Hands the whole table layout to the base page as its content area.
        /// </summary>
        protected override Control CardContentControl
        {
            [DebuggerNonUserCode()]
            get
            {
                return this.TableLayoutPanel1;
            }
        }

        [DebuggerNonUserCode()]
        public wizardPageEula()
            : base()
        {

            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // Double buffering draws the page off-screen first, which cuts flicker on repaint.
            DoubleBuffered = true;
            // These Msgs texts replace the designer's placeholder strings. PostInitialize later
            // swaps the label text again for a parent-specific one.
            MessageLabel.Text = Msgs.EulaDescription;
            ActionButton.Text = Msgs.AcceptEula;
        }

        #endregion

        [DebuggerNonUserCode()]
        private void ActionButton_Click(object sender, EventArgs e)
        {
            // The flag must be set before SetFinishButton runs, because that method reads it to
            // decide the button's action.
            _EulaAccepted = true;
            SetFinishButton();
        }

        [DebuggerNonUserCode()]
        private void wizardPageEula_Load(object sender, EventArgs e)
        {
            SetPageStatus();
        }

        [DebuggerNonUserCode()]
        public override void Initialize(QlmWizardControl parent)
        {
            base.Initialize(parent);
        }

        [DebuggerHidden()]
        public override void PostInitialize()
        {

            // Without a parent there is no text or logo to load, so only the page status is
            // refreshed.
            if (wizardParent is not null)
            {
                MessageLabel.Text = Msgs.GetEulaDescription(wizardParent);

                // Load EULA
                EulaBrowser.DocumentText = wizardParent.EulaText;
                // The designer's icon is passed to GetLogo, and its result replaces the image.
                IconPictureBox.Image = wizardParent.GetLogo(IconPictureBox.Image);
            }

            SetPageStatus();
        }

        [DebuggerNonUserCode()]
        private void wizardPageEula_ParentChanged(object sender, EventArgs e)
        {
            SetPageStatus();
        }

        /// <summary>
        /// Reads the resource named src from this assembly as text into dst. The using blocks
        /// dispose the reader and then the stream.
        /// </summary>
        private void _GetAppResourceIfNeeded(string src, out string dst)
        {
            using (var stream = QlmLicenseLib.Qlm3ControlUtils.GetAppResourceStream(System.Reflection.Assembly.GetExecutingAssembly(), src))
            {
                using (var reader = new StreamReader(stream))
                {
                    dst = reader.ReadToEnd();
                }
            }
        }

        [DebuggerNonUserCode()]
        public override void NextPage()
        {
            // In update mode, the StatusError page wins over every later rule when the floating
            // checkbox is hidden, or when it is shown and welcomePage.backgroundPicture is
            // checked.
            if (wizardParent.UpdateMode)
            {
                if (wizardParent.floatingLicenseCheckBoxVisible && wizardParent.welcomePage.backgroundPicture.Checked || !wizardParent.floatingLicenseCheckBoxVisible)
                {
                    wgFunc.NextPage(wgFunc.GetPage(wizardParent, wizardParent.StatusError));
                    return;
                }
            }

            // The activation method page is chosen only when all four tests pass: the page is
            // shown, deactivation and floating licences are allowed, and no method has been chosen
            // yet.
            if (wizardParent.ShowActivationMethodPage)
            {
                if (wizardParent.DeactivationAllowed)
                {
                    if (wizardParent.FloatingLicenseAllowed)
                    {
                        if (wizardParent.ActivationMethodChosen is false)
                        {
                            wgFunc.NextPage(wgFunc.GetPage(wizardParent, wizardParent.ActivationMethodPageIndex));
                            return;
                        }
                    }
                }
            }

            // The remaining rules run in priority order: online activation, then registration,
            // then floating licence, then deactivation. The first match returns.
            if (wizardParent.OnlineActivationRequired)
            {
                wgFunc.NextPage(wgFunc.GetPage(wizardParent, wizardParent.OnlineActivationPageIndex));
                return;
            }

            if (wizardParent.RegistrationRequired)
            {
                wgFunc.NextPage(wgFunc.GetPage(wizardParent, wizardParent.RegisterUserPageIndex));
                return;
            }

            if (wizardParent.FloatingLicenseAllowed)
            {
                if (wizardParent.activationMethodPage.FloatingLicenseSelected)
                {
                    wgFunc.NextPage(wgFunc.GetPage(wizardParent, wizardParent.FloatingLicensePageIndex));
                    return;
                }
            }

            // Example: with deactivation allowed and floating not selected, this rule sends the
            // user to the deactivation page.
            if (wizardParent.DeactivationAllowed)
            {
                if (wizardParent.activationMethodPage.FloatingLicenseSelected is false)
                {
                    wgFunc.NextPage(wgFunc.GetPage(wizardParent, wizardParent.DeactivationPageIndex));
                    return;
                }
            }

            // With no rule matched, this page itself is made the current one.
            wgFunc.NextPage(this);
        }

        [DebuggerNonUserCode()]
        public override void SetFinishButton()
        {
            // Cancel stays until the terms are accepted. After that, the button reads Finish on
            // the final page and Next on any other.
            if (_EulaAccepted)
            {
                if (wgFunc.IsFinalPage(wizardParent, this))
                {
                    wgFunc.SetFinishButtonAppearance(wizardParent, this, Msgs.ButtonFinish, true);
                    SetFinishButtonAction(EFinishButtonAction.Finish);
                }
                else
                {
                    wgFunc.SetFinishButtonAppearance(wizardParent, this, Msgs.ButtonNext, true);
                    SetFinishButtonAction(EFinishButtonAction.Next);
                }
            }
            else
            {
                wgFunc.SetFinishButtonAppearance(wizardParent, this, Msgs.ButtonCancel, true);
                SetFinishButtonAction(EFinishButtonAction.Cancel);
            }
        }

        [DebuggerNonUserCode()]
        public override void PositionControls()
        {
            // Dropping the designer's Top anchor keeps the button on the right of its table cell
            // and centres it vertically there.
            ActionButton.Anchor = AnchorStyles.Right;
        }
    }
}
