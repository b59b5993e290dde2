/*
 * Builds one window around a tab control: three tabs each hold one licensing control, filled to
 * its tab and given the same product ID and name, with the local service address set on the
 * activation and web activation controls. A fourth tab lays out smaller parts at fixed points,
 * plus two buttons that open dialogs on demand. Each control's close event closes the whole
 * window. Both dialogs receive the single QlmLicense held by the form, so they work on the same
 * licence object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QlmControls;
using QlmControls.v10;
using QlmLicenseLib;
using QlmLicenseWizard;

namespace QlmControls.Example
{
    /// <summary>
    /// Hosts the licensing controls of QlmControls the way a program that uses the library does, and
    /// opens the dialogs that no screen of the licence wizard opens. The licence server is this
    /// machine (127.0.0.1); it refuses every activation.
    /// </summary>
    internal static class Program
    {
        private const string WebServiceUrl = "http://127.0.0.1:8181/qlmservice.asmx";

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread for its modal dialogs
        /// and COM-based parts.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // This has to run before any control is created, or the controls keep the unthemed
            // look.
            Application.EnableVisualStyles();
            Application.Run(new ExampleForm());
        }

        private sealed class ExampleForm : Form
        {
            /// <summary>
            /// Created with the form and handed to both dialogs below, so they share one licence
            /// object.
            /// </summary>
            private readonly QlmLicense license = new QlmLicense();

            public ExampleForm()
            {
                Text = "QlmControls example";
                ClientSize = new Size(560, 420);
                StartPosition = FormStartPosition.CenterScreen;

                TabControl tabs = new TabControl { Dock = DockStyle.Fill };

                QlmActivationControl activation = new QlmActivationControl { Dock = DockStyle.Fill };
                activation.QlmProductID = 1;
                activation.QlmProductName = "Example";
                activation.QlmWebServiceUrl = WebServiceUrl;
                // Each report from the activation control overwrites the window title with its
                // message.
                activation.QlmActivate += (sender, args) => Text = "Activation: " + args.message;
                // The form's parameterless Close is bound straight to the event, so closing any of
                // these controls closes the whole example.
                activation.QlmClose += Close;
                AddTab(tabs, "Activation", activation);

                QlmExpressLicenseValidationControl express = new QlmExpressLicenseValidationControl { Dock = DockStyle.Fill };
                express.QlmProductID = 1;
                express.QlmProductName = "Example";
                express.QlmClose += Close;
                AddTab(tabs, "Key validation", express);

                QlmWebBasicActivationControl web = new QlmWebBasicActivationControl { Dock = DockStyle.Fill };
                web.QlmProductID = 1;
                web.QlmProductName = "Example";
                web.QlmWebServiceUrl = WebServiceUrl;
                web.QlmClose += Close;
                AddTab(tabs, "Web activation", web);

                TabPage parts = new TabPage("Parts");
                // The parts on this tab have no Dock, so these locations are absolute pixels
                // within the tab page.
                QlmDropDown dropDown = new QlmDropDown { Location = new Point(16, 16), Size = new Size(240, 36), ForeColor = SystemColors.ControlText };
                dropDown.Items.AddRange(new object[] { "Access", "SQL Server", "XML" });
                dropDown.RegisterEvents();
                dropDown.SelectedIndex = 0;
                QlmSeparator separator = new QlmSeparator { Location = new Point(16, 64), Size = new Size(500, 2) };
                PanelEx panel = new PanelEx { Location = new Point(16, 80), Size = new Size(240, 60), BorderStyle = BorderStyle.FixedSingle };
                TextBox key = new TextBox { Location = new Point(8, 16), Width = 220 };
                // Init is an extension method from one of the imported namespaces, since TextBox
                // itself has no such member.
                key.Init("Enter a license key", SystemColors.WindowText);
                panel.Controls.Add(key);
                LoadingOverlayControl overlay = new LoadingOverlayControl { Location = new Point(280, 80), Size = new Size(240, 140) };
                Button deactivate = new Button { Text = "Deactivate...", Location = new Point(16, 160), Size = new Size(150, 30) };
                deactivate.Click += (s, e) =>
                {
                    // The using block disposes the dialog once the modal ShowDialog returns; the
                    // form is its owner.
                    using (QlmDeactivateFrm frm = new QlmDeactivateFrm(license, string.Empty, Environment.MachineName))
                        frm.ShowDialog(this);
                };
                Button customer = new Button { Text = "Customer information...", Location = new Point(16, 200), Size = new Size(180, 30) };
                customer.Click += (s, e) =>
                {
                    string response;
                    using (CustomerInformationFrm frm = new CustomerInformationFrm())
                    {
                        // This Show overload belongs to the dialog class: it returns whether the
                        // user confirmed and hands back the response through the out parameter.
                        bool ok = frm.Show(license, WebServiceUrl, Environment.MachineName, string.Empty, this, out response);
                        Console.WriteLine("Customer information: {0}, {1}", ok ? "OK" : "cancelled", response);
                    }
                };
                parts.Controls.AddRange(new Control[] { dropDown, separator, panel, overlay, deactivate, customer });
                tabs.TabPages.Add(parts);

                Controls.Add(tabs);
            }

            /// <summary>
            /// Each control gets a page of its own; being docked to fill, it takes the whole page.
            /// </summary>
            private static void AddTab(TabControl tabs, string caption, Control control)
            {
                TabPage page = new TabPage(caption);
                page.Controls.Add(control);
                tabs.TabPages.Add(page);
            }
        }
    }
}
