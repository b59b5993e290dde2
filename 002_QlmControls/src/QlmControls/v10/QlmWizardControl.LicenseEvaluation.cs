/*
 * Evaluates a license key for the wizard control and turns the resulting status flags into UI
 * state: button captions, the Next button, the completion flag, the welcome page progress bar and
 * the status texts. EvaluateLicense and IsLicenseValid follow the same sequence. Each prepares
 * activation, loads the key into the shared license field, stores its status in licenseStatus and
 * then tests flag bits in a fixed priority order, but only EvaluateLicense changes the UI.
 * UpdateRemainingDays and the progress helpers size the progress bar from the license's day counts
 * and write a remaining-days label. EvaluateLicense and ShowStatusMessage both set IsCompleted,
 * and EvaluateLicense returns that value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QlmLicenseLib;

#pragma warning disable CS0618


namespace QlmControls.v10;

public partial class QlmWizardControl : UserControl, ISupportInitialize
{
    /// <summary>
    /// Clears the result, online-status, floating-page and wizard message texts and hides the
    /// progress bar, so the next evaluation starts without leftover messages from an earlier run.
    /// </summary>
    private void InitializeWizard()
    {
        PageNavigator.ShowResult(this, string.Empty, true);
        OnlineStatusPresenter.Show(this, string.Empty, true);
        floatingLicensePage.DetailLabel.Text = string.Empty;
        ShowWizardMessage(string.Empty, true);

        if (floatingLicensePage.TitleLabel != null)
        {
            floatingLicensePage.TitleLabel.Text = string.Empty;
        }

        welcomePage.progressBar.Visible = false;
    }

    /// <summary>
    /// Resets the deactivation page's title text and both icons; any exception raised by these
    /// assignments is swallowed.
    /// </summary>
    private void RunDeactivation()
    {
        try
        {
            deactivationPage.titleLabel.Text = string.Empty;
            deactivationPage.statusIcon.Image = null;
            deactivationPage.footerIcon.Image = null;
        }
        catch
        {
        }
    }

    private void OnWizardChanged(bool aValue)
    {
    }

    /// <summary>
    /// Sets the progress bar to aNumberOfActivations, growing Maximum first so the value fits. A
    /// non-positive Maximum becomes 1, then a Maximum below the value is raised to the value.
    /// Example: Maximum 0 and value 5 gives Maximum 1, then Maximum 5, then value 5. Each Maximum
    /// change has its own catch, so if one fails the value is still set.
    /// </summary>
    private void UpdateProgress(int aNumberOfActivations)
    {
        try
        {
            if (welcomePage != null)
            {
                if (welcomePage.progressBar.Maximum <= 0)
                {
                    try
                    {
                        welcomePage.progressBar.Maximum = 1;
                    }
                    catch
                    {
                    }
                }

                if (welcomePage.progressBar.Maximum < aNumberOfActivations)
                {
                    try
                    {
                        welcomePage.progressBar.Maximum = aNumberOfActivations;
                    }
                    catch
                    {
                    }
                }

                ProgressValueSetter.Set(welcomePage.progressBar, aNumberOfActivations);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Sets the progress bar Maximum from a count, raising zero or negative counts to 1 first, so 0
    /// becomes 1 and 7 stays 7. Nothing happens when the welcome page is null.
    /// </summary>
    private void SetProgressStep(int aNumberOfMaxActivations)
    {
        try
        {
            if (aNumberOfMaxActivations <= 0)
            {
                aNumberOfMaxActivations = 1;
            }

            if (welcomePage == null) return;
            
            welcomePage.progressBar.Maximum = aNumberOfMaxActivations;
        }
        catch
        {
        }
    }


    /// <summary>
    /// Loads aKey, classifies its status and configures the wizard to match, then returns
    /// IsCompleted. Within this method, IsCompleted is set true only in the flag-4-without-64
    /// branch and the flag-2 branch. aShowWizard is set true only in the branch where flag 32
    /// stands alone, and aAppropriateActivation is set false only in the flag-2 branch. An empty
    /// key terminates the wizard and returns false.
    /// </summary>
    internal bool EvaluateLicense(string aKey, bool aHideLicenseInfo, bool aSilentMode, 
        bool aShowActivationOptionsAndTerminateOnCancel, out bool aAppropriateActivation,
        out string aLicenseStatusDescription, 
        out bool aShowWizard)
    {
        // Outputs and state are reset before anything can fail, so an early return or a caught
        // exception still leaves defined values. The wizard status stays EKeyInvalid unless a
        // later branch overwrites it.
        aAppropriateActivation = true;
        isProcessing = false;
        IsCompleted = false;
        aLicenseStatusDescription = string.Empty;
        aShowWizard = false;
        WizardStatusSetter.Set(this, ELicenseStatus.EKeyInvalid);

        QlmLicenseLogger.Write(4, 15, QlmConstants.LogCategory, "Start to determine license status");
        try
        {
            // An empty key stops here, before any license loading or status check.
            if (string.IsNullOrEmpty(aKey))
            {
                QlmLicenseLogger.Write(4, 20, QlmConstants.LogCategory, "Activation key is empty, terminating ");
                WizardTerminator.Terminate(this);
                return false;
            }

            QlmLicenseLogger.Write(4, 25, QlmConstants.LogCategory, "Activation key is not empty");
            ActivationHelper.Prepare(this);
            QlmLicenseLogger.Write(4, 30, QlmConstants.LogCategory, StringResolver.Resolve(21763));
            // Loading fills the shared license field. Its status is then stored as an int in
            // licenseStatus, and every flag test below checks bits of that stored value.
            LicenseKeyLoader.Load(this, license, aKey, false, false);
            licenseStatus = (int)LicenseStatusGetter.GetStatus(license);

            aLicenseStatusDescription = LicenseStatusMessage.DescribeStatus(license, aKey, licenseStatus);
            QlmLicenseLogger.Write(4, 35, QlmConstants.LogCategory, $"license status:{licenseStatus} -{aLicenseStatusDescription}");

            // The branches run in priority order. First is the hide-info case (flag 32 set, 16
            // clear, license type matching), then any of 8, 16, 256 or 128, then 32 alone, then
            // everything else. Example: a status with both 32 and 16 set fails the first test and
            // lands in the second branch.
            if (aHideLicenseInfo &&
                StatusFlagChecker.IsSet(this, licenseStatus, 32) &&
                !StatusFlagChecker.IsSet(this, licenseStatus, 16) &&
                LicenseTypeValidator.IsMatch(license, LicenseTypeGetter.GetLicenseType(license)))
            {
                LicenseInfoPresenter.Show(this, aSilentMode, aShowActivationOptionsAndTerminateOnCancel, aKey, ref aLicenseStatusDescription);
                QlmLicenseLogger.Write(4, 40, QlmConstants.LogCategory, "Check info");
            }
            else if (StatusFlagChecker.IsSet(this, licenseStatus, 8) ||
                StatusFlagChecker.IsSet(this, licenseStatus, 16) ||
                StatusFlagChecker.IsSet(this, licenseStatus, 256) ||
                StatusFlagChecker.IsSet(this, licenseStatus, 128))
            {
                // Silent mode sets both the primary and secondary captions; otherwise only the
                // secondary caption changes. The same pattern repeats in the branches below.
                if (aSilentMode)
                {
                    PrimaryButtonUpdater.Update(this, InvalidPrimaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                    SecondaryButtonUpdater.Update(this, InvalidSecondaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                }
                else
                {
                    SecondaryButtonUpdater.Update(this, InvalidSecondaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                }

                // Only this branch disables Next, so the user cannot continue on these statuses.
                IsCompleted = false;
                NextButtonEnabler.Enable(this, false);
            }
            else if (StatusFlagChecker.IsSet(this, licenseStatus, 32))
            {
                if (aSilentMode)
                {
                    PrimaryButtonUpdater.Update(this, InvalidPrimaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                    SecondaryButtonUpdater.Update(this, InvalidSecondaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                }
                else
                {
                    SecondaryButtonUpdater.Update(this, InvalidSecondaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                }

                // Flag 32 without the earlier flags asks the caller to show the wizard, with Next
                // enabled but the wizard not completed.
                aShowWizard = true;
                IsCompleted = false;
                NextButtonEnabler.Enable(this, true);
            }
            else
            {
                // With flag 4, flag 64 decides the outcome. If 64 is also set, the key is handled
                // as expired and IsCompleted stays false; if not, the key is handled as usable and
                // IsCompleted becomes true.
                if (StatusFlagChecker.IsSet(this, licenseStatus, 4))
                {
                    QlmLicenseLogger.Write(4, 45, QlmConstants.LogCategory, string.Format(StringResolver.Resolve(21907), Array.Empty<object>()));
                    EvaluationInfoUpdater.Update(this, license);

                    if (StatusFlagChecker.IsSet(this, licenseStatus, 64))
                    {
                        QlmLicenseLogger.Write(4, 50, QlmConstants.LogCategory, string.Format(StringResolver.Resolve(22002), Array.Empty<object>()));
                        // The progress bar is reset to 0 only when it is not already 0.
                        if (ProgressValueGetter.Get(welcomePage.progressBar) != 0)
                        {
                            ProgressUpdater.Update(this, 0);
                        }

                        // The Buy Now button setting decides whether the expired status goes to the
                        // general wizard status or only to the expired status.
                        if (this.QlmShowBuyNowButton)
                        {
                            WizardStatusSetter.Set(this, (ELicenseStatus)licenseStatus);
                        }
                        else
                        {
                            ExpiredStatusSetter.Set(this, (ELicenseStatus)licenseStatus);
                        }

                        if (aSilentMode)
                        {
                            PrimaryButtonUpdater.Update(this, ExpiredPrimaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                            SecondaryButtonUpdater.Update(this, ExpiredSecondaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                        }
                        else
                        {
                            SecondaryButtonUpdater.Update(this, ExpiredSecondaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                        }

                        // A custom expired message replaces the label text only when one is set;
                        // otherwise the label keeps its current text.
                        if (!string.IsNullOrEmpty(this.QlmMessageExpired))
                        {
                            welcomePage.noUpdateLabel.Text = this.QlmMessageExpired;
                        }

                        IsCompleted = false;
                        NextButtonEnabler.Enable(this, true);
                        QlmLicenseLogger.Write(4, 55, QlmConstants.LogCategory, string.Format(StringResolver.Resolve(21980), Array.Empty<object>()));
                    }
                    else
                    {
                        QlmLicenseLogger.Write(4, 60, QlmConstants.LogCategory, string.Format(StringResolver.Resolve(27185), Array.Empty<object>()));
                        WizardStatusSetter.Set(this, (ELicenseStatus)licenseStatus);

                        // A configured trial message takes priority over the default valid-key
                        // message as the returned description.
                        if (!string.IsNullOrEmpty(this.QlmMessageTrial))
                        {
                            aLicenseStatusDescription = this.QlmMessageTrial;
                        }
                        else
                        {
                            aLicenseStatusDescription = string.Format(ValidKeyMessage.GetMessage(), Array.Empty<object>());
                        }

                        if (aSilentMode)
                        {
                            PrimaryButtonUpdater.Update(this, ActivePrimaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                            SecondaryButtonUpdater.Update(this, ActiveSecondaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                        }
                        else
                        {
                            SecondaryButtonUpdater.Update(this, ActiveSecondaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                        }

                        IsCompleted = true;
                        NextButtonEnabler.Enable(this, true);
                        QlmLicenseLogger.Write(4, 65, QlmConstants.LogCategory, string.Format(StringResolver.Resolve(27171), Array.Empty<object>()));
                    }
                }

                // This runs after the flag-4 block whether or not flag 4 was set. A matching
                // license type shows the license info, which can rewrite the description through
                // the ref parameter. Otherwise flag 2 marks the activation as not appropriate
                // while still completing the wizard.
                if (LicenseTypeValidator.IsMatch(license, LicenseTypeGetter.GetLicenseType(license)))
                {
                    QlmLicenseLogger.Write(4, 70, QlmConstants.LogCategory, string.Format(StringResolver.Resolve(27148), Array.Empty<object>()));
                    LicenseInfoPresenter.Show(this, aSilentMode, aShowActivationOptionsAndTerminateOnCancel, aKey, ref aLicenseStatusDescription);
                }
                else if (StatusFlagChecker.IsSet(this, licenseStatus, 2))
                {
                    aAppropriateActivation = false;
                    QlmLicenseLogger.Write(4, 75, QlmConstants.LogCategory, string.Format(StringResolver.Resolve(27241), Array.Empty<object>()));

                    if (aSilentMode)
                    {
                        PrimaryButtonUpdater.Update(this, ActivePrimaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                        SecondaryButtonUpdater.Update(this, ActiveSecondaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                    }
                    else
                    {
                        SecondaryButtonUpdater.Update(this, ActiveSecondaryCaption.Get(this), aShowActivationOptionsAndTerminateOnCancel);
                    }

                    aLicenseStatusDescription = ValidKeyMessage.GetMessage();

                    // The offline page's activation code is built only for license types other
                    // than Generic.
                    if (LicenseTypeGetter.GetLicenseType(license) != ELicenseType.Generic)
                        offlineActivationPage.codeTextBox.Text = ActivationCodeBuilder.Build(this, aKey);

                    IsCompleted = true;
                    NextButtonEnabler.Enable(this, true);
                    QlmLicenseLogger.Write(4, 80, QlmConstants.LogCategory, "Floating License Server Connection Failed");
                }
            }
            
            QlmLicenseLogger.Write(4, 85, QlmConstants.LogCategory, "Check is refresh line");
            // The progress bar is redrawn once, after all branches have updated it.
            if (welcomePage != null)
                welcomePage.progressBar.Refresh();

            QlmLicenseLogger.Write(4, 90, QlmConstants.LogCategory, "Update result");
            // Silent mode shows the final description on the result page. Interactive mode instead
            // clears both the online-status and result texts.
            StatusResultUpdater.Update(this, aLicenseStatusDescription, aShowActivationOptionsAndTerminateOnCancel);
            if (aSilentMode)
            {
                PageNavigator.ShowResult(this, aLicenseStatusDescription, aShowActivationOptionsAndTerminateOnCancel);
            }
            else
            {
                OnlineStatusPresenter.Show(this, string.Empty, true);
                PageNavigator.ShowResult(this, string.Empty, true);
            }
        }
        catch (Exception ex)
        {
            // Any failure shows the message and stack trace in an error box, and the method then
            // returns whatever IsCompleted held when the exception occurred.
            MessageBox.Show(StringAppender.Append(ex.Message, ex.StackTrace), StringResolver.Resolve(27270), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        return IsCompleted;
    }

    /// <summary>
    /// Non-UI check that reports whether the key is usable, using the same flag order as
    /// EvaluateLicense. The hide-info case returns true; any of 8, 16, 256 or 128 returns false; 32
    /// alone returns false. Flag 4 with 64 returns false only when not silent. Example: status 4|64
    /// gives false interactively and true in silent mode. Any other status, including the flag-2
    /// case, returns true. anError receives the loader's text or the exception message.
    /// </summary>
    internal bool IsLicenseValid(string aKey, bool aHideLicenseInfo, bool aSilentMode, out string anError)
    {
        bool isValid = false;
        anError = string.Empty;
        try
        {
            if (string.IsNullOrEmpty(aKey))
            {
                anError = EmptyKeyMessage.Get();
                return false;
            }

            ActivationHelper.Prepare(this);
            // Unlike EvaluateLicense, the loader is called with both boolean arguments true, and
            // its returned string becomes anError.
            anError = LicenseKeyLoader.Load(this, license, aKey, true, true);
            licenseStatus = (int)LicenseStatusGetter.GetStatus(license);

            if (aHideLicenseInfo &&
                StatusFlagChecker.IsSet(this, licenseStatus, 32) &&
                !StatusFlagChecker.IsSet(this, licenseStatus, 16) &&
                LicenseTypeValidator.IsMatch(license, LicenseTypeGetter.GetLicenseType(license)))
            {
                return true;
            }

            if (StatusFlagChecker.IsSet(this, licenseStatus, 8) ||
                StatusFlagChecker.IsSet(this, licenseStatus, 16) ||
                StatusFlagChecker.IsSet(this, licenseStatus, 256) ||
                StatusFlagChecker.IsSet(this, licenseStatus, 128))
            {
                return false;
            }

            if (StatusFlagChecker.IsSet(this, licenseStatus, 32))
            {
                return false;
            }

            if (StatusFlagChecker.IsSet(this, licenseStatus, 4))
            {
                // An expired evaluation (flags 4 and 64) is rejected only in interactive mode;
                // silent mode accepts it.
                if (StatusFlagChecker.IsSet(this, licenseStatus, 64) && !aSilentMode)
                {
                    return false;
                }

                return true;
            }

            isValid = true;
        }
        catch (Exception ex)
        {
            anError = ex.Message;
            MessageBox.Show(ex.Message, StringResolver.Resolve(28338), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return isValid;
    }

    /// <summary>
    /// Sets the active captions (both when aStatusValidActivated, otherwise only the secondary one)
    /// and marks the wizard completed and processing with Next enabled. anError ends up holding the
    /// text that DescribeStatus produces for the fixed status value 512 and aMessage.
    /// </summary>
    private void ShowStatusMessage(bool aStatusValidActivated, bool aShowInfo, string aMessage, out string anError)
    {
        anError = string.Empty;
        if (aStatusValidActivated)
        {
            PrimaryButtonUpdater.Update(this, ActivePrimaryCaption.Get(this), aShowInfo);
            SecondaryButtonUpdater.Update(this, ActiveSecondaryCaption.Get(this), aShowInfo);
        }
        else
        {
            SecondaryButtonUpdater.Update(this, ActiveSecondaryCaption.Get(this), aShowInfo);
        }

        anError = LicenseStatusMessage.DescribeStatus(license, aMessage, 512);

        IsCompleted = true;
        isProcessing = true;
        NextButtonEnabler.Enable(this, true);
    }

    /// <summary>
    /// Builds a separate license object from the control's web service URL, product settings, keys
    /// and the QlmCore engine, then assigns the stored activationKey and returns its day count. An
    /// empty key or a non-positive day count returns 0. The shared license field is not touched.
    /// </summary>
    private int ActivateAndGetDays()
    {
        var aLicense = LicenseFactory.Create(WebServiceUrlGetter.Get(this));
        ProductDefiner.Define(aLicense, ProductIdGetter.Get(this), ProductNameGetter.Get(this),
            MajorVersionGetter.Get(this), MinorVersionGetter.Get(this), encryptionKey, persistenceKey);
        FirstLicenseSetting.Apply(aLicense, PublicKeyGetter.Get(this));
        SecondLicenseSetting.Apply(aLicense, RsaPublicKeyGetter.Get(this));
        EngineLibrarySetter.Set(aLicense, ELicenseEngineLibrary.QlmCore);

        if (!string.IsNullOrEmpty(activationKey))
        {
            ActivationKeyAssigner.Assign(aLicense, activationKey);
            if (LicenseDaysGetter.Get(aLicense) <= 0)
            {
                return 0;
            }

            return LicenseDaysGetter.Get(aLicense);
        }

        return 0;
    }

    /// <summary>
    /// Permanent licenses hide the progress bar and return early. Otherwise total days come from
    /// the license, or from the default when the license reports none.
    /// </summary>
    private void UpdateRemainingDays(QlmLicense aLicense)
    {
        ELicenseStatus aStatus = LicenseStatusGetter.GetStatus(aLicense);
        if (LicenseStatusChecker.HasStatus(this, aStatus, ELicenseStatus.EKeyPermanent))
        {
            welcomePage.progressBar.Visible = false;
            return;
        }

        int aTotalDays;
        if (LicenseDaysGetter.Get(aLicense) > 0)
        {
            aTotalDays = LicenseDaysGetter.Get(aLicense);
        }
        else
        {
            aTotalDays = DefaultDaysGetter.Get(this);
        }

        // Only when the expiry check against oleDateEpoch passes is a zero total derived from
        // expiry minus the activation date, using the current time if the activation date is
        // MinValue. Example: total 0 and activation 30 days before expiry gives a total of 30.
        if (DateComparer.Check(ExpiryDateGetter.Get(aLicense), oleDateEpoch))
        {
            DateTime aStartDate = ActivationDateGetter.Get(aLicense);
            if (DateEquality.AreEqual(aStartDate, DateTime.MinValue))
            {
                aStartDate = ClockReader.Now();
            }

            TimeSpan aPeriod = DateSubtractor.Subtract(ExpiryDateGetter.Get(aLicense), aStartDate);
            if (aTotalDays == 0)
            {
                aTotalDays = (int)TimeSpanReader.GetDays(ref aPeriod);
            }

            // Inside this branch, a total that is still 0 becomes 1 and a negative total becomes
            // 0.
            if (aTotalDays == 0)
            {
                aTotalDays = 1;
            }
            else if (aTotalDays < 0)
            {
                aTotalDays = 0;
            }
        }

        SetProgressMaximum(aTotalDays);

        int aRemainingDays = RemainingDaysGetter.Get(aLicense);
        // Remaining days are capped at the total, so 40 remaining with a total of 30 shows 30.
        if (aRemainingDays > aTotalDays)
        {
            aRemainingDays = aTotalDays;
        }

        // Negative remaining days are shown as 0 and reset the bar. Example: -3 remaining with a
        // total of 30 reads "0 of 30 days left".
        if (aRemainingDays < 0)
        {
            aRemainingDays = 0;
            if (ProgressValueGetter.Get(welcomePage.progressBar) != 0)
            {
                ProgressUpdater.Update(this, 0);
            }
        }
        else
        {
            ProgressUpdater.Update(this, aRemainingDays);
        }

        if (welcomePage != null)
        {
            // A custom remaining-days message is used as a format string, with {0} as the
            // remaining days and {1} as the total.
            if (string.IsNullOrEmpty(this.QlmMessageRemainingDays))
            {
                welcomePage.noUpdateLabel.Text = string.Format("{0} of {1} days left", aRemainingDays, aTotalDays);
                return;
            }

            welcomePage.noUpdateLabel.Text = string.Format(this.QlmMessageRemainingDays, aRemainingDays, aTotalDays);
        }
    }

    /// <summary>
    /// A null or empty msg changes nothing. Otherwise the welcome title shows msg, and with
    /// updateStatusOfAllPages the online and offline page labels show it too.
    /// </summary>
    public void ShowLicenseResult(string msg, bool updateStatusOfAllPages)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            if (welcomePage != null)
            {
                welcomePage.titleLabel.Text = msg;
            }

            if (updateStatusOfAllPages)
            {
                onlineActivationPage.statusLabel.Text = msg;
                offlineActivationPage.titleLabel.Text = msg;
            }
        }
    }
#pragma warning restore CS0618 // Type or member is obsolete
}
