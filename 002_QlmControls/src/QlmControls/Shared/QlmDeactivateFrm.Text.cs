using System.Drawing;
using System.Windows.Forms;

namespace QlmControls.v10
{
    public partial class QlmDeactivateFrm
    {
        /// <summary>
        /// Shows a message in the information field in the given colour.
        /// </summary>
        private void SetCustomValidateText(TextBox textBox, string text, Color color)
        {
            textBox.Text = text;
            textBox.ForeColor = color;
        }
    }
}
