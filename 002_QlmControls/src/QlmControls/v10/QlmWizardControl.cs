/*
 * Declares one part of a Windows Forms UserControl whose fields hold license, proxy, trial,
 * page-visibility and appearance settings with their defaults, along with run-time flags, page
 * lists and child controls. Field initialisers run before the constructor body, so every default
 * here exists before BuildLayout is called. This includes the captions fetched through
 * StringResolver.jxd. Three mouse events for child controls keep their subscribers in private
 * delegate fields, and compare-and-swap loops update those fields so that concurrent add and
 * remove calls don't overwrite each other. The class is marked for XML serialisation under a fixed
 * root element and namespace, and it implements ISupportInitialize so designer code can bracket
 * property assignments with BeginInit and EndInit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

// ReSharper disable ArrangeObjectCreationWhenTypeEvident

namespace QlmControls.v10
{
    [DisplayName("QlmWizardControl for .NET")]
    [Description("Quick License Manager Wizard Control for .NET")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(QlmWizardControl), "QlmControls.QlmActivationControl.bmp")]
    [XmlType(Namespace = "http://bratelor.co/schema/2")]
    [XmlRoot("licensewizard", Namespace = "http://bratelor.co/schema/2", IsNullable = false)]
    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
        #region Members

        #region Private Constants

        /// <summary>
        /// NoneIndex is 0 and FirstStepIndex is 1, so under these constants a zero value never
        /// collides with the first step number.
        /// </summary>
        private const string ControlTypeName = "QlmWizardControl";
        private const int FirstStepIndex = 1;
        private const int SecondStepIndex = 2;
        private const int MaxWidthValue = 234;
        private const int MaxHeightValue = 2250;
        private const int NoneIndex = 0;

        #endregion

        #region Private Events

        /// <summary>
        /// Backing delegates for ChildMouseDown, ChildMouseMove and ChildMouseUp. The accessors
        /// below change them only through Interlocked.CompareExchange, and each field stays null
        /// until a handler is added.
        /// </summary>
        private MouseEventHandler childMouseDownHandler;
        private MouseEventHandler childMouseMoveHandler;
        private MouseEventHandler childMouseUpHandler;

        #endregion

        #region Private Variables & Fields

        #region In Process Variables

        /// <summary>
        /// Run-time flags start false through default initialisation and are not set by any field
        /// initialiser.
        /// </summary>
        private bool isProcessing;
        internal bool IsCompleted;
        protected bool proxyEnabled;
        protected bool useProxyHost;
        private bool delayInitialization;

        /// <summary>
        /// Proxy settings start as empty strings rather than null, so string operations on them do
        /// not need a null check before they are assigned.
        /// </summary>
        protected string proxyUser = string.Empty;

        protected string
            proxyDomain = string.Empty;

        protected string proxyHost = string.Empty;

        /// <summary>
        /// The proxy password is kept as a SecureString and starts as an empty instance rather than
        /// null, so callers can append characters to it right away.
        /// </summary>
        protected SecureString
            proxyPwd = new SecureString();

        /// <summary>
        /// Port 80 is the standard HTTP port, which is the proxy port used until something assigns
        /// another one.
        /// </summary>
        protected int proxyPort = 80;
        protected string qlmUserData = string.Empty;
        protected string activationKey = string.Empty;
        protected string computerKey = string.Empty;
        protected string customerEmail = string.Empty;

        protected int minorVersion;
        protected string uniqueSystemIdentifierExceptions;
        private int pendingLicenseCheck;

        #endregion

        #region Serialized In Designer Variables

        /// <summary>
        /// Defaults that the designer persists. productID and majorVersion both start at 1, and the
        /// two service addresses point at the local machine until they are configured.
        /// </summary>
        protected int productID = 1;
        protected int majorVersion = 1;
        protected string productName = "QlmLicenseWizardV1Win";
        protected string webServiceUrl = "http://localhost/webServices/QlmLicenseWebService.asmx";
        protected string customerSiteUrl = "http://localhost/CustomerSite";
        protected string redirectorUrl = "";
        protected string storeKeysCommonDataFolder = string.Empty;

        protected string
            storeKeysCommonDataFilename = string.Empty;

        /// <summary>
        /// Corner radius for buttons, 25 by default. formCurvature below sets the form's own
        /// curvature separately, at 12.
        /// </summary>
        private int buttonBorderRadius = 25;

        protected QlmLicenseLib.ELicenseBinding licenseType;

        protected int communicationProtocolType;
        protected string previousPublicKeys;
        protected string previousRsaPublicKeys;
        protected Image checkForUpdatesDownloadImage;
        protected Image checkForUpdatesInstallImage;

        protected string exeWrapperFilenameExtension = ".wlm";
        internal string computerName = string.Empty;
        internal string computerDescription = string.Empty;

        protected string floatingLicenseFilename = "FloatingLicense.config";

        protected Color borderColorButton = Color.Transparent;

        protected Color formBackColor = Color.WhiteSmoke;
        protected string applicationVersion = "";

        protected string licenseBindingPerFeature = "";
        protected string qlmVersion = "4.3.20";
        protected string publicKey = "YOUR_PUBLIC_KEY";
        protected string rsaPublicKey = "YOUR_RSA_PUBLIC_KEY";
        protected bool validateCertificate = true;
        protected bool checkForUpdatesVerifyTrust = true;

        protected string checkForUpdatesPinnedPublisher =
            string.Empty;

        protected bool encryptLicenseKeysInStore = true;
        protected bool unicodeEncryptionEncoding = true;
        protected bool formatLicenseKey = true;

        protected int formatLicenseKeyGroupSize = 5;
        protected int formatLicenseKeyMaxGroupSize = 5;
        protected int formCurvature = 12;
        protected bool enableAnalytics = true;

        /// <summary>
        /// This enum default is set by casting an integer literal. C# accepts the cast for any int,
        /// so the field holds that underlying value whether or not the enum names it.
        /// </summary>
        protected QlmLicenseLib.EStoreKeysTo storeKeysTo =
            (QlmLicenseLib.EStoreKeysTo)2;

        protected bool favorMachineLevelLicenseKey;
        protected bool simulateNoConnectivity;

        /// <summary>
        /// Set the same way as storeKeysTo, by casting the integer literal 1 to the enum type.
        /// </summary>
        protected QlmLicenseLib.EStoreKeysOptions storeKeysOption =
            (QlmLicenseLib.EStoreKeysOptions)1;

        /// <summary>
        /// DateTime.MinValue is the smallest representable DateTime, and the field holds it until a
        /// simulated date is assigned.
        /// </summary>
        protected DateTime simulatedDate = DateTime.MinValue;
        protected bool evaluationPerUser = true;
        protected string evaluationLicenseKey = string.Empty;
        protected bool validateLicenseOnServer;

        protected string overrideKeyStoreRegistry =
            string.Empty;

        protected bool enableMultiByte = true;
        /// <summary>
        /// Stays 720 unless configured. It is a plain int, so any value, including zero or a
        /// negative one, can be assigned.
        /// </summary>
        protected int maxServerSideValidationFrequency = 720;


        protected string
            licenseFilePath = string.Empty;

        protected string productPropertiesPath =
            string.Empty;

        protected bool limitTerminalServerInstances;

        protected string cloudFloatingLicenseFeature = string.Empty;
        protected string onPremiseFloatingLicenseFeature = string.Empty;

        protected bool downloadLicenseFile;
        protected bool downloadProductProperties;
        protected bool maxDaysOfflineTimerEnabled;
        protected bool captureComputerName = true;
        protected bool enableSoapExtension = true;
        protected bool enableClientLanguageDetection = true;

        protected bool generateTrialKeyAfterUserRegistration;
        protected bool emailTrialKeyAfterUserRegistration;
        protected bool allowMultipleTrialKeyRequests;
        protected bool useTryButtonToCreateTrialKey;
        protected bool showCustomerEmailInsteadOfActivationKey;
        private bool isLoading;

        protected bool userRegistrationFullNameRequired;
        protected bool userRegistrationEmailRequired;
        protected bool userRegistrationCompanyRequired;
        protected bool userRegistrationPhoneRequired;
        protected bool userRegistrationCountryRequired;
        protected string trialKeyFeatures;
        protected string trialKeyArgs;
        protected string trialKeyUserGroup;
        protected string trialKeyUserData;
        protected EUserRegistrationPageVisibility userRegistrationPageVisibility;
        protected bool buyNowInApp;
        protected bool showFloatingLicencePage;
        protected bool showUserRegistrationPage;
        protected bool showPrivacyPolicyPage;
        protected bool showEulaPage;
        protected bool registerFloatingLicenseDatabase;
        protected bool registerFloatingLicenseKey;
        protected internal string encryptionKey;
        protected internal bool floatingLicenseCheckBoxDefaultState;
        protected internal bool floatingLicenseCheckBoxVisible;
        protected internal QlmLicenseLib.QlmFloatingBase floatingLicense;

        /// <summary>
        /// Each of these initialisers calls StringResolver.jxd with a fixed number. That call runs
        /// once per instance, at construction, before the constructor body.
        /// </summary>
        protected string buyNowCaption = StringResolver.jxd(63925);
        protected string buyNowInAppCloseCaption = StringResolver.jxd(63909);
        protected string tryButtonCaption = StringResolver.jxd(65040);
        /// <summary>
        /// Read from the strongly typed resources, whose lookup follows the current UI culture at
        /// construction time. The caption can therefore differ between instances created under
        /// different cultures.
        /// </summary>
        protected string scanQRCodeCaption = Properties.Resources.ActivateFromMobileWizardPage_btnScanKey_Text;
        protected string buyNowUrl = StringResolver.jxd(65044);
        protected string howToGetComputerKeyUrl = StringResolver.jxd(61751);
        protected string howToGetComputerKeyCaption = StringResolver.jxd(61778);
        /// <summary>
        /// Both offline limits start at -1. offlinePeriodExceededAction below is also built from -1
        /// by an enum cast.
        /// </summary>
        protected int maxDaysOffline = -1;
        protected int maxDaysOfflineDuringTrial = -1;

        /// <summary>
        /// Casting -1 produces that underlying value even if the enum declares no member for it.
        /// </summary>
        protected QlmLicenseLib.EOfflinePeriodExceededAction offlinePeriodExceededAction =
            (QlmLicenseLib.EOfflinePeriodExceededAction)(-1);

        protected bool expiryDateRoundHoursUp = true;
        protected bool deleteActivationKeyWhenDeactivating = true;
        protected int trialKeyDuration = 30;
        protected string trialKeyEmailTemplate = StringResolver.jxd(2952);
        protected string eulaUrl = StringResolver.jxd(3032);
        protected string eula = "";
        protected string eulaCaption = StringResolver.jxd(2169);
        protected string privacyPolicy = "";
        protected string privacyPolicyCaption = StringResolver.jxd(2153);
        protected string bundleFile = string.Empty;
        protected string floatingLicenseDbPath = string.Empty;
        /// <summary>
        /// Set the same way as the other enum defaults here, by casting the integer literal 1.
        /// </summary>
        protected QlmLicenseLib.FloatingDbFormat floatingDbFormat = (QlmLicenseLib.FloatingDbFormat)1;
        protected bool showWizardVersion = true;
        protected EShowButton showTryButton = EShowButton.Trial;
        protected EShowButton showBuyNowButton = EShowButton.Trial;
        protected bool showMinimizeButton = true;
        protected bool showDeactivate = true;
        protected bool showProxyButton = true;
        protected bool showCheckForUpdates = true;
        protected bool showOfflineActivationKey = true;
        protected bool enableActivationKeyValidation = true;
        protected bool exitProcessAfterInstall = true;
        protected bool buyNowInAppRetrieveActivationKey = true;
        /// <summary>
        /// Size takes width then height, so the default in-app purchase window is 768 wide and 1280
        /// tall.
        /// </summary>
        protected Size buyNowInAppWindowSize = new Size(768, 1280);
        protected bool showWelcomePage = true;
        protected bool showActivationMethodPage = true;
        protected bool showOnlineActivationPage = true;
        protected bool showOfflineActivationPage = true;
        protected bool showDeactivationPage = true;
        protected bool showEulaLink = true;
        protected string messageRemainingDays = StringResolver.jxd(2150);
        protected string messageExpired = "";
        protected string messageTrial = string.Empty;

        protected internal string persistenceKey = StringResolver.jxd(2225);

        /// <summary>
        /// The comparer ignores case under the culture in force when the instance is created. Keys
        /// such as "Feature" and "FEATURE" therefore map to one entry, and adding both with Add
        /// throws ArgumentException.
        /// </summary>
        protected Dictionary<string, ReferenceCount> referenceCount =
            new Dictionary<string, ReferenceCount>(StringComparer.CurrentCultureIgnoreCase);

        protected internal string communicationEncryptionKey =
            StringResolver.jxd(2198);

        protected internal string floatingDbPassword = StringResolver.jxd(2287);
        protected internal int floatingLicenseMaxOfflineDuration = 24;
        protected internal string computerID = string.Empty;

        /// <summary>
        /// Starts true, so a new instance treats its license definition as out of date until code
        /// clears the flag.
        /// </summary>
        protected internal bool licenseDefinitionDirty =
            true;

        protected internal string floatingLicenseCheckBoxCaption =
            StringResolver.jxd(2265);

        #region WizardHelper

        /// <summary>
        /// Each control instance creates its own hardware-information object when its fields are
        /// initialised.
        /// </summary>
        internal QlmLicenseLib.QlmHardware hardwareInfo = new QlmLicenseLib.QlmHardware();
        internal string cachedKey = string.Empty;
        /// <summary>
        /// hardwareIndex and productKeyIndex start at -1, which is not a valid List index. Using
        /// either as an index before it is assigned throws ArgumentOutOfRangeException.
        /// </summary>
        internal int hardwareIndex = -1;
        internal bool isHardwareValid = true;
        internal string featuresDefinition = string.Empty;
        internal string enforcedProperties = string.Empty;
        internal int productKeyIndex = -1;

        /// <summary>
        /// Status images in two sizes, 48 and 24 pixels. Each is read from
        /// QlmControlResourceBitmaps when the instance is built.
        /// </summary>
        internal Image ErrorBitmap48 = QlmControlResourceBitmaps.shield_error_48x48_blue;
        internal Image WarningBitmap48 = QlmControlResourceBitmaps.cloud_alert_48x48_blue;
        internal Image SuccessBitmap48 = QlmControlResourceBitmaps.cloud_check_48x48_blue;
        internal Image ErrorBitmap24 = QlmControlResourceBitmaps.shield_error_24x24_blue;
        internal Image WarningBitmap24 = QlmControlResourceBitmaps.cloud_alert_24x24_blue;
        internal Image SuccessBitmap24 = QlmControlResourceBitmaps.cloud_check_24x24_blue;

        /// <summary>
        /// The only public field in this part. It starts at 1 and can be written directly from
        /// outside the class.
        /// </summary>
        public int
            licenseStatus = 1;

        /// <summary>
        /// HomePageIndex has no initialiser, so it is 0, and the page indices run 0 through 7
        /// without gaps. StartPageIndex starts at -1, outside that range, StatusError follows at 8,
        /// and CodeDefault and CodeAlternate sit apart at 99 and 100. These are mutable fields, so
        /// the numbers hold only as initialised.
        /// </summary>
        internal int StartPageIndex = -1;
        internal int HomePageIndex;
        internal int BundlePageIndex = 1;
        internal int ActivationMethodPageIndex = 2;
        internal int OnlineActivationPageIndex = 3;
        internal int RegisterUserPageIndex = 4;
        internal int FloatingLicensePageIndex = 5;
        internal int DeactivationPageIndex = 6;
        internal int OfflineActivationPageIndex = 7;
        internal int StatusError = 8;
        internal int CodeDefault = 99;
        internal int CodeAlternate = 100;

        #endregion

        #endregion

        #region Volatile Variables

        /// <summary>
        /// isActivationPending and IsActivationPending below differ only in case. C# treats them as
        /// two separate fields, so setting one leaves the other unchanged.
        /// </summary>
        internal bool isActivationPending;
        internal bool isDeactivationPending;

        private ESupportedLocales
            languageCode;

        private QlmLicenseLib.ELicenseModel licenseModel;
        internal bool isOfflineMode;
        private bool _resetToDefaults;
        private QlmLicenseLib.EIncrementActivationCount incrementActivationCount;
        private EConnectionStatus connectionState;
        internal bool IsActivationPending;
        internal bool isRegisterUserShown;
        private bool hasValidLicense;
        private bool isDeactivationShown;
        private bool designModeEnabled;
        private bool isPrivacyPolicyShown;

        private int allowedActivationMethods = 3;
        private bool allowOfflineTrialActivation = true;
        private string activationLog = string.Empty;
        private string activationKeyMessage = string.Empty;
        private string statusDetails = string.Empty;
        private bool closeFormOnFinish = true;
        /// <summary>
        /// The three-argument Color.FromArgb sets alpha to 255, so this highlight is fully opaque,
        /// with red 0, green 122 and blue 204.
        /// </summary>
        private Color borderColorHighlight = Color.FromArgb(0, 122, 204);
        private string authToken = string.Empty;
        private string lastStatusMessage = "";
        private DateTime creationDateUtc = DateTime.MinValue;

        private Icon wizardIcon;
        private Image wizardImage;
        private decimal dpiScale;

        #endregion

        #region The License Object


        #endregion

        #region Wizard Pages

        /// <summary>
        /// Both lists are created empty rather than null, so counting or iterating over them is
        /// valid before any page is added.
        /// </summary>
        private List<QlmWizardPage> allPages = new List<QlmWizardPage>();
        private List<QlmWizardPage> pageHistory = new List<QlmWizardPage>();
        /// <summary>
        /// currentPageIndex defaults to 0, the same value as HomePageIndex.
        /// </summary>
        private int currentPageIndex;

        #endregion

        private bool isFormClosing;
        private Point panelLocation;
        private QlmWizardPage activePage;
        private string[] pageNames;
        /// <summary>
        /// All handler fields start null, so code that invokes one must check for null first.
        /// </summary>
        private QlmTryHandler tryHandler = null;
        private QlmHowToGetComputerKeyHandler howToGetComputerKeyHandler = null;
        private QlmEULAHandler eulaHandler = null;
        private QlmCancelHandler cancelHandler = null;
        private QlmActivateHandler activateHandler = null;
        private QlmDeactivateHandler deactivateHandler = null;
        private QlmRegisterFloatingLicenseHandler registerFloatingLicenseHandler = null;

        private Image headerImage = QlmControlResourceBitmaps.send_blue;
        private Image sideImage = QlmControlResourceBitmaps.user_auth_blue;

        #endregion

        #region Private Controls

        #region Private Winforms Controls
        /// <summary>
        /// nextButton and NextButton, like backButton and BackButton, are distinct fields because
        /// C# names are case-sensitive.
        /// </summary>
        private IContainer components;
        private QlmButton nextButton;
        private QlmButton backButton;
        private QlmButton NextButton;
        internal PictureBox logoPictureBox;
        private Panel footerPanel;
        private Panel footerPanel2;
        private Panel contentPanel;
        private Panel headerPanel;
        private Panel buttonPanel;
        private Panel navigationPanel;
        private Label statusLabel;
        private QlmButton BackButton;
        private FolderBrowserDialog folderBrowserDialog;
        private OpenFileDialog openFileDialog;
        private Label TitleLabel;
        private ToolTip toolTip;
        internal wizardPageBundle BundlePage;
        internal ImageList activationImageList;
        internal ImageList largeImageList;
        private QlmButton CancelButton;
        private QlmButton FinishButton;
        private QlmButton tryButton;
        private TableLayoutPanel buttonLayoutPanel;
        protected LinkLabel linkEULA;

        #endregion
        #endregion

        #region Title Bar Functions

        /// <summary>
        /// Imports WNetGetUniversalName from mpr.dll. With CharSet.Unicode the runtime binds the
        /// wide-character export. The caller supplies unmanaged memory in lpBuffer and its size in
        /// lpBufferSize. dwInfoLevel selects the structure written there. If the buffer is too
        /// small, lpBufferSize comes back holding the size required. The result is a Win32 error
        /// code, where 0 means success.
        /// </summary>
        [DllImportAttribute("mpr.dll", EntryPoint = "WNetGetUniversalName", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        private static extern int WNetGetUniversalName(string lpLocalPath,
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
            int dwInfoLevel,
            IntPtr lpBuffer,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] ref int
                lpBufferSize);

        #endregion

        #region Constructor

        /// <summary>
        /// Field initialisers have already run by the time BuildLayout is called, so the layout
        /// code sees every default declared above.
        /// </summary>
        public QlmWizardControl()
        {
            BuildLayout();
        }

        #endregion

        #region Designer specific code

        #region ChildMouseDown Event Handling Code

        /// <summary>
        /// Lock-free add. The loop reads the current delegate and builds a combined one, which is a
        /// new instance because delegates are immutable. It then swaps that in only if the field
        /// still holds the delegate it read. For example, if thread A reads null and thread B
        /// stores its handler first, A's CompareExchange returns B's handler instead of null. A
        /// then retries and combines B's handler with its own, so neither subscription is lost.
        /// </summary>
        public event MouseEventHandler ChildMouseDown
        {
            add
            {
                MouseEventHandler handler2;
                MouseEventHandler mouseDownEvent = childMouseDownHandler;
                do
                {
                    handler2 = mouseDownEvent;
                    var handler3 = handler2 + value;
                    mouseDownEvent = Interlocked.CompareExchange(ref childMouseDownHandler, handler3, handler2);
                } while (mouseDownEvent != handler2);
            }
            // Removal follows the same compare-and-swap retry. Subtracting a handler drops its
            // last occurrence from the invocation list. A handler added twice needs two removals,
            // and removing the only remaining handler leaves the field null.
            remove
            {
                MouseEventHandler handler2;
                MouseEventHandler mouseDownEvent = childMouseDownHandler;
                do
                {
                    handler2 = mouseDownEvent;
                    var handler3 = handler2 - value;
                    mouseDownEvent = Interlocked.CompareExchange(ref childMouseDownHandler, handler3, handler2);
                } while (mouseDownEvent != handler2);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap add and remove as ChildMouseDown, applied to
        /// childMouseMoveHandler.
        /// </summary>
        public event MouseEventHandler ChildMouseMove
        {
            add
            {
                MouseEventHandler handler2;
                MouseEventHandler mouseMoveEvent = childMouseMoveHandler;
                do
                {
                    handler2 = mouseMoveEvent;
                    var handler3 = handler2 + value;
                    mouseMoveEvent = Interlocked.CompareExchange(ref childMouseMoveHandler, handler3, handler2);
                } while (mouseMoveEvent != handler2);
            }
            remove
            {
                MouseEventHandler handler2;
                MouseEventHandler mouseMoveEvent = childMouseMoveHandler;
                do
                {
                    handler2 = mouseMoveEvent;
                    var handler3 = handler2 - value;
                    mouseMoveEvent = Interlocked.CompareExchange(ref childMouseMoveHandler, handler3, handler2);
                } while (mouseMoveEvent != handler2);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap add and remove as ChildMouseDown, applied to
        /// childMouseUpHandler.
        /// </summary>
        public event MouseEventHandler ChildMouseUp
        {
            add
            {
                MouseEventHandler handler2;
                MouseEventHandler mouseUpEvent = childMouseUpHandler;
                do
                {
                    handler2 = mouseUpEvent;
                    var handler3 = handler2 + value;
                    mouseUpEvent = Interlocked.CompareExchange(ref childMouseUpHandler, handler3, handler2);
                } while (mouseUpEvent != handler2);
            }
            remove
            {
                MouseEventHandler handler2;
                MouseEventHandler mouseUpEvent = childMouseUpHandler;
                do
                {
                    handler2 = mouseUpEvent;
                    var handler3 = handler2 - value;
                    mouseUpEvent = Interlocked.CompareExchange(ref childMouseUpHandler, handler3, handler2);
                } while (mouseUpEvent != handler2);
            }
        }

        #endregion

        /// <summary>
        /// The body is empty, so a call returns immediately without touching any state.
        /// </summary>
        private static void DoNothing()
        {
        }

        #endregion

        #endregion

    }
}
