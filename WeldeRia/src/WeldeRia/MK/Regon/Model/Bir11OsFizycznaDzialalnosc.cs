/*
 * Deserializes an XML document whose root is "root" into an array of "dane" records, each
 * describing one activity of a natural person through "fiz_"-prefixed child elements. Every field
 * stays a raw string, so dates, codes and contact data arrive exactly as the XML text holds them
 * and nothing is parsed or checked. The outer class implements IDane, and the nested Record
 * implements IRecord through its same-named public properties. Callers can therefore read the
 * shared subset of fields without knowing this concrete type.
 */
using System.Xml.Serialization;

namespace WeldeRia.MK.Regon.Model {
	/// <summary>Physical Person activity</summary>
	[XmlRoot("root")]
	public class Bir11OsFizycznaDzialalnosc : IDane {
		/// <summary>
		/// An empty Namespace makes the serializer match only "dane" elements with no XML
		/// namespace, and each such element becomes one array entry in document order.
		/// </summary>
		[XmlElement("dane", Namespace = "")]
		public Record[] Data { get; set; }
		/// <summary>
		/// XmlIgnore keeps the serializer from treating the interface view as a second element. The
		/// explicit implementation hands back the same array through array covariance, so storing a
		/// non-Record object through the IRecord[] view would throw ArrayTypeMismatchException.
		/// </summary>
		[XmlIgnore]
		IRecord[] IDane.Data => Data;

		/// <summary>
		/// One "dane" element. Element names are matched case-sensitively, so a property stays null
		/// when its element is absent or spelled differently.
		/// </summary>
		public class Record : IRecord {
			/// <summary>ActivityRegon: 9 chars</summary>
			[XmlElement("fiz_regon9", Namespace = "")]
			public string Regon { get; set; }
			[XmlElement("fiz_nazwa", Namespace = "")]
			public string Nazwa { get; set; }
			[XmlElement("fiz_nazwaSkrocona", Namespace = "")]
			public string NazwaSkrocona { get; set; }
			/// <summary>
			/// Dates are kept as text; converting or comparing them is left to callers.
			/// </summary>
			[XmlElement("fiz_dataPowstania", Namespace = "")]
			public string DataPowstania { get; set; }
			[XmlElement("fiz_dataRozpoczeciaDzialalnosci", Namespace = "")]
			public string DataRozpoczeciaDzialalnosci { get; set; }
			[XmlElement("fiz_dataWpisuDzialalnosciDoRegon", Namespace = "")]
			public string DataWpisuDzialalnosciDoRegon { get; set; }
			[XmlElement("fiz_dataZawieszeniaDzialalnosci", Namespace = "")]
			public string DataZawieszeniaDzialalnosci { get; set; }
			[XmlElement("fiz_dataWznowieniaDzialalnosci", Namespace = "")]
			public string DataWznowieniaDzialalnosci { get; set; }
			[XmlElement("fiz_dataZaistnieniaZmianyDzialalnosci", Namespace = "")]
			public string DataZaistnieniaZmianyDzialalnosci { get; set; }
			[XmlElement("fiz_dataZakonczeniaDzialalnosci", Namespace = "")]
			public string DataZakonczeniaDzialalnosci { get; set; }
			[XmlElement("fiz_dataSkresleniaDzialalnosciZRegon", Namespace = "")]
			public string DataSkresleniaDzialalnosciZRegon { get; set; }
			[XmlElement("fiz_dataOrzeczeniaOUpadlosci", Namespace = "")]
			public string DataOrzeczeniaOUpadlosci { get; set; }
			[XmlElement("fiz_dataZakonczeniaPostepowaniaUpadlosciowego", Namespace = "")]
			public string DataZakonczeniaPostepowaniaUpadlosciowego { get; set; }


			/// <summary>
			/// The _Symbol properties hold codes for the registered address, while the matching
			/// _Nazwa properties further down hold the readable names.
			/// </summary>
			[XmlElement("fiz_adSiedzKraj_Symbol", Namespace = "")]
			public string AdSiedzKraj_Symbol { get; set; }
			[XmlElement("fiz_adSiedzWojewodztwo_Symbol", Namespace = "")]
			public string AdSiedzWojewodztwo_Symbol { get; set; }
			[XmlElement("fiz_adSiedzPowiat_Symbol", Namespace = "")]
			public string AdSiedzPowiat_Symbol { get; set; }
			[XmlElement("fiz_adSiedzGmina_Symbol", Namespace = "")]
			public string AdSiedzGmina_Symbol { get; set; }
			[XmlElement("fiz_adSiedzKodPocztowy", Namespace = "")]
			public string AdSiedzKodPocztowy { get; set; }
			[XmlElement("fiz_adSiedzMiejscowoscPoczty_Symbol", Namespace = "")]
			public string AdSiedzMiejscowoscPoczty_Symbol { get; set; }
			[XmlElement("fiz_adSiedzMiejscowosc_Symbol", Namespace = "")]
			public string AdSiedzMiejscowosc_Symbol { get; set; }
			[XmlElement("fiz_adSiedzUlica_Symbol", Namespace = "")]
			public string AdSiedzUlica_Symbol { get; set; }
			[XmlElement("fiz_adSiedzNumerNieruchomosci", Namespace = "")]
			public string AdSiedzNumerNieruchomosci { get; set; }
			[XmlElement("fiz_adSiedzNumerLokalu", Namespace = "")]
			public string AdSiedzNumerLokalu { get; set; }
			[XmlElement("fiz_adSiedzNietypoweMiejsceLokalizacji", Namespace = "")]
			public string AdSiedzNietypoweMiejsceLokalizacji { get; set; }
			/// <summary>
			/// NumerTelefonu and AdresEmail are part of the IRecord contract.
			/// </summary>
			[XmlElement("fiz_numerTelefonu", Namespace = "")]
			public string NumerTelefonu { get; set; }
			[XmlElement("fiz_numerWewnetrznyTelefonu", Namespace = "")]
			public string NumerWewnetrznyTelefonu { get; set; }
			[XmlElement("fiz_numerFaksu", Namespace = "")]
			public string NumerFaksu { get; set; }
			[XmlElement("fiz_adresEmail", Namespace = "")]
			public string AdresEmail { get; set; }
			[XmlElement("fiz_adresStronyinternetowej", Namespace = "")]
			public string AdresStronyinternetowej { get; set; }

			/// <summary>
			/// These names, except the country, also satisfy IRecord members of the same name.
			/// </summary>
			[XmlElement("fiz_adSiedzKraj_Nazwa", Namespace = "")]
			public string AdSiedzKraj_Nazwa { get; set; }
			[XmlElement("fiz_adSiedzWojewodztwo_Nazwa", Namespace = "")]
			public string AdSiedzWojewodztwo_Nazwa { get; set; }
			[XmlElement("fiz_adSiedzPowiat_Nazwa", Namespace = "")]
			public string AdSiedzPowiat_Nazwa { get; set; }
			[XmlElement("fiz_adSiedzGmina_Nazwa", Namespace = "")]
			public string AdSiedzGmina_Nazwa { get; set; }
			[XmlElement("fiz_adSiedzMiejscowosc_Nazwa", Namespace = "")]
			public string AdSiedzMiejscowosc_Nazwa { get; set; }
			[XmlElement("fiz_adSiedzMiejscowoscPoczty_Nazwa", Namespace = "")]
			public string AdSiedzMiejscowoscPoczty_Nazwa { get; set; }
			[XmlElement("fiz_adSiedzUlica_Nazwa", Namespace = "")]
			public string AdSiedzUlica_Nazwa { get; set; }
		}
	}
}
