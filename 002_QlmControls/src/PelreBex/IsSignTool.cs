/*
 * Signs a file through the native mssign32 signer functions, taking the certificate either from a
 * password-protected certificate file or, by thumbprint, from the Windows certificate stores, and
 * optionally timestamps the result. Each public entry builds native structures in unmanaged memory
 * through the Get helpers: the subject (the file path), the signer certificate (a certificate
 * context built from the raw certificate bytes), the signature settings and, on the file route,
 * key-container details. It then calls a sign wrapper and, when a timestamp URL is given, a
 * timestamp wrapper on the same subject pointer. The wrappers turn a nonzero native result into an
 * exception; SignWithCert reports it as a false return plus a message, while SignWithThumbprint
 * rethrows it.
 */
namespace PelreBex
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;

    public static class IsSignTool
    {
        #region private interface

        /// <summary>
        /// The private wrappers further down share these names but take fewer arguments, so
        /// overload resolution by argument count picks the wrapper or the raw import. SetLastError
        /// lets the wrappers read the native error code after a failed call.
        /// </summary>
        [DllImport("Mssign32.dll", EntryPoint = "SignerSign", SetLastError = true, CharSet = CharSet.Unicode)]
        private extern static int Sign(IntPtr pSubjectInfo, IntPtr pSignerCert, IntPtr pSignatureAlgorithm
            , IntPtr pAdditionalStore, string pwszHttpTimeStamp, IntPtr psRequest, IntPtr pSipData);

        [DllImport("Mssign32.dll", EntryPoint = "SignerSignEx", SetLastError = true, CharSet = CharSet.Unicode)]
        private extern static int SignEx(uint dwFlags, IntPtr pSubjectInfo, IntPtr pSignerCert, IntPtr pSignatureAlgorithm
            , IntPtr pAdditionalStore, string pwszHttpTimeStamp, IntPtr psRequest, IntPtr pSipData, out SignerContext ppSignerContext);

        [DllImport("Mssign32.dll", EntryPoint = "SignerTimeStamp", SetLastError = true, CharSet = CharSet.Unicode)]
        private extern static int TimeStamp(IntPtr pSubjectInfo, string pwszHttpTimeStamp, IntPtr psRequest, IntPtr psSipData);

        [DllImport("Mssign32.dll", EntryPoint = "SignerTimeStampEx", SetLastError = true, CharSet = CharSet.Unicode)]
        private extern static int TimeStampEx(uint dwFlags, IntPtr pSubjectInfo, string pwszHttpTimeStamp, IntPtr psRequest, IntPtr psSipData, out SignerContext ppSignerContext);

        /// <summary>
        /// The returned context pointer is placed by both GetSignerCert overloads into the signer
        /// blob structure handed to the sign call.
        /// </summary>
        [DllImport("Crypt32.dll", EntryPoint = "CertCreateCertificateContext", SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private extern static IntPtr CertCreateCertificateContext([MarshalAs(UnmanagedType.U4)]Int32 dwCertEncodingType, Byte[] pbCertEncoded, Int32 cbCertEncoded);

        #endregion

        /// <summary>
        /// Returns true only when SignEx and, if a URL was supplied, TimeStampEx both finish
        /// without throwing. Any failure leaves the result false and puts a readable message in the
        /// out parameter, which stays the empty string on success.
        /// </summary>
        public static Boolean SignWithCert(String appPath, String certPath, String certPassword, String timestampUrl, out String exception)
        {
            Boolean isSuccess = false;
            IntPtr pSignerCert = IntPtr.Zero;
            IntPtr pSubjectInfo = IntPtr.Zero;
            IntPtr pSignatureAlgorithm = IntPtr.Zero;
            IntPtr pCertInfo = IntPtr.Zero;
            SignerContext signerContext = default;

            exception = String.Empty;

            try
            {
                // A wrong password or an unreadable file raises CryptographicException here,
                // before any unmanaged memory is allocated.
                X509Certificate2 x509Cert2 = new X509Certificate2(certPath, certPassword);

                pSignerCert = GetSignerCert(x509Cert2);

                pSubjectInfo = GetSubjectInfo(appPath);

                pSignatureAlgorithm = GetSignatureAlgorithm();

                // Is IntPtr.Zero when the certificate carries no private key. It is passed in the
                // additional-store slot of SignEx.
                pCertInfo = GetCertInfo(x509Cert2);

                // The wrapper throws on a nonzero native result, so reaching the timestamp step
                // means signing succeeded.
                SignEx(0, pSubjectInfo, pSignerCert, pSignatureAlgorithm, pCertInfo, out signerContext);

                if (String.IsNullOrWhiteSpace(timestampUrl) == false)
                {
                    // Reuses the same subject pointer, so the timestamp targets the file just
                    // signed, and signerContext is overwritten. If this step throws, the file is
                    // already signed but the method still returns false.
                    TimeStampEx(0, pSubjectInfo, timestampUrl, out signerContext);
                }

                isSuccess = true;
            }
            catch (CryptographicException exp)
            {
                // unchecked turns the HRESULT bit patterns into negative Int32 values so they can
                // be compared with HResult, e.g. 0x80070056 becomes -2147024810 and 0x80092009
                // becomes -2146885623.
                const int ERROR_INVALID_PASSWORD = unchecked((Int32)0x80070056L);
                const int CRYPT_E_NO_MATCH = unchecked((Int32)0x80092009L);

                Int32 result = exp.HResult;

                if (result == ERROR_INVALID_PASSWORD)
                {
                    exception = "The file does not end on an eight-byte boundary. When signing CAB files, this is the error thrown when further signing a previously signed CAB";
                }
                else if (result == CRYPT_E_NO_MATCH)
                {
                    exception = Kit.Format("The signature timestamp could not be verified. Check that the data in the file {0} has not been tampered with. Be aware that only server side certificates are supported", certPath);
                }
                else
                {
                    // Any other cryptographic HRESULT is wrapped in the generic sign-tool message.
                    exception = Kit.Format(ResxStr.SignToolErrorMsg, exp.GetFirstErrorMessage());
                }
            }
            catch (Exception exp)
            {
                // Catches non-cryptographic failures, including the InvalidOperationException
                // thrown by the timestamp wrapper, so callers of this method never see an
                // exception.
                exception = exp.GetFirstErrorMessage();
            }
            finally
            {
                // Each pointer is checked because a throw partway through leaves the later ones at
                // zero. For example, if GetSubjectInfo throws, only pSignerCert is non-zero and
                // only that one is destroyed.
                if (pSignerCert != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pSignerCert, typeof(SignerCertificate));
                }
                if (pSubjectInfo != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pSubjectInfo, typeof(SignerSubjectInfo));
                }
                if (pSignatureAlgorithm != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pSignatureAlgorithm, typeof(SignerProviderInfo));
                }
                if (pCertInfo != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pCertInfo, typeof(SignatureInfo));
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Every failure is rethrown as InvalidOperationException carrying a readable message, so
        /// the caller learns that signing or timestamping did not complete.
        /// </summary>
        public static void SignWithThumbprint(String appPath, String thumbprint, String timestampUrl)
        {
            IntPtr pSignerCert = IntPtr.Zero;
            IntPtr pSubjectInfo = IntPtr.Zero;
            IntPtr pSignatureAlgorithm = IntPtr.Zero;
            IntPtr pCertInfo = IntPtr.Zero;

            try
            {
                // The thumbprint is resolved by FindCertificate, which wraps a lookup failure in
                // InvalidOperationException; that exception is wrapped once more by the general
                // catch below.
                pSignerCert = GetSignerCert(thumbprint);

                pSubjectInfo = GetSubjectInfo(appPath);

                pSignatureAlgorithm = GetSignatureAlgorithm();

                // pCertInfo is never assigned in this method, so the four-argument wrapper passes
                // IntPtr.Zero as the additional store.
                Sign(pSubjectInfo, pSignerCert, pSignatureAlgorithm, pCertInfo);

                if (String.IsNullOrWhiteSpace(timestampUrl) == false)
                {
                    TimeStamp(pSubjectInfo, timestampUrl);
                }
            }
            catch (CryptographicException exp)
            {
                // Keeps the original exception as InnerException so the HRESULT stays available to
                // the caller.
                String message = Kit.Format(ResxStr.SignToolErrorMsg, exp.GetFirstErrorMessage());
                throw new InvalidOperationException(message, exp);
            }
            catch (Exception exp)
            {
                throw new InvalidOperationException(exp.GetFirstErrorMessage(), exp);
            }
            finally
            {
                if (pSignerCert != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pSignerCert, typeof(SignerCertificate));
                }
                if (pSubjectInfo != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pSubjectInfo, typeof(SignerSubjectInfo));
                }
                if (pSignatureAlgorithm != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pSignatureAlgorithm, typeof(SignerProviderInfo));
                }
            }
        }

        #region private methods

        /// <summary>
        /// C# structs default to sequential layout, so StructureToPtr writes fields in declared
        /// order and that order must not change. CbSize comes from Marshal.SizeOf, e.g. 32 bytes in
        /// a 64-bit process (4 + 4 padding + 8 + 4 + 4 padding + 8) and 16 bytes in a 32-bit one.
        /// </summary>
        private struct SignerSubjectInfo
        {
            public UInt32 CbSize;
            public IntPtr IndexPointer;
            public UInt32 SubjectChoice;
            public SubjectUnion Union;

            /// <summary>
            /// Every member sits at offset 0 and shares one pointer-sized slot, so only one of them
            /// is meaningful at a time.
            /// </summary>
            [StructLayout(LayoutKind.Explicit)]
            internal struct SubjectUnion
            {
                [FieldOffset(0)]
                public IntPtr FileInfo;

                [FieldOffset(0)]
                public IntPtr BlobInfo;
            }
        }

        /// <summary>
        /// GetSignerCert fills only the BlobInfoPointer member of the union and sets HWnd to zero.
        /// </summary>
        private struct SignerCertificate
        {
            public UInt32 CbSize;

            public UInt32 CertChoice;

            public CertUnion Union;

            public IntPtr HWnd;

            /// <summary>
            /// Three overlapping pointer members at offset 0, so the union is a single pointer in
            /// size.
            /// </summary>
            [StructLayout(LayoutKind.Explicit)]
            internal struct CertUnion
            {
                [FieldOffset(0)]
                public IntPtr FilePath;

                [FieldOffset(0)]
                public IntPtr BlobInfoPointer;

                [FieldOffset(0)]
                public IntPtr StoreInfo;
            }
        }

        private struct SignerProviderInfo
        {
            public UInt32 CbSize;

            public UInt32 Flags;

            public UInt32 KeySpec;

            public IntPtr ProviderName;

            public IntPtr ContainerName;

            public IntPtr ProviderPointer;
        }

        /// <summary>
        /// GetSubjectInfo uses this to carry the file name pointer in DataPointer.
        /// </summary>
        private struct SignerKeyInfo
        {
            public UInt32 CbSize;

            public IntPtr DataPointer;

            public IntPtr Reserved;
        }

        /// <summary>
        /// The GetSignerCert overloads store the certificate context pointer in the Guid field.
        /// </summary>
        private struct SignerBlobInfo
        {
            public UInt32 CbSize;

            public IntPtr Guid;

            public UInt32 Flags;

            public IntPtr Blob;
        }

        /// <summary>
        /// Filled by the native Ex calls through their out parameter; the shown code only stores
        /// it.
        /// </summary>
        internal struct SignerContext
        {
            public UInt32 CbSize;

            public UInt32 Flags;

            public IntPtr ContextPointer;
        }

        /// <summary>
        /// GetCertInfo puts the provider name string in HashAlgorithm and the key container name in
        /// the attribute union.
        /// </summary>
        private struct SignatureInfo
        {
            public UInt32 CbSize;

            public IntPtr HashAlgorithm;

            public UInt32 KeyType;

            public UInt32 Reserved;

            public UInt32 AttrChoice;

            public AttrUnion Attributes;

            [StructLayout(LayoutKind.Explicit)]
            internal struct AttrUnion
            {
                [FieldOffset(0)]
                public IntPtr AuthAttrs;

                [FieldOffset(0)]
                public IntPtr UnauthAttrs;
            }
        }

        /// <summary>
        /// Makes four unmanaged allocations: the index slot, the UTF-16 file name, the nested
        /// file-info block and the outer structure, whose pointer is returned.
        /// </summary>
        private static IntPtr GetSubjectInfo(String appPath)
        {
            SignerSubjectInfo subjectInfo;
            SignerKeyInfo fileInfo;

            subjectInfo = new SignerSubjectInfo();

            subjectInfo.CbSize = (UInt32)Marshal.SizeOf(typeof(SignerSubjectInfo));
            // Allocates a UInt32-sized slot and writes the integer 0 into it; the outer structure
            // points at this slot.
            subjectInfo.IndexPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(UInt32)));
            Marshal.StructureToPtr(0, subjectInfo.IndexPointer, false);
            subjectInfo.SubjectChoice = 1;    // file subject

            IntPtr pFileName = Marshal.StringToHGlobalUni(appPath);

            fileInfo = new SignerKeyInfo();
            fileInfo.CbSize = (UInt32)Marshal.SizeOf(typeof(SignerKeyInfo));
            fileInfo.DataPointer = pFileName;
            fileInfo.Reserved = IntPtr.Zero;

            // The nested block must be allocated and filled before the outer structure is copied
            // out, because StructureToPtr copies the union's pointer value as it is at that
            // moment.
            subjectInfo.Union = new SignerSubjectInfo.SubjectUnion() { FileInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SignerKeyInfo))) };
            Marshal.StructureToPtr(fileInfo, subjectInfo.Union.FileInfo, false);

            IntPtr pSubjectInfo = Marshal.AllocHGlobal(Marshal.SizeOf(subjectInfo));

            Marshal.StructureToPtr(subjectInfo, pSubjectInfo, false);

            return pSubjectInfo;
        }

        /// <summary>
        /// Despite the parameter name, the value is treated as a thumbprint, optionally prefixed.
        /// </summary>
        private static X509Certificate2 FindCertificate(String certPath)
        {
            try
            {
                // Replace is case-sensitive and removes the prefix anywhere in the string, e.g.
                // `cert:\AB12 ` becomes `AB12`, while `Cert:\AB12` keeps its prefix.
                String thumbprint = certPath.Replace("cert:\\", String.Empty).Trim();

                // Searched in this order and the first match wins, so a certificate in the current
                // user's personal store shadows one with the same thumbprint in the machine
                // stores.
                X509Store[] storeArray = new X509Store[]{
                        new X509Store(StoreName.My, StoreLocation.CurrentUser)
                    ,   new X509Store(StoreName.My, StoreLocation.LocalMachine)
                    ,   new X509Store(StoreName.TrustedPublisher, StoreLocation.CurrentUser)
                    ,   new X509Store(StoreName.TrustedPublisher, StoreLocation.LocalMachine)
                };

                Int32 index = 0;

                while (index < storeArray.Length)
                {
                    X509Store store = storeArray[index];

                    store.Open(OpenFlags.ReadOnly);

                    // validOnly is false, so expired or untrusted certificates also match.
                    X509Certificate2Collection x509Cert2Collection = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);

                    store.Close();

                    if (x509Cert2Collection.Count > 0)
                    {
                        return x509Cert2Collection[0];
                    }

                    index++;
                }

                // Thrown inside the try, so the catch below rewraps it in the generic sign-tool
                // message together with its own text.
                throw new InvalidOperationException(Kit.Format(ResxStr.SignToolCertNotFoundMsg, certPath));
            }
            catch (Exception exp)
            {
                throw new InvalidOperationException(Kit.Format(ResxStr.SignToolErrorMsg, exp.GetFirstErrorMessage()));
            }
        }

        /// <summary>
        /// Builds the signer-certificate block from the loaded certificate object. The blob-info
        /// block is allocated first, then filled once the certificate context exists.
        /// </summary>
        private static IntPtr GetSignerCert(X509Certificate2 x509Cert2)
        {
            SignerCertificate certInfo;
            SignerBlobInfo storeInfo;

            certInfo = new SignerCertificate();

            certInfo.CbSize = (UInt32)Marshal.SizeOf(typeof(SignerCertificate));
            certInfo.CertChoice = 2;
            certInfo.Union = new SignerCertificate.CertUnion() { BlobInfoPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SignerBlobInfo))) };
            certInfo.HWnd = IntPtr.Zero;

            // The raw DER bytes are passed with their length, so the native context is built from
            // an encoded copy rather than from the managed object.
            IntPtr pCertContext = CertCreateCertificateContext(65537, x509Cert2.GetRawCertData(), x509Cert2.GetRawCertData().Length);

            storeInfo = new SignerBlobInfo();
            storeInfo.CbSize = (UInt32)Marshal.SizeOf(typeof(SignerBlobInfo));
            storeInfo.Guid = pCertContext;
            storeInfo.Flags = 2;
            storeInfo.Blob = IntPtr.Zero;
            Marshal.StructureToPtr(storeInfo, certInfo.Union.BlobInfoPointer, false);

            IntPtr pSignerCert = Marshal.AllocHGlobal(Marshal.SizeOf(certInfo));

            Marshal.StructureToPtr(certInfo, pSignerCert, false);

            return pSignerCert;
        }

        /// <summary>
        /// Same layout as the overload above, except that the certificate comes from the store
        /// lookup; a lookup failure throws before the context is created.
        /// </summary>
        private static IntPtr GetSignerCert(String thumbprint)
        {
            SignerCertificate certInfo;
            SignerBlobInfo storeInfo;

            certInfo = new SignerCertificate();

            certInfo.CbSize = (UInt32)Marshal.SizeOf(typeof(SignerCertificate));
            certInfo.CertChoice = 2;
            certInfo.Union = new SignerCertificate.CertUnion() { BlobInfoPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SignerBlobInfo))) };
            certInfo.HWnd = IntPtr.Zero;

            X509Certificate2 x509Cert2 = FindCertificate(thumbprint);

            IntPtr pCertContext = CertCreateCertificateContext(65537, x509Cert2.GetRawCertData(), x509Cert2.GetRawCertData().Length);

            storeInfo = new SignerBlobInfo();
            storeInfo.CbSize = (UInt32)Marshal.SizeOf(typeof(SignerBlobInfo));
            storeInfo.Guid = pCertContext;
            storeInfo.Flags = 2;
            storeInfo.Blob = IntPtr.Zero;
            Marshal.StructureToPtr(storeInfo, certInfo.Union.BlobInfoPointer, false);

            IntPtr pSignerCert = Marshal.AllocHGlobal(Marshal.SizeOf(certInfo));

            Marshal.StructureToPtr(certInfo, pSignerCert, false);

            return pSignerCert;
        }

        /// <summary>
        /// Fills the signature block with the SHA-256 hash id (CALG_SHA_256) and no attributes.
        /// </summary>
        private static IntPtr GetSignatureAlgorithm()
        {
            SignerProviderInfo signatureInfo;

            signatureInfo = new SignerProviderInfo();

            // The remaining members are zero, so the native call receives no provider name,
            // container name or provider pointer.
            signatureInfo.CbSize = (UInt32)Marshal.SizeOf(typeof(SignerProviderInfo));
            signatureInfo.Flags = 32780;
            signatureInfo.KeySpec = 0;
            signatureInfo.ProviderName = IntPtr.Zero;
            signatureInfo.ContainerName = IntPtr.Zero;
            signatureInfo.ProviderPointer = IntPtr.Zero;

            IntPtr pSignatureAlgorithm = Marshal.AllocHGlobal(Marshal.SizeOf(signatureInfo));

            Marshal.StructureToPtr(signatureInfo, pSignatureAlgorithm, false);

            return pSignatureAlgorithm;
        }

        /// <summary>
        /// Returns IntPtr.Zero for a null certificate or one without a private key. The explicit
        /// cast throws InvalidCastException when the private key does not implement
        /// ICspAsymmetricAlgorithm; SignWithCert reports that through its general catch.
        /// </summary>
        private static IntPtr GetCertInfo(X509Certificate2 x509Cert2)
        {
            SignatureInfo certInfo;

            if ((x509Cert2 == null) || (x509Cert2.HasPrivateKey == false))
            {
                return IntPtr.Zero;
            }

            ICspAsymmetricAlgorithm? ica = (ICspAsymmetricAlgorithm?)x509Cert2.PrivateKey;

            if (ica == null)
            {
                return IntPtr.Zero;
            }

            certInfo = new SignatureInfo();

            certInfo.CbSize = (UInt32)Marshal.SizeOf(typeof(SignatureInfo));
            // Both strings are copied into unmanaged UTF-16 memory, and only their pointers are
            // stored in the structure.
            certInfo.HashAlgorithm = Marshal.StringToHGlobalUni(ica.CspKeyContainerInfo.ProviderName);
            certInfo.KeyType = (UInt32)ica.CspKeyContainerInfo.ProviderType;
            certInfo.AttrChoice = 2;
            certInfo.Attributes = new SignatureInfo.AttrUnion() { UnauthAttrs = Marshal.StringToHGlobalUni(ica.CspKeyContainerInfo.KeyContainerName) };

            IntPtr pCertInfo = Marshal.AllocHGlobal(Marshal.SizeOf(certInfo));

            Marshal.StructureToPtr(certInfo, pCertInfo, false);

            return pCertInfo;
        }

        /// <summary>
        /// A nonzero native result is turned into an exception built from the last Win32 error,
        /// which the SetLastError import preserves.
        /// </summary>
        private static void Sign(IntPtr pSubjectInfo, IntPtr pSignerCert, IntPtr pSignatureAlgorithm, IntPtr pCertInfo)
        {
            Int32 result = Sign(pSubjectInfo, pSignerCert, pSignatureAlgorithm, pCertInfo, null, IntPtr.Zero, IntPtr.Zero);

            if (result != 0)
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }
        }

        /// <summary>
        /// Same handling as Sign, but forwards the native context through the out parameter.
        /// </summary>
        private static void SignEx(uint dwFlags, IntPtr pSubjectInfo, IntPtr pSignerCert, IntPtr pSignatureAlgorithm
            , IntPtr pAdditionalStore, out SignerContext ppSignerContext)
        {
            Int32 result = SignEx(dwFlags, pSubjectInfo, pSignerCert, pSignatureAlgorithm
                , pAdditionalStore, null, IntPtr.Zero, IntPtr.Zero, out ppSignerContext);

            if (result != 0)
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }
        }

        /// <summary>
        /// Failures become InvalidOperationException naming the URL rather than a
        /// CryptographicException, so they never reach the HRESULT-specific branches in
        /// SignWithCert.
        /// </summary>
        private static void TimeStamp(IntPtr pSubjectInfo, string pwszHttpTimeStamp)
        {
            Int32 result = TimeStamp(pSubjectInfo, pwszHttpTimeStamp, IntPtr.Zero, IntPtr.Zero);

            if (result != 0)
            {
                throw new InvalidOperationException(Kit.Format(ResxStr.SignToolTimestampException, pwszHttpTimeStamp));
            }
        }

        /// <summary>
        /// Mirrors TimeStamp but also returns the native context, which overwrites the one from
        /// signing.
        /// </summary>
        private static void TimeStampEx(uint dwFlags, IntPtr pSubjectInfo, string pwszHttpTimeStamp, out SignerContext ppSignerContext)
        {
            Int32 result = TimeStampEx(dwFlags, pSubjectInfo, pwszHttpTimeStamp, IntPtr.Zero, IntPtr.Zero, out ppSignerContext);

            if (result != 0)
            {
                throw new InvalidOperationException(Kit.Format(ResxStr.SignToolTimestampException, pwszHttpTimeStamp));
            }
        }
        #endregion

    }
}
