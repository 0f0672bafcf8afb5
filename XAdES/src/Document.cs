/*
 * Assembles a XAdES-BES signature around content objects and signs it. The caller constructs it
 * with the ids, adds each content Object, then calls Sign. Sign builds the qualifying properties
 * and one SignedInfo reference per object, then assembles the tree twice so digests are computed
 * in place and then carried into document. SignatureValue signs last. document and the AddElement
 * helpers come from BaseDocument.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace XAdES
{
    /// <summary>
    /// The XAdES-BES signature: SignedInfo, SignatureValue, KeyInfo, the content objects and the
    /// QualifyingProperties, put together in document.
    /// </summary>
    public class Document : BaseDocument
    {
        public const string XAdESNamespace = "http://uri.etsi.org/01903/v1.3.2#";
        public const string SignedPropertiesType = "http://uri.etsi.org/01903#SignedProperties";

        /// <summary>
        /// signedInfo and certificate are set by Sign and are null before it runs.
        /// </summary>
        public SignedInfo signedInfo;
        public X509Certificate2 certificate;
        public string signatureValueId;
        private string signatureId;
        private string signedPropertiesId;
        /// <summary>
        /// Kept in the order added. The enveloped ones decide where the Signature goes.
        /// </summary>
        private List<Object> objects = new List<Object>();
        private Object qualifyingProperties;
        /// <summary>
        /// Null until Sign creates it, and CreateXMLDocument leaves SignatureValue out until then.
        /// </summary>
        private SignatureValue signatureValue;

        /// <summary>
        /// Whether the signature envelops its content is told by each content Object; the
        /// document follows them.
        /// </summary>
        public Document(string _signatureId, string _signedPropertiesId, string _signatureValueId, bool _enveloping)
        {
            signatureId = _signatureId;
            signedPropertiesId = _signedPropertiesId;
            signatureValueId = _signatureValueId;
        }
        public void AddObject(Object _object)
        {
            objects.Add(_object);
        }
        /// <summary>
        /// The digests are computed on the signature put together without them, then SignedInfo
        /// is hashed where it stands and signed while the wait form is shown.
        /// </summary>
        public bool Sign(X509Certificate2 _certificate, WaitForm waitForm)
        {
            certificate = _certificate;
            qualifyingProperties = CreateQualifyingProperties();
            signedInfo = new SignedInfo();
            foreach (Object content in objects)
            {
                // One reference per content, in the order added. The second argument is true
                // exactly for enveloped content.
                signedInfo.AddReference(content.GetReferenceUri(), !content.enveloping, null);
            }
            // SignedProperties is referenced by Id with its type URI, so SigningTime and the
            // certificate digest are covered by the signature.
            signedInfo.AddReference("#" + signedPropertiesId, false, SignedPropertiesType);

            CreateXMLDocument();
            // The first tree places every referenced element where the digests are computed. The
            // second is rebuilt because CreateXMLDocument copies signedInfo.document as it stands
            // at that moment.
            signedInfo.ComputeDigests(document);
            CreateXMLDocument();
            signedInfo.SetContext(document);

            signatureValue = new SignatureValue(this, waitForm);
            // The result is SignatureValue's own validity check.
            return signatureValue.IsValid();
        }
        /// <summary>
        /// Enveloping, the ds:Signature is the document; otherwise it is appended inside the
        /// content's root element.
        /// </summary>
        public void CreateXMLDocument()
        {
            XmlDocument assembled = new XmlDocument { PreserveWhitespace = true };
            // Children are added in XML-DSig order: SignedInfo, SignatureValue, KeyInfo, the
            // Objects, and QualifyingProperties last.
            XmlElement signature = assembled.CreateElement("ds", "Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatureId.Length > 0)
            {
                signature.SetAttribute("Id", signatureId);
            }
            signature.AppendChild(assembled.ImportNode(signedInfo.document.DocumentElement, true));
            if (signatureValue != null && signatureValue.document.DocumentElement != null)
            {
                signature.AppendChild(assembled.ImportNode(signatureValue.document.DocumentElement, true));
            }
            // KeyInfo carries the whole certificate as base64 DER.
            AddXMLDSIGElement(AddXMLDSIGElement(AddXMLDSIGElement(signature, "KeyInfo"), "X509Data"), "X509Certificate").InnerText = Convert.ToBase64String(certificate.RawData);

            // at starts as the empty document, so with only enveloping content the Signature
            // becomes the root. An enveloped content becomes the root instead, and the Signature
            // its last child.
            XmlNode at = assembled;
            foreach (Object content in objects)
            {
                if (content.enveloping)
                {
                    signature.AppendChild(assembled.ImportNode(content.document.DocumentElement, true));
                }
                else
                {
                    at = assembled.AppendChild(assembled.ImportNode(content.document.DocumentElement, true));
                }
            }
            signature.AppendChild(assembled.ImportNode(qualifyingProperties.document.DocumentElement, true));
            at.AppendChild(signature);

            // Reparsed from the serialized text, so document matches what a reader of OuterXml
            // would load.
            document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(assembled.OuterXml);
        }
        private Object CreateQualifyingProperties()
        {
            Object properties = new Object(true);
            XmlElement qualifying = AddElement(properties.document.DocumentElement, "xades", "QualifyingProperties", XAdESNamespace);
            qualifying.SetAttribute("Target", "#" + signatureId);
            XmlElement signed = AddElement(qualifying, "xades", "SignedProperties", XAdESNamespace);
            signed.SetAttribute("Id", signedPropertiesId);
            XmlElement signatureProperties = AddElement(signed, "xades", "SignedSignatureProperties", XAdESNamespace);
            // UTC with a literal Z, formatted with the invariant culture so the machine's culture
            // does not change it.
            AddElement(signatureProperties, "xades", "SigningTime", XAdESNamespace).InnerText = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
            XmlElement cert = AddElement(AddElement(signatureProperties, "xades", "SigningCertificate", XAdESNamespace), "xades", "Cert", XAdESNamespace);
            XmlElement certDigest = AddElement(cert, "xades", "CertDigest", XAdESNamespace);
            AddXMLDSIGElement(certDigest, "DigestMethod").SetAttribute("Algorithm", Hashing.GetDigestMethod());
            // CertDigest hashes the DER certificate with the algorithm its DigestMethod names.
            AddXMLDSIGElement(certDigest, "DigestValue").InnerText = Convert.ToBase64String(Hashing.Compute(certificate.RawData));
            XmlElement issuerSerial = AddElement(cert, "xades", "IssuerSerial", XAdESNamespace);
            AddXMLDSIGElement(issuerSerial, "X509IssuerName").InnerText = certificate.Issuer;
            // SerialNumber is hex. The leading 0 stops BigInteger.Parse from reading a high first
            // digit as a sign, so "80" gives 128, not -128.
            AddXMLDSIGElement(issuerSerial, "X509SerialNumber").InnerText = BigInteger.Parse("0" + certificate.SerialNumber, NumberStyles.HexNumber).ToString(CultureInfo.InvariantCulture);
            return properties;
        }
    }
}
