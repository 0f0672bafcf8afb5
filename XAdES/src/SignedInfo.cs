/*
 * Builds a ds:SignedInfo element with C14N canonicalization and the signature method from Hashing,
 * then lets References be appended to it. The expected order is AddReference for each part,
 * assembling the signature, ComputeDigests on the assembled document, then SetContext on the
 * assembled document (after the digests are in place), and Hash last.
 */
using System;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace XAdES
{
    /// <summary>
    /// ds:SignedInfo with its References. The digests and the signature hash are computed on the
    /// parts as they stand in the assembled signature, so that their context namespaces count.
    /// </summary>
    public class SignedInfo : BaseDocument
    {
        /// <summary>
        /// Set by SetContext and read by Hash, so Hash depends on SetContext having run first.
        /// </summary>
        private XmlElement inDocument;

        public SignedInfo()
        {
            XmlElement signedInfo = AddRootXMLDSIGElement("SignedInfo");
            AddXMLDSIGElement(signedInfo, "CanonicalizationMethod").SetAttribute("Algorithm", SignedXml.XmlDsigC14NTransformUrl);
            AddXMLDSIGElement(signedInfo, "SignatureMethod").SetAttribute("Algorithm", Hashing.GetSignatureMethod());
        }
        public void AddReference(string uri, bool enveloped, string type)
        {
            // Appended after SignatureMethod, which keeps the child order that ds:SignedInfo
            // requires.
            XmlElement reference = AddXMLDSIGElement(document.DocumentElement, "Reference");
            reference.SetAttribute("URI", uri);
            if (type != null)
            {
                reference.SetAttribute("Type", type);
            }
            // The Transform added here is the only one this class writes, and ComputeDigests uses
            // the presence of any Transform as its enveloped test.
            if (enveloped)
            {
                AddXMLDSIGElement(AddXMLDSIGElement(reference, "Transforms"), "Transform").SetAttribute("Algorithm", SignedXml.XmlDsigEnvelopedSignatureTransformUrl);
            }
            AddXMLDSIGElement(reference, "DigestMethod").SetAttribute("Algorithm", Hashing.GetDigestMethod());
            // Left empty here and filled in by ComputeDigests.
            AddXMLDSIGElement(reference, "DigestValue");
        }
        /// <summary>
        /// Fills every DigestValue from the signature assembled without them; the enveloped
        /// transform leaves the ds:Signature out of the digested content.
        /// </summary>
        public void ComputeDigests(XmlDocument assembled)
        {
            foreach (XmlElement reference in document.DocumentElement.GetElementsByTagName("Reference", SignedXml.XmlDsigNamespaceUrl))
            {
                XmlDocument content = assembled;
                // Works on a clone so that removing the first ds:Signature does not alter the
                // assembled document used by later References.
                if (reference.GetElementsByTagName("Transform", SignedXml.XmlDsigNamespaceUrl).Count > 0)
                {
                    content = (XmlDocument)assembled.Clone();
                    XmlNode signature = content.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
                    signature.ParentNode.RemoveChild(signature);
                }
                string uri = reference.GetAttribute("URI");
                // An empty URI digests the whole document, while a URI such as "#p1" drops its
                // first character and digests the element whose Id is "p1".
                byte[] canonical = uri.Length == 0 ? Canonicalize(content) : Canonicalize((XmlElement)content.SelectSingleNode("//*[@Id='" + uri.Substring(1) + "']"));
                reference.GetElementsByTagName("DigestValue", SignedXml.XmlDsigNamespaceUrl)[0].InnerText = Convert.ToBase64String(Hashing.Compute(canonical));
            }
        }
        public void SetContext(XmlDocument assembled)
        {
            // Takes the first ds:SignedInfo in the assembled document.
            inDocument = (XmlElement)assembled.GetElementsByTagName("SignedInfo", SignedXml.XmlDsigNamespaceUrl)[0];
        }
        public byte[] Hash(HashWhat what)
        {
            return Hashing.Compute(Canonicalize(inDocument));
        }
    }
}
