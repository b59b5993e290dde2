/*
 * Describes RSA PKCS#1 v1.5 signatures over SHA-256 by naming the key, digest, formatter and
 * deformatter types. CreateDeformatter builds the deformatter from its type name through
 * CryptoConfig, then attaches the supplied key and selects SHA256 as the hash, ready to verify
 * signatures.
 */
using System.Security.Cryptography;

namespace PelreBex
{
    public class RsaPkCs1Sha256SignatureDescription : SignatureDescription
    {
        public RsaPkCs1Sha256SignatureDescription()
        {
            KeyAlgorithm = "System.Security.Cryptography.RSACryptoServiceProvider";
            DigestAlgorithm = "SHA256";
            FormatterAlgorithm = "System.Security.Cryptography.RSAPKCS1SignatureFormatter";
            DeformatterAlgorithm = "System.Security.Cryptography.RSAPKCS1SignatureDeformatter";
        }

        public override AsymmetricSignatureDeformatter? CreateDeformatter(AsymmetricAlgorithm key)
        {
            AsymmetricSignatureDeformatter item = (AsymmetricSignatureDeformatter)CryptoConfig.CreateFromName(DeformatterAlgorithm);
            item.SetKey(key);
            item.SetHashAlgorithm("SHA256");
            return item;
        }
    }
}
