using System;
using System.Drawing;
using System.Windows.Forms;

namespace QlmControls.v10
{
    /// <summary>
    /// The colours of the sign-in dialog's strips.
    /// </summary>
    internal static class QlmColors
    {
        public static Color BackgroundColor { get { return Color.White; } }
    }

    /// <summary>
    /// Sets the colours of a QlmButton.
    /// </summary>
    internal static class QlmButtons
    {
        public static void SetForeColor(QlmButton button, Color color) { button.TextColor = color; }

        public static void SetHoverBackColor(QlmButton button, Color color) { button.HoverBackColor = color; }

        public static void SetHoverForeColor(QlmButton button, Color color) { button.HoverForeColor = color; }
    }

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

    /// <summary>
    /// Rounds a QlmButton's corners: the requested radius is for a 25-pixel design and scales by
    /// the button's default radius, as QlmButton.SetBorderRadius does.
    /// </summary>
    internal static class CtlRoundCorners
    {
        public static void SetRoundedCorners(QlmButton button, int requestedRadius, int defaultRadius)
        {
            button.SetBorderRadius(requestedRadius, defaultRadius);
        }
    }
}
