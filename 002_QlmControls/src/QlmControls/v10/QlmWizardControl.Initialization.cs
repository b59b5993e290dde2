/*
 * Sets up the wizard control and chooses the first page it shows. Both constructors assign every
 * backing field a default, store the delay flag, log it and call BuildLayout. After the host has
 * configured the control, Initialize passes the control to each page in allPages. PostInitialize
 * then rebuilds the pages, runs each page's own post-initialization unless that page is skipped,
 * and refreshes the license status and titles. It then goes to the first page allowed by the start
 * page name and the show* flags, checked in a fixed order. WireUpControls lets a mouse drag move
 * the hosting form, and the static helpers write HTML into a WebBrowser whose clicked elements
 * open through ShellLauncher.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Web;
using System.Xml.Serialization;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Reflection;
using QlmLicenseLib;


namespace QlmControls.v10
{
    public partial class QlmWizardControl : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Every field is assigned before BuildLayout is called, so layout code that reads fields
        /// already finds these defaults. The page index fields set here (BundlePageIndex 1 through
        /// OfflineActivationPageIndex 7, plus StatusError 8) are the positions PostInitialize
        /// passes to GoToPage.
        /// </summary>
        public QlmWizardControl(bool delayInitialization) : base()
        {
            //setting default values
            proxyUser = string.Empty;
            proxyDomain = string.Empty;
            proxyHost = string.Empty;
            proxyPwd = new System.Security.SecureString();
            proxyPort = 80;
            qlmUserData = string.Empty;
            activationKey = string.Empty;
            computerKey = string.Empty;
            customerEmail = string.Empty;
            productID = 1;
            majorVersion = 1;
            productName = StringResolver.jxd(2317);
            webServiceUrl = StringResolver.jxd(2304);
            customerSiteUrl = StringResolver.jxd(2472);
            redirectorUrl = "";
            storeKeysCommonDataFolder = string.Empty;
            storeKeysCommonDataFilename = string.Empty;
            buttonBorderRadius = 25;
            exeWrapperFilenameExtension = StringResolver.jxd(202);
            computerName = string.Empty;
            computerDescription = string.Empty;
            floatingLicenseFilename = StringResolver.jxd(280);
            borderColorButton = Color.Transparent;
            formBackColor = Color.WhiteSmoke;
            applicationVersion = "";
            licenseBindingPerFeature = "";
            qlmVersion = StringResolver.jxd(264);
            publicKey = StringResolver.jxd(257);
            rsaPublicKey = StringResolver.jxd(368);
            validateCertificate = true;
            checkForUpdatesVerifyTrust = true;
            checkForUpdatesPinnedPublisher = string.Empty;
            encryptLicenseKeysInStore = true;
            unicodeEncryptionEncoding = true;
            formatLicenseKey = true;
            formatLicenseKeyGroupSize = 5;
            formatLicenseKeyMaxGroupSize = 5;
            formCurvature = 12;
            enableAnalytics = true;
            storeKeysTo = EStoreKeysTo.StoreKeysToCommonFiler;
            storeKeysOption = EStoreKeysOptions.StoreKeysActivationAndComputerKeys;
            simulatedDate = DateTime.MinValue;
            evaluationPerUser = true;
            evaluationLicenseKey = string.Empty;
            overrideKeyStoreRegistry = string.Empty;
            enableMultiByte = true;
            maxServerSideValidationFrequency = 720;
            licenseFilePath = string.Empty;
            productPropertiesPath = string.Empty;
            cloudFloatingLicenseFeature = string.Empty;
            onPremiseFloatingLicenseFeature = string.Empty;
            captureComputerName = true;
            enableSoapExtension = true;
            enableClientLanguageDetection = true;
            buyNowCaption = StringResolver.jxd(1146);
            buyNowInAppCloseCaption = StringResolver.jxd(1234);
            tryButtonCaption = StringResolver.jxd(1507);
            scanQRCodeCaption = Properties.Resources.ActivateFromMobileWizardPage_btnScanKey_Text;
            buyNowUrl = StringResolver.jxd(7213);
            howToGetComputerKeyUrl = StringResolver.jxd(7199);
            howToGetComputerKeyCaption = StringResolver.jxd(7242);
            maxDaysOffline = -1;
            maxDaysOfflineDuringTrial = -1;
            offlinePeriodExceededAction = EOfflinePeriodExceededAction.ShowMessageIfOffline;
            expiryDateRoundHoursUp = true;
            deleteActivationKeyWhenDeactivating = true;
            trialKeyDuration = 30;
            trialKeyEmailTemplate = StringResolver.jxd(7337);
            eulaUrl = StringResolver.jxd(7327);
            eula = "";
            eulaCaption = StringResolver.jxd(7383);
            privacyPolicy = "";
            privacyPolicyCaption = StringResolver.jxd(7374);
            bundleFile = string.Empty;
            floatingLicenseDbPath = string.Empty;
            floatingDbFormat = FloatingDbFormat.FloatingDbXml;
            showWizardVersion = true;
            showTryButton = EShowButton.Trial;
            showBuyNowButton = EShowButton.Trial;
            showMinimizeButton = true;
            showDeactivate = true;
            showProxyButton = true;
            showCheckForUpdates = true;
            showOfflineActivationKey = true;
            enableActivationKeyValidation = true;
            exitProcessAfterInstall = true;
            buyNowInAppRetrieveActivationKey = true;
            buyNowInAppWindowSize = new Size(768, 1280);
            showWelcomePage = true;
            showActivationMethodPage = true;
            showOnlineActivationPage = true;
            showOfflineActivationPage = true;
            showDeactivationPage = true;
            showEulaLink = true;
            messageRemainingDays = StringResolver.jxd(7487);
            messageExpired = "";
            messageTrial = string.Empty;
            persistenceKey = StringResolver.jxd(7533);
            // Keys are compared ignoring case under the current culture, so "Feature" and
            // "FEATURE" share one ReferenceCount entry.
            referenceCount = new Dictionary<string, ReferenceCount>(StringComparer.CurrentCultureIgnoreCase);
            communicationEncryptionKey = StringResolver.jxd(7605);
            floatingDbPassword = StringResolver.jxd(7562);
            floatingLicenseMaxOfflineDuration = 24;
            computerID = string.Empty;
            licenseDefinitionDirty = true;
            floatingLicenseCheckBoxCaption = StringResolver.jxd(7556);
            hardwareInfo = new QlmHardware();
            cachedKey = string.Empty;
            hardwareIndex = -1;
            isHardwareValid = true;
            featuresDefinition = string.Empty;
            enforcedProperties = string.Empty;
            productKeyIndex = -1;
            ErrorBitmap48 = QlmControlResourceBitmaps.shield_error_48x48_blue;
            WarningBitmap48 = QlmControlResourceBitmaps.cloud_alert_48x48_blue;
            SuccessBitmap48 = QlmControlResourceBitmaps.cloud_check_48x48_blue;
            ErrorBitmap24 = QlmControlResourceBitmaps.shield_error_24x24_blue;
            WarningBitmap24 = QlmControlResourceBitmaps.cloud_alert_24x24_blue;
            SuccessBitmap24 = QlmControlResourceBitmaps.cloud_check_24x24_blue;
            allowedActivationMethods = 3;
            allowOfflineTrialActivation = true;
            activationLog = string.Empty;
            activationKeyMessage = string.Empty;
            inc = string.Empty;
            closeFormOnFinish = true;
            borderColorHighlight = Color.FromArgb(0, 122, 204);
            authToken = string.Empty;
            lastStatusMessage = "";
            creationDateUtc = DateTime.MinValue;
            licenseStatus = 1;
            StartPageIndex = -1;
            BundlePageIndex = 1;
            ActivationMethodPageIndex = 2;
            OnlineActivationPageIndex = 3;
            RegisterUserPageIndex = 4;
            FloatingLicensePageIndex = 5;
            DeactivationPageIndex = 6;
            OfflineActivationPageIndex = 7;
            StatusError = 8;
            CodeDefault = 99;
            CodeAlternate = 100;
            // allPages starts empty here. PostInitialize treats an empty list as pages not yet
            // built: it clears delayInitialization and calls NotifyBundleFileChanged before
            // RebuildPages.
            allPages = new List<QlmWizardPage>();
            pageHistory = new List<QlmWizardPage>();
            headerImage = QlmControlResourceBitmaps.send_blue;
            sideImage = QlmControlResourceBitmaps.user_auth_blue;

            // The log message is formatted from the parameter's text ("True" or "False"), so
            // writing it before the field is stored does not change its content.
            QlmLicenseLogger.Write(4, 0, "QlmWizardControl", string.Format(StringResolver.jxd(7671), delayInitialization.ToString()));
            this.delayInitialization = delayInitialization;
            // Runs last so that it sees every default assigned above, along with the stored
            // delayInitialization.
            BuildLayout();
        }

		/// <summary>
		/// Assigns the same defaults as the one-argument constructor, although several text fields
		/// come from different StringResolver indices. The extra verbose flag is stored in
		/// isDeactivationShown.
		/// </summary>
		public QlmWizardControl(bool delayInitialization, bool verbose) : base()
		{
		    //setting default values
		    proxyUser = string.Empty;
		    proxyDomain = string.Empty;
		    proxyHost = string.Empty;
		    proxyPwd = new System.Security.SecureString();
		    proxyPort = 80;
		    qlmUserData = string.Empty;
		    activationKey = string.Empty;
		    computerKey = string.Empty;
		    customerEmail = string.Empty;
		    productID = 1;
		    majorVersion = 1;
		    productName = StringResolver.jxd(4785);
		    webServiceUrl = StringResolver.jxd(4764);
		    customerSiteUrl = StringResolver.jxd(4829);
		    redirectorUrl = "";
		    storeKeysCommonDataFolder = string.Empty;
		    storeKeysCommonDataFilename = string.Empty;
		    buttonBorderRadius = 25;
		    exeWrapperFilenameExtension = StringResolver.jxd(4909);
		    computerName = string.Empty;
		    computerDescription = string.Empty;
		    floatingLicenseFilename = StringResolver.jxd(4890);
		    borderColorButton = Color.Transparent;
		    formBackColor = Color.WhiteSmoke;
		    applicationVersion = "";
		    licenseBindingPerFeature = "";
		    qlmVersion = StringResolver.jxd(4874);
		    publicKey = StringResolver.jxd(4867);
		    rsaPublicKey = StringResolver.jxd(4978);
		    validateCertificate = true;
		    checkForUpdatesVerifyTrust = true;
		    checkForUpdatesPinnedPublisher = string.Empty;
		    encryptLicenseKeysInStore = true;
		    unicodeEncryptionEncoding = true;
		    formatLicenseKey = true;
		    formatLicenseKeyGroupSize = 5;
		    formatLicenseKeyMaxGroupSize = 5;
		    formCurvature = 12;
		    enableAnalytics = true;
		    storeKeysTo = EStoreKeysTo.StoreKeysToCommonFiler;
		    storeKeysOption = EStoreKeysOptions.StoreKeysActivationAndComputerKeys;
		    simulatedDate = DateTime.MinValue;
		    evaluationPerUser = true;
		    evaluationLicenseKey = string.Empty;
		    overrideKeyStoreRegistry = string.Empty;
		    enableMultiByte = true;
		    maxServerSideValidationFrequency = 720;
		    licenseFilePath = string.Empty;
		    productPropertiesPath = string.Empty;
		    cloudFloatingLicenseFeature = string.Empty;
		    onPremiseFloatingLicenseFeature = string.Empty;
		    captureComputerName = true;
		    enableSoapExtension = true;
		    enableClientLanguageDetection = true;
		    buyNowCaption = StringResolver.jxd(4217);
		    buyNowInAppCloseCaption = StringResolver.jxd(4209);
		    tryButtonCaption = StringResolver.jxd(4214);
		    scanQRCodeCaption = Properties.Resources.ActivateFromMobileWizardPage_btnScanKey_Text;
		    buyNowUrl = StringResolver.jxd(5332);
		    howToGetComputerKeyUrl = StringResolver.jxd(5318);
		    howToGetComputerKeyCaption = StringResolver.jxd(8234);
		    maxDaysOffline = -1;
		    maxDaysOfflineDuringTrial = -1;
		    offlinePeriodExceededAction = EOfflinePeriodExceededAction.ShowMessageIfOffline;
		    expiryDateRoundHoursUp = true;
		    deleteActivationKeyWhenDeactivating = true;
		    trialKeyDuration = 30;
		    trialKeyEmailTemplate = StringResolver.jxd(8201);
		    eulaUrl = StringResolver.jxd(8319);
		    eula = "";
		    eulaCaption = StringResolver.jxd(8375);
		    privacyPolicy = "";
		    privacyPolicyCaption = StringResolver.jxd(8362);
		    bundleFile = string.Empty;
		    floatingLicenseDbPath = string.Empty;
		    floatingDbFormat = FloatingDbFormat.FloatingDbXml;
		    showWizardVersion = true;
		    showTryButton = EShowButton.Trial;
		    showBuyNowButton = EShowButton.Trial;
		    showMinimizeButton = true;
		    showDeactivate = true;
		    showProxyButton = true;
		    showCheckForUpdates = true;
		    showOfflineActivationKey = true;
		    enableActivationKeyValidation = true;
		    exitProcessAfterInstall = true;
		    buyNowInAppRetrieveActivationKey = true;
		    buyNowInAppWindowSize = new Size(768, 1280);
		    showWelcomePage = true;
		    showActivationMethodPage = true;
		    showOnlineActivationPage = true;
		    showOfflineActivationPage = true;
		    showDeactivationPage = true;
		    showEulaLink = true;
		    messageRemainingDays = StringResolver.jxd(8347);
		    messageExpired = "";
		    messageTrial = string.Empty;
		    persistenceKey = StringResolver.jxd(14923);
		    referenceCount = new Dictionary<string, ReferenceCount>(StringComparer.CurrentCultureIgnoreCase);
		    communicationEncryptionKey = StringResolver.jxd(14995);
		    floatingDbPassword = StringResolver.jxd(15080);
		    floatingLicenseMaxOfflineDuration = 24;
		    computerID = string.Empty;
		    licenseDefinitionDirty = true;
		    floatingLicenseCheckBoxCaption = StringResolver.jxd(15074);
		    hardwareInfo = new QlmHardware();
		    cachedKey = string.Empty;
		    hardwareIndex = -1;
		    isHardwareValid = true;
		    featuresDefinition = string.Empty;
		    enforcedProperties = string.Empty;
		    productKeyIndex = -1;
		    ErrorBitmap48 = QlmControlResourceBitmaps.shield_error_48x48_blue;
		    WarningBitmap48 = QlmControlResourceBitmaps.cloud_alert_48x48_blue;
		    SuccessBitmap48 = QlmControlResourceBitmaps.cloud_check_48x48_blue;
		    ErrorBitmap24 = QlmControlResourceBitmaps.shield_error_24x24_blue;
		    WarningBitmap24 = QlmControlResourceBitmaps.cloud_alert_24x24_blue;
		    SuccessBitmap24 = QlmControlResourceBitmaps.cloud_check_24x24_blue;
		    allowedActivationMethods = 3;
		    allowOfflineTrialActivation = true;
		    activationLog = string.Empty;
		    activationKeyMessage = string.Empty;
		    inc = string.Empty;
		    closeFormOnFinish = true;
		    borderColorHighlight = Color.FromArgb(0, 122, 204);
		    authToken = string.Empty;
		    lastStatusMessage = "";
		    creationDateUtc = DateTime.MinValue;
		    licenseStatus = 1;
		    StartPageIndex = -1;
		    BundlePageIndex = 1;
		    ActivationMethodPageIndex = 2;
		    OnlineActivationPageIndex = 3;
		    RegisterUserPageIndex = 4;
		    FloatingLicensePageIndex = 5;
		    DeactivationPageIndex = 6;
		    OfflineActivationPageIndex = 7;
		    StatusError = 8;
		    CodeDefault = 99;
		    CodeAlternate = 100;
		    allPages = new List<QlmWizardPage>();
		    pageHistory = new List<QlmWizardPage>();
		    headerImage = QlmControlResourceBitmaps.send_blue;
		    sideImage = QlmControlResourceBitmaps.user_auth_blue;

            this.delayInitialization = delayInitialization;
            // Only this constructor writes isDeactivationShown; the one-argument constructor
            // leaves it untouched.
            isDeactivationShown = verbose;
            QlmLicenseLogger.Write(4, 0, "QlmWizardControl", string.Format(StringResolver.jxd(15061), delayInitialization.ToString()));
            BuildLayout();
		}

		/// <summary>
		/// Hidden keeps the Windows Forms designer from writing this property into generated code.
		/// The getter and setter use pageNames directly, and the array reference is stored as
		/// given, so later changes to its elements by the caller show through.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string[] CommandLineArgs
		{
		    get
		    {
		        return pageNames;
		    }
		    set
		    {
		        pageNames = value;
		    }
		}

		/// <summary>
		/// PerformLayout runs any pending layout before the buttons are styled. Any exception from
		/// styling or from adding the handlers is traced and swallowed, and NotifyBundleFileChanged
		/// still runs afterwards. Handlers are added with +=, so each call adds one more
		/// subscription of each of the three mouse handlers.
		/// </summary>
		void WireUpControls()
        {
            try {
                PerformLayout();
                backButton.ImageAlign = ContentAlignment.MiddleCenter;
                backButton.BackColor = Color.Transparent;
                tryButton.ImageAlign = ContentAlignment.MiddleCenter;
                tryButton.BackColor = Color.Transparent;
                MouseDown += new MouseEventHandler(OnDragStart);
                MouseMove += new MouseEventHandler(OnDragMove);
                MouseUp += new MouseEventHandler(OnDragEnd);
            }
            catch (Exception ex) {
                Trace.WriteLine(ExceptionFormatter.Format(ex));
            }
            NotifyBundleFileChanged();
        }

        /// <summary>
        /// The press point is kept in the control's client coordinates. isFormClosing serves as the
        /// flag that OnDragMove checks while the button is held, and OnDragEnd clears it.
        /// </summary>
        void OnDragStart(object sender, MouseEventArgs e)
        {
            isFormClosing = true;
            panelLocation = e.Location;
        }

        /// <summary>
        /// Keeps the pressed point under the cursor. For example, pressing at (10, 20) in the
        /// control and moving to screen point (500, 300) sets the new location to (490, 280).
        /// Nothing moves unless OnDragStart has set isFormClosing.
        /// </summary>
        void OnDragMove(object sender, MouseEventArgs e)
        {
            Type formType = default(Type);
            Point position = default(Point);

            if (isFormClosing) {
                position = PointToScreen(e.Location);
                formType = Type.GetTypeFromHandle(typeof(System.Windows.Forms.Form).TypeHandle);
                // IsAssignableFrom accepts Form and any subclass. When such a form is found, the
                // form is moved and the method returns early.
                if (FindForm() is object && formType.IsAssignableFrom(FindForm().GetType())) {
                    FindForm().Location = new Point(position.X - panelLocation.X, position.Y - panelLocation.Y);
                    return;
                }
                // Reached only when no hosting form is found; the control's own Location is then
                // set to the same computed point.
                Location = new Point(position.X - panelLocation.X, position.Y - panelLocation.Y);
            }
        }

        void OnDragEnd(object sender, MouseEventArgs e)
        {
            isFormClosing = false;
        }

        /// <summary>
        /// Returns false for a null or empty path, for a path left empty after combining, or when
        /// dli.snr rejects the contents. Only on success are the three ref arguments written. Those
        /// parameters shadow the control's fields of the same names, so the caller's variables
        /// change and the fields do not. errorMessage is filled by the check but never returned.
        /// </summary>
        public bool InitFromLicenseFile(string licenseFilePath, ref string activationKey, ref string computerKey, ref string customerEmail)
        {
            string errorMessage = default(string);

            if (string.IsNullOrEmpty(licenseFilePath)) {
                return false;
            }

            // If the path has no directory part, it is combined with a location derived from
            // the executing assembly before reading.
            if (string.IsNullOrEmpty(FilePathProvider.kuo(licenseFilePath))) {
                licenseFilePath = PathCombiner.kmc(FilePathProvider.kuo(lq.kpe(Assembly.GetExecutingAssembly())), licenseFilePath);
            }

            // Checked again because the path may have been replaced by the result of
            // PathCombiner.kmc; an empty result skips reading and returns false.
            if (!string.IsNullOrEmpty(licenseFilePath)) {
                // The file is read once, and the same text feeds both the check and the parsing
                // below.
                string licenseContents = tq.lek(licenseFilePath, EncodingProvider.kme());

                if (dli.snr(ConnectionUrlProvider.snp(this), licenseContents, jz.klw(ConnectionUrlProvider.snp(this)), ref errorMessage)) {
                    QlmLicenseLib.ILicenseInfo licenseInfo = iu.kjo();

                    // The control's computerID field is passed in here together with the file
                    // contents, before the three keys are read back from licenseInfo.
                    dlj.snt(licenseInfo, licenseContents, computerID);
                    activationKey = SingletonHolder549.pms(licenseInfo);
                    computerKey = ju.klm(licenseInfo);
                    customerEmail = dlk.snv(licenseInfo);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Static, so one handler serves every browser that SetBrowserDocument fills. Setting
        /// ReturnValue to false cancels the element's default action in the embedded browser, so
        /// the value is opened only through ShellLauncher. A sender that is not an HtmlElement is
        /// ignored, and the default action then proceeds.
        /// </summary>
        private static void OnHtmlLinkClicked(object sender, HtmlElementEventArgs e)
        {
            HtmlElement element = sender as HtmlElement;
            if (element is object) {
                ShellLauncher.Launch(element.GetAttribute(StringResolver.jxd(15184)), "", false, ProcessWindowStyle.Normal, true);
                e.ReturnValue = false;
            }
        }

        /// <summary>
        /// A null or disposed browser is ignored. With no document loaded yet, the HTML is assigned
        /// through DocumentText and no click handlers are attached on that path. Otherwise the
        /// existing document is replaced and the handlers are attached.
        /// </summary>
        public static void SetBrowserDocument(WebBrowser browser, string htmlContent)
        {
            if (browser is null || browser.IsDisposed) {
                return;
            }

            if (browser.Document == null) {
                browser.DocumentText = htmlContent;
            }
            else {
                // Passing true to OpenNew replaces the current history entry instead of adding a
                // new one, so repeated calls do not build up back-navigation entries.
                browser.Document.OpenNew(true);
                browser.Document.Write(htmlContent);
                // Only elements present right after Write get the handler; elements added to the
                // document later are not hooked.
                IEnumerator links = browser.Document.GetElementsByTagName(StringResolver.jxd(15171)).GetEnumerator();
                try {
                    while (links.MoveNext()) {
                        ((HtmlElement)links.Current).Click += new HtmlElementEventHandler(OnHtmlLinkClicked);
                    }
                }
                finally {
                    // The enumerator is disposed in finally, so it is released even if attaching a
                    // handler throws.
                    IDisposable disposable = links as IDisposable;
                    if (disposable is not null) {
                        disposable.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Passes this control to each page, skipping null entries. A page's Initialize must not
        /// add or remove pages from allPages, because List enumeration throws
        /// InvalidOperationException once the list changes.
        /// </summary>
        public void Initialize()
        {
            List<QlmWizardPage>.Enumerator pages = allPages.GetEnumerator();
            try {
                while (pages.MoveNext()) {
                    QlmWizardPage pane = pages.Current;
                    if (pane is object) {
                        pane.Initialize(this);
                    }
                }
            }
            finally {
                pages.Dispose();
            }
        }

        /// <summary>
        /// Same as PostInitialize(null): every page runs its post-initialization.
        /// </summary>
        public void PostInitialize()
        {
            PostInitialize(null);
        }

        /// <summary>
        /// pagesToSkip may be null, in which case no page is skipped. Otherwise, each page found by
        /// Contains is left out of the post-initialization loop, though it still takes part in page
        /// selection.
        /// </summary>
        public void PostInitialize(List<QlmWizardPage> pagesToSkip)
        {
            if (allPages.Count == 0) {
                delayInitialization = false;
                NotifyBundleFileChanged();
            }

            // Runs before the page loop, so each page's PostInitialize sees the rebuilt page set.
            RebuildPages();

            List<QlmWizardPage>.Enumerator pages = allPages.GetEnumerator();
            try {
                while (pages.MoveNext()) {
                    QlmWizardPage pane = pages.Current;
                    if (pagesToSkip is null || (!pagesToSkip.Contains(pane))) {
                        if (pane is object) {
                            pane.PostInitialize();
                        }
                    }
                }
            }
            finally {
                pages.Dispose();
            }

            // licenseStatus is stored as an int (1 by default) and cast to ELicenseStatus here.
            UpdateLicenseStatus((QlmLicenseLib.ELicenseStatus)licenseStatus);

            UpdatePages(GetLocalizedTitle());

            // With the method page hidden, its performOnlineActivation follows
            // showOnlineActivationPage.
            if (!showActivationMethodPage) {
                activationMethodPage.performOnlineActivation = showOnlineActivationPage;
            }

            // With a start page named by the host, StartPageIndex is used. That path returns early
            // and skips every show* flag below.
            if (!string.IsNullOrEmpty(StartPageName)) {
                GoToPage(StartPageIndex);
                return;
            }

            // The checks below run in order, and the first flag that is set picks the page.
            if (showWelcomePage) {
                GoToPage(HomePageIndex);
                return;
            }

            // Reached only when showWelcomePage is false; the EULA flag then leads to the page at
            // BundlePageIndex.
            if (showEulaPage) {
                GoToPage(BundlePageIndex);
                return;
            }

            // Checked after the welcome and EULA flags; a set floating license flag leads to the
            // page at StatusError.
            if (showFloatingLicencePage) {
                GoToPage(StatusError);
                return;
            }

            // Also taken when the method page is hidden but both the online and offline pages are
            // shown. For example, with only showOnlineActivationPage set, this test fails, and the
            // choice falls to the registration page or else the online page.
            if (showActivationMethodPage || (showOnlineActivationPage && showOfflineActivationPage)) {
                GoToPage(ActivationMethodPageIndex);
                return;
            }

            if (showPrivacyPolicyPage) {
                // IndexOf returns -1 when privacyPolicyPage is not in allPages, and that value is
                // passed to GoToPage unchanged.
                GoToPage(allPages.IndexOf(privacyPolicyPage));
                return;
            }

            // Checked before the online and offline flags, so registration comes first whenever it
            // is enabled and no earlier flag matched.
            if (QlmShowUserRegistrationPage) {
                GoToPage(RegisterUserPageIndex);
                return;
            }

            if (showOnlineActivationPage) {
                GoToPage(OnlineActivationPageIndex);
                return;
            }

            if (showOfflineActivationPage) {
                GoToPage(OfflineActivationPageIndex);
                return;
            }

            // When none of the flags is set, GoToPage is never called from this method.
            if (showDeactivationPage) {
                GoToPage(DeactivationPageIndex);
            }
        }
    }
}
