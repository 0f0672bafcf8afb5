/*
 * Maps one lookup result, or an error, to and from XML whose root and element names are Polish, in
 * the shape XmlSerializer in Utils expects. Every field, dates included, stays a string, so no
 * parsing or validation happens on read.
 */
using System;
using System.Xml.Serialization;

namespace WeldeRia.MK.Regon
{
	[Serializable]
	[XmlRoot("Odpowiedź")]
	public class Response
	{
		[XmlElement("Nip")]
		public string Nip { get; set; }

		[XmlElement("Regon")]
		public string Regon { get; set; }

		[XmlElement("Nazwa")]
		public string FullName { get; set; }

		[XmlElement("Adres")]
		public string Address { get; set; }

		[XmlElement("Kraj")]
		public string Country { get; set; }

		/// <summary>
		/// Element names with Polish letters must match the XML exactly; an element that does not
		/// match is skipped and its property stays null.
		/// </summary>
		[XmlElement("Miejscowość")]
		public string City { get; set; }

		[XmlElement("KodPocztowy")]
		public string PostalCode { get; set; }

		[XmlElement("DataRozpoczęciaDziałalności")]
		public string StartDate { get; set; }

		[XmlElement("DataZakończeniaDziałalności")]
		public string EndDate { get; set; }

		[XmlElement("Województwo")]
		public string Voivodeship { get; set; }

		[XmlElement("Powiat")]
		public string County { get; set; }

		[XmlElement("Gmina")]
		public string Municipality { get; set; }

		[XmlElement("Email")]
		public string Email { get; set; }

		[XmlElement("Telefon")]
		public string Phone { get; set; }

		[XmlElement("Błąd")]
		public string Error { get; set; }

		[XmlElement("Sid")]
		public string Sid { get; set; }

		[XmlElement("Imię")]
		public string FirstName { get; set; }

		[XmlElement("Nazwisko")]
		public string LastName { get; set; }

		[XmlElement("FormaPrawna")]
		public string LegalForm { get; set; }
	}
}
