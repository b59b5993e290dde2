using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using QlmControls.v10;
using QlmLicenseLib;
using Xunit;
using static QlmControls.Tests.TestForms;

// The forms of all test classes share Application.OpenForms: the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QlmControls.Tests
{
    /// <summary>
    /// The licensing controls and dialogs, each opened in a window and driven through its own code.
    /// The licence server is this machine, and the licensing stand-in refuses every request.
    /// </summary>
    public class ControlsTests
    {
        private static Form Host(Control control)
        {
            Form host = new Form { Width = 640, Height = 480, ShowInTaskbar = false };
            host.Controls.Add(control);
            host.Show();
            Application.DoEvents();
            return host;
        }

        [Fact]
        public void ActivationControl_OnlineActivation_EndsWithServerRefusalShown()
        {
            QlmActivationControl control = new QlmActivationControl { QlmWebServiceUrl = ServerUrl, QlmProductID = 1, QlmProductName = "Test" };
            using (Form host = Host(control))
            {
                string reported = null;
                control.QlmActivate += (sender, args) => reported = args.message;
                Field<TextBox>(control, "txtLicenseKey").Text = "A1B2C-3D4E5-F6G7H-8I9J0";

                control.Activate(control, EventArgs.Empty);

                string result = Field<Label>(control, "lblResult").Text;
                Assert.Contains("refused", result);
                Assert.StartsWith("The activation failed.", result);
                Assert.Equal(result, reported);
            }
        }

        [Fact]
        public void ActivationControl_WithoutKey_AsksForOne()
        {
            QlmActivationControl control = new QlmActivationControl { QlmWebServiceUrl = ServerUrl };
            using (Form host = Host(control))
            {
                control.Activate(control, EventArgs.Empty);

                Assert.Equal("Please enter a license key.", Field<Label>(control, "lblResult").Text);
            }
        }

        [Fact]
        public void ExpressControl_InvalidKey_IsReportedInvalid()
        {
            QlmExpressLicenseValidationControl control = new QlmExpressLicenseValidationControl { QlmProductID = 1, QlmProductName = "Test" };
            using (Form host = Host(control))
            {
                Field<TextBox>(control, "txtActivationKey").Text = "NOT-A-VALID-KEY";

                control.Activate(control, EventArgs.Empty);

                Assert.StartsWith("The license key is not valid.", Field<Label>(control, "lblMessage").Text);
            }
        }

        [Fact]
        public void WebBasicControl_OnlineActivation_EndsWithServerRefusalShown()
        {
            QlmWebBasicActivationControl control = new QlmWebBasicActivationControl { QlmWebServiceUrl = ServerUrl, QlmProductID = 1, QlmProductName = "Test" };
            using (Form host = Host(control))
            {
                Field<TextBox>(control, "txtActivationKey").Text = "A1B2C-3D4E5-F6G7H-8I9J0";

                List<string> shown = CloseModals(host, () => control.Activate(control, EventArgs.Empty));

                string result = Field<Label>(control, "lblActivationResult").Text;
                Assert.True(result.Contains("refused") || shown.Exists(t => t.Contains("refused")), result);
            }
        }

        [Fact]
        public void WebBasicControl_WithoutKey_ReportsTheMissingKey()
        {
            QlmWebBasicActivationControl control = new QlmWebBasicActivationControl { QlmWebServiceUrl = ServerUrl };
            using (Form host = Host(control))
            {
                control.Activate(control, EventArgs.Empty);

                // The text table of this control is hidden: the message is its name.
                Assert.Equal("ActivationResult_NoActivationKey", Field<Label>(control, "lblActivationResult").Text);
            }
        }

        [Fact]
        public void DeactivateForm_Load_ListsNoLicencesWhenTheServerRefuses()
        {
            using (QlmDeactivateFrm frm = new QlmDeactivateFrm(new QlmLicense(), string.Empty, Environment.MachineName))
            {
                CloseModals(frm, () => { frm.Show(); Application.DoEvents(); });

                Assert.Empty(Field<ListView>(frm, "lvLicenseList").Items);
                Assert.Equal("The serial number does not match a license on this computer.", Field<TextBox>(frm, "tbLicenses").Text);
            }
        }

        [Fact]
        public void CustomerInformationForm_EmptyLastName_IsFlaggedAndTheFormStaysOpen()
        {
            using (CustomerInformationFrm frm = new CustomerInformationFrm())
            {
                frm.Show();
                Call(frm, "btnOK_Click", frm, EventArgs.Empty);

                Assert.Equal("s56051", Field<ErrorProvider>(frm, "errorProvider1").GetError(Field<Control>(frm, "edtLastName")));
                Assert.True(frm.Visible);
            }
        }

        [Fact]
        public void CustomerInformationForm_Ok_SendsToTheServerAndReturnsItsRefusal()
        {
            using (CustomerInformationFrm frm = new CustomerInformationFrm())
            {
                string response = null;
                bool ok = false;
                using (Timer timer = new Timer { Interval = 300 })
                {
                    timer.Tick += (s, e) =>
                    {
                        timer.Stop();
                        Field<Control>(frm, "edtLastName").Text = "Doe";
                        Field<Control>(frm, "edtEMailAddress").Text = "doe@test.example";
                        Call(frm, "btnOK_Click", frm, EventArgs.Empty);
                    };
                    timer.Start();
                    ok = frm.Show(new QlmLicense(), ServerUrl, Environment.MachineName, string.Empty, null, out response);
                }

                Assert.True(ok);
                Assert.Contains("refused", response);
            }
        }

        [Fact]
        public void UserPasswordForm_ReturnsWhatTheUserEntered()
        {
            using (QlmUserPwdFrm frm = new QlmUserPwdFrm("jane"))
            {
                frm.Show();
                Field<ActivationTextBox>(frm, "PasswordTextBox").Text = "secret";

                Assert.Equal("jane", frm.User);
                Assert.Equal("secret", new System.Net.NetworkCredential(string.Empty, frm.Password).Password);
            }
        }

        [Fact]
        public void BundleProductInfo_ShowsTheProduct()
        {
            BundleProduct product = new BundleProduct { name = "Bundle A", numLicenses = 3, expiryDate = new DateTime(2030, 1, 2) };
            using (QlmBundleProductInfo frm = new QlmBundleProductInfo(product, false))
            {
                frm.Show();

                Assert.Equal("Bundle A", Field<Label>(frm, "ProductNameLabel").Text);
                Assert.Equal("3", Field<Label>(frm, "LicenseCountLabel").Text);
            }
        }

        [Fact]
        public void CheckForUpdatesForm_DownloadWithoutUrl_ReportsTheError()
        {
            using (QlmCheckForUpdatesFrm frm = new QlmCheckForUpdatesFrm(new QlmLicense(), "2.0", string.Empty, "notes", false))
            {
                frm.Show();
                List<string> shown = CloseModals(frm, () => Call(frm, "btnDownload_Click", frm, EventArgs.Empty));

                // An empty address is no URI: the dialog shows the error under its (hidden) caption.
                Assert.Contains("m123", shown);
                Assert.Contains(shown, t => t != null && t.Contains("URI"));
                Assert.True(Field<QlmButton>(frm, "btnDownload").Enabled);
            }
        }

        [Fact]
        public void Parts_OpenAndDropDownSelectsItsFirstItem()
        {
            QlmDropDown dropDown = new QlmDropDown();
            dropDown.Items.AddRange(new object[] { "Access", "XML" });
            dropDown.BeginInit();
            dropDown.EndInit();
            Panel panel = new Panel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { dropDown, new QlmSeparator(), new PanelEx(), new QlmLicenseWizard.LoadingOverlayControl() });
            using (Form host = Host(panel))
            {
                Assert.Equal("Access", dropDown.SelectedItem);
            }
        }
    }
}
