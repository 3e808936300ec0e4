namespace CourierPluginSF.SFService {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sedsf.ccee.rennefen.ru/")]
    public class requestChangesResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private changeType[] changesField;
        
        private string syncIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("changes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=0)]
        public changeType[] changes {
            get {
                return this.changesField;
            }
            set {
                this.changesField = value;
                this.RaisePropertyChanged("changes");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string syncId {
            get {
                return this.syncIdField;
            }
            set {
                this.syncIdField = value;
                this.RaisePropertyChanged("syncId");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sedsf.ccee.rennefen.ru/")]
    public class changeType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int changeType1Field;
        
        private string docIdField;
        
        private bool mainOnlyField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("changeType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public int changeType1 {
            get {
                return this.changeType1Field;
            }
            set {
                this.changeType1Field = value;
                this.RaisePropertyChanged("changeType1");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string docId {
            get {
                return this.docIdField;
            }
            set {
                this.docIdField = value;
                this.RaisePropertyChanged("docId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public bool mainOnly {
            get {
                return this.mainOnlyField;
            }
            set {
                this.mainOnlyField = value;
                this.RaisePropertyChanged("mainOnly");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="requestChanges", WrapperNamespace="http://ws.sedsf.ccee.rennefen.ru/", IsWrapped=true)]
    public class requestChanges {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://ws.sedsf.ccee.rennefen.ru/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string syncId;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://ws.sedsf.ccee.rennefen.ru/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool mainOnly;
        
        public requestChanges() {
        }
        
        public requestChanges(string syncId, bool mainOnly) {
            this.syncId = syncId;
            this.mainOnly = mainOnly;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="createSignature", WrapperNamespace="http://ws.sedsf.ccee.rennefen.ru/", IsWrapped=true)]
    public class createSignature {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://ws.sedsf.ccee.rennefen.ru/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string docId;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://ws.sedsf.ccee.rennefen.ru/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary")]
        public byte[] signature;
        
        public createSignature() {
        }
        
        public createSignature(string docId, byte[] signature) {
            this.docId = docId;
            this.signature = signature;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="createSignatureResponse", WrapperNamespace="http://ws.sedsf.ccee.rennefen.ru/", IsWrapped=true)]
    public class createSignatureResponse {
        
        public createSignatureResponse() {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SfdoServiceClient : System.ServiceModel.ClientBase<SfdoService>, SfdoService {
        
        public SfdoServiceClient() {
        }
        
        public SfdoServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SfdoServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SfdoServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SfdoServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.findOrgResponse CourierPluginSF.SFService.SfdoService.findOrg(CourierPluginSF.SFService.findOrg request) {
            return base.Channel.findOrg(request);
        }
        
        public string[] findOrg(string inn, string kpp) {
            CourierPluginSF.SFService.findOrg inValue = new CourierPluginSF.SFService.findOrg();
            inValue.inn = inn;
            inValue.kpp = kpp;
            CourierPluginSF.SFService.findOrgResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).findOrg(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.createLinksResponse CourierPluginSF.SFService.SfdoService.createLinks(CourierPluginSF.SFService.createLinks request) {
            return base.Channel.createLinks(request);
        }
        
        public void createLinks(string docId, string[] linkDocId) {
            CourierPluginSF.SFService.createLinks inValue = new CourierPluginSF.SFService.createLinks();
            inValue.docId = docId;
            inValue.linkDocId = linkDocId;
            CourierPluginSF.SFService.createLinksResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).createLinks(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.getOrgInfoResponse CourierPluginSF.SFService.SfdoService.getOrgInfo(CourierPluginSF.SFService.getOrgInfo request) {
            return base.Channel.getOrgInfo(request);
        }
        
        public CourierPluginSF.SFService.orgInfo getOrgInfo(string orgId) {
            CourierPluginSF.SFService.getOrgInfo inValue = new CourierPluginSF.SFService.getOrgInfo();
            inValue.orgId = orgId;
            CourierPluginSF.SFService.getOrgInfoResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).getOrgInfo(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.getDocReceiptsResponse CourierPluginSF.SFService.SfdoService.getDocReceipts(CourierPluginSF.SFService.getDocReceipts request) {
            return base.Channel.getDocReceipts(request);
        }
        
        public string[] getDocReceipts(string docId) {
            CourierPluginSF.SFService.getDocReceipts inValue = new CourierPluginSF.SFService.getDocReceipts();
            inValue.docId = docId;
            CourierPluginSF.SFService.getDocReceiptsResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).getDocReceipts(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.createDocResponse CourierPluginSF.SFService.SfdoService.createDoc(CourierPluginSF.SFService.createDoc request) {
            return base.Channel.createDoc(request);
        }
        
        public string createDoc(byte[] docData, byte[] signature, string parentId) {
            CourierPluginSF.SFService.createDoc inValue = new CourierPluginSF.SFService.createDoc();
            inValue.docData = docData;
            inValue.signature = signature;
            inValue.parentId = parentId;
            CourierPluginSF.SFService.createDocResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).createDoc(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.getDocCountResponse CourierPluginSF.SFService.SfdoService.getDocCount(CourierPluginSF.SFService.getDocCount request) {
            return base.Channel.getDocCount(request);
        }
        
        public int getDocCount(System.DateTime beginDate, System.DateTime endDate, string type, string routeDirection) {
            CourierPluginSF.SFService.getDocCount inValue = new CourierPluginSF.SFService.getDocCount();
            inValue.beginDate = beginDate;
            inValue.endDate = endDate;
            inValue.type = type;
            inValue.routeDirection = routeDirection;
            CourierPluginSF.SFService.getDocCountResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).getDocCount(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.getDocContentResponse CourierPluginSF.SFService.SfdoService.getDocContent(CourierPluginSF.SFService.getDocContent request) {
            return base.Channel.getDocContent(request);
        }
        
        public byte[] getDocContent(string docId) {
            CourierPluginSF.SFService.getDocContent inValue = new CourierPluginSF.SFService.getDocContent();
            inValue.docId = docId;
            CourierPluginSF.SFService.getDocContentResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).getDocContent(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.getDocSignatureResponse CourierPluginSF.SFService.SfdoService.getDocSignature(CourierPluginSF.SFService.getDocSignature request) {
            return base.Channel.getDocSignature(request);
        }
        
        public byte[][] getDocSignature(string docId) {
            CourierPluginSF.SFService.getDocSignature inValue = new CourierPluginSF.SFService.getDocSignature();
            inValue.docId = docId;
            CourierPluginSF.SFService.getDocSignatureResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).getDocSignature(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.failRawDocResponse CourierPluginSF.SFService.SfdoService.failRawDoc(CourierPluginSF.SFService.failRawDoc request) {
            return base.Channel.failRawDoc(request);
        }
        
        public string failRawDoc(string docId, string reason) {
            CourierPluginSF.SFService.failRawDoc inValue = new CourierPluginSF.SFService.failRawDoc();
            inValue.docId = docId;
            inValue.reason = reason;
            CourierPluginSF.SFService.failRawDocResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).failRawDoc(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.deleteLinksResponse CourierPluginSF.SFService.SfdoService.deleteLinks(CourierPluginSF.SFService.deleteLinks request) {
            return base.Channel.deleteLinks(request);
        }
        
        public void deleteLinks(string docId, string[] linkDocId) {
            CourierPluginSF.SFService.deleteLinks inValue = new CourierPluginSF.SFService.deleteLinks();
            inValue.docId = docId;
            inValue.linkDocId = linkDocId;
            CourierPluginSF.SFService.deleteLinksResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).deleteLinks(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.getLinksResponse CourierPluginSF.SFService.SfdoService.getLinks(CourierPluginSF.SFService.getLinks request) {
            return base.Channel.getLinks(request);
        }
        
        public string[] getLinks(string docId) {
            CourierPluginSF.SFService.getLinks inValue = new CourierPluginSF.SFService.getLinks();
            inValue.docId = docId;
            CourierPluginSF.SFService.getLinksResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).getLinks(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.getDocInfoResponse CourierPluginSF.SFService.SfdoService.getDocInfo(CourierPluginSF.SFService.getDocInfo request) {
            return base.Channel.getDocInfo(request);
        }
        
        public CourierPluginSF.SFService.docInfo getDocInfo(string docId) {
            CourierPluginSF.SFService.getDocInfo inValue = new CourierPluginSF.SFService.getDocInfo();
            inValue.docId = docId;
            CourierPluginSF.SFService.getDocInfoResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).getDocInfo(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.getOrgIdResponse CourierPluginSF.SFService.SfdoService.getOrgId(CourierPluginSF.SFService.getOrgId request) {
            return base.Channel.getOrgId(request);
        }
        
        public string[] getOrgId() {
            CourierPluginSF.SFService.getOrgId inValue = new CourierPluginSF.SFService.getOrgId();
            CourierPluginSF.SFService.getOrgIdResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).getOrgId(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.sendDocumentResponse CourierPluginSF.SFService.SfdoService.sendDocument(CourierPluginSF.SFService.sendDocument request) {
            return base.Channel.sendDocument(request);
        }
        
        public void sendDocument(string docId) {
            CourierPluginSF.SFService.sendDocument inValue = new CourierPluginSF.SFService.sendDocument();
            inValue.docId = docId;
            CourierPluginSF.SFService.sendDocumentResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).sendDocument(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.createRawDocResponse CourierPluginSF.SFService.SfdoService.createRawDoc(CourierPluginSF.SFService.createRawDoc request) {
            return base.Channel.createRawDoc(request);
        }
        
        public CourierPluginSF.SFService.createRawDocResult createRawDoc(string recipientId, string fileName, string number, System.DateTime docDate, string subject, string text, string type, byte[] docData, byte[] signature) {
            CourierPluginSF.SFService.createRawDoc inValue = new CourierPluginSF.SFService.createRawDoc();
            inValue.recipientId = recipientId;
            inValue.fileName = fileName;
            inValue.number = number;
            inValue.docDate = docDate;
            inValue.subject = subject;
            inValue.text = text;
            inValue.type = type;
            inValue.docData = docData;
            inValue.signature = signature;
            CourierPluginSF.SFService.createRawDocResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).createRawDoc(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.requestChangesResponse CourierPluginSF.SFService.SfdoService.requestChanges(CourierPluginSF.SFService.requestChanges request) {
            return base.Channel.requestChanges(request);
        }
        
        public CourierPluginSF.SFService.requestChangesResult requestChanges(string syncId, bool mainOnly) {
            CourierPluginSF.SFService.requestChanges inValue = new CourierPluginSF.SFService.requestChanges();
            inValue.syncId = syncId;
            inValue.mainOnly = mainOnly;
            CourierPluginSF.SFService.requestChangesResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).requestChanges(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.createSignatureResponse CourierPluginSF.SFService.SfdoService.createSignature(CourierPluginSF.SFService.createSignature request) {
            return base.Channel.createSignature(request);
        }
        
        public void createSignature(string docId, byte[] signature) {
            CourierPluginSF.SFService.createSignature inValue = new CourierPluginSF.SFService.createSignature();
            inValue.docId = docId;
            inValue.signature = signature;
            CourierPluginSF.SFService.createSignatureResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).createSignature(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CourierPluginSF.SFService.deleteDocumentResponse CourierPluginSF.SFService.SfdoService.deleteDocument(CourierPluginSF.SFService.deleteDocument request) {
            return base.Channel.deleteDocument(request);
        }
        
        public void deleteDocument(string docId) {
            CourierPluginSF.SFService.deleteDocument inValue = new CourierPluginSF.SFService.deleteDocument();
            inValue.docId = docId;
            CourierPluginSF.SFService.deleteDocumentResponse retVal = ((CourierPluginSF.SFService.SfdoService)(this)).deleteDocument(inValue);
        }
    }
}
