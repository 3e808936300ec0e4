namespace CourierPluginSF.SFService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://ws.sedsf.ccee.rennefen.ru/", ConfigurationName="SFService.SfdoService")]
    public interface SfdoService {
        
        // CODEGEN: Generating message contract since the wrapper name (findOrg) of message findOrgRequest does not match the default value (findOrgFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.findOrgResponse findOrg(CourierPluginSF.SFService.findOrg request);
        
        // CODEGEN: Generating message contract since the wrapper name (createLinks) of message createLinksRequest does not match the default value (createLinksFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        CourierPluginSF.SFService.createLinksResponse createLinks(CourierPluginSF.SFService.createLinks request);
        
        // CODEGEN: Generating message contract since the wrapper name (getOrgInfo) of message getOrgInfoRequest does not match the default value (getOrgInfoFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.getOrgInfoResponse getOrgInfo(CourierPluginSF.SFService.getOrgInfo request);
        
        // CODEGEN: Generating message contract since the wrapper name (getDocReceipts) of message getDocReceiptsRequest does not match the default value (getDocReceiptsFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.getDocReceiptsResponse getDocReceipts(CourierPluginSF.SFService.getDocReceipts request);
        
        // CODEGEN: Generating message contract since the wrapper name (createDoc) of message createDocRequest does not match the default value (createDocFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.createDocResponse createDoc(CourierPluginSF.SFService.createDoc request);
        
        // CODEGEN: Generating message contract since the wrapper name (getDocCount) of message getDocCountRequest does not match the default value (getDocCountFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.getDocCountResponse getDocCount(CourierPluginSF.SFService.getDocCount request);
        
        // CODEGEN: Generating message contract since the wrapper name (getDocContent) of message getDocContentRequest does not match the default value (getDocContentFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.getDocContentResponse getDocContent(CourierPluginSF.SFService.getDocContent request);
        
        // CODEGEN: Generating message contract since the wrapper name (getDocSignature) of message getDocSignatureRequest does not match the default value (getDocSignatureFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.getDocSignatureResponse getDocSignature(CourierPluginSF.SFService.getDocSignature request);
        
        // CODEGEN: Generating message contract since the wrapper name (failRawDoc) of message failRawDocRequest does not match the default value (failRawDocFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.failRawDocResponse failRawDoc(CourierPluginSF.SFService.failRawDoc request);
        
        // CODEGEN: Generating message contract since the wrapper name (deleteLinks) of message deleteLinksRequest does not match the default value (deleteLinksFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        CourierPluginSF.SFService.deleteLinksResponse deleteLinks(CourierPluginSF.SFService.deleteLinks request);
        
        // CODEGEN: Generating message contract since the wrapper name (getLinks) of message getLinksRequest does not match the default value (getLinksFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.getLinksResponse getLinks(CourierPluginSF.SFService.getLinks request);
        
        // CODEGEN: Generating message contract since the wrapper name (getDocInfo) of message getDocInfoRequest does not match the default value (getDocInfoFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.getDocInfoResponse getDocInfo(CourierPluginSF.SFService.getDocInfo request);
        
        // CODEGEN: Generating message contract since the wrapper name (getOrgId) of message getOrgIdRequest does not match the default value (getOrgIdFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.getOrgIdResponse getOrgId(CourierPluginSF.SFService.getOrgId request);
        
        // CODEGEN: Generating message contract since the wrapper name (sendDocument) of message sendDocumentRequest does not match the default value (sendDocumentFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        CourierPluginSF.SFService.sendDocumentResponse sendDocument(CourierPluginSF.SFService.sendDocument request);
        
        // CODEGEN: Generating message contract since the wrapper name (createRawDoc) of message createRawDocRequest does not match the default value (createRawDocFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.createRawDocResponse createRawDoc(CourierPluginSF.SFService.createRawDoc request);
        
        // CODEGEN: Generating message contract since the wrapper name (requestChanges) of message requestChangesRequest does not match the default value (requestChangesFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        CourierPluginSF.SFService.requestChangesResponse requestChanges(CourierPluginSF.SFService.requestChanges request);
        
        // CODEGEN: Generating message contract since the wrapper name (createSignature) of message createSignatureRequest does not match the default value (createSignatureFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        CourierPluginSF.SFService.createSignatureResponse createSignature(CourierPluginSF.SFService.createSignature request);
        
        // CODEGEN: Generating message contract since the wrapper name (deleteDocument) of message deleteDocumentRequest does not match the default value (deleteDocumentFaultWrapper)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(CourierPluginSF.SFService.error), Action="", Name="error")]
        CourierPluginSF.SFService.deleteDocumentResponse deleteDocument(CourierPluginSF.SFService.deleteDocument request);
    }
}
