using System;
using System.Drawing;
using System.Windows.Forms;

namespace QlmControls.v10
{
    /// <summary>
    /// Gives every QlmButton of a form one border colour.
    /// </summary>
    internal static class QlmButtonBorders
    {
        public static void SetBorderColor(Control parent, Color color)
        {
            foreach (Control control in parent.Controls)
            {
                QlmButton button = control as QlmButton;
                if (button != null)
                    button.BorderColor = color;
                SetBorderColor(control, color);
            }
        }
    }
}
