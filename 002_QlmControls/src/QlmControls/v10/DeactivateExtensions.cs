/*
 * Adds a watermark to an existing TextBox: while the box is empty and unfocused it shows the
 * prompt in dark gray, and focusing it clears the prompt. The Enter, Leave and TextChanged
 * handlers share the captured founded flag and use the fore color to tell the prompt from typed
 * text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace QlmControls.v10
{
    /// <summary>
    ///     This is an extension class that allows an already deployed control to support a watermark.
    /// </summary>
    public static class DeactivateExtensions
    {
        /// <summary>
        /// foreColor is the color for typed text. Only DarkGray marks the prompt, so passing
        /// DarkGray here would stop Enter from ever clearing it.
        /// </summary>
        public static void Init(this TextBox textBox, string prompt, Color foreColor)
        {
            bool founded = false;

            textBox.Text = prompt;
            founded = true;
            textBox.ForeColor = Color.DarkGray;

            textBox.Enter += delegate (object sender, EventArgs e)
            {
                if (((TextBox)sender).ForeColor != foreColor)
                {
                    if (founded)
                    {
                        textBox.Text = "";
                        textBox.ForeColor = foreColor;
                    }
                }
            };

            textBox.Leave += delegate (object sender, EventArgs e)
            {
                TextBox txt = (TextBox)sender;
                if (txt.Text.Length == 0)
                {
                    // Text is set before the color because setting it raises TextChanged, which
                    // applies foreColor. The next line then turns the prompt gray again.
                    txt.Text = prompt;
                    txt.ForeColor = Color.DarkGray;
                    return;
                }
                if (!founded)
                {
                    if (string.IsNullOrWhiteSpace(textBox.Text))
                    {
                        founded = true;
                        textBox.Text = prompt;
                        textBox.ForeColor = Color.DarkGray;
                    }
                }
            };

            textBox.TextChanged += delegate (object sender, EventArgs e)
            {
                if (((TextBox)sender).Text.Length > 0)                
                    textBox.ForeColor = foreColor;
            };
        }        
    }
}
