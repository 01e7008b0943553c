/*
 * Wraps WCF's ClientBase in a proxy for the IFVService channel. Each operation hands its request
 * to base.Channel and returns the service's reply as it comes, with no caching, retry or error
 * handling of its own. The message contract classes here fix the SOAP shape. NewsRequest,
 * NewsInfoResponse and ReadedResponse declare no members, so those calls carry only their wrapper
 * element. A failing call surfaces as whatever exception WCF raises on the channel.
 */
namespace kontirdotnet.FVService {
    // The client and the remaining message types of the FVService reference
    // (the contract is in IFVService.cs, the other types in Reference.cs).
    // The endpoint (BasicHttpBinding_IFVService) is read from the application's configuration file.
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="SzolgBerlesInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SzolgBerlesInfoResponse {
        
        /// <summary>
        /// LejaratiDatum and Status travel as SOAP headers in the tempuri.org namespace, not inside
        /// the wrapped body, so code that reads only the response body will not find them.
        /// </summary>
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public System.DateTime LejaratiDatum;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int Status;
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="NewsRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class NewsRequest {
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="NewsInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class NewsInfoResponse {
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="ReadedResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ReadedResponse {
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class FVServiceClient : System.ServiceModel.ClientBase<IFVService>, IFVService {
        
        /// <summary>
        /// The parameterless constructor leaves the choice of endpoint to ClientBase's default
        /// lookup in the configuration. The other constructor picks a named endpoint entry instead.
        /// </summary>
        public FVServiceClient() {
        }
        
        public FVServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RemoteFileInfo DownloadFile(DownloadRequest request) {
            return base.Channel.DownloadFile(request);
        }
        
        public FrissitInfoResponse FrissitInfo(DownloadRequest request) {
            return base.Channel.FrissitInfo(request);
        }
        
        public SzolgBerlesInfoResponse SzolgBerlesInfo(DownloadRequest request) {
            return base.Channel.SzolgBerlesInfo(request);
        }
        
        public NewsInfoResponse DownloadNews(NewsRequest request) {
            return base.Channel.DownloadNews(request);
        }
        
        /// <summary>
        /// The unread news items come back through the out parameter, separately from the
        /// AviableResponse that the call returns.
        /// </summary>
        public AviableResponse DownloadAviableNews(out AviableNewsInfoResponse[] olvasatlanok, AviableNewsRequest request) {
            return base.Channel.DownloadAviableNews(out olvasatlanok, request);
        }
        
        public ReadedResponse ReadedNews(NewsRequest request) {
            return base.Channel.ReadedNews(request);
        }
    }
}
