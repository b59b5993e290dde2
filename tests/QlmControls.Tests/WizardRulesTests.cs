/*
 * Exercises three rules without showing any page: the total of the welcome page's remaining-days
 * bar, the contents and colour of the licence-details window, and the static key-options check.
 * Each wizard is given the local server address, product 1 and a zero trial duration, then taken
 * through EndInit and PostInitialize. Private members are read and invoked by reflection through
 * the TestForms helpers.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using QlmControls;
using QlmControls.v10;
using QlmLicenseLib;
using Xunit;
using static QlmControls.Tests.TestForms;

namespace QlmControls.Tests
{
    /// <summary>
    /// The rules that the wizard's licence details rest on: the day count taken from the licence's
    /// activation and expiry dates, the licence count shown, and the check of the keys' options.
    /// </summary>
    public class WizardRulesTests
    {
        /// <summary>The wizard initialised as a host does it, on no form: the rules need no page shown.</summary>
        private static QlmWizardControl Wizard()
        {
            QlmWizardControl wizard = new QlmWizardControl { QlmWebServiceUrl = ServerUrl, QlmProductID = 1, QlmTrialKeyDuration = 0 };
            // EndInit comes before PostInitialize, matching the order in which a host form
            // initialises the control.
            wizard.EndInit();
            wizard.PostInitialize();
            return wizard;
        }

        [Fact]
        public void RemainingDays_TotalRunsFromTheActivationDateToTheExpiryDate()
        {
            using (QlmWizardControl wizard = Wizard())
            {
                QlmLicense license = wizard.QlmLicenseObject;
                license.ActivationDate = DateTime.Now.AddDays(-20);
                // 20 days back plus 10 days ahead gives the expected total of 30; the extra hour
                // is a margin for the time that passes between these readings of Now and the
                // count.
                license.ExpiryDate = DateTime.Now.AddDays(10).AddHours(1);

                // UpdateRemainingDays is private, so it is called by reflection with the licence
                // whose dates were just set.
                Call(wizard, "UpdateRemainingDays", license);

                wizardPageWelcome welcome = Field<wizardPageWelcome>(wizard, "welcomePage");
                Assert.Equal(30, Field<QlmProgressBar>(welcome, "progressBar").Maximum);
            }
        }

        [Fact]
        public void LicenseDetails_ShowTheLicencesCountAndExpiryDate_InTheWizardsTheme()
        {
            using (QlmWizardControl wizard = Wizard())
            {
                QlmLicense license = wizard.QlmLicenseObject;
                license.NumberOfLicenses = 5;
                license.ExpiryDate = new DateTime(2030, 6, 1);
                wizard.QlmActivationKey = "A1B2C-3D4E5-F6G7H-8I9J0";
                wizard.QlmFormHeaderBackColor = Color.Purple;
                string count = null, expiry = null;
                Color header = Color.Empty;
                // A timer tick finds the details window among the open forms, records its two
                // labels and its header colour, and closes it, so the test does not wait on the
                // window.
                using (Timer timer = new Timer { Interval = 200 })
                {
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form form in Application.OpenForms)
                        {
                            if (form is QlmBundleProductInfo)
                            {
                                count = Field<Label>(form, "LicenseCountLabel").Text;
                                expiry = Field<Label>(form, "ExpiryDateLabel").Text;
                                header = Field<Panel>(form, "pnlHeader").BackColor;
                                form.Close();
                                break;
                            }
                        }
                    };
                    timer.Start();
                    wizard.DisplayLicenseDetails();
                }

                Assert.Equal("5", count);
                // The expected text is built with ToShortDateString, so the check follows the
                // current culture's date format.
                Assert.Equal(new DateTime(2030, 6, 1).ToShortDateString(), expiry);
                // Colours are compared by ARGB value, because a named colour and the same colour
                // read back from a control need not be equal as Color values.
                Assert.Equal(Color.Purple.ToArgb(), header.ToArgb());
            }
        }

        [Fact]
        public void CheckOverrides_KeysThatDoNotValidate_FailWithTheLicencesMessage()
        {
            // The type is found by its full name in the wizard's assembly, and CheckOverrides is
            // invoked as a static method.
            MethodInfo check = typeof(QlmWizardControl).Assembly.GetType("QlmControls.v10.SingletonHolder538").GetMethod("CheckOverrides");
            // The arguments are a licence, two key strings, two flags and a string slot; the last
            // two are read back from the array after Invoke.
            object[] args = { new QlmLicense(), "A1B2C-3D4E5", "F6G7H-8I9J0", false, false, null };

            Assert.False((bool)check.Invoke(null, args));
            Assert.False((bool)args[4]);
            // A failed check must leave its second flag false and put a non-empty message in the
            // last slot.
            Assert.False(string.IsNullOrEmpty((string)args[5]));
        }
    }
}
