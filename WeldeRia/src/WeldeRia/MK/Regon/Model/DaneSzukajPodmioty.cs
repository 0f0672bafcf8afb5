/*
 * Deserializes a "root" document of "dane" search results into flat, unprefixed string records.
 * Each record carries an identifier, a name, an address and type information. This type does not
 * implement IDane or IRecord, so it is consumed directly rather than through the shared
 * interfaces. Typ and SilosID are kept as opaque text and are never interpreted here.
 */
using System.Xml.Serialization;

namespace WeldeRia.MK.Regon.Model {
    [XmlRoot("root")]
    public class DaneSzukajPodmioty {
        [XmlElement("dane", Namespace = "")]
        public Record[] Data { get; set; }

        /// <summary>
        /// Element names match the property names exactly and are case-sensitive. An absent element
        /// leaves its property null.
        /// </summary>
        public class Record {
            [XmlElement("Regon", Namespace = "")]
            public string Regon { get; set; }
            [XmlElement("Nip", Namespace = "")]
            public string Nip { get; set; }
            [XmlElement("StatusNip", Namespace = "")]
            public string StatusNip { get; set; }
            [XmlElement("Nazwa", Namespace = "")]
            public string Nazwa { get; set; }
            [XmlElement("Wojewodztwo", Namespace = "")]
            public string Wojewodztwo { get; set; }
            [XmlElement("Powiat", Namespace = "")]
            public string Powiat { get; set; }
            [XmlElement("Gmina", Namespace = "")]
            public string Gmina { get; set; }
            [XmlElement("Miejscowosc", Namespace = "")]
            public string Miejscowosc { get; set; }
            [XmlElement("KodPocztowy", Namespace = "")]
            public string KodPocztowy { get; set; }
            [XmlElement("Ulica", Namespace = "")]
            public string Ulica { get; set; }
            [XmlElement("NrNieruchomosci", Namespace = "")]
            public string NrNieruchomosci { get; set; }
            [XmlElement("NrLokalu", Namespace = "")]
            public string NrLokalu { get; set; }
            [XmlElement("Typ", Namespace = "")]
            public string Typ { get; set; }
            [XmlElement("SilosID", Namespace = "")]
            public string SilosID { get; set; }
            /// <summary>
            /// Kept as text; an empty or absent value is passed through unchanged.
            /// </summary>
            [XmlElement("DataZakonczeniaDzialalnosci", Namespace = "")]
            public string DataZakonczeniaDzialalnosci { get; set; }
            [XmlElement("MiejscowoscPoczty", Namespace = "")]
            public string MiejscowoscPoczty { get; set; }
        }
    }
}
