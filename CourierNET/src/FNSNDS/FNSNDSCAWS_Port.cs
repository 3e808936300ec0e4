using System.Xml.Serialization;
using System;
using System.ServiceModel;
using System.CodeDom.Compiler;


namespace Courier.NET.FNSNDS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://ws.unisoft", ConfigurationName = "FNSNDS.FNSNDSCAWS_Port")]
    public interface FNSNDSCAWS_Port {

        // CODEGEN: Generating message contract since the wrapper name (NdsRequestRequest) of message NdsRequestRequest does not match the default value (NdsRequest)
        [System.ServiceModel.OperationContractAttribute(Action="NdsRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        NdsRequestResponse NdsRequest(NdsRequestRequest request);
    }
}
