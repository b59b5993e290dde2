using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QlmControls.v10
{
    /// <summary>
    /// The base of every page of the licence wizard: the wizard that hosts it, what its Finish
    /// button does, and the steps the wizard calls on each page (initialise, lay out, go next).
    /// </summary>
    [ToolboxItem(false)]
    public class QlmWizardPage : UserControl
    {
        public enum EFinishButtonAction
        {
            Next,
            Finish,
            Cancel,
            Close
        }

        protected internal QlmWizardControl wizardParent;
        private EFinishButtonAction finishButtonAction = EFinishButtonAction.Next;
        private Color borderColor = Color.Transparent;

        /// <summary>The label beside the page's icon; the wizard sets its colours with the other pages'.</summary>
        internal Label lblIconMsg = new Label();

        public QlmWizardPage()
        {
        }

        /// <summary>0 until the page shows (and while it starts over), 1 while it shows: Back then leaves it.</summary>
        internal int PageState { get; set; }

        /// <summary>The wizard that hosts this page.</summary>
        [Browsable(false)]
        public QlmWizardControl WizardParent
        {
            get { return wizardParent; }
            set { wizardParent = value; }
        }

        [Browsable(false)]
        public QlmWizardControl WizardControl
        {
            get { return wizardParent; }
            set { wizardParent = value; }
        }

        /// <summary>What the wizard's Finish/Next button does while this page shows.</summary>
        [Browsable(false)]
        public EFinishButtonAction FinishButtonAction
        {
            get { return finishButtonAction; }
            set { finishButtonAction = value; }
        }

        [Browsable(false)]
        public EFinishButtonAction CardFinishButtonAction
        {
            get { return finishButtonAction; }
            set { finishButtonAction = value; }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        /// <summary>The settings of the product that the wizard licenses.</summary>
        [Browsable(false)]
        protected QlmWizardControl ProductDef
        {
            get { return wizardParent; }
        }

        /// <summary>The control that holds the page's content.</summary>
        protected virtual Control CardContentControl
        {
            get { return this; }
        }

        public virtual void Initialize(QlmWizardControl parent)
        {
            wizardParent = parent;
        }

        public virtual void PostInitialize()
        {
        }

        public virtual void NextPage()
        {
        }

        public virtual void SetFinishButton()
        {
        }

        public virtual void PositionControls()
        {
        }

        /// <summary>Shows the page in the wizard and sets its buttons.</summary>
        internal void HandleDisplay()
        {
            if (wizardParent != null)
                wizardParent.HidePagesBut(this);
            Visible = true;
            PageState = 1;
            BringToFront();
            PositionControls();
            SetFinishButton();
        }

        /// <summary>Puts the focus on the page's first control that takes it.</summary>
        internal void TryToFocus()
        {
            if (CanFocus)
                SelectNextControl(null, true, true, true, true);
        }

        /// <summary>Makes the page current again and starts it over.</summary>
        internal void Activate()
        {
            PageState = 0;
            PostInitialize();
            ShowPage();
        }

        public void SetFinishButtonAction(EFinishButtonAction action)
        {
            FinishButtonAction = action;
        }

        public void SetButtonState(EFinishButtonAction action)
        {
            FinishButtonAction = action;
        }

        /// <summary>Sets the page's buttons for where it stands in the wizard.</summary>
        protected void SetPageStatus()
        {
            if (wizardParent != null && Visible)
                SetFinishButton();
        }

        /// <summary>Shows the page as a card: the content takes the page's back colour.</summary>
        protected void SetCardStyle(bool card)
        {
            Control content = CardContentControl;
            if (card && content != null && content != this)
            {
                content.BackColor = BackColor;
                OnCardBackColorApplied();
            }
        }

        protected virtual void OnCardBackColorApplied()
        {
        }

        /// <summary>Goes to the page: it becomes the wizard's current one.</summary>
        protected void NextPage(QlmWizardPage page)
        {
            wgFunc.NextPage(page);
        }

        /// <summary>Makes this the wizard's current page.</summary>
        public void ShowPage()
        {
            if (wizardParent != null)
                wizardParent.ShowPage(this);
            else
                Show();
        }
    }
}
