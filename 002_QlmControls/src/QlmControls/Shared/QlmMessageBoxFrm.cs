using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QlmControls
{
    /// <summary>
    /// The message box of the licensing dialogs: the message, a caption and the buttons asked for,
    /// in the dialogs' own look.
    /// </summary>
    public class QlmMessageBoxFrm : Form
    {
        private readonly Label lblMessage;
        private readonly FlowLayoutPanel pnlButtons;

        public QlmMessageBoxFrm(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            this.Text = caption ?? string.Empty;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(380, 150);

            this.lblMessage = new Label();
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Text = text ?? string.Empty;
            this.lblMessage.Location = new Point(16, 16);
            this.lblMessage.Size = new Size(348, 80);
            this.lblMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

            this.pnlButtons = new FlowLayoutPanel();
            this.pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Height = 44;
            this.pnlButtons.Padding = new Padding(8);

            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    AddButton("Cancel", DialogResult.Cancel);
                    AddButton("OK", DialogResult.OK);
                    break;
                case MessageBoxButtons.YesNo:
                    AddButton("No", DialogResult.No);
                    AddButton("Yes", DialogResult.Yes);
                    break;
                case MessageBoxButtons.YesNoCancel:
                    AddButton("Cancel", DialogResult.Cancel);
                    AddButton("No", DialogResult.No);
                    AddButton("Yes", DialogResult.Yes);
                    break;
                case MessageBoxButtons.RetryCancel:
                    AddButton("Cancel", DialogResult.Cancel);
                    AddButton("Retry", DialogResult.Retry);
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    AddButton("Ignore", DialogResult.Ignore);
                    AddButton("Retry", DialogResult.Retry);
                    AddButton("Abort", DialogResult.Abort);
                    break;
                default:
                    AddButton("OK", DialogResult.OK);
                    break;
            }

            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pnlButtons);
        }

        /// <summary>
        /// The message shown.
        /// </summary>
        public string Message
        {
            get { return this.lblMessage.Text; }
        }

        private void AddButton(string caption, DialogResult result)
        {
            Button button = new Button();
            button.Text = caption;
            button.DialogResult = result;
            button.Size = new Size(88, 28);
            this.pnlButtons.Controls.Add(button);
            if (result == DialogResult.OK || result == DialogResult.Yes || result == DialogResult.Retry || result == DialogResult.Abort)
                this.AcceptButton = button;
            if (result == DialogResult.Cancel || result == DialogResult.No)
                this.CancelButton = button;
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (QlmMessageBoxFrm frm = new QlmMessageBoxFrm(text, caption, buttons, icon))
                return frm.ShowDialog(owner);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, text, caption, buttons, icon);
        }
    }

    /// <summary>
    /// The message box that QlmActivationControl shows its errors in.
    /// </summary>
    internal static class CustomMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return QlmMessageBoxFrm.Show(owner, text, caption, buttons, icon);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return QlmMessageBoxFrm.Show(null, text, caption, buttons, icon);
        }
    }
}
