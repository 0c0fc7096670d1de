/*
 * Describes RSA signatures with PKCS#1 v1.5 padding over a SHA-512 digest, naming the key, digest,
 * formatter and deformatter types and building a formatter or deformatter bound to a given key.
 */
using System;
using System.Security.Cryptography;

namespace XMLViewer
{
    /// <summary>
    /// 
    /// RSA-SHA512 signature description class
    /// 
    /// </summary>
    public sealed class RSAPKCS1SHA512SignatureDescription : SignatureDescription
    {
        // Default constructor
        public RSAPKCS1SHA512SignatureDescription()
        {
            // These are full type names, not instances; the base class resolves them by name when
            // it creates objects such as the digest.
            KeyAlgorithm = typeof(RSACryptoServiceProvider).FullName;
            DigestAlgorithm = typeof(SHA512Managed).FullName;
            FormatterAlgorithm = typeof(System.Security.Cryptography.RSAPKCS1SignatureFormatter).FullName;
            DeformatterAlgorithm = typeof(System.Security.Cryptography.RSAPKCS1SignatureDeformatter).FullName;
        }

        // Asymmetric signature deformatter
        public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            RSAPKCS1SignatureDeformatter item = new RSAPKCS1SignatureDeformatter(key);
            // The hash name must match the SHA-512 digest being signed or checked, because PKCS#1
            // embeds the hash identifier in the signature.
            item.SetHashAlgorithm("SHA512");
            return item;
        }

        // Asymmetric signature formatter
        public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            RSAPKCS1SignatureFormatter item = new RSAPKCS1SignatureFormatter(key);
            item.SetHashAlgorithm("SHA512");
            return item;
        }
    }
}
