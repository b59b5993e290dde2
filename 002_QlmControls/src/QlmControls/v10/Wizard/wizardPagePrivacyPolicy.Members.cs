using System.Drawing;

namespace QlmControls.v10
{
    /// <summary>The privacy page's theme colours and title, as its designer code names them.</summary>
    public partial class wizardPagePrivacyPolicy
    {
        private static Color WizardTitleForecolor { get { return Color.FromArgb(9, 17, 38); } }
        private static Color WizardButtonBackcolor { get { return Color.RoyalBlue; } }
        private static Color WizardButtonBorderColor { get { return Color.SteelBlue; } }
        private static Color WizardButtonHoverBackcolor { get { return Color.DodgerBlue; } }
        private static Color WizardButtonForecolor { get { return Color.White; } }
        private static Color WizardBodyBackcolor { get { return SystemColors.Window; } }
        private static ContentAlignment DefaultIconAlignment { get { return ContentAlignment.MiddleLeft; } }

        /// <summary>The page's title, shown in its title label.</summary>
        internal string Title
        {
            get { return titleLabel.Text; }
            set { titleLabel.Text = value; }
        }
    }
}
