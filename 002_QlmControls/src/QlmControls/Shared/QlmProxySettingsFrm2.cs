using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

namespace QlmControls
{
    /// <summary>
    /// The proxy settings dialog: whether to use a proxy, its user, domain and password, and
    /// optionally its host and port. The caller reads the public fields after OK.
    /// </summary>
    public partial class QlmProxySettingsFrm2 : Form
    {
        public bool proxyEnabled;
        public string proxyUser;
        public string proxyDomain;
        public SecureString proxyPwd;
        public string proxyHost;
        public int proxyPort;
        public bool useProxyHost;

        internal CheckBox chkEnabled;
        internal TextBox txtUser;
        internal TextBox txtDomain;
        internal TextBox txtPassword;
        internal TextBox txtHost;
        internal NumericUpDown numPort;
        internal Button btnOK;
        internal Button btnCancel;

        public QlmProxySettingsFrm2(bool enabled, string user, string domain, SecureString pwd, string host, int port)
        {
            InitializeComponent();
            this.chkEnabled.Checked = enabled;
            this.txtUser.Text = user ?? string.Empty;
            this.txtDomain.Text = domain ?? string.Empty;
            this.txtPassword.Text = ToUnsecureString(pwd);
            this.txtHost.Text = host ?? string.Empty;
            this.numPort.Value = Math.Max(0, Math.Min(65535, port));
            UpdateControls();
        }

        public static SecureString ToSecureString(string text)
        {
            SecureString secure = new SecureString();
            foreach (char c in text ?? string.Empty)
                secure.AppendChar(c);
            secure.MakeReadOnly();
            return secure;
        }

        public static string ToUnsecureString(SecureString secure)
        {
            if (secure == null)
                return string.Empty;
            IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(secure);
            try
            {
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        private void UpdateControls()
        {
            bool on = this.chkEnabled.Checked;
            this.txtUser.Enabled = on;
            this.txtDomain.Enabled = on;
            this.txtPassword.Enabled = on;
            this.txtHost.Enabled = on;
            this.numPort.Enabled = on;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.proxyEnabled = this.chkEnabled.Checked;
            this.proxyUser = this.txtUser.Text.Trim();
            this.proxyDomain = this.txtDomain.Text.Trim();
            this.proxyPwd = ToSecureString(this.txtPassword.Text);
            this.proxyHost = this.txtHost.Text.Trim();
            this.proxyPort = (int)this.numPort.Value;
            // A host given with a port is used as the proxy; without one the system proxy is.
            this.useProxyHost = this.proxyHost.Length > 0 && this.proxyPort > 0;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private Label AddLabel(string text, int top)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(16, top + 3);
            label.Size = new Size(90, 20);
            this.Controls.Add(label);
            return label;
        }

        private TextBox AddTextBox(string name, int top)
        {
            TextBox box = new TextBox();
            box.Name = name;
            box.Location = new Point(110, top);
            box.Size = new Size(220, 23);
            this.Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.chkEnabled = new CheckBox();
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Text = "Use a proxy server";
            this.chkEnabled.Location = new Point(16, 12);
            this.chkEnabled.Size = new Size(300, 24);
            this.chkEnabled.CheckedChanged += (s, e) => UpdateControls();
            this.Controls.Add(this.chkEnabled);

            AddLabel("User", 44);
            this.txtUser = AddTextBox("txtUser", 44);
            AddLabel("Domain", 74);
            this.txtDomain = AddTextBox("txtDomain", 74);
            AddLabel("Password", 104);
            this.txtPassword = AddTextBox("txtPassword", 104);
            this.txtPassword.UseSystemPasswordChar = true;
            AddLabel("Host", 134);
            this.txtHost = AddTextBox("txtHost", 134);
            AddLabel("Port", 164);
            this.numPort = new NumericUpDown();
            this.numPort.Name = "numPort";
            this.numPort.Maximum = 65535;
            this.numPort.Location = new Point(110, 164);
            this.numPort.Size = new Size(90, 23);
            this.Controls.Add(this.numPort);

            this.btnOK = new Button();
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Location = new Point(162, 204);
            this.btnOK.Size = new Size(80, 28);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel = new Button();
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(250, 204);
            this.btnCancel.Size = new Size(80, 28);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(350, 248);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "QlmProxySettingsFrm2";
            this.Text = "Proxy Settings";
            this.ResumeLayout(false);
        }
    }
}
