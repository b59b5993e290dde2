// Stand-in for the licensing library (QlmLicenseLib): the enumerations that the project uses,
// with the members and the raw values that its callers name or cast.
using System;

namespace QlmLicenseLib
{
    /// <summary>
    /// Licence status flags. The raw values are those that the controls cast and compare.
    /// </summary>
    [Flags]
    public enum ELicenseStatus
    {
        EKeyPermanent = 2,
        EKeyDemo = 4,
        EKeyInvalid = 8,
        EKeyProductInvalid = 16,
        EKeyVersionInvalid = 32,
        EKeyExpired = 64,
        EKeyMachineInvalid = 128,
        EKeyTampered = 256,
        EKeyNeedsActivation = 512,
        EKeyExceededAllowedInstances = 2048,
        LicenseStatusLicensed = EKeyPermanent,
        LicenseStatusInvalid = EKeyInvalid,
        LicenseStatusExpired = EKeyExpired,
        LicenseStatusCorrupted = EKeyTampered,
        LicenseStatusLocked = 4096,
        LicenseStatusSuspended = 8192,
        LicenseStatusKeyPackActivated = 16384
    }

    public enum ELicenseBinding
    {
        None = 0,
        ComputerName = 1,
        MachineName = 2,
        NetworkCard_MAC = 3,
        BaseBoardSerialNumber = 4,
        Text = 5,
        StringRegistry = 6,
        TPM = 7,
        ComponentKEY = 8,
        BundleKEY = 9,
        DeviceKEY = 10,
        CompositeKEY = 11,
        Enhanced = 12,
        Extended = 13,
        SimpleSecure = 14,
        UserDefined = 15,
        Unknown = 16
    }

    public enum EStoreKeysTo
    {
        EFile = 1,
        EFileCommonData = 2,
        StoreKeysToCommonFiler = EFileCommonData
    }

    public enum EStoreKeysOptions
    {
        EStoreKeysPerUser = 1,
        StoreKeysActivationAndComputerKeys = EStoreKeysPerUser
    }

    public enum ELicenseType
    {
        LicenseTypeNA = 0,
        Generic = 71
    }

    public enum ELicenseModel
    {
    }

    public enum EActivationMethod
    {
        Online = 1,
        EmailAuthentication = 2,
        UserCredentials = 4
    }

    public enum EIncrementActivationCount
    {
    }

    public enum EOfflinePeriodExceededAction
    {
        DoNothing = 0,
        ShowMessageIfOffline = 1
    }

    public enum EComputerType
    {
    }

    public enum EServerErrorCode
    {
    }

    public enum ELicenseEngineLibrary
    {
        DotNet = 0,
        QlmCore = 1
    }

    public enum EAuthProvider
    {
        EAuthLicenseServer = 0,
        EAuthCompanyServer = 1,
        Email = 2,
        Custom = 3,
        Google = 4,
        Facebook = 5,
        Azure = 6,
        eAuthProvider_Google = Google,
        eAuthProvider_Facebook = Facebook,
        eAuthProvider_Azure = Azure
    }

    [Flags]
    public enum EAuthenticationMethods
    {
        Email = 2,
        Custom = 4
    }

    public enum FloatingDbFormat
    {
        AutoDetect = 0,
        Xml = 1,
        FloatingDbXml = Xml,
        Sqlite = 2,
        SqlServer = 3
    }

    public enum FloatingDbType
    {
        Xml = 1,
        Sqlite = 6,
        SqlServer = 8
    }

    public enum QlmEncryptionAlgorigthm
    {
        Readable = 0,
        Encrypted = 1,
        AES = 2
    }

    /// <summary>
    /// Activation state of this computer in a floating licence store.
    /// </summary>
    public enum QlmActivationStatus
    {
        NotActivated = 0,
        Activated = 1
    }
}
