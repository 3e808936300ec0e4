/*
 * Serialization shapes for NdsRequest of the first counterpart-check service. The request wraps an
 * array of NP elements, each with INN, KPP and DT attributes, in the NdsRequest element of the
 * request namespace. The response body is an NdsResponse element whose NP items echo these
 * attributes and add State.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;

// Сообщения первой версии службы проверки контрагентов ФНС (NdsRequest, http://ws.unisoft/FNSNDSCAWS).
namespace Courier.NET.FNSNDS
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://ws.unisoft/FNSNDSCAWS/Request")]
    public class NdsRequestNP
    {
        [XmlAttribute] public string INN { get; set; }
        [XmlAttribute] public string KPP { get; set; }
        [XmlAttribute] public string DT { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://ws.unisoft/FNSNDSCAWS/Response")]
    public class NdsResponseNP
    {
        [XmlAttribute] public string INN { get; set; }
        [XmlAttribute] public string KPP { get; set; }
        [XmlAttribute] public string DT { get; set; }
        [XmlAttribute] public NdsResponseNPState State { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://ws.unisoft/FNSNDSCAWS/Response")]
    public class NdsResponse
    {
        [XmlElement("NP")] public NdsResponseNP[] NP { get; set; }
    }

    [MessageContract(WrapperName = "NdsRequest", WrapperNamespace = "http://ws.unisoft/FNSNDSCAWS/Request", IsWrapped = true)]
    public class NdsRequestRequest
    {
        /// <summary>
        /// Items are written as repeated NP elements directly inside the wrapper, with no extra
        /// array element.
        /// </summary>
        [MessageBodyMember(Namespace = "http://ws.unisoft/FNSNDSCAWS/Request", Order = 0)]
        [XmlElement("NP")]
        public NdsRequestNP[] NP;
    }

    /// <summary>
    /// Because the message is unwrapped, the NdsResponse body member itself is the top-level body
    /// element rather than being placed in a wrapper.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class NdsRequestResponse
    {
        [MessageBodyMember(Namespace = "http://ws.unisoft/FNSNDSCAWS/Response", Order = 0)]
        public NdsResponse NdsResponse;
    }
}
