using System.IO;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace XAdES
{
    /// <summary>
    /// One part of the signature, kept in its own XmlDocument until Document puts the parts
    /// together.
    /// </summary>
    public class BaseDocument
    {
        public XmlDocument document = new XmlDocument { PreserveWhitespace = true };

        public XmlElement AddRootXMLDSIGElement(string name)
        {
            XmlElement element = document.CreateElement("ds", name, SignedXml.XmlDsigNamespaceUrl);
            document.AppendChild(element);
            return element;
        }
        public static XmlElement AddXMLDSIGElement(XmlElement at, string name)
        {
            return AddElement(at, "ds", name, SignedXml.XmlDsigNamespaceUrl);
        }
        public static XmlElement AddElement(XmlElement at, string prefix, string name, string namespaceUri)
        {
            XmlElement element = at.OwnerDocument.CreateElement(prefix, name, namespaceUri);
            at.AppendChild(element);
            return element;
        }
        /// <summary>
        /// Inclusive C14N of the element as it stands in its document: the namespaces declared
        /// on its ancestors are rendered on it, as a verifier does.
        /// </summary>
        public static byte[] Canonicalize(XmlElement element)
        {
            XmlDocument alone = new XmlDocument { PreserveWhitespace = true };
            XmlElement copy = (XmlElement)alone.AppendChild(alone.ImportNode(element, true));
            for (XmlNode ancestor = element.ParentNode; ancestor is XmlElement; ancestor = ancestor.ParentNode)
            {
                foreach (XmlAttribute attribute in ancestor.Attributes)
                {
                    if ((attribute.Prefix == "xmlns" || attribute.Name == "xmlns") && !copy.HasAttribute(attribute.Name))
                    {
                        copy.Attributes.Append((XmlAttribute)alone.ImportNode(attribute, true));
                    }
                }
            }
            return Canonicalize(alone);
        }
        public static byte[] Canonicalize(XmlDocument xmlDocument)
        {
            XmlDsigC14NTransform canonical = new XmlDsigC14NTransform();
            canonical.LoadInput(xmlDocument);
            return ((MemoryStream)canonical.GetOutput()).ToArray();
        }
    }
}
