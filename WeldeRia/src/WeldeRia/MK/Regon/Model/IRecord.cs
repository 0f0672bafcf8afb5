/*
 * The subset of record fields, all raw strings, that both natural-person and legal-body records
 * expose under identical property names.
 */
namespace WeldeRia.MK.Regon.Model {
    public interface IRecord {
        string DataRozpoczeciaDzialalnosci { get; }
        string AdSiedzWojewodztwo_Nazwa { get; }
        string AdSiedzPowiat_Nazwa { get; }
        string AdSiedzGmina_Nazwa { get; }
        string AdSiedzMiejscowosc_Nazwa { get; }
        string AdSiedzMiejscowoscPoczty_Nazwa { get; }
        string AdresEmail { get; }
        string NumerTelefonu { get; }
    }
}
