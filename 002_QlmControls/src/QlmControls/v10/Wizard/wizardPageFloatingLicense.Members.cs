namespace QlmControls.v10
{
    public partial class wizardPageFloatingLicense
    {
        /// <summary>The wizard that the page activates the floating licence with.</summary>
        private QlmWizardControl activationWizardS
        {
            get { return wizardParent; }
        }
    }
}
