using System.Xml.Serialization;
using System;
using System.ServiceModel;
using System.CodeDom.Compiler;

namespace Courier.NET.ReissueService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.reissue.ccee.rennefen.ru/")]
    public enum accountType {
        
        /// <remarks/>
        Certificate,
        
        /// <remarks/>
        Program,
    }
}
