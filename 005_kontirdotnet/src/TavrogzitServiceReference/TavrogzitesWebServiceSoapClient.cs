namespace kontirdotnet.TavrogzitServiceReference {
    // The client and the message types of the Tavrogzit service reference (the contract is in Reference.cs).
    // The endpoint is read from the application's configuration file.
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class NCRRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="NCR", Namespace="http://tempuri.org/", Order=0)]
        public NCRRequestBody Body;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class NCRRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public string adoszam;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string email;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string passw;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3, EmitDefaultValue=false)]
        public string datum;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4, EmitDefaultValue=false)]
        public string hash;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5, EmitDefaultValue=false)]
        public string cegnev;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6, EmitDefaultValue=false)]
        public string regkod;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public int termekazonosito;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public int licenszkod;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class NCRResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="NCRResponse", Namespace="http://tempuri.org/", Order=0)]
        public NCRResponseBody Body;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class NCRResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool NCRResult;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class BDURequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="BDU", Namespace="http://tempuri.org/", Order=0)]
        public BDURequestBody Body;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class BDURequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public string adoszam;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string email;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string passw;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3, EmitDefaultValue=false)]
        public string datum;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4, EmitDefaultValue=false)]
        public string hash;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5, EmitDefaultValue=false)]
        public string xml;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class BDUResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="BDUResponse", Namespace="http://tempuri.org/", Order=0)]
        public BDUResponseBody Body;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class BDUResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool BDUResult;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DUPRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DUP", Namespace="http://tempuri.org/", Order=0)]
        public DUPRequestBody Body;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DUPRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public string adoszam;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string email;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string passw;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3, EmitDefaultValue=false)]
        public string datum;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4, EmitDefaultValue=false)]
        public string hash;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5, EmitDefaultValue=false)]
        public string ujpassw;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DUPResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DUPResponse", Namespace="http://tempuri.org/", Order=0)]
        public DUPResponseBody Body;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DUPResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool DUPResult;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DDCRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DDC", Namespace="http://tempuri.org/", Order=0)]
        public DDCRequestBody Body;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DDCRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public string adoszam;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string email;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string passw;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3, EmitDefaultValue=false)]
        public string datum;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4, EmitDefaultValue=false)]
        public string hash;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DDCResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DDCResponse", Namespace="http://tempuri.org/", Order=0)]
        public DDCResponseBody Body;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DDCResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool DDCResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string outfile;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class IDDRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="IDD", Namespace="http://tempuri.org/", Order=0)]
        public IDDRequestBody Body;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class IDDRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0, EmitDefaultValue=false)]
        public string adoszam;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string email;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string passw;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3, EmitDefaultValue=false)]
        public string datum;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4, EmitDefaultValue=false)]
        public string hash;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class IDDResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="IDDResponse", Namespace="http://tempuri.org/", Order=0)]
        public IDDResponseBody Body;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class IDDResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool IDDResult;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class TavrogzitesWebServiceSoapClient : System.ServiceModel.ClientBase<TavrogzitesWebServiceSoap>, TavrogzitesWebServiceSoap {
        
        public TavrogzitesWebServiceSoapClient() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        NCRResponse TavrogzitesWebServiceSoap.NCR(NCRRequest request) {
            return base.Channel.NCR(request);
        }
        
        public bool NCR(string adoszam, string email, string passw, string datum, string hash, string cegnev, string regkod, int termekazonosito, int licenszkod) {
            NCRRequest inValue = new NCRRequest();
            inValue.Body = new NCRRequestBody();
            inValue.Body.adoszam = adoszam;
            inValue.Body.email = email;
            inValue.Body.passw = passw;
            inValue.Body.datum = datum;
            inValue.Body.hash = hash;
            inValue.Body.cegnev = cegnev;
            inValue.Body.regkod = regkod;
            inValue.Body.termekazonosito = termekazonosito;
            inValue.Body.licenszkod = licenszkod;
            NCRResponse retVal = ((TavrogzitesWebServiceSoap)(this)).NCR(inValue);
            return retVal.Body.NCRResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BDUResponse TavrogzitesWebServiceSoap.BDU(BDURequest request) {
            return base.Channel.BDU(request);
        }
        
        public bool BDU(string adoszam, string email, string passw, string datum, string hash, string xml) {
            BDURequest inValue = new BDURequest();
            inValue.Body = new BDURequestBody();
            inValue.Body.adoszam = adoszam;
            inValue.Body.email = email;
            inValue.Body.passw = passw;
            inValue.Body.datum = datum;
            inValue.Body.hash = hash;
            inValue.Body.xml = xml;
            BDUResponse retVal = ((TavrogzitesWebServiceSoap)(this)).BDU(inValue);
            return retVal.Body.BDUResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DUPResponse TavrogzitesWebServiceSoap.DUP(DUPRequest request) {
            return base.Channel.DUP(request);
        }
        
        public bool DUP(string adoszam, string email, string passw, string datum, string hash, string ujpassw) {
            DUPRequest inValue = new DUPRequest();
            inValue.Body = new DUPRequestBody();
            inValue.Body.adoszam = adoszam;
            inValue.Body.email = email;
            inValue.Body.passw = passw;
            inValue.Body.datum = datum;
            inValue.Body.hash = hash;
            inValue.Body.ujpassw = ujpassw;
            DUPResponse retVal = ((TavrogzitesWebServiceSoap)(this)).DUP(inValue);
            return retVal.Body.DUPResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DDCResponse TavrogzitesWebServiceSoap.DDC(DDCRequest request) {
            return base.Channel.DDC(request);
        }
        
        public bool DDC(string adoszam, string email, string passw, string datum, string hash, out string outfile) {
            DDCRequest inValue = new DDCRequest();
            inValue.Body = new DDCRequestBody();
            inValue.Body.adoszam = adoszam;
            inValue.Body.email = email;
            inValue.Body.passw = passw;
            inValue.Body.datum = datum;
            inValue.Body.hash = hash;
            DDCResponse retVal = ((TavrogzitesWebServiceSoap)(this)).DDC(inValue);
            outfile = retVal.Body.outfile;
            return retVal.Body.DDCResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IDDResponse TavrogzitesWebServiceSoap.IDD(IDDRequest request) {
            return base.Channel.IDD(request);
        }
        
        public bool IDD(string adoszam, string email, string passw, string datum, string hash) {
            IDDRequest inValue = new IDDRequest();
            inValue.Body = new IDDRequestBody();
            inValue.Body.adoszam = adoszam;
            inValue.Body.email = email;
            inValue.Body.passw = passw;
            inValue.Body.datum = datum;
            inValue.Body.hash = hash;
            IDDResponse retVal = ((TavrogzitesWebServiceSoap)(this)).IDD(inValue);
            return retVal.Body.IDDResult;
        }
    }
}
