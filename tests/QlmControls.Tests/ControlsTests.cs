/*
 * Hosts the licensing controls in forms, or opens the dialogs, and drives them through their
 * handlers, their private fields looked up by name and simulated input. Each test then checks the
 * texts they show. The statically imported TestForms helpers supply Field, Call, CloseModals and
 * ServerUrl. CloseModals runs an action while closing the modal boxes that it raises and returns
 * their texts. Test parallelisation is turned off for the whole assembly because every open form
 * lands in the shared Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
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
        /// <summary>
        /// The host is shown and its messages pumped once, so the control's handles and load logic
        /// exist before the test touches it.
        /// </summary>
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
            // The product ID and name are set so that the missing-key check passes and the request
            // reaches the server.
            QlmActivationControl control = new QlmActivationControl { QlmWebServiceUrl = ServerUrl, QlmProductID = 1, QlmProductName = "Test" };
            using (Form host = Host(control))
            {
                string reported = null;
                // The event argument's message is captured so it can be compared with the label
                // afterwards.
                control.QlmActivate += (sender, args) => reported = args.message;
                Field<TextBox>(control, "txtLicenseKey").Text = "A1B2C-3D4E5-F6G7H-8I9J0";

                // Activate is called directly as a handler instead of through a button click.
                control.Activate(control, EventArgs.Empty);

                string result = Field<Label>(control, "lblResult").Text;
                Assert.Contains("refused", result);
                Assert.StartsWith("The activation failed.", result);
                // The raised event carries the same text the label shows.
                Assert.Equal(result, reported);
            }
        }

        [Fact]
        public void ActivationControl_WithoutKey_AsksForOne()
        {
            // With no key typed, the control reports the missing key before using the server.
            QlmActivationControl control = new QlmActivationControl { QlmWebServiceUrl = ServerUrl };
            using (Form host = Host(control))
            {
                control.Activate(control, EventArgs.Empty);

                Assert.Equal("Please enter a license key.", Field<Label>(control, "lblResult").Text);
            }
        }

        [Fact]
        public void ExpressControl_TypedInvalidKey_IsReportedInvalid()
        {
            QlmExpressLicenseValidationControl control = new QlmExpressLicenseValidationControl { QlmProductID = 1, QlmProductName = "Test" };
            using (Form host = Host(control))
            {
                // Any exception that reaches the UI thread's handler is recorded, so a crash
                // during input fails the test instead of only showing a dialog.
                Exception thrown = null;
                System.Threading.ThreadExceptionEventHandler onThrow = (sender, args) => thrown = args.Exception;
                Application.ThreadException += onThrow;
                try
                {
                    X11.Click(Field<TextBox>(control, "txtActivationKey"));
                    X11.Type("NOT-A-VALID-KEY");
                    X11.Click(Field<Button>(control, "btnContinue"));
                }
                finally
                {
                    // The handler is detached even when input throws, so later tests are not
                    // affected by it.
                    Application.ThreadException -= onThrow;
                }

                // Nothing reached the thread-exception handler while the key was typed and
                // Continue was pressed.
                Assert.Null(thrown);
                Assert.EndsWith("The license key NOT-A-VALID-KEY is invalid.", Field<Label>(control, "lblMessage").Text);
            }
        }

        [Fact]
        public void ProxySettings_AreShownAgainWhenTheDialogReopens()
        {
            QlmActivationControl control = new QlmActivationControl();
            using (Form host = Host(control))
            {
                List<QlmProxySettingsFrm2> opened = new List<QlmProxySettingsFrm2>();
                // The timer ticks inside the modal loop of each proxy dialog, finds the dialog
                // through Application.OpenForms and answers it.
                using (Timer timer = new Timer { Interval = 200 })
                {
                    timer.Tick += (sender, args) =>
                    {
                        foreach (Form form in Application.OpenForms)
                        {
                            QlmProxySettingsFrm2 dialog = form as QlmProxySettingsFrm2;
                            // A dialog seen on an earlier tick is skipped, so each opening is
                            // handled only once.
                            if (dialog == null || opened.Contains(dialog))
                                continue;
                            opened.Add(dialog);
                            // The first dialog is filled in and confirmed with OK. The second is
                            // only closed, so its fields still show whatever the control passed
                            // back in.
                            if (opened.Count == 1)
                            {
                                Field<CheckBox>(dialog, "chkEnabled").Checked = true;
                                Field<TextBox>(dialog, "txtUser").Text = "alice";
                                Field<TextBox>(dialog, "txtHost").Text = "127.0.0.1";
                                Field<NumericUpDown>(dialog, "numPort").Value = 3128;
                                Field<Button>(dialog, "btnOK").PerformClick();
                            }
                            else
                                dialog.Close();
                            // At most one dialog is handled per tick.
                            return;
                        }
                    };
                    timer.Start();
                    Button proxy = Field<Button>(control, "btnProxy");
                    // The two clicks open the dialog twice in a row, and each PerformClick returns
                    // once its dialog closes.
                    proxy.PerformClick();
                    proxy.PerformClick();
                }

                // The fields are read from the second, already closed dialog, whose controls still
                // hold their values.
                Assert.Equal(2, opened.Count);
                Assert.Equal("alice", Field<TextBox>(opened[1], "txtUser").Text);
                Assert.Equal("127.0.0.1", Field<TextBox>(opened[1], "txtHost").Text);
                Assert.Equal(3128, Field<NumericUpDown>(opened[1], "numPort").Value);
            }
        }

        [Fact]
        public void WebBasicControl_OnlineActivation_EndsWithServerRefusalShown()
        {
            QlmWebBasicActivationControl control = new QlmWebBasicActivationControl { QlmWebServiceUrl = ServerUrl, QlmProductID = 1, QlmProductName = "Test" };
            using (Form host = Host(control))
            {
                Field<TextBox>(control, "txtActivationKey").Text = "A1B2C-3D4E5-F6G7H-8I9J0";

                // The refusal can appear either in the label or in a message box, so the boxes'
                // texts are collected too.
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
        public void FloatingLicense_AKeyStoredForThisComputer_IsNotActivatedWithoutValidating()
        {
            string folder = Path.Combine(Path.GetTempPath(), "qlmfloat-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // EndInit and PostInitialize are called by hand, as a designer-built form would, so
            // that the floating-licence page exists.
            QlmWizardControl wizard = new QlmWizardControl { QlmWebServiceUrl = ServerUrl, QlmProductID = 1, QlmProductName = "Test", QlmFloatingLicenseCheckBoxVisible = true, QlmFloatingLicenseCheckBoxDefaultState = true };
            wizard.EndInit();
            wizard.PostInitialize();
            using (Form host = Host(wizard))
            {
                wizardPageFloatingLicense floating = Field<wizardPageFloatingLicense>(wizard, "floatingLicensePage");
                Field<Control>(floating, "PathTextBox").Text = folder;
                // The connection test may raise message boxes. CloseModals dismisses them so that
                // the click returns.
                CloseModals(host, () => Field<QlmButton>(floating, "TestConnectionButton").PerformClick());
                // The key is set only after the store folder was tested, which puts it in the
                // store's computer list.
                wizard.QlmActivationKey = "A1B2C-3D4E5-F6G7H-8I9J0";

                // The wizard puts the key in the store's computer list although it never validated.
                Assert.False((bool)Call(wizard, "ValidateFloatingLicense"));
                // GetActivationStatus takes one argument, passed as null through reflection.
                Assert.Equal(QlmActivationStatus.NotActivated, Call(wizard, "GetActivationStatus", new object[] { null }));
            }
        }

        [Fact]
        public void DeactivateForm_Load_ListsNoLicencesWhenTheServerRefuses()
        {
            using (QlmDeactivateFrm frm = new QlmDeactivateFrm(new QlmLicense(), string.Empty, Environment.MachineName))
            {
                // Showing the form runs its Load handler, which queries the server. CloseModals
                // dismisses any boxes that Load raises.
                CloseModals(frm, () => { frm.Show(); Application.DoEvents(); });

                Assert.Empty(Field<ListView>(frm, "lvLicenseList").Items);
                // When the server refuses, the list stays empty and the text box explains that no
                // licence matched.
                Assert.Equal("The serial number does not match a license on this computer.", Field<TextBox>(frm, "tbLicenses").Text);
            }
        }

        [Fact]
        public void CustomerInformationForm_FlagsEachMissingFieldUntilFilled_ThenReturnsTheServerRefusal()
        {
            using (CustomerInformationFrm frm = new CustomerInformationFrm())
            {
                ErrorProvider errors = Field<ErrorProvider>(frm, "errorProvider1");
                Control lastName = Field<Control>(frm, "edtLastName");
                Control email = Field<Control>(frm, "edtEMailAddress");
                Button ok = Field<Button>(frm, "btnOK");
                List<string> flagged = new List<string>();
                string response = null;
                bool closedWithOk = false;
                // The timer runs inside the modal Show and presses OK three times, filling one
                // missing field after each press.
                using (Timer timer = new Timer { Interval = 300 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // Stopped first so that the tick runs only once even though it pumps
                        // messages.
                        timer.Stop();
                        ok.PerformClick();
                        // Each entry records the error-provider marks of the last-name and email
                        // fields, joined by "|".
                        flagged.Add(errors.GetError(lastName) + "|" + errors.GetError(email));
                        lastName.Text = "Doe";
                        ok.PerformClick();
                        flagged.Add(errors.GetError(lastName) + "|" + errors.GetError(email));
                        email.Text = "doe@test.example";
                        ok.PerformClick();
                    };
                    timer.Start();
                    // Show blocks until the third OK closes the form, and then returns the
                    // server's response through out.
                    closedWithOk = frm.Show(new QlmLicense(), ServerUrl, Environment.MachineName, string.Empty, null, out response);
                }

                // Each OK marks the first missing field only, and a filled field loses its mark.
                Assert.Equal(new[] { "s56051|", "|s55857" }, flagged);
                // After the email is filled in, its mark is cleared.
                Assert.Equal(string.Empty, errors.GetError(email));
                Assert.True(closedWithOk);
                Assert.Contains("refused", response);
            }
        }

        [Fact]
        public void CheckForUpdatesForm_DownloadWithoutUrl_ReportsTheError()
        {
            using (QlmCheckForUpdatesFrm frm = new QlmCheckForUpdatesFrm(new QlmLicense(), "2.0", string.Empty, "notes", false))
            {
                frm.Show();
                // The click handler is called through reflection and then raises message boxes,
                // whose texts are collected.
                List<string> shown = CloseModals(frm, () => Call(frm, "btnDownload_Click", frm, EventArgs.Empty));

                // An empty address is no URI: the dialog shows the error under its (hidden) caption.
                Assert.Contains("m123", shown);
                Assert.Contains(shown, t => t != null && t.Contains("URI"));
                // After the failure the download button is enabled again.
                Assert.True(Field<QlmButton>(frm, "btnDownload").Enabled);
            }
        }

        [Fact]
        public void DropDown_EndInit_SelectsTheFirstItem()
        {
            QlmDropDown dropDown = new QlmDropDown();
            dropDown.Items.AddRange(new object[] { "Access", "XML" });
            dropDown.BeginInit();
            // EndInit selects the first item because the list is filled before initialisation
            // ends.
            dropDown.EndInit();
            // A list filled only after initialisation ends has nothing to select yet.
            QlmDropDown empty = new QlmDropDown();
            empty.BeginInit();
            // The empty drop-down goes through the same BeginInit and EndInit with no items, so
            // nothing gets selected.
            empty.EndInit();
            using (Form host = Host(dropDown))
            {
                Assert.Equal("Access", dropDown.SelectedItem);
                Assert.Equal(Color.Black, dropDown.ForeColor);
                // Setting selectedIndex changes SelectedItem to the item at that position.
                dropDown.selectedIndex = 1;
                Assert.Equal("XML", dropDown.SelectedItem);
            }
        }
    }
}
