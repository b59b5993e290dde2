/*
 * Wraps an RSA key pair for string encryption, key export as XML, and creating and checking
 * enveloped XML signatures. The constructor builds two providers of the same size, one CSP-based
 * and one CNG, and the key setters load the same XML into both. Encrypt, the key export methods
 * and VerifyXml all use the CSP provider. SignXml uses that provider for SHA1, but for SHA256 it
 * first copies the CSP key, private parts included, into the CNG provider and signs with that.
 * SignXml builds the signature through MgmtGetSignedXML and CreateMyReference, then appends it as
 * the last child of the root element.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.IO;
using System.ComponentModel;

namespace PelreBex
{
    #region IsRSACrypt

    /// <summary>
    /// Dispose only turns off key persistence; neither provider is cleared, so the key pair stays
    /// in memory until the providers are collected.
    /// </summary>
    public class IsRSACrypt : IDisposable
    {
        #region "Class constants"

        private const int PROV_RSA_FULL = 1;
        private const string XMLKEYCONVERTPROOF = "<RSAKeyValue><Modulus>xspS8ukntiUvXY1UodAHfXv6BDFkBUyyyTLvYHeeUDI=</Modulus><Exponent>AQAB</Exponent><P>4CwC9qH6tTwkjrO6NmKrcncOH3A6MYhT7sPISrXv8bg=</P><Q>2iLgjddXyskx+uhSXCdR87Xsb98GBt2ct9ZTv/nsRhA=</Q><DP>TgOIFKkfDq7gGHHtmDyhT1K0XkPF8exrKYqSYWxOew0=</DP><DQ>XH4DT2IkduHActPwiSFSWFRVefNlvCjabdKE5i+4llM=</DQ><InverseQ>2QrPS4HCqJYfbztelzituWWc03p+kDug3YA76MFLZVU=</InverseQ><D>6dWfnDv/VpbwtqFXQMlfSHgGWDdZCAnFdIKm2FNvW+C2vZcBISijB+quJBRujNUFqT64CiwvgTeNmIsPsLRc540Hq4+ugbG4wi6/VRymUdSD8yFtq6QYyOwrblyfNZnUFQC0wHA0BJJX3NZ/EwVvXbmqBA3zUwKHW11NOHrrZtE=</D></RSAKeyValue>";

        #endregion //End "Class constants"

        private System.Security.Cryptography.RSACryptoServiceProvider m_RSAProvider;
        private System.Security.Cryptography.RSACng m_RSACngProvider;

        /// <summary>
        ///  Get the max bit density from a private key
        /// </summary>
        public static int GetBitStrengthFromPrivateKey(string prk)
        {
            // A null, empty or whitespace-only key string falls back to the smallest size rather
            // than throwing.
            if (string.IsNullOrWhiteSpace(prk))
                return 1024;

            // Key size is guessed from string length alone: 1600 characters gives 2048, 3000 or
            // more gives 4096, and exactly 1500 gives 1024 because that test is strict.
            int lenPrk = prk.Length;
            if ((lenPrk >= 3000))
                return 4096;

            if (lenPrk > 1500)
                return 2048;

            return 1024;
        }

    #region "Members"
        private string m_PublicKey = string.Empty;
        private string m_PrivateKey = string.Empty;
        /// <summary>
        /// Overwritten by the constructor, so this default only matters before construction
        /// finishes.
        /// </summary>
        private Int32 m_BitStrength = 1024;
        private string m_PublicKeyOriginal = XMLKEYCONVERTPROOF;

    #endregion //End "Members"


    #region "constructors"

    /// <summary>
    /// Both providers receive the same size but hold unrelated keys until a key setter or SHA256
    /// signing makes them match.
    /// </summary>
    public IsRSACrypt(string containerName, Int32 bitStrength)
        {
            // bitStrength: 1024, 2048, 4096
            m_BitStrength = bitStrength;
            CspParameters csp = new CspParameters(1); // 1 = PROV_RSA_FULL";
            if (!string.IsNullOrWhiteSpace(containerName))
                csp.KeyContainerName = containerName;

            // We need this so that if the registry keys
            // are permission restricted to HKLM (which they should be) that the
            // work okay.
            // http://support.microsoft.com/default.aspx?scid=kb;en-us;322371
            csp.Flags = CspProviderFlags.UseMachineKeyStore;

            m_RSAProvider = new RSACryptoServiceProvider(bitStrength); // 2017-01-09 T603

            m_RSACngProvider = new RSACng(bitStrength);// 2017-01-09 T603

            // With persistence off, the CSP key is not kept in a named container once the provider
            // is released.
            m_RSAProvider.PersistKeyInCsp = false;
        }

        #endregion //End "constructors"

        #region "Implement the IDisposable interface"
        /// <summary>
        /// Implement the Dispose pattern to free up resources.
        /// </summary>
        public void Dispose()
        {
            // Don't call Clear(), which zeros-out the key information.
            if (m_RSAProvider != null)
                m_RSAProvider.PersistKeyInCsp = false;
        }
        #endregion //End "Implement the IDisposable interface"

        #region "Properties"

        public string PublicKey
        {
            // The field is assigned before loading, so malformed XML makes FromXmlString throw
            // while the field still holds the new value.
            set { m_PublicKey = value; m_RSAProvider.FromXmlString(value); m_RSACngProvider.FromXmlString(value); }
        }

        public string PrivateKey
        {
            // For SHA256 signing this must include the private parameters, because
            // MgmtGetSignedXML exports them from the CSP provider.
            set { m_PrivateKey = value; m_RSAProvider.FromXmlString(value); m_RSACngProvider.FromXmlString(value); }
        }
        #endregion //End "Properties"

        #region "Key Creation and Exchange Functions"
        // http://msdn.microsoft.com/en-us/library/system.security.cryptography.rsaparameters.aspx

        public string Encrypt(string text, bool useOAEPPadding)
        {
            // Without a key set, the provider's own key pair (generated at construction) is used.
            if (string.IsNullOrWhiteSpace(m_PublicKey))
            {
                // Only the cached string is filled in here; encryption always uses whatever key
                // the CSP provider currently holds.
                m_PublicKey = m_RSAProvider.ToXmlString(false);
            }
            byte[] result = Encoding.UTF8.GetBytes(text);
            // RSA limits input size by key length: a 1024-bit key allows 117 bytes with PKCS#1
            // v1.5 padding and 86 bytes with OAEP (SHA1). Longer UTF-8 text makes Encrypt throw.
            byte[] plaintext = m_RSAProvider.Encrypt(result, useOAEPPadding);
            // The array holds ciphertext despite its name; it is returned as Base64.
            return Convert.ToBase64String(plaintext);
        }

        /// <summary>
        /// Returns the full key XML wrapped in an extra PrivateKey element, plus the plain public
        /// XML; any exception is swallowed and reported only as false.
        /// </summary>
        public bool GenerateKeysForEncryptionWithPrivateKey(out string privateKey, out string publicKey)
        {
             string keyPublicStr; string keyPrivateStr; System.Xml.XmlNode node;
            bool success = false;
            privateKey = string.Empty;
            publicKey = string.Empty;
            try
            {
                string strKey = m_RSAProvider.ToXmlString(true);
                keyPublicStr = m_RSAProvider.ToXmlString(false);
                keyPrivateStr = string.Format(@"<PrivateKey>{0}</PrivateKey>", strKey);
                privateKey = keyPrivateStr;
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(strKey);
                node = doc.SelectSingleNode("/RSAKeyValue/Exponent");
                string Exponent = string.Empty;
                if (node != null)
                    Exponent = node.InnerText;
                publicKey = keyPublicStr;
                success = true;
            }
            catch
            {; } //empty
            return success;
        }

        /// <summary>
        /// The private output holds only the Exponent and Modulus, which are public components,
        /// inside a PrivateKey element; the public output is the provider's standard public XML.
        /// </summary>
        public bool GenerateKeysForEncryptionWithPublicKey(out string privateKey, out string publicKey)
        {
            string keyPrivateStr; System.Xml.XmlNode node;
            bool success = false;
            privateKey = string.Empty;
            publicKey = string.Empty;
            try
            {
                string strKey = m_RSAProvider.ToXmlString(true);
                publicKey = m_RSAProvider.ToXmlString(false);
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(strKey);
                node = doc.SelectSingleNode("/RSAKeyValue/Exponent");
                string Exponent = string.Empty;
                if (node != null)
                    Exponent = node.InnerText;
                node = doc.SelectSingleNode("/RSAKeyValue/Modulus");
                string Modulus = string.Empty;
                if (node != null)
                    Modulus = node.InnerText;
                // Both values are copied verbatim as Base64 text; a missing node leaves that
                // element empty instead of failing.
                keyPrivateStr = string.Format("<PrivateKey><Exponent>{0}</Exponent><Modulus>{1}</Modulus></PrivateKey>", Exponent, Modulus);
                privateKey = keyPrivateStr;
                success = true;
            }
            catch
            {; } //empty
            return success;
        }

        /// <summary>
        /// Both outputs are plain RSAKeyValue XML, the form the PublicKey and PrivateKey setters
        /// read back.
        /// </summary>
        public bool GenerateKeys(out string privateKey, out string publicKey)
        {
            bool success = false;
            privateKey = string.Empty;
            publicKey = string.Empty;
            try
            {
                privateKey = m_RSAProvider.ToXmlString(true);
                publicKey = m_RSAProvider.ToXmlString(false);
                success = true;
            }
            catch
            {; } //empty
            return success;
        }
        #endregion //End "Key Creation and Exchange Functions"

        // =================================================================
        // SIGNING ROUTINES
        // ... Class wide helper function, used by SignXml()
        private SignedXml MgmtGetSignedXML(System.Xml.XmlDocument doc, ESignatureAlgorithm signatureAlgorithm)
        {
            SignedXml signedXml = new SignedXml(doc);

            // For SHA256, the signature description is registered under the rsa-sha256 URI on
            // every call, so SignedXml can resolve the method named in SignedInfo.
            if (signatureAlgorithm == ESignatureAlgorithm.Sha256)
            {
                // set the signing algorithm if we're using sha256
                CryptoConfig.AddAlgorithm(typeof(RsaPkCs1Sha256SignatureDescription), new string[] { "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256" });
                signedXml.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
                // This copies the CSP key into the CNG provider, so both algorithms sign with the
                // same key; it throws if the CSP provider holds only a public key.
                m_RSACngProvider.ImportParameters(m_RSAProvider.ExportParameters(true));
                signedXml.SigningKey = m_RSACngProvider;
            }
            else
                signedXml.SigningKey = m_RSAProvider;

            // SignedInfo itself is canonicalized with exclusive C14N before it is signed.
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;

            // add reference to signedXml
            signedXml.AddReference(CreateMyReference(signatureAlgorithm));

            // compute signature
            signedXml.ComputeSignature();

            // The signature is computed but not yet part of the document; SignXml inserts it.
            return signedXml;
        }

        // ... Class wide helper function, used by SignXml()
        private static Reference CreateMyReference(ESignatureAlgorithm eSignatureAlgorithm)
        {
            Reference reference = new Reference();
            // An empty URI makes the reference cover the whole document.
            reference.Uri = ""; // empty uri means whole document

#pragma warning disable 0612
            // The enveloped transform removes the Signature element before digesting. Without it
            // the digest would include the signature that SignXml inserts later, and verification
            // would fail.
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
#pragma warning restore 0612

            if (eSignatureAlgorithm == ESignatureAlgorithm.Sha256)
            {
                // Only the SHA256 path adds an explicit inclusive C14N transform; SHA1 digests
                // after the enveloped transform alone.
                reference.AddTransform(new XmlDsigC14NTransform());
                reference.DigestMethod = SignedXml.XmlDsigSHA256Url;
            }
            else
                reference.DigestMethod = SignedXml.XmlDsigSHA1Url;

            return reference;
        }

        /// <summary>
        /// Values start at 1, so a default (zero) value matches neither member and takes the SHA1
        /// branches.
        /// </summary>
        public enum ESignatureAlgorithm
        {
            [System.ComponentModel.Description("SHA1 Signature")]
            Sha1 = 1,
            
            [System.ComponentModel.Description("SHA256 Signature")]
            Sha256  = 2
        }

        public string SignXml(string xmlFragment, bool writeBOM, ESignatureAlgorithm signatureAlgorithm)
        {
            // Despite the variable name, passing true makes the writer emit a BOM, and the
            // returned string then starts with U+FEFF because GetString keeps it.
            var utf8WithoutBOM = new UTF8Encoding(writeBOM);
            MemoryStream ms = null;
            var xmlDoc = new System.Xml.XmlDocument();
            System.Xml.XmlTextWriter myTextWriter = null;
            //load document
            ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlFragment));
            ms.Flush();
            ms.Position = 0;
            // PreserveWhitespace is left false, so insignificant whitespace in the input is
            // dropped before signing.
            xmlDoc.Load(ms);

            // create SignedXml object with its reference and signature
            SignedXml signedXml = MgmtGetSignedXML(xmlDoc, signatureAlgorithm);

            // get xmldsig and insert into xml document
            System.Xml.XmlElement xmlDigitalSignature = signedXml.GetXml();
            // The signature becomes the root element's last child, after all existing content.
            xmlDoc.DocumentElement.InsertAfter(xmlDoc.ImportNode(xmlDigitalSignature, true), xmlDoc.DocumentElement.LastChild);

            // write output
            MemoryStream ms2 = new MemoryStream();
            myTextWriter = new System.Xml.XmlTextWriter(ms2, utf8WithoutBOM);
            // No indentation is written, so the output carries no whitespace beyond what was
            // signed.
            myTextWriter.Formatting = System.Xml.Formatting.None;
            xmlDoc.WriteTo(myTextWriter);
            myTextWriter.Flush();
            byte[] bytes = ms2.ToArray();
            
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Verification uses the CSP provider's current key, so a loaded public key is enough.
        /// </summary>
        public bool VerifyXml(string xmlFragment)
        {
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            // Malformed XML throws from LoadXml instead of returning false.
            xmldoc.LoadXml(xmlFragment);
            // create SignedXml object
            SignedXml signedXml = new SignedXml(xmldoc);

            // find signature node
            var nodeList = xmldoc.GetElementsByTagName("Signature");
            // Elements are matched by name anywhere in the document; none found is treated as an
            // error, not as an unsigned result.
            if (nodeList.Count <= 0)
            {
                throw new CryptographicException("Verification failed: No Signature was found in the document.");
            }

            // Two or more matches throw, so only documents with exactly one Signature element
            // reach CheckSignature.
            if (nodeList.Count >= 2)
            {
                throw new CryptographicException("Verification failed: More that 1 signature was found for the document.");
            }

            // load signature
            signedXml.LoadXml((System.Xml.XmlElement)nodeList[0]);

            // check signature
            return signedXml.CheckSignature(m_RSAProvider);
        }
    }
    #endregion //End "IsRSACrypt"
}
