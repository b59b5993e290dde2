using System;
using System.Drawing;
using System.Windows.Forms;

namespace QlmControls.v10
{
    /// <summary>
    /// Asks for the authorization code that the licence server sent by e-mail. The message of the
    /// server's answer is shown above the field; OK hands the code to the caller.
    /// </summary>
    public class QlmAuthorizationCodeFrm : wizardPopupForm
    {
        private Label lblMessage;
        private TextBox txtCode;
        private QlmButton btnOK;
        private QlmButton btnCancel;

        public QlmAuthorizationCodeFrm(string message)
        {
            InitializeComponent();
            this.lblMessage.Text = message ?? string.Empty;
        }

        /// <summary>
        /// The code that the user entered, trimmed.
        /// </summary>
        public string AuthorizationCode
        {
            get { return this.txtCode.Text.Trim(); }
        }

        /// <summary>
        /// Takes the look of the wizard that opens it.
        /// </summary>
        public void SetAppearance(Color foreColorControls, Color foreColorText, Color backColorButtons, Color formBackColor,
            Color backColorText, Color borderColorText, Color borderColorButtons, Color foreColorButtons,
            Color hoverBackColorButtons, Color hoverForeColorButtons, Color hoverColor, Font buttonsFont, Font labelsFont,
            Font textFont, Font titleFont, Color titleForeColor, Color titleBackColor, int buttonBorderRadius,
            Color? formBorderColor, int? formBorderWidth, int? formBorderRadius)
        {
            this.BackColor = formBackColor;
            this.lblMessage.ForeColor = foreColorControls;
            this.lblMessage.Font = labelsFont ?? this.lblMessage.Font;
            this.txtCode.ForeColor = foreColorText;
            this.txtCode.BackColor = backColorText;
            this.txtCode.Font = textFont ?? this.txtCode.Font;
            foreach (QlmButton button in new[] { this.btnOK, this.btnCancel })
            {
                button.NormalColor = backColorButtons;
                button.ActiveColor = backColorButtons;
                button.BorderColor = borderColorButtons;
                button.TextColor = foreColorButtons;
                button.HoverBackColor = hoverBackColorButtons;
                button.HoverForeColor = hoverForeColorButtons;
                button.TextFont = buttonsFont ?? button.TextFont;
                SetButtonBorderRadius(button, buttonBorderRadius, 20);
            }
            if (formBorderColor.HasValue)
                this.popupBorderColor = formBorderColor.Value;
            if (formBorderWidth.HasValue)
                this.PopupBorderWidth = formBorderWidth.Value;
            if (formBorderRadius.HasValue)
                this.PopupCornerRadius = formBorderRadius.Value;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.txtCode = new TextBox();
            this.btnOK = new QlmButton();
            this.btnCancel = new QlmButton();
            this.SuspendLayout();

            this.lblMessage.Location = new Point(20, 20);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(360, 60);

            this.txtCode.Location = new Point(20, 88);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new Size(360, 23);

            this.btnOK.Location = new Point(188, 130);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(92, 32);
            this.btnOK.Text = Properties.Resources.ButtonOK;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Location = new Point(288, 130);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(92, 32);
            this.btnCancel.Text = Properties.Resources.ButtonCancel;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.ClientSize = new Size(400, 180);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "QlmAuthorizationCodeFrm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Authorization Code";
            this.ResumeLayout(false);
        }
    }
}
