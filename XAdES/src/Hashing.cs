using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;

namespace XAdES
{
    public enum HashMethod
    {
        SHA1,
        SHA256,
        Default = SHA1
    }

    /// <summary>
    /// The hash algorithm of the signature being made: every digest, the SignatureMethod and
    /// DigestMethod URIs and the name the RSA formatter takes follow it.
    /// </summary>
    public static class Hashing
    {
        private const string SHA256WithRSAEncryption = "1.2.840.113549.1.1.11";
        private static HashMethod hashMethod = HashMethod.Default;

        public static void SetHashAlgorithm(HashMethod _hashMethod)
        {
            hashMethod = _hashMethod;
        }
        /// <summary>
        /// A certificate signed with SHA-256 gets SHA-256; any other gets the default SHA-1.
        /// </summary>
        public static void SetHashAlgorithmToMatchCertificate(X509Certificate2 certificate)
        {
            SetHashAlgorithm(certificate.SignatureAlgorithm.Value == SHA256WithRSAEncryption ? HashMethod.SHA256 : HashMethod.Default);
        }
        public static string GetShortName()
        {
            return hashMethod == HashMethod.SHA256 ? "SHA256" : "SHA1";
        }
        public static string GetDigestMethod()
        {
            return hashMethod == HashMethod.SHA256 ? SignedXml.XmlDsigSHA256Url : SignedXml.XmlDsigSHA1Url;
        }
        public static string GetSignatureMethod()
        {
            return hashMethod == HashMethod.SHA256 ? SignedXml.XmlDsigRSASHA256Url : SignedXml.XmlDsigRSASHA1Url;
        }
        public static byte[] Compute(byte[] data)
        {
            using (HashAlgorithm algorithm = hashMethod == HashMethod.SHA256 ? (HashAlgorithm)SHA256.Create() : SHA1.Create())
            {
                return algorithm.ComputeHash(data);
            }
        }
    }
}
