using WeldeRia.MK.Regon.Model;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace WeldeRia.MK.Regon.Service {
    [DebuggerStepThrough()]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class UslugaBIRzewnPublClient : System.ServiceModel.ClientBase<IUslugaBIRzewnPubl>, IUslugaBIRzewnPubl {

        #region DaneSzukajPodmioty
        public WeldeRia.MK.Regon.Model.DaneSzukajPodmioty DaneSzukajPodmioty(string pNip) {
            var xml = DaneSzukajPodmioty(new ParametryWyszukiwania {
                Nip = pNip
            });
            if (string.IsNullOrEmpty(xml)) return null;
            return Utils.DeSerialize<WeldeRia.MK.Regon.Model.DaneSzukajPodmioty>(xml);
        }
        #endregion

        #region DanePobierzPelnyRaport1

        public Bir11OsFizycznaDaneOgolne DanePobierzPelnyRaportBIR11OsFizycznaDaneOgolne(string pRegon) {
            var xml = DanePobierzPelnyRaport(pRegon, "BIR11OsFizycznaDaneOgolne");
            if (string.IsNullOrEmpty(xml)) return null;
            return Utils.DeSerialize<Bir11OsFizycznaDaneOgolne>(xml);
        }

        public Bir11OsFizycznaDzialalnosc DanePobierzPelnyRaportBIR11OsFizycznaDzialalnoscCeidg(string pRegon) {
            var xml = DanePobierzPelnyRaport(pRegon, "BIR11OsFizycznaDzialalnoscCeidg");
            if (string.IsNullOrEmpty(xml)) return null;
            return Utils.DeSerialize<Bir11OsFizycznaDzialalnosc>(xml);
        }

        public Bir11OsFizycznaDzialalnosc DanePobierzPelnyRaportBIR11OsFizycznaDzialalnoscRolnicza(string pRegon) {
            var xml = DanePobierzPelnyRaport(pRegon, "BIR11OsFizycznaDzialalnoscRolnicza");
            if (string.IsNullOrEmpty(xml)) return null;
            return Utils.DeSerialize<Bir11OsFizycznaDzialalnosc>(xml);
        }

        public Bir11OsFizycznaDzialalnosc DanePobierzPelnyRaportBIR11OsFizycznaDzialalnoscPozostala(string pRegon) {
            var xml = DanePobierzPelnyRaport(pRegon, "BIR11OsFizycznaDzialalnoscPozostala");
            if (string.IsNullOrEmpty(xml)) return null;
            return Utils.DeSerialize<Bir11OsFizycznaDzialalnosc>(xml);
        }

        public Bir11OsPrawna DanePobierzPelnyRaportBIR11OsPrawna(string pRegon) {
            var xml = DanePobierzPelnyRaport(pRegon, "BIR11OsPrawna");
            if (string.IsNullOrEmpty(xml)) return null;
            return Utils.DeSerialize<Bir11OsPrawna>(xml);
        }
        #endregion

        #region Platformy
        public UslugaBIRzewnPublClient() {
        }

        public UslugaBIRzewnPublClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public UslugaBIRzewnPublClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public UslugaBIRzewnPublClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public UslugaBIRzewnPublClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetValueResponse IUslugaBIRzewnPubl.GetValue(GetValueRequest request) {
            return base.Channel.GetValue(request);
        }

        public string GetValue(string pNazwaParametru) {
            var inValue = new GetValueRequest();
            inValue.pNazwaParametru = pNazwaParametru;
            var retVal = ((IUslugaBIRzewnPubl)(this)).GetValue(inValue);
            return retVal.GetValueResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ZalogujResponse IUslugaBIRzewnPubl.Zaloguj(ZalogujRequest request) {
            return base.Channel.Zaloguj(request);
        }

        public string Zaloguj(string pKluczUzytkownika) {
            var inValue = new ZalogujRequest();
            inValue.pKluczUzytkownika = pKluczUzytkownika;
            var retVal = ((IUslugaBIRzewnPubl)(this)).Zaloguj(inValue);
            return retVal.ZalogujResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WylogujResponse IUslugaBIRzewnPubl.Wyloguj(WylogujRequest request) {
            return base.Channel.Wyloguj(request);
        }

        public bool Wyloguj(string pIdentyfikatorSesji) {
            var inValue = new WylogujRequest();
            inValue.pIdentyfikatorSesji = pIdentyfikatorSesji;
            var retVal = ((IUslugaBIRzewnPubl)(this)).Wyloguj(inValue);
            return retVal.WylogujResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DaneSzukajPodmiotyResponse IUslugaBIRzewnPubl.DaneSzukajPodmioty(DaneSzukajPodmiotyRequest request) {
            return base.Channel.DaneSzukajPodmioty(request);
        }

        public string DaneSzukajPodmioty(ParametryWyszukiwania pParametryWyszukiwania) {
            var inValue = new DaneSzukajPodmiotyRequest();
            inValue.pParametryWyszukiwania = pParametryWyszukiwania;
            var retVal = ((IUslugaBIRzewnPubl)(this)).DaneSzukajPodmioty(inValue);
            return retVal.DaneSzukajPodmiotyResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DanePobierzPelnyRaportResponse IUslugaBIRzewnPubl.DanePobierzPelnyRaport(DanePobierzPelnyRaportRequest request) {
            return base.Channel.DanePobierzPelnyRaport(request);
        }

        public string DanePobierzPelnyRaport(string pRegon, string pNazwaRaportu) {
            var inValue = new DanePobierzPelnyRaportRequest();
            inValue.pRegon = pRegon;
            inValue.pNazwaRaportu = pNazwaRaportu;
            var retVal = ((IUslugaBIRzewnPubl)(this)).DanePobierzPelnyRaport(inValue);
            return retVal.DanePobierzPelnyRaportResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DanePobierzRaportZbiorczyResponse IUslugaBIRzewnPubl.DanePobierzRaportZbiorczy(DanePobierzRaportZbiorczyRequest request) {
            return base.Channel.DanePobierzRaportZbiorczy(request);
        }

        public string DanePobierzRaportZbiorczy(string pDataRaportu, string pNazwaRaportu) {
            var inValue = new DanePobierzRaportZbiorczyRequest();
            inValue.pDataRaportu = pDataRaportu;
            inValue.pNazwaRaportu = pNazwaRaportu;
            var retVal = ((IUslugaBIRzewnPubl)(this)).DanePobierzRaportZbiorczy(inValue);
            return retVal.DanePobierzRaportZbiorczyResult;
        }
        #endregion
    }
}

namespace WeldeRia.MK.Regon.Model {
    #region Model        
    [XmlRoot("root")]
    public class Bir11OsFizycznaDaneOgolne {
        [XmlElement("dane", Namespace = "")]
        public Record[] Data { get; set; }
        public class Record {
            [XmlElement("fiz_regon9", Namespace = "")]
            public string Regon { get; set; }
            [XmlElement("fiz_nip", Namespace = "")]
            public string Nip { get; set; }
            [XmlElement("fiz_statusNip", Namespace = "")]
            public string StatusNip { get; set; }

            [XmlElement("fiz_nazwisko", Namespace = "")]
            public string Nazwisko { get; set; }
            [XmlElement("fiz_imie1", Namespace = "")]
            public string Imie1 { get; set; }
            [XmlElement("fiz_imie2", Namespace = "")]
            public string Imie2 { get; set; }


            [XmlElement("fiz_dataWpisuPodmiotuDoRegon", Namespace = "")]
            public string DataWpisuPodmiotuDoRegon { get; set; }
            [XmlElement("fiz_dataZaistnieniaZmiany", Namespace = "")]
            public string DataZaistnieniaZmiany { get; set; }
            [XmlElement("fiz_dataSkresleniaPodmiotuZRegon", Namespace = "")]
            public string DataSkresleniaPodmiotuZRegon { get; set; }

            [XmlElement("fiz_podstawowaFormaPrawna_Symbol", Namespace = "")]
            public string PodstawowaFormaPrawnaSymbol { get; set; }
            [XmlElement("fiz_szczegolnaFormaPrawna_Symbol", Namespace = "")]
            public string SzczegolnaFormaPrawnaSymbol { get; set; }
            [XmlElement("fiz_formaFinansowania_Symbol", Namespace = "")]
            public string FormaFinansowaniaSymbol { get; set; }
            [XmlElement("fiz_formaWlasnosci_Symbol", Namespace = "")]
            public string FormaWlasnosciSymbol { get; set; }
            [XmlElement("fiz_podstawowaFormaPrawna_Nazwa", Namespace = "")]
            public string PodstawowaFormaPrawnaNazwa { get; set; }
            [XmlElement("fiz_szczegolnaFormaPrawna_Nazwa", Namespace = "")]
            public string SzczegolnaFormaPrawnaNazwa { get; set; }
            [XmlElement("fiz_formaFinansowania_Nazwa", Namespace = "")]
            public string FormaFinansowaniaNazwa { get; set; }
            [XmlElement("fiz_formaWlasnosci_Nazwa", Namespace = "")]
            public string FormaWlasnosciNazwa { get; set; }


            [XmlElement("fiz_dzialalnoscCeidg", Namespace = "")]
            public int DzialalnoscCeidg { get; set; }
            [XmlElement("fiz_dzialalnoscRolnicza", Namespace = "")]
            public int DzialalnoscRolnicza { get; set; }
            [XmlElement("fiz_dzialalnoscPozostala", Namespace = "")]
            public int DzialalnoscPozostala { get; set; }
            [XmlElement("fiz_dzialalnoscSkreslonaDo20141108", Namespace = "")]
            public int DzialalnoscSkreslonaDo20141108 { get; set; }
            [XmlElement("fiz_liczbaJednLokalnych", Namespace = "")]
            public int LiczbaJednLokalnych { get; set; }
        }


    }
    #endregion
}
#pragma warning restore 1591
