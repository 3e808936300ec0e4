using System.Xml.Serialization;
using System;
using System.ServiceModel;
using System.CodeDom.Compiler;

namespace Courier.NET.ReissueService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://ws.reissue.ccee.rennefen.ru/", ConfigurationName="ReissueService.Reissue")]
    public interface Reissue {
        
        // CODEGEN: Generating message contract since the wrapper name (reissueCertificate) of message reissueCertificate does not match the default value (reissueCertificateExec)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(Courier.NET.ReissueService.ReissueExeption), Action="", Name="ReissueExeption")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        reissueCertificateResponse reissueCertificate(reissueCertificate request);
        
        // CODEGEN: Generating message contract since the wrapper name (getPrice) of message getPrice does not match the default value (getPriceExec)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(Courier.NET.ReissueService.ReissueExeption), Action="", Name="ReissueExeption")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        getPriceResponse getPrice(getPrice request);
        
        // CODEGEN: Generating message contract since the wrapper name (getReissueResult) of message getReissueResult does not match the default value (getReissueResultExec)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(Courier.NET.ReissueService.ReissueExeption), Action="", Name="ReissueExeption")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        getReissueResultResponse getReissueResult(getReissueResult request);
        
        // CODEGEN: Generating message contract since the wrapper name (reissueCertificate2) of message reissueCertificate2 does not match the default value (reissueCertificateExec2)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(Courier.NET.ReissueService.ReissueExeption), Action="", Name="ReissueExeption")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        reissueCertificate2Response reissueCertificate2(reissueCertificate2 request);
        
        // CODEGEN: Generating message contract since the wrapper name (getInvoices) of message getInvoices does not match the default value (getInvoicesExec)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(Courier.NET.ReissueService.ReissueExeption), Action="", Name="ReissueExeption")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        getInvoicesResponse getInvoices(getInvoices request);
    }
}
