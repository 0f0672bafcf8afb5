[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class UslugaBIRzewnPublClient : System.ServiceModel.ClientBase<IUslugaBIRzewnPubl>, IUslugaBIRzewnPubl {
    public WeldeRia.MK.Regon.PublDaneSzukajPodmioty DaneSzukajPodmioty(string pNip) {
        string strRet = this.DaneSzukajPodmioty(new cis.BIR.PUBL._2014._07.DataContract.ParametryWyszukiwania
        {
            Nip = pNip,
        });
        if (string.IsNullOrEmpty(strRet))
            return null;
        
        return WeldeRia.MK.Regon.Utils.DeSerialize<WeldeRia.MK.Regon.PublDaneSzukajPodmioty>(strRet);
    }
    
    public WeldeRia.MK.Regon.PublDaneRaportDzialalnoscFizycznej DanePobierzPelnyRaportPublDaneRaportDzialalnoscFizycznejCeidg(string pRegon) {
        string strRet = this.DanePobierzPelnyRaport(pRegon, "PublDaneRaportDzialalnoscFizycznejCeidg");
        if (string.IsNullOrEmpty(strRet))
            return null;
        
        return WeldeRia.MK.Regon.Utils.DeSerialize<WeldeRia.MK.Regon.PublDaneRaportDzialalnoscFizycznej>(strRet);
    }
    
    public WeldeRia.MK.Regon.PublDaneRaportDzialalnoscFizycznej DanePobierzPelnyRaportPublDaneRaportDzialalnoscFizycznejRolnicza(string pRegon) {
        string strRet = this.DanePobierzPelnyRaport(pRegon, "PublDaneRaportDzialalnoscFizycznejRolnicza");
        if (string.IsNullOrEmpty(strRet))
            return null;
        
        return WeldeRia.MK.Regon.Utils.DeSerialize<WeldeRia.MK.Regon.PublDaneRaportDzialalnoscFizycznej>(strRet);
    }
    
    public WeldeRia.MK.Regon.PublDaneRaportDzialalnoscFizycznej DanePobierzPelnyRaportPublDaneRaportDzialalnoscFizycznejPozostala(string pRegon) {
        string strRet = this.DanePobierzPelnyRaport(pRegon, "PublDaneRaportDzialalnoscFizycznejPozostala");
        if (string.IsNullOrEmpty(strRet))
            return null;
        
        return WeldeRia.MK.Regon.Utils.DeSerialize<WeldeRia.MK.Regon.PublDaneRaportDzialalnoscFizycznej>(strRet);
    }
    
    public WeldeRia.MK.Regon.PublDaneRaportPrawna DanePobierzPelnyRaportPublDaneRaportPrawna(string pRegon) {
        string strRet = this.DanePobierzPelnyRaport(pRegon, "PublDaneRaportPrawna");
        if (string.IsNullOrEmpty(strRet))
            return null;
        
        return WeldeRia.MK.Regon.Utils.DeSerialize<WeldeRia.MK.Regon.PublDaneRaportPrawna>(strRet);
    }
    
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
        GetValueRequest inValue = new GetValueRequest();
        inValue.pNazwaParametru = pNazwaParametru;
        GetValueResponse retVal = ((IUslugaBIRzewnPubl)(this)).GetValue(inValue);
        return retVal.GetValueResult;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    ZalogujResponse IUslugaBIRzewnPubl.Zaloguj(ZalogujRequest request) {
        return base.Channel.Zaloguj(request);
    }
    
    public string Zaloguj(string pKluczUzytkownika) {
        ZalogujRequest inValue = new ZalogujRequest();
        inValue.pKluczUzytkownika = pKluczUzytkownika;
        ZalogujResponse retVal = ((IUslugaBIRzewnPubl)(this)).Zaloguj(inValue);
        return retVal.ZalogujResult;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    WylogujResponse IUslugaBIRzewnPubl.Wyloguj(WylogujRequest request) {
        return base.Channel.Wyloguj(request);
    }
    
    public bool Wyloguj(string pIdentyfikatorSesji) {
        WylogujRequest inValue = new WylogujRequest();
        inValue.pIdentyfikatorSesji = pIdentyfikatorSesji;
        WylogujResponse retVal = ((IUslugaBIRzewnPubl)(this)).Wyloguj(inValue);
        return retVal.WylogujResult;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    DaneSzukajPodmiotyResponse IUslugaBIRzewnPubl.DaneSzukajPodmioty(DaneSzukajPodmiotyRequest request) {
        return base.Channel.DaneSzukajPodmioty(request);
    }
    
    public string DaneSzukajPodmioty(cis.BIR.PUBL._2014._07.DataContract.ParametryWyszukiwania pParametryWyszukiwania) {
        DaneSzukajPodmiotyRequest inValue = new DaneSzukajPodmiotyRequest();
        inValue.pParametryWyszukiwania = pParametryWyszukiwania;
        DaneSzukajPodmiotyResponse retVal = ((IUslugaBIRzewnPubl)(this)).DaneSzukajPodmioty(inValue);
        return retVal.DaneSzukajPodmiotyResult;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    DanePobierzPelnyRaportResponse IUslugaBIRzewnPubl.DanePobierzPelnyRaport(DanePobierzPelnyRaportRequest request) {
        return base.Channel.DanePobierzPelnyRaport(request);
    }
    
    public string DanePobierzPelnyRaport(string pRegon, string pNazwaRaportu) {
        DanePobierzPelnyRaportRequest inValue = new DanePobierzPelnyRaportRequest();
        inValue.pRegon = pRegon;
        inValue.pNazwaRaportu = pNazwaRaportu;
        DanePobierzPelnyRaportResponse retVal = ((IUslugaBIRzewnPubl)(this)).DanePobierzPelnyRaport(inValue);
        return retVal.DanePobierzPelnyRaportResult;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    DanePobierzRaportZbiorczyResponse IUslugaBIRzewnPubl.DanePobierzRaportZbiorczy(DanePobierzRaportZbiorczyRequest request) {
        return base.Channel.DanePobierzRaportZbiorczy(request);
    }
    
    public string DanePobierzRaportZbiorczy(string pDataRaportu, string pNazwaRaportu) {
        DanePobierzRaportZbiorczyRequest inValue = new DanePobierzRaportZbiorczyRequest();
        inValue.pDataRaportu = pDataRaportu;
        inValue.pNazwaRaportu = pNazwaRaportu;
        DanePobierzRaportZbiorczyResponse retVal = ((IUslugaBIRzewnPubl)(this)).DanePobierzRaportZbiorczy(inValue);
        return retVal.DanePobierzRaportZbiorczyResult;
    }
}
