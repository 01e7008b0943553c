namespace kontirdotnet.MNBServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MNBArfolyamServiceSoapClient : System.ServiceModel.ClientBase<MNBArfolyamServiceSoap>, MNBArfolyamServiceSoap {
        
        public MNBArfolyamServiceSoapClient() {
        }
        
        public MNBArfolyamServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MNBArfolyamServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MNBArfolyamServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MNBArfolyamServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCurrenciesResponse MNBArfolyamServiceSoap.GetCurrencies(GetCurrenciesRequest request) {
            return base.Channel.GetCurrencies(request);
        }
        
        public GetCurrenciesResponseBody GetCurrencies(GetCurrenciesRequestBody GetCurrencies1) {
            GetCurrenciesRequest inValue = new GetCurrenciesRequest();
            inValue.GetCurrencies = GetCurrencies1;
            GetCurrenciesResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetCurrencies(inValue);
            return retVal.GetCurrenciesResponse1;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCurrencyUnitsResponse MNBArfolyamServiceSoap.GetCurrencyUnits(GetCurrencyUnitsRequest request) {
            return base.Channel.GetCurrencyUnits(request);
        }
        
        public GetCurrencyUnitsResponseBody GetCurrencyUnits(GetCurrencyUnitsRequestBody GetCurrencyUnits1) {
            GetCurrencyUnitsRequest inValue = new GetCurrencyUnitsRequest();
            inValue.GetCurrencyUnits = GetCurrencyUnits1;
            GetCurrencyUnitsResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetCurrencyUnits(inValue);
            return retVal.GetCurrencyUnitsResponse1;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCurrentExchangeRatesResponse MNBArfolyamServiceSoap.GetCurrentExchangeRates(GetCurrentExchangeRatesRequest request) {
            return base.Channel.GetCurrentExchangeRates(request);
        }
        
        public GetCurrentExchangeRatesResponseBody GetCurrentExchangeRates(GetCurrentExchangeRatesRequestBody GetCurrentExchangeRates1) {
            GetCurrentExchangeRatesRequest inValue = new GetCurrentExchangeRatesRequest();
            inValue.GetCurrentExchangeRates = GetCurrentExchangeRates1;
            GetCurrentExchangeRatesResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetCurrentExchangeRates(inValue);
            return retVal.GetCurrentExchangeRatesResponse1;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDateIntervalResponse MNBArfolyamServiceSoap.GetDateInterval(GetDateIntervalRequest request) {
            return base.Channel.GetDateInterval(request);
        }
        
        public GetDateIntervalResponseBody GetDateInterval(GetDateIntervalRequestBody GetDateInterval1) {
            GetDateIntervalRequest inValue = new GetDateIntervalRequest();
            inValue.GetDateInterval = GetDateInterval1;
            GetDateIntervalResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetDateInterval(inValue);
            return retVal.GetDateIntervalResponse1;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetExchangeRatesResponse MNBArfolyamServiceSoap.GetExchangeRates(GetExchangeRatesRequest request) {
            return base.Channel.GetExchangeRates(request);
        }
        
        public GetExchangeRatesResponseBody GetExchangeRates(GetExchangeRatesRequestBody GetExchangeRates1) {
            GetExchangeRatesRequest inValue = new GetExchangeRatesRequest();
            inValue.GetExchangeRates = GetExchangeRates1;
            GetExchangeRatesResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetExchangeRates(inValue);
            return retVal.GetExchangeRatesResponse1;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetInfoResponse MNBArfolyamServiceSoap.GetInfo(GetInfoRequest request) {
            return base.Channel.GetInfo(request);
        }
        
        public GetInfoResponseBody GetInfo(GetInfoRequestBody GetInfo1) {
            GetInfoRequest inValue = new GetInfoRequest();
            inValue.GetInfo = GetInfo1;
            GetInfoResponse retVal = ((MNBArfolyamServiceSoap)(this)).GetInfo(inValue);
            return retVal.GetInfoResponse1;
        }
    }
}
