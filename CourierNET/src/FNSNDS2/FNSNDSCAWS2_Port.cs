using System.Xml.Serialization;
using System;
using System.ServiceModel;
using System.CodeDom.Compiler;

namespace Courier.NET.FNSNDS2 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://ws.unisoft", ConfigurationName = "FNSNDS2.FNSNDSCAWS2_Port")]
    public interface FNSNDSCAWS2_Port {
        
        // CODEGEN: Generating message contract since the wrapper name (NdsRequest2Request) of message NdsRequest2Request does not match the default value (NdsRequest2)
        [System.ServiceModel.OperationContractAttribute(Action="NdsRequest2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        NdsRequest2Response NdsRequest2(NdsRequest2Request request);
    }
}
