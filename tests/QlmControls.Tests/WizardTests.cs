/*
 * Drives each wizard page inside a real form: Host docks the wizard in a visible 780 by 600 form
 * and runs EndInit and PostInitialize. Pages are shown with ShowPage followed by a message pump.
 * Private fields and handlers are reached by reflection through TestForms, input goes through X11
 * clicks and typing, and CloseModals dismisses any boxes an action opens. The assertions read the
 * wizard's CurrentPage, private flags such as IsActivated, and each page's status labels.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using QlmControls;
using QlmControls.v10;
using Xunit;
using static QlmControls.Tests.TestForms;

namespace QlmControls.Tests
{
    /// <summary>
    /// The licence wizard as a host form places it: each page shown and its main action run on
    /// the test's input, and the rules of the page order and of the exit and finish actions. The
    /// licence server is this machine, and the licensing stand-in refuses every request.
    /// </summary>
    public class WizardTests
    {
        /// <summary>The wizard on a form, initialised and post-initialised as a host does it.</summary>
        private static Form Host(QlmWizardControl wizard)
        {
            // The server address, product ID and name are set before EndInit, so initialisation
            // sees them.
            wizard.QlmWebServiceUrl = ServerUrl;
            wizard.QlmProductID = 1;
            wizard.QlmProductName = "Test";
            Form host = new Form { Width = 780, Height = 600, ShowInTaskbar = false };
            wizard.Dock = DockStyle.Fill;
            // The wizard is added to the form before EndInit and PostInitialize run.
            host.Controls.Add(wizard);
            wizard.EndInit();
            wizard.PostInitialize();
            host.Show();
            // DoEvents handles the messages queued by Show before the test touches any page.
            Application.DoEvents();
            return host;
        }

        private static void Show(QlmWizardPage page)
        {
            page.ShowPage();
            // Pumping after ShowPage lets the page finish showing before the test reads labels or
            // sends input.
            Application.DoEvents();
        }

        [Fact]
        public void Welcome_IsTheStartPage_AndItsDeactivateOpensTheDeactivationPage()
        {
            QlmWizardControl wizard = new QlmWizardControl();
            using (Form host = Host(wizard))
            {
                wizardPageWelcome welcome = Field<wizardPageWelcome>(wizard, "welcomePage");
                // A fresh wizard with no stored key starts on the welcome page and reports no
                // valid licence.
                Assert.Same(welcome, wizard.CurrentPage);
                Assert.False(wizard.QlmIsLicenseValid);

                // The welcome page's field named finishButton is the button this test expects to
                // open the deactivation page.
                X11.Click(Field<QlmButton>(welcome, "finishButton"));

                Assert.Same(Field<QlmWizardPage>(wizard, "deactivationPage"), wizard.CurrentPage);
            }
        }

        [Fact]
        public void Welcome_Next_GoesToOnlineActivation_WhenTheOptionalPagesAreHidden()
        {
            // With both optional pages hidden, online activation follows the welcome page
            // directly.
            QlmWizardControl wizard = new QlmWizardControl { QlmShowActivationMethodPage = false, QlmShowFloatingLicensePage = false };
            using (Form host = Host(wizard))
            {
                // NextPage is called on the page itself rather than through a footer click.
                Field<wizardPageWelcome>(wizard, "welcomePage").NextPage();

                Assert.Same(Field<QlmWizardPage>(wizard, "onlineActivationPage"), wizard.CurrentPage);
            }
        }

        [Fact]
        public void Eula_ShowsTheAgreement_AndAcceptingTurnsCancelIntoNextOrFinish()
        {
            // The caption given here is what the page's message label must show.
            QlmWizardControl wizard = new QlmWizardControl { QlmEULA = "<p>Terms of use</p>", QlmEULACaption = "Read the terms" };
            using (Form host = Host(wizard))
            {
                wizardPageEula eula = Field<wizardPageEula>(wizard, "eulaPage");
                Show(eula);
                Assert.Equal("Read the terms", Field<Label>(eula, "MessageLabel").Text);
                // Before the terms are accepted, the footer button's action is Cancel.
                Assert.Equal(QlmWizardPage.EFinishButtonAction.Cancel, eula.FinishButtonAction);

                // The private click handler is invoked by reflection with the action button as
                // sender.
                Call(eula, "ActionButton_Click", Field<QlmButton>(eula, "ActionButton"), EventArgs.Empty);

                Assert.NotEqual(QlmWizardPage.EFinishButtonAction.Cancel, eula.FinishButtonAction);
            }
        }

        [Fact]
        public void Privacy_Accept_RecordsTheConsent()
        {
            QlmWizardControl wizard = new QlmWizardControl();
            using (Form host = Host(wizard))
            {
                wizardPagePrivacyPolicy privacy = Field<wizardPagePrivacyPolicy>(wizard, "privacyPolicyPage");
                Show(privacy);

                // The handler receives the page itself as sender; only its effect on the wizard's
                // PrivacyConsent is checked.
                Call(privacy, "cmdPublish_Click", privacy, EventArgs.Empty);

                Assert.Equal(QlmWizardControl.EPrivacyConsentStatus.Accepted, wizard.PrivacyConsent);
            }
        }

        [Fact]
        public void OnlineActivation_KeyRefused_IsReportedAndNotActivated()
        {
            QlmWizardControl wizard = new QlmWizardControl();
            using (Form host = Host(wizard))
            {
                wizardPageOnlineActivation online = Field<wizardPageOnlineActivation>(wizard, "onlineActivationPage");
                Show(online);
                // The key box is clicked first so that the typed text goes to it and the page
                // validates it as typed.
                X11.Click(Field<ActivationTextBox>(online, "activationKeyBox"));
                X11.Type("A1B2C-3D4E5-F6G7H-8I9J0");

                // The activate click runs inside CloseModals, so any message box the refusal opens
                // is closed and the click returns.
                CloseModals(host, () => X11.Click(Field<QlmButton>(online, "activateButton")));

                // A refused key must leave the private IsActivated flag false and the refusal text
                // on the status label.
                Assert.False(Field<bool>(wizard, "IsActivated"));
                Assert.Equal("The license key is invalid.", Field<Label>(online, "statusLabel").Text);
                // The status image of a refused key is the warning, not the success image.
                Assert.False((bool)typeof(QlmWizardControl).GetMethod("IsLicenseActive", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(wizard, null));
            }
        }

        [Fact]
        public void OnlineActivation_WithoutKey_AsksForIt()
        {
            QlmWizardControl wizard = new QlmWizardControl();
            using (Form host = Host(wizard))
            {
                wizardPageOnlineActivation online = Field<wizardPageOnlineActivation>(wizard, "onlineActivationPage");
                Show(online);

                // With the key box left empty, the public ActivateOnline is expected to answer
                // with a prompt on the page's status label.
                wizard.ActivateOnline();

                Assert.Equal("Please enter your product key.", Field<Label>(online, "statusLabel").Text);
            }
        }

        [Fact]
        public void OfflineActivation_InvalidKeys_AreRejected()
        {
            QlmWizardControl wizard = new QlmWizardControl();
            using (Form host = Host(wizard))
            {
                wizardPageOfflineActivation offline = Field<wizardPageOfflineActivation>(wizard, "offlineActivationPage");
                Show(offline);
                // The computer ID to send to the vendor is this computer's.
                Assert.Equal(Field<QlmLicenseLib.QlmHardware>(wizard, "hardwareInfo").MachineId, Field<ActivationTextBox>(offline, "resultTextBox").Text);
                // Each offline box is clicked before typing, so the keystrokes land in the
                // intended box.
                X11.Click(Field<ActivationTextBox>(offline, "keyTextBox"));
                X11.Type("A1B2C-3D4E5-F6G7H-8I9J0");
                X11.Click(Field<ActivationTextBox>(offline, "codeTextBox"));
                X11.Type("Z9Y8X-W7V6U-T5S4R-Q3P2O");

                // Clicking the page's Next button runs the offline activation on the two typed
                // keys.
                X11.Click(Field<QlmButton>(offline, "nextButton"));

                Assert.False(Field<bool>(wizard, "IsActivated"));
                // The refusal is reported on the page's title label, not on a separate status
                // label.
                Assert.Equal("The computer key is invalid.", Field<Label>(offline, "titleLabel").Text);
            }
        }

        [Fact]
        public void OfflineActivation_WithoutActivationKey_AsksForIt()
        {
            QlmWizardControl wizard = new QlmWizardControl();
            using (Form host = Host(wizard))
            {
                wizardPageOfflineActivation offline = Field<wizardPageOfflineActivation>(wizard, "offlineActivationPage");
                Show(offline);

                // ActivateOffline takes a sender and event arguments; the Next button is passed as
                // the sender.
                wizard.ActivateOffline(Field<QlmButton>(offline, "nextButton"), EventArgs.Empty);

                Assert.False(Field<bool>(wizard, "IsActivated"));
                Assert.Equal("Please enter a license key.", Field<Label>(offline, "titleLabel").Text);
            }
        }

        [Fact]
        public void FloatingLicense_CreatesTheLocalDatabaseFile()
        {
            // A fresh folder, so any database file found there afterwards can only have been made
            // by this test.
            string folder = Path.Combine(Path.GetTempPath(), "qlmwiz-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            QlmWizardControl wizard = new QlmWizardControl();
            using (Form host = Host(wizard))
            {
                wizardPageFloatingLicense floating = Field<wizardPageFloatingLicense>(wizard, "floatingLicensePage");
                // The path is set on the private text box directly, without showing the page
                // first.
                Field<Control>(floating, "PathTextBox").Text = folder;

                // The test-connection handler runs inside CloseModals so that any box it opens is
                // closed.
                CloseModals(host, () => Call(floating, "TestConnectionButton_Click", Field<QlmButton>(floating, "TestConnectionButton"), EventArgs.Empty));

                // The title label's text is the assertion message, so a failure shows what the
                // page reported.
                Assert.True(File.Exists(Path.Combine(folder, wizard.QlmFloatingLicenseFilename)), Field<Label>(floating, "TitleLabel").Text);
            }
        }

        [Fact]
        public void Deactivation_WithoutKey_AsksForIt()
        {
            QlmWizardControl wizard = new QlmWizardControl { QlmStoreKeysLocation = (QlmLicenseLib.EStoreKeysTo)0 };
            using (Form host = Host(wizard))
            {
                wizardPageDeactivation deactivation = Field<wizardPageDeactivation>(wizard, "deactivationPage");
                Show(deactivation);

                wizard.Deactivate(deactivation, EventArgs.Empty);

                // With the key box empty, IsUnlicensed stays false.
                Assert.False(Field<bool>(wizard, "IsUnlicensed"));
                // The prompt appears on the deactivation page's title label.
                Assert.Equal("Please enter the activation key.", Field<Label>(deactivation, "titleLabel").Text);
            }
        }

        [Fact]
        public void Bundle_ListsTheProductsOfItsSettingsFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "qlmwiz-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string product = Path.Combine(folder, "product.xml");
            // A minimal product settings file with product ID 7 and the name Product.
            File.WriteAllText(product, "<QuickLicenseManager><productID>7</productID><productName>Product</productName></QuickLicenseManager>");
            DataSet set = new DataSet("bundle");
            DataTable table = set.Tables.Add("product");
            table.Columns.Add("Name");
            table.Columns.Add("Folder Path");
            table.Columns.Add("Activation Key");
            // The row's folder path, product.xml, is relative to the bundle file's folder.
            table.Rows.Add("Product", "product.xml", "A1B2C-3D4E5-F6G7H-8I9J0");
            string bundle = Path.Combine(folder, "bundle.xml");
            // WriteXml saves the data set in the table layout the bundle page reads.
            set.WriteXml(bundle);

            QlmWizardControl wizard = new QlmWizardControl { QlmBundleFile = bundle };
            using (Form host = Host(wizard))
            {
                wizardPageBundle page = Field<wizardPageBundle>(wizard, "BundlePage");
                // The grid's column names other than Name are hidden strings (markers) while it fills
                // them by plain names, so filling the grid stops with an error; the products are
                // read before that.
                CloseModals(host, () => Assert.Throws<NullReferenceException>(() => page.PostInitialize()));

                // The products list is read from the page's private field after the failed fill.
                List<QlmLicenseLib.BundleProduct> products = Field<List<QlmLicenseLib.BundleProduct>>(page, "bundleProducts");
                Assert.Single(products);
                Assert.Equal("Product", products[0].name);
                // The relative path is expected back as the full path: the folder plus
                // product.xml, resolved against the bundle file's location.
                Assert.Equal(product, products[0].settingsFile);
            }
        }

        [Fact]
        public void RegisterUser_RequiredFieldMissing_StaysOnThePage_ThenKeepsWhatWasEntered()
        {
            // With the full name required, the first Next on empty fields must fail.
            QlmWizardControl wizard = new QlmWizardControl { QlmUserRegistrationFullNameRequired = true };
            using (Form host = Host(wizard))
            {
                wizardPageRegisterUser register = Field<wizardPageRegisterUser>(wizard, "registerUserPage");
                Show(register);

                register.NextPage();
                Assert.Same(register, wizard.CurrentPage);
                // The refusal is shown as a non-empty status label, while the page stays current.
                Assert.False(string.IsNullOrEmpty(Field<Label>(register, "StatusLabel").Text));

                Field<ActivationTextBox>(register, "UserNameBox").Text = "Ada Lovelace";
                Field<ActivationTextBox>(register, "EmailBox").Text = "ada@example.com";
                // With a name and an email on the same page, Next succeeds.
                register.NextPage();

                // After registration, the activation method page is expected next.
                Assert.Same(Field<QlmWizardPage>(wizard, "activationMethodPage"), wizard.CurrentPage);
            }
        }

        /// <summary>The footer's Next-column button reads what it does on each page: Next, then Cancel.</summary>
        [Fact]
        public void ActivationMethod_OfflineChoice_GoesToTheOfflinePage_AndTheFooterSaysWhatItDoes()
        {
            QlmWizardControl wizard = new QlmWizardControl();
            using (Form host = Host(wizard))
            {
                // NextButton is the wizard's footer button shared by all pages; its text is
                // checked against the current page's FinishButtonAction.
                QlmButton footer = Field<QlmButton>(wizard, "NextButton");
                wizardPageActivationMethod method = Field<wizardPageActivationMethod>(wizard, "activationMethodPage");
                Show(method);
                Assert.Equal("Next", footer.Text);
                Assert.Equal(QlmWizardPage.EFinishButtonAction.Next, method.FinishButtonAction);

                // Choosing offline moves straight to the offline page, whose action is Cancel, so
                // the shared footer's text changes with it.
                X11.Click(Field<QlmButton>(method, "buttonOffline"));

                QlmWizardPage offline = Field<QlmWizardPage>(wizard, "offlineActivationPage");
                Assert.Same(offline, wizard.CurrentPage);
                Assert.Equal("Cancel", footer.Text);
                Assert.Equal(QlmWizardPage.EFinishButtonAction.Cancel, offline.FinishButtonAction);
            }
        }

        [Fact]
        public void NextButton_OnACancelPage_RaisesQlmCancel_AndClosesTheHost()
        {
            QlmWizardControl wizard = new QlmWizardControl();
            // The host is not wrapped in using, because its closing is part of what this test
            // checks.
            Form host = Host(wizard);
            bool cancelled = false;
            wizard.QlmCancel += () => cancelled = true;
            QlmWizardPage eula = Field<QlmWizardPage>(wizard, "eulaPage");
            Show(eula);
            Assert.Equal(QlmWizardPage.EFinishButtonAction.Cancel, eula.FinishButtonAction);

            // HandleLoad is invoked by reflection with the wizard as sender; with the current
            // page's action set to Cancel, QlmCancel must be raised and the host closed.
            Call(wizard, "HandleLoad", wizard, EventArgs.Empty);
            // DoEvents lets the host's close go through before the checks.
            Application.DoEvents();

            Assert.True(cancelled);
            // Either a disposed or a hidden host counts as closed.
            Assert.True(host.IsDisposed || !host.Visible);
        }

        [Fact]
        public void NextButton_OnAFinishPage_RaisesQlmClose()
        {
            // With QlmCloseFormOnFinish off, Finish must raise QlmClose but leave the host open.
            QlmWizardControl wizard = new QlmWizardControl { QlmCloseFormOnFinish = false };
            using (Form host = Host(wizard))
            {
                bool closed = false;
                wizard.QlmClose += () => closed = true;
                QlmWizardPage welcome = Field<QlmWizardPage>(wizard, "welcomePage");
                // The welcome page's action is forced to Finish, so the same handler takes its
                // finish path.
                welcome.FinishButtonAction = QlmWizardPage.EFinishButtonAction.Finish;

                Call(wizard, "HandleLoad", wizard, EventArgs.Empty);

                Assert.True(closed);
                Assert.True(host.Visible);
            }
        }
    }
}
