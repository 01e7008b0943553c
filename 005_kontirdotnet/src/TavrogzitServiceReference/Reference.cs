namespace kontirdotnet.TavrogzitServiceReference {
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TavrogzitServiceReference.TavrogzitesWebServiceSoap")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface TavrogzitesWebServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/NCR", ReplyAction="*")]
        kontirdotnet.TavrogzitServiceReference.NCRResponse NCR(kontirdotnet.TavrogzitServiceReference.NCRRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BDU", ReplyAction="*")]
        kontirdotnet.TavrogzitServiceReference.BDUResponse BDU(kontirdotnet.TavrogzitServiceReference.BDURequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DUP", ReplyAction="*")]
        kontirdotnet.TavrogzitServiceReference.DUPResponse DUP(kontirdotnet.TavrogzitServiceReference.DUPRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DDC", ReplyAction="*")]
        kontirdotnet.TavrogzitServiceReference.DDCResponse DDC(kontirdotnet.TavrogzitServiceReference.DDCRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDD", ReplyAction="*")]
        kontirdotnet.TavrogzitServiceReference.IDDResponse IDD(kontirdotnet.TavrogzitServiceReference.IDDRequest request);
    }
}
