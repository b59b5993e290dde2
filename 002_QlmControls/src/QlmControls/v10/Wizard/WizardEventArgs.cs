using System;

using QlmLicenseLib;

namespace QlmControls.v10
{
    /// <summary>What the wizard hands to its QlmActivate handlers.</summary>
    public class ActivateEventArgs : EventArgs
    {
        public string computerID;
        public string computerKey;
        public string activationKey;
        public string message;
        public ELicenseStatus status;
    }

    /// <summary>What the wizard hands to its QlmDeactivate handlers; status is whether the licence is gone.</summary>
    public class DeactivateEventArgs : EventArgs
    {
        public bool status;
        public string computerID;
        public string message;
        public string activationKey;
        public string computerKey;
    }

    /// <summary>What the wizard hands to its QlmRegisterFloatingLicense handlers.</summary>
    public class RegisterFloatingLicenseEventArgs : EventArgs
    {
        public bool status;
        public string activationKey;
        public string message;
        public string computerID;
        public string computerKey;
    }

    /// <summary>How many times a key or an e-mail address has been used in this run of the wizard.</summary>
    public class ReferenceCount
    {
        public int Count;
    }
}
