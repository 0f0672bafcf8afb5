using System.Xml;

namespace XAdES
{
    /// <summary>
    /// The signed content. Enveloping, it is a ds:Object inside the signature; otherwise the
    /// content document itself, which the signature is then put into.
    /// </summary>
    public class Object : BaseDocument
    {
        public bool enveloping;
        private string idToDigest = "";
        private string refId = "";

        public Object(bool _enveloping)
        {
            enveloping = _enveloping;
            if (enveloping)
            {
                AddRootXMLDSIGElement("Object");
            }
        }
        public void AddContent(XmlElement content)
        {
            XmlNode at = enveloping ? (XmlNode)document.DocumentElement : document;
            at.AppendChild(document.ImportNode(content, true));
        }
        public void AddContent(string content)
        {
            document.DocumentElement.AppendChild(document.CreateTextNode(content));
        }
        public void SetId(string id)
        {
            document.DocumentElement.SetAttribute("Id", id);
        }
        public void SetIdToDigest(string id)
        {
            idToDigest = id;
        }
        public void SetRefId(string id)
        {
            refId = id;
        }
        /// <summary>
        /// Not enveloping, an empty id refers to the whole document.
        /// </summary>
        public string GetReferenceUri()
        {
            string id = enveloping ? idToDigest : refId;
            return id.Length > 0 ? "#" + id : "";
        }
    }
}
