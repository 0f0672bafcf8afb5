/*
 * Holds one legal-entity report as an XML-mapped object graph: a "root" document whose repeated
 * "dane" elements each fill one Record of flat string properties. The client method
 * DanePobierzPelnyRaportPublDaneRaportPrawna requests the report named "PublDaneRaportPrawna" and
 * passes a non-empty result string to Utils.DeSerialize with this type. A null or empty result
 * string never reaches this class, because that method returns null first. Callers can read the
 * records through the IDane interface as IRecord items without knowing the concrete Record type.
 */
using WeldeRia.MK.Regon.Model;

namespace WeldeRia.MK.Regon
{
    /// <summary>
    /// The document element must be named "root" for this class to match it, and the class carries
    /// no namespace of its own here.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("root")]
    public class PublDaneRaportPrawna : IDane
    {
        /// <summary>
        /// Each "dane" child, with no namespace, becomes one Record. Because XmlElement sits on an
        /// array, the items sit directly under root with no wrapper element. A reply with three
        /// "dane" elements gives a three-item array.
        /// </summary>
        [System.Xml.Serialization.XmlElement("dane", Namespace = "")]
        public Record[] Data { get; set; }
        /// <summary>
        /// Returns the same array, not a copy, through array covariance. Storing an IRecord that is
        /// not a Record into it would throw ArrayTypeMismatchException. XmlIgnore keeps the
        /// serializer from treating this member as data.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        IRecord[] IDane.Data => Data;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to build the instance before it
        /// fills Data.
        /// </summary>
        public PublDaneRaportPrawna()
        { }
        /// <summary>
        /// Every property is a string, so the record keeps values exactly as sent and does no
        /// parsing or checks. An element that is present but empty gives an empty string; one that
        /// is absent leaves the property null. Each mapping uses Namespace "" so the child elements
        /// are matched unqualified, and child elements with no matching property are skipped by
        /// XmlSerializer by default.
        /// </summary>
        public class Record : IRecord
        {
            /// <summary>
            /// The element name carries the praw_ prefix and the regon14 suffix, while the property
            /// is just Regon. Renaming the property is safe; changing the attribute text breaks the
            /// match.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("praw_regon14", Namespace = "")]
            public string Regon { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_nip", Namespace = "")]
            public string Nip { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_nazwa", Namespace = "")]
            public string Nazwa { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_nazwaSkrocona", Namespace = "")]
            public string NazwaSkrocona { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_numerWrejestrzeEwidencji", Namespace = "")]
            public string NumerWrejestrzeEwidencji { get; set; }
            /// <summary>
            /// The date-like fields stay as raw text, so any date format checks or conversion
            /// belong to the code that reads them.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("praw_dataPowstania", Namespace = "")]
            public string DataPowstania { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_dataRozpoczeciaDzialalnosci", Namespace = "")]
            public string DataRozpoczeciaDzialalnosci { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_dataWpisuDoREGONDzialalnosci", Namespace = "")]
            public string DataWpisuDoREGONDzialalnosci { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_dataZawieszeniaDzialalnosci", Namespace = "")]
            public string DataZawieszeniaDzialalnosci { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_dataWznowieniaDzialalnosci", Namespace = "")]
            public string DataWznowieniaDzialalnosci { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_dataZaistnieniaZmianyDzialalnosci", Namespace = "")]
            public string DataZaistnieniaZmianyDzialalnosci { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_dataZakonczeniaDzialalnosci", Namespace = "")]
            public string DataZakonczeniaDzialalnosci { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_dataSkresleniazRegonDzialalnosci", Namespace = "")]
            public string DataSkresleniazRegonDzialalnosci { get; set; }
            /// <summary>
            /// The _Symbol elements and the matching _Nazwa elements further down are separate
            /// inputs. Nothing here links or checks one against the other.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzKraj_Symbol", Namespace = "")]
            public string AdSiedzKraj_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzWojewodztwo_Symbol", Namespace = "")]
            public string AdSiedzWojewodztwo_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzPowiat_Symbol", Namespace = "")]
            public string AdSiedzPowiat_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzGmina_Symbol", Namespace = "")]
            public string AdSiedzGmina_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzKodPocztowy", Namespace = "")]
            public string AdSiedzKodPocztowy { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzMiejscowoscPoczty_Symbol", Namespace = "")]
            public string AdSiedzMiejscowoscPoczty_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzMiejscowosc_Symbol", Namespace = "")]
            public string AdSiedzMiejscowosc_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzUlica_Symbol", Namespace = "")]
            public string AdSiedzUlica_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzNumerNieruchomosci", Namespace = "")]
            public string AdSiedzNumerNieruchomosci { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzNumerLokalu", Namespace = "")]
            public string AdSiedzNumerLokalu { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzNietypoweMiejsceLokalizacji", Namespace = "")]
            public string AdSiedzNietypoweMiejsceLokalizacji { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_numerTelefonu", Namespace = "")]
            public string NumerTelefonu { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_numerWewnetrznyTelefonu", Namespace = "")]
            public string NumerWewnetrznyTelefonu { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_numerFaksu", Namespace = "")]
            public string NumerFaksu { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adresEmail", Namespace = "")]
            public string AdresEmail { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adresStronyinternetowej", Namespace = "")]
            public string AdresStronyinternetowej { get; set; }
            /// <summary>
            /// A second e-mail element with its own mapping. It is read on its own and does not
            /// fall back to AdresEmail.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("praw_adresEmail2", Namespace = "")]
            public string AdresEmail2 { get; set; }
            /// <summary>
            /// The AdKor group repeats the AdSiedz symbol fields one for one, each under its own
            /// praw_adKor element name.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorKraj_Symbol", Namespace = "")]
            public string AdKorKraj_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorWojewodztwo_Symbol", Namespace = "")]
            public string AdKorWojewodztwo_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorPowiat_Symbol", Namespace = "")]
            public string AdKorPowiat_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorGmina_Symbol", Namespace = "")]
            public string AdKorGmina_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorKodPocztowy", Namespace = "")]
            public string AdKorKodPocztowy { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorMiejscowoscPoczty_Symbol", Namespace = "")]
            public string AdKorMiejscowoscPoczty_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorMiejscowosc_Symbol", Namespace = "")]
            public string AdKorMiejscowosc_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorUlica_Symbol", Namespace = "")]
            public string AdKorUlica_Symbol { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorNumerNieruchomosci", Namespace = "")]
            public string AdKorNumerNieruchomosci { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorNumerLokalu", Namespace = "")]
            public string AdKorNumerLokalu { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorNietypoweMiejsceLokalizacji", Namespace = "")]
            public string AdKorNietypoweMiejsceLokalizacji { get; set; }
            /// <summary>
            /// This AdKor element has no AdSiedz counterpart in this record.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorNazwaPodmiotuDoKorespondencji", Namespace = "")]
            public string AdKorNazwaPodmiotuDoKorespondencji { get; set; }
            /// <summary>
            /// The _Nazwa group covers the AdSiedz levels, excluding the street number, unit and
            /// "NietypoweMiejsceLokalizacji" fields, which exist only once.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzKraj_Nazwa", Namespace = "")]
            public string AdSiedzKraj_Nazwa { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzWojewodztwo_Nazwa", Namespace = "")]
            public string AdSiedzWojewodztwo_Nazwa { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzPowiat_Nazwa", Namespace = "")]
            public string AdSiedzPowiat_Nazwa { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzGmina_Nazwa", Namespace = "")]
            public string AdSiedzGmina_Nazwa { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzMiejscowosc_Nazwa", Namespace = "")]
            public string AdSiedzMiejscowosc_Nazwa { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzMiejscowoscPoczty_Nazwa", Namespace = "")]
            public string AdSiedzMiejscowoscPoczty_Nazwa { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adSiedzUlica_Nazwa", Namespace = "")]
            public string AdSiedzUlica_Nazwa { get; set; }
            /// <summary>
            /// On the AdKor side only Kraj and Wojewodztwo have a _Nazwa element. The other AdKor
            /// levels are available only as symbols.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorKraj_Nazwa", Namespace = "")]
            public string AdKorKraj_Nazwa { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("praw_adKorWojewodztwo_Nazwa", Namespace = "")]
            public string AdKorWojewodztwo_Nazwa { get; set; }
        }
    }
}
