/*
 * Deserializes the "root"/"dane" XML layout for legal bodies into string-only records whose
 * elements carry the "praw_" prefix. It has the same shape as the natural-person activity model
 * and implements IDane and IRecord the same way, so code written against those interfaces handles
 * both. It also adds tax-number fields and a registry entry number. Several element names differ
 * in spelling from their "fiz_" counterparts, so the two record types cannot share element names
 * even where the properties look alike.
 */
using System.Xml.Serialization;

namespace WeldeRia.MK.Regon.Model {
	/// <summary>For Legal Bodies</summary>
	[XmlRoot("root")]
	public class Bir11OsPrawna : IDane {
		/// <summary>
		/// Repeated "dane" elements with no namespace fill this array in document order.
		/// </summary>
		[XmlElement("dane", Namespace = "")]
		public Record[] Data { get; set; }
		/// <summary>
		/// The serializer ignores this member. It exposes the same Record array covariantly as
		/// IRecord[], so putting any other IRecord implementation into it throws at runtime.
		/// </summary>
		[XmlIgnore]
		IRecord[] IDane.Data => Data;

		/// <summary>
		/// Every value is the raw element text, and a property stays null when its element is
		/// missing from the response.
		/// </summary>
		public class Record : IRecord {
			[XmlElement("praw_regon9", Namespace = "")]
			public string Regon { get; set; }
			/// <summary>
			/// Nip and StatusNip exist only on this model and are not part of IRecord, so code that
			/// sees only the interface cannot read them.
			/// </summary>
			[XmlElement("praw_nip", Namespace = "")]
			public string Nip { get; set; }
			[XmlElement("praw_statusNip", Namespace = "")]
			public string StatusNip { get; set; }
			[XmlElement("praw_nazwa", Namespace = "")]
			public string Nazwa { get; set; }
			[XmlElement("praw_nazwaSkrocona", Namespace = "")]
			public string NazwaSkrocona { get; set; }
			[XmlElement("praw_numerWrejestrzeEwidencji", Namespace = "")]
			public string NumerWrejestrzeEwidencji { get; set; }
			[XmlElement("praw_dataPowstania", Namespace = "")]
			public string DataPowstania { get; set; }
			[XmlElement("praw_dataRozpoczeciaDzialalnosci", Namespace = "")]
			public string DataRozpoczeciaDzialalnosci { get; set; }
			/// <summary>
			/// The element is "praw_dataWpisuDoREGONDzialalnosci", with a different word order and
			/// casing from the natural-person element. XML names are case-sensitive, so it must be
			/// spelled exactly as written.
			/// </summary>
			[XmlElement("praw_dataWpisuDoREGONDzialalnosci", Namespace = "")]
			public string DataWpisuDoREGONDzialalnosci { get; set; }
			[XmlElement("praw_dataZawieszeniaDzialalnosci", Namespace = "")]
			public string DataZawieszeniaDzialalnosci { get; set; }
			[XmlElement("praw_dataWznowieniaDzialalnosci", Namespace = "")]
			public string DataWznowieniaDzialalnosci { get; set; }
			/// <summary>
			/// Unlike the natural-person model, this element name does not end in "Dzialalnosci".
			/// </summary>
			[XmlElement("praw_dataZaistnieniaZmiany", Namespace = "")]
			public string DataZaistnieniaZmiany { get; set; }
			[XmlElement("praw_dataZakonczeniaDzialalnosci", Namespace = "")]
			public string DataZakonczeniaDzialalnosci { get; set; }
			[XmlElement("praw_dataSkresleniazRegon", Namespace = "")]
			public string DataSkresleniazRegon { get; set; }
			[XmlElement("praw_dataOrzeczeniaOUpadlosci", Namespace = "")]
			public string DataOrzeczeniaOUpadlosci { get; set; }
			[XmlElement("praw_dataZakonczeniaPostepowaniaUpadlosciowego", Namespace = "")]
			public string DataZakonczeniaPostepowaniaUpadlosciowego { get; set; }


