namespace kontirdotnet.FVService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="FVService.IFVService")]
    public interface IFVService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFVService/DownloadFile", ReplyAction="http://tempuri.org/IFVService/DownloadFileResponse")]
        kontirdotnet.FVService.RemoteFileInfo DownloadFile(kontirdotnet.FVService.DownloadRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFVService/FrissitInfo", ReplyAction="http://tempuri.org/IFVService/FrissitInfoResponse")]
        kontirdotnet.FVService.FrissitInfoResponse FrissitInfo(kontirdotnet.FVService.DownloadRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFVService/SzolgBerlesInfo", ReplyAction="http://tempuri.org/IFVService/SzolgBerlesInfoResponse")]
        kontirdotnet.FVService.SzolgBerlesInfoResponse SzolgBerlesInfo(kontirdotnet.FVService.DownloadRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFVService/DownloadNews", ReplyAction="http://tempuri.org/IFVService/DownloadNewsResponse")]
        kontirdotnet.FVService.NewsInfoResponse DownloadNews(kontirdotnet.FVService.NewsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFVService/DownloadAviableNews", ReplyAction="http://tempuri.org/IFVService/DownloadAviableNewsResponse")]
        kontirdotnet.FVService.AviableResponse DownloadAviableNews(out kontirdotnet.FVService.AviableNewsInfoResponse[] olvasatlanok, kontirdotnet.FVService.AviableNewsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFVService/ReadedNews", ReplyAction="http://tempuri.org/IFVService/ReadedNewsResponse")]
        kontirdotnet.FVService.ReadedResponse ReadedNews(kontirdotnet.FVService.NewsRequest request);
    }
}
