/*
 * Runs the wizard's offline activation and its deactivation, and exposes the close and buy-now
 * events. ActivateOffline reads the activation key and computer key from the offline page and
 * checks them. It then activates through the license object and reports the outcome through page
 * text, footer and status icons and the IsActivated flags. Deactivate reads a key from the
 * deactivation page and passes it to DeactivateLicense. That method clears keys from every key
 * storage through TryDeactivateAllStores, then deactivates online, falls back to a QR code or
 * deactivation-code dialog, or reports a local-only result. Both paths share the license,
 * activationKey and computerKey fields and report results through page controls and flags rather
 * than return values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using QlmLicenseLib;

namespace QlmControls.v10
{
    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
        #region Fields
        /// <summary>
        /// Cleared at the start of every DeactivateLicense call and set true only by the branches
        /// that treat the license as removed, so it describes the latest deactivation attempt only.
        /// </summary>
        internal bool IsUnlicensed;
        /// <summary>
        /// Backing delegate for QlmClose; it stays null until a handler is added and goes back to
        /// null when the last one is removed.
        /// </summary>
        QlmCloseHandler closeHandler;
        QlmBuyNowHandler buyNowHandler;
        /// <summary>
        /// Shared by both paths: Deactivate reads the key from its inputTextBox, DeactivateLicense
        /// writes results to its title and icons, and ActivateOffline fills its input box with the
        /// computer key when no activation key is required.
        /// </summary>
        internal wizardPageDeactivation deactivationPage;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Either check is enough: a control hosted in a designer, or a LicenseManager usage mode
        /// of Designtime, both count as design mode.
        /// </summary>
        internal bool IsDesignMode
        {
            get
            {
                return DesignModeChecker.IsInDesignMode(this) || LicenseManager.UsageMode == LicenseUsageMode.Designtime;
            }
        }
        #endregion

        #region Events
        public event QlmCloseHandler QlmClose
        {
            // Lock-free subscription: read the current delegate, build the combined one, and
            // publish it with CompareExchange only if the field still holds what was read; if
            // another thread changed it in between, the loop retries with the fresh value, so
            // concurrent adds are never lost.
            add
            {
                QlmCloseHandler _previousHandler;
                QlmCloseHandler _currentHandler = closeHandler;
                do
                {
                    _previousHandler = _currentHandler;
                    // Delegate.Combine returns value itself when _previousHandler is null, so the
                    // first subscriber becomes the whole invocation list.
                    QlmCloseHandler _newHandler = (QlmCloseHandler)System.Delegate.Combine(_previousHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange<QlmCloseHandler>(ref closeHandler, _newHandler, _previousHandler);
                } while ((object)_currentHandler != (object)_previousHandler);
                return;
            }

            // Mirrors add with Delegate.Remove; removing a handler that is not attached leaves the
            // list unchanged, and removing the last one stores null.
            remove
            {
                QlmCloseHandler _previousHandler;
                QlmCloseHandler _currentHandler = closeHandler;
                do
                {
                    _previousHandler = _currentHandler;
                    QlmCloseHandler _newHandler = (QlmCloseHandler)System.Delegate.Remove(_previousHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange<QlmCloseHandler>(ref closeHandler, _newHandler, _previousHandler);
                } while ((object)_currentHandler != (object)_previousHandler);
                return;
            }

        }

        /// <summary>
        /// Same compare-and-swap pattern as QlmClose, applied to the buyNowHandler field.
        /// </summary>
        public event QlmBuyNowHandler QlmBuyNow
        {
            add
            {
                QlmBuyNowHandler _previousHandler;
                QlmBuyNowHandler _currentHandler = buyNowHandler;
                do
                {
                    _previousHandler = _currentHandler;
                    QlmBuyNowHandler _newHandler = (QlmBuyNowHandler)System.Delegate.Combine(_previousHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange<QlmBuyNowHandler>(ref buyNowHandler, _newHandler, _previousHandler);
                } while ((object)_currentHandler != (object)_previousHandler);
                return;
            }

            remove
            {
                QlmBuyNowHandler _previousHandler;
                QlmBuyNowHandler _currentHandler = buyNowHandler;
                do
                {
                    _previousHandler = _currentHandler;
                    QlmBuyNowHandler _newHandler = (QlmBuyNowHandler)System.Delegate.Remove(_previousHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange<QlmBuyNowHandler>(ref buyNowHandler, _newHandler, _previousHandler);
                } while ((object)_currentHandler != (object)_previousHandler);
                return;
            }

        }

        #endregion Events

        #region Implementation

        #region Methods
        /// <summary>
        /// Runs offline activation from the offline page's text boxes. Each early return inside the
        /// try block also skips the log write and the completion notice at the end of the method.
        /// Only the full activation path and the exception path reach them.
        /// </summary>
        public virtual void ActivateOffline(object sender, EventArgs e)
        {
            try
            {
                // Resets both flags and the log first, so a new attempt never shows the result or
                // log text of an earlier one.
                IsActivated2 = false;
                activationLog = string.Empty;
                ActivationHelper.Prepare(this);

                // The key is normalized before any check, so the emptiness test, the known-key
                // test and the activation all see the same text.
                activationKey = KeyText.Normalize(SingletonHolder520.GetText(offlineActivationPage.keyTextBox));
                IsActivated = false;

                // An empty key only stops the attempt when WizardState requires a key; otherwise
                // activation goes on with the computer key alone.
                if (FileChecker.IsEmpty(activationKey) && WizardState.IsKeyRequired(this))
                {
                    PageNavigator.ShowMessage(this, EnterKeyMessage.GetMessage(), true);
                    FooterImageSetter.Set(this, this.ErrorBitmap24, true);
                    StatusImageSetter.Set(this, this.ErrorBitmap48, true);
                    return;
                }

                // if the key is already known to this product, only continue when reactivation is allowed
                if (SettingChecker.IsSet(KeyValidationSettingGetter.Get(this)) && KeyChecker.IsKnown(license, activationKey) && !ReactivationPolicy.IsAllowed(this))
                {
                    PageNavigator.ShowMessage(this, "This license key is already activated on this computer.", true);
                    FooterImageSetter.Set(this, this.ErrorBitmap24, true);
                    StatusImageSetter.Set(this, this.ErrorBitmap48, true);
                    return;
                }

                // Both values come from the same code text box: the fingerprint is built from the
                // raw text, while the computer key is the normalized text used in every later
                // check.
                string _fingerprintString = FingerprintBuilder.Build(this, SingletonHolder520.GetText(offlineActivationPage.codeTextBox));
                string _computerKey = KeyText.Normalize(SingletonHolder520.GetText(offlineActivationPage.codeTextBox));

                if (FileChecker.IsEmpty(_computerKey))
                {
                    PageNavigator.ShowMessage(this, "Please enter the computer key.", true);
                    FooterImageSetter.Set(this, this.ErrorBitmap24, true);
                    StatusImageSetter.Set(this, this.ErrorBitmap48, true);
                    return;
                }

                // The emptiness check comes first, so a blank box gets its own message instead of
                // the invalid-key one.
                if (ComputerKeyChecker.IsInvalid(this, _computerKey))
                {
                    PageNavigator.ShowMessage(this, "The computer key is invalid.", true);
                    FooterImageSetter.Set(this, this.ErrorBitmap24, true);
                    StatusImageSetter.Set(this, this.ErrorBitmap48, true);
                    return;
                }

                // From here each passing step appends an entry to activationLog; the whole log is
                // written once near the end of the method.
                activationLog = StringAppender.Append(activationLog, string.Format(StringResolver.Get(31154), _computerKey));

                string _message = string.Empty;

                // give the developer the ability to inspect results if needed
                bool _validateComputerKey = true, _errorValidatingServerResult = false;
                // Key validation runs only when a key is required. When validation fails, the
                // attempt continues only if StatusFlagChecker reports flag 64 on the license
                // status. Otherwise the failure is logged to activationLog and the method returns,
                // so nothing is shown on the page.
                if (WizardState.IsKeyRequired(this))
                {
                    if (KeyValidator.Validate(this, activationKey, true, true, true, ref _validateComputerKey, ref _message, ref _errorValidatingServerResult))
                    {
                        activationLog = StringAppender.Append(activationLog, string.Format(StringResolver.Get(31107), activationKey));
                    }
                    else
                    {
                        int _status = (int)LicenseStatusGetter.GetStatus(license);
                        if (StatusFlagChecker.HasFlag(this, _status, 64))
                        {
                            activationLog = StringAppender.Append(activationLog, string.Format(StringResolver.Get(31196), activationKey));
                        }
                        else
                        {
                            activationLog = StringAppender.Append(activationLog, string.Format(StringResolver.Get(32318), activationKey));
                            return;
                        }
                    }
                }

                // activate the license
                string _errorMessage = string.Empty;
                // Activate reports success through its return value and fills _errorMessage, which
                // both the success and the failure messages below include.
                if (SingletonHolder536.Activate(license, activationKey, _computerKey, _fingerprintString, ref _errorMessage))
                {
                    licenseStatus = (int)LicenseStatusGetter.GetStatus(license);
                    activationLog = StringAppender.Append(activationLog, string.Format(StringResolver.Get(32266), _computerKey, _errorMessage));

                    string _resultMessage;
                    // The custom message replaces the standard text only when the new status
                    // matches value 4 and a non-empty custom message is configured; otherwise the
                    // valid-key text is combined with _errorMessage.
                    if (LicenseStatusChecker.HasStatus(this, (ELicenseStatus)licenseStatus, (ELicenseStatus)4) && !FileChecker.IsEmpty(CustomMessageGetter.Get(this)))
                    {
                        _resultMessage = CustomMessageGetter.Get(this);
                    }
                    else
                    {
                        _resultMessage = string.Format(StringResolver.Get(32275), ValidKeyMessage.GetMessage(), _errorMessage);
                    }
                    PageNavigator.ShowMessage(this, _resultMessage, true);

                    // string.Format with no arguments still unescapes doubled braces, and a
                    // single-brace placeholder in the message text would throw into the catch
                    // block below.
                    welcomePage.titleLabel.Text = string.Format(ValidKeyMessage.GetMessage(), Array.Empty<object>());
                    PageUpdater.Update(this);
                    FooterImageSetter.Set(this, this.SuccessBitmap24, true);
                    StatusImageSetter.Set(this, this.SuccessBitmap48, true);
                    IsActivated = true;

                    // With no activation key in play, the computer key is copied to the
                    // deactivation page so a later Deactivate call reads it from there.
                    if (!WizardState.IsKeyRequired(this))
                    {
                        deactivationPage.inputTextBox.Text = _computerKey;
                    }

                    StateRefresher.Refresh(this);

                    string _option1 = string.Empty, _option2 = string.Empty;
                    // ReadKeys fills two stored values by reference; only _option2 is used below,
                    // compared against the computer key just activated.
                    KeyReader.ReadKeys(license, ref _option1, ref _option2);

                    bool _isFree = false;
                    bool _isPro = false;
                    string _message1 = null;

                    // Check for Warning Message.
                    if (SingletonHolder538.CheckOverrides(license, activationKey, _computerKey, ref _isFree, ref _isPro, ref _message1) == false)
                    {
                        // The error box appears when CheckOverrides returns false and either
                        // _isFree is false, or _isPro is false and ShouldNotify agrees. For
                        // example, _isFree true with _isPro true shows nothing, while _isFree true
                        // with _isPro false shows it only if ShouldNotify returns true.
                        if (!_isFree || (!_isPro && SingletonHolder539.ShouldNotify(license)))
                        {
                            MessageBox.Show(this, _message1, PelreBex.IsApp.PRODUCT_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    // The field is set only after a successful activation; DeactivateLicense and
                    // ComputerKeyCleaner later use it.
                    computerKey = _computerKey;

                    // A log level of -1 skips both the comparison and the logging. When the stored
                    // second key differs from the entered computer key, KeyStoreUpdater is also
                    // called with 0.
                    if (LogLevelGetter.Get(this) != -1)
                    {
                        if (!KeyComparer.AreEqual(_option2, _computerKey))
                        {
                            QlmLicenseLogger.Write(4, 0, this.Name, string.Format(StringResolver.Get(32365), _option2, _computerKey));
                            KeyStoreUpdater.Update(license, 0);
                        }
                        else
                        {
                            QlmLicenseLogger.Write(4, 0, this.Name, string.Format(StringResolver.Get(32416), _option2, _computerKey));
                        }
                    }
                }
                else
                {
                    // On failure, IsActivated keeps the false value set before validation, and the
                    // log entry records the computer key with the error text.
                    string _failureMessage = string.Format(StringResolver.Get(32275), InvalidKeyMessage.GetMessage(), _errorMessage);
                    PageNavigator.ShowMessage(this, _failureMessage, true);
                    FooterImageSetter.Set(this, this.ErrorBitmap24, true);
                    StatusImageSetter.Set(this, this.ErrorBitmap48, true);
                    activationLog = StringAppender.Append(activationLog, string.Format(StringResolver.Get(32479), _computerKey, _errorMessage));
                }
            }
            catch (Exception _ex)
            {
                // Unlike the early returns, this path falls through to the log write and the
                // completion notice below.
                string _exceptionMessage = string.Format(StringResolver.Get(32275), InvalidKeyMessage.GetMessage(), ExceptionFormatter.Format(_ex));
                PageNavigator.ShowMessage(this, _exceptionMessage, true);
                FooterImageSetter.Set(this, this.ErrorBitmap24, true);
                StatusImageSetter.Set(this, this.ErrorBitmap48, true);
            }

            // The log is written with whatever was collected, which can be empty if an exception
            // came before any entry was appended.
            QlmLicenseLogger.Write(4, 0, this.Name, activationLog);
            ActivationCompletedNotifier.Raise(this, sender, e);
        }

        /// <summary>
        /// Joins two message parts, dropping empty ones. For example, ("", "X") gives "X", ("A",
        /// "") gives "A", and ("A", "X") gives A, the resource separator, then X.
        /// </summary>
        private string JoinMessage(string _firstString, string _secondString)
        {
            if (!FileChecker.IsEmpty(_secondString))
            {
                if (FileChecker.IsEmpty(_firstString))
                {
                    return _secondString;
                }
                return MessageFormatter2.Join(_firstString, StringResolver.Get(31764), _secondString);
            }
            return _firstString;
        }

        /// <summary>
        /// Overwrites the shared activationKey field with the page text before deactivating, so
        /// later code reading that field sees this key.
        /// </summary>
        public virtual void Deactivate(object sender, EventArgs e)
        {
            activationKey = KeyText.Normalize(SingletonHolder520.GetText(deactivationPage.inputTextBox));

            DeactivateLicense(sender, e, activationKey);
        }

        /// <summary>
        /// Deactivates locally in the configured key storage first, then in each of storages 0, 2
        /// and 1 that differ from it. For example, an original storage of 2 is cleared first, then
        /// 0, then 1. Only the first call's result and message are returned; later calls write to
        /// the local result. An exception ends the sweep, and the return value is whatever the
        /// first call had produced, or false if it threw.
        /// </summary>
        private bool TryDeactivateAllStores(out string _activationKeyMessage)
        {
            string result = null;
            _activationKeyMessage = string.Empty;

            EStoreKeysTo origStorage = StoreKeysGetter.Get(license);

            bool isOnline = false;
            try
            {
                isOnline = LocalDeactivator.Deactivate(license, this.QlmComputerKey, true, false, true, ref _activationKeyMessage);

                // deactivate the keys in every other storage as well
                if (origStorage != (EStoreKeysTo)0)
                {
                    StoreKeysSetter.Set(license, (EStoreKeysTo)0);
                    LocalDeactivator.Deactivate(license, this.QlmComputerKey, true, false, true, ref result);
                }

                if (origStorage != (EStoreKeysTo)2)
                {
                    StoreKeysSetter.Set(license, (EStoreKeysTo)2);
                    LocalDeactivator.Deactivate(license, this.QlmComputerKey, true, false, true, ref result);
                }

                if (origStorage != (EStoreKeysTo)1)
                {
                    StoreKeysSetter.Set(license, (EStoreKeysTo)1);
                    LocalDeactivator.Deactivate(license, this.QlmComputerKey, true, false, true, ref result);
                }
            }
            catch
            {
            }
            finally
            {
                // The finally block restores the configured storage even after an exception, so
                // later key reads and writes use the intended location.
                StoreKeysSetter.Set(license, origStorage);
            }

            return isOnline;
        }

        /// <summary>
        /// Deactivates the given key and shows the outcome on the deactivation page. The order
        /// matters: the key is resolved and checked, a floating license is released, and keys are
        /// removed from all storages. After that, the server path or the local-only result is
        /// chosen.
        /// </summary>
        public virtual void DeactivateLicense(object sender, EventArgs e, string activationKey)
        {
            activationKeyMessage = string.Empty;
            IsUnlicensed = false;

            try
            {
                string _message = string.Empty;
                var reg = activationKey;

                // With a non-zero key location, ReadKeys can replace the passed key with the
                // stored one through reg, and it may leave reg empty.
                if ((int)this.QlmStoreKeysLocation != 0)
                {
                    var _computerKey = computerKey;
                    license.ReadKeys(ref reg, ref _computerKey);
                }

                // An empty key returns here, before the final completion notice is raised.
                if (FileChecker.IsEmpty(reg))
                {
                    _message = "Please enter the activation key.";
                    deactivationPage.titleLabel.Text = _message;
                    deactivationPage.statusIcon.Image = this.ErrorBitmap48;
                    deactivationPage.footerIcon.Image = this.ErrorBitmap24;
                    return;
                }

                string _validationMessage = null;
                // An invalid key does not stop deactivation; its message is kept and joined in
                // front of the later outcome text.
                if (!KeyCheck.Validate(this, reg, true, true, ref _validationMessage))
                {
                    _message = JoinMessage(_message, "The license key is invalid.");
                }

                string _serverMessage = null;
                // A floating license is released only when the floating manager reports a
                // non-empty server address.
                if (FloatingLicenseChecker.IsFloating(this))
                {
                    QlmFloatingLicenseMgr _floatingClient = FloatingManagerFactory.Create(string.Empty, license);
                    string _serverAddress = string.Empty;
                    FloatingServerInfo.GetAddress(_floatingClient, ref _serverAddress);
                    if (!FileChecker.IsEmpty(_serverAddress))
                    {
                        FloatingLicenseReleaser.Release(this, _serverAddress, ref _serverMessage);
                    }
                }

                FingerprintBuilder.Build(this, activationKey);

                // Local removal always runs; its result decides between the local-only success and
                // the failure branch when no server path applies.
                bool isReachable = TryDeactivateAllStores(out _serverMessage);

                // Each enabled download option passes a pair of resource strings to
                // ValidateStoredLicense, which appends them to the license's additional
                // parameters.
                if (this.QlmDownloadLicenseFile)
                {
                    ValidateStoredLicense(StringResolver.Get(31750));
                    ValidateStoredLicense(StringResolver.Get(31871));
                }

                if (this.QlmDownloadProductProperties)
                {
                    ValidateStoredLicense(StringResolver.Get(31816));
                    ValidateStoredLicense(StringResolver.Get(31809));
                }

                StatusTextSetter.Set(this, string.Empty);

                string _response = string.Empty;
                // The server path needs both a valid license type and a non-empty server URL;
                // otherwise the local removal result decides the outcome.
                if (LicenseTypeValidator.IsValid(license, LicenseTypeGetter.Get(license)) && !FileChecker.IsEmpty(ServerUrlGetter.Get(license)))
                {
                    DateTime _serverDate = default;
                    // A successful ping leads to online deactivation. A user-defined binding flips
                    // the two boolean arguments passed to OnlineDeactivator.
                    if (ConnectionTester.Ping(license, string.Empty, ref _response, ref _serverDate))
                    {
                        bool _userBound = this.QlmLicenseBinding == ELicenseBinding.UserDefined;
                        OnlineDeactivator.Deactivate(license, string.Empty, reg, FingerprintBuilder.Build(this, reg), string.Empty, !_userBound, _userBound, ref _response);

                        ILicenseInfo _licenseInfo = LicenseInfoFactory.Create();
                        // Only a parsed success removes the key's reference count and marks the
                        // license as removed; a parse failure shows activationKeyMessage instead.
                        if (ResponseParser.Parse(license, _response, ref _licenseInfo, ref activationKeyMessage))
                        {
                            ReferenceCountRemover.Remove(referenceCount, reg);
                            _message = JoinMessage(_message, "The license was deactivated.");
                            deactivationPage.titleLabel.Text = _message;
                            deactivationPage.statusIcon.Image = this.SuccessBitmap48;
                            deactivationPage.footerIcon.Image = this.SuccessBitmap24;
                            IsUnlicensed = true;
                            IsActivated = false;
                        }
                        else
                        {
                            _message = JoinMessage(_message, activationKeyMessage);
                            deactivationPage.titleLabel.Text = _message;
                            deactivationPage.statusIcon.Image = this.ErrorBitmap48;
                            deactivationPage.footerIcon.Image = this.ErrorBitmap24;
                        }

                        // The finalizer runs after both parse outcomes, but not on the offline
                        // fallbacks.
                        DeactivationFinalizer.Finish(this);
                    }
                    else if (MessageBox.Show(this, "The license server cannot be reached. Deactivate offline?", PelreBex.IsApp.PRODUCT_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // show a form with the QR code
                        QlmScanQrCodeFrm frm = QrFormFactory.Create(this, "Scan the QR code to deactivate", QrUrlBuilder.Build(this), StringResolver.Get(31919), this.QlmDownloadLicenseFile, this.QlmDownloadProductProperties);
                        // The QR form takes the wizard's icon, fonts, colors and logo so it
                        // matches the wizard's appearance.
                        FormStyler.Apply(frm, this.QlmWizardTitleIcon, this.Font, this.QlmTitlesFont, this.QlmForeColorText, this.QlmFormBackColor,
                            this.QlmBackColorButtons, this.QlmForeColorButtons, this.QlmTitlesForeColor, this.QlmProductForeColor, this.QlmBorderColorText,
                            this.QlmHoverColor, this.QlmGlowColor, this.QlmHoverBackColorButtons, this.QlmFormHeaderBackColor, this.QlmFormHeaderForeColor,
                            this.QlmFormLeftPanelColor, this.QlmFormFooterColor, this.QlmWizardLogo, new Color?(this.QlmFormBackColor2),
                            new int?(4), new int?(2));
                        // The flags are set once the modal dialog closes, whatever happened inside
                        // it.
                        frm.ShowDialog(this);

                        IsUnlicensed = true;
                        IsActivated = false;
                    }
                    else
                    {
                        // When the user declines offline deactivation, a deactivation code is
                        // built from the key and its fingerprint, with binding cast from -1, and
                        // shown for verification.
                        string _fingerprint = FingerprintBuilder.Build(this, reg);
                        string _deactivationCode = DeactivationCodeGenerator.Generate(license, reg, _fingerprint, (ELicenseBinding)(-1));

                        QlmDeactivationVerificationFrm verificationFrm = VerificationFormFactory.Create(VerificationTitleGetter.Get(this), _fingerprint, _deactivationCode, false);
                        FormStyler.Apply(verificationFrm, this.QlmWizardTitleIcon, this.Font, this.QlmTitlesFont, this.QlmForeColorText, this.QlmFormBackColor,
                            this.QlmBackColorButtons, this.QlmForeColorButtons, this.QlmTitlesForeColor, this.QlmProductForeColor, this.QlmBorderColorText,
                            this.QlmHoverColor, this.QlmGlowColor, this.QlmHoverBackColorButtons, this.QlmFormHeaderBackColor, this.QlmFormHeaderForeColor,
                            this.QlmFormLeftPanelColor, this.QlmFormFooterColor, this.QlmWizardLogo, new Color?(this.QlmFormBackColor2),
                            new int?(4), new int?(2));
                        verificationFrm.ShowDialog(this);

                        IsUnlicensed = true;
                        IsActivated = false;
                    }

                    // Every branch above that removed the license also drops the reference count
                    // keyed by customerEmail and clears the stored computer key.
                    if (IsUnlicensed)
                    {
                        ReferenceCountRemover.Remove(referenceCount, customerEmail);
                        ComputerKeyCleaner.Clear(this, computerKey);
                    }

                    // Supplies the standard text when no earlier step left a message but the
                    // license was removed.
                    if (FileChecker.IsEmpty(_message) && IsUnlicensed)
                    {
                        _message = "The license was deactivated.";
                    }

                    // The title receives _message, which by now holds any invalid-key prefix
                    // joined with the outcome text.
                    deactivationPage.titleLabel.Text = _message;
                    deactivationPage.statusIcon.Image = this.SuccessBitmap48;
                    deactivationPage.footerIcon.Image = this.SuccessBitmap24;
                }
                else if (isReachable)
                {
                    // Without a server path, a successful local removal counts as deactivated and
                    // the stored computer key is cleared.
                    _message = JoinMessage(_message, "The license was removed from this computer.");
                    deactivationPage.titleLabel.Text = _message;
                    deactivationPage.statusIcon.Image = this.SuccessBitmap48;
                    deactivationPage.footerIcon.Image = this.SuccessBitmap24;
                    IsUnlicensed = true;
                    ComputerKeyCleaner.Clear(this, computerKey);
                }
                else
                {
                    // The failure text is joined with the message returned by the first local
                    // deactivation call in TryDeactivateAllStores.
                    _message = JoinMessage("The deactivation failed.", _serverMessage);
                    deactivationPage.titleLabel.Text = _message;
                    deactivationPage.statusIcon.Image = this.ErrorBitmap48;
                    deactivationPage.footerIcon.Image = this.ErrorBitmap24;
                }
            }
            catch (Exception _ex)
            {
                // Any exception replaces the title with the formatted exception text and shows the
                // error icons.
                deactivationPage.titleLabel.Text = ExceptionFormatter.Format(_ex);
                deactivationPage.statusIcon.Image = this.ErrorBitmap48;
                deactivationPage.footerIcon.Image = this.ErrorBitmap24;
            }

            // Raised after success, failure or an exception, but not after the empty-key return
            // above.
            DeactivationCompletedNotifier.Raise(this, sender, e);
        }

        /// <summary>
        /// Appends an option to the license's additional parameters. It reads the current
        /// parameters and adds the separator resource only if they are non-empty, then appends the
        /// normalized option with a resource substring removed. The result is written back. For
        /// example, empty parameters become just the option, and "P" becomes P, the separator, then
        /// the option. Exceptions are caught here so the deactivation keeps going.
        /// </summary>
        private void ValidateStoredLicense(string option)
        {
            bool _bOverridesValid = false, _bDetectOveridesButNotChangeable = false;
            string _strOverridesMessage = null;

            try
            {
                string _strAdditionalParameters = string.Empty;

                AdditionalParametersReader.Read(license, StringResolver.Get(29438), StringResolver.Get(29427), 0, ref _strAdditionalParameters);

                if (!FileChecker.IsEmpty(_strAdditionalParameters))
                {
                    _strAdditionalParameters = StringAppender.Append(_strAdditionalParameters, StringResolver.Get(29411));
                }
                _strAdditionalParameters = StringAppender.Append(_strAdditionalParameters, KeyText.Normalize(option.Replace(StringResolver.Get(29413), "")));

                AdditionalParametersWriter.Write(license, _strAdditionalParameters, StringResolver.Get(29427), 0, ref _bOverridesValid, ref _bDetectOveridesButNotChangeable, ref _strOverridesMessage);
            }
            catch
            {
            }
        }
        #endregion
        #endregion
    }
}