			/// <summary>
			/// These hold address codes; the readable names are in the _Nazwa group below.
			/// </summary>
			[XmlElement("praw_adSiedzKraj_Symbol", Namespace = "")]
			public string AdSiedzKraj_Symbol { get; set; }
			[XmlElement("praw_adSiedzWojewodztwo_Symbol", Namespace = "")]
			public string AdSiedzWojewodztwo_Symbol { get; set; }
			[XmlElement("praw_adSiedzPowiat_Symbol", Namespace = "")]
			public string AdSiedzPowiat_Symbol { get; set; }
			[XmlElement("praw_adSiedzGmina_Symbol", Namespace = "")]
			public string AdSiedzGmina_Symbol { get; set; }
			[XmlElement("praw_adSiedzKodPocztowy", Namespace = "")]
			public string AdSiedzKodPocztowy { get; set; }
			[XmlElement("praw_adSiedzMiejscowoscPoczty_Symbol", Namespace = "")]
			public string AdSiedzMiejscowoscPoczty_Symbol { get; set; }
			[XmlElement("praw_adSiedzMiejscowosc_Symbol", Namespace = "")]
			public string AdSiedzMiejscowosc_Symbol { get; set; }
			[XmlElement("praw_adSiedzUlica_Symbol", Namespace = "")]
			public string AdSiedzUlica_Symbol { get; set; }
			[XmlElement("praw_adSiedzNumerNieruchomosci", Namespace = "")]
			public string AdSiedzNumerNieruchomosci { get; set; }
			[XmlElement("praw_adSiedzNumerLokalu", Namespace = "")]
			public string AdSiedzNumerLokalu { get; set; }
			[XmlElement("praw_adSiedzNietypoweMiejsceLokalizacji", Namespace = "")]
			public string AdSiedzNietypoweMiejsceLokalizacji { get; set; }
			[XmlElement("praw_numerTelefonu", Namespace = "")]
			public string NumerTelefonu { get; set; }
			[XmlElement("praw_numerWewnetrznyTelefonu", Namespace = "")]
			public string NumerWewnetrznyTelefonu { get; set; }
			[XmlElement("praw_numerFaksu", Namespace = "")]
			public string NumerFaksu { get; set; }
			[XmlElement("praw_adresEmail", Namespace = "")]
			public string AdresEmail { get; set; }
			[XmlElement("praw_adresStronyinternetowej", Namespace = "")]
			public string AdresStronyinternetowej { get; set; }

			/// <summary>
			/// The name properties, together with the email, phone and start date, are what IRecord
			/// exposes.
			/// </summary>
			[XmlElement("praw_adSiedzKraj_Nazwa", Namespace = "")]
			public string AdSiedzKraj_Nazwa { get; set; }
			[XmlElement("praw_adSiedzWojewodztwo_Nazwa", Namespace = "")]
			public string AdSiedzWojewodztwo_Nazwa { get; set; }
			[XmlElement("praw_adSiedzPowiat_Nazwa", Namespace = "")]
			public string AdSiedzPowiat_Nazwa { get; set; }
			[XmlElement("praw_adSiedzGmina_Nazwa", Namespace = "")]
			public string AdSiedzGmina_Nazwa { get; set; }
			[XmlElement("praw_adSiedzMiejscowosc_Nazwa", Namespace = "")]
			public string AdSiedzMiejscowosc_Nazwa { get; set; }
			[XmlElement("praw_adSiedzMiejscowoscPoczty_Nazwa", Namespace = "")]
			public string AdSiedzMiejscowoscPoczty_Nazwa { get; set; }
			[XmlElement("praw_adSiedzUlica_Nazwa", Namespace = "")]
			public string AdSiedzUlica_Nazwa { get; set; }
		}
	}
}
