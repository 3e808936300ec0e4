/*
 * Message types and a WCF client for NdsRequest2 of the second counterpart-check service. A caller
 * builds NdsRequest2NP items with INN, KPP and DT, wraps them with the NdsRequest2Request
 * constructor, and calls FNSNDSCAWS2_PortClient.NdsRequest2. That call sends them inside the
 * NdsRequest2 wrapper and returns the unwrapped NdsResponse2 body. The response repeats each item
 * with a State and adds DTActFL and DTActUL attributes at the response level.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;

// Сообщения и клиент службы проверки контрагентов ФНС (NdsRequest2, http://ws.unisoft/FNSNDSCAWS2),
// в том виде, в каком их описывает интерфейс FNSNDSCAWS2_Port.
namespace Courier.NET.FNSNDS2
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://ws.unisoft/FNSNDSCAWS2/Request")]
    public class NdsRequest2NP
    {
        [XmlAttribute] public string INN { get; set; }
        [XmlAttribute] public string KPP { get; set; }
        [XmlAttribute] public string DT { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://ws.unisoft/FNSNDSCAWS2/Response")]
    public class NdsResponse2NP
    {
        [XmlAttribute] public string INN { get; set; }
        [XmlAttribute] public string KPP { get; set; }
        [XmlAttribute] public string DT { get; set; }
        [XmlAttribute] public NdsResponse2NPState State { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://ws.unisoft/FNSNDSCAWS2/Response")]
    public class NdsResponse2
    {
        [XmlElement("NP")] public NdsResponse2NP[] NP { get; set; }
        [XmlAttribute] public string DTActFL { get; set; }
        [XmlAttribute] public string DTActUL { get; set; }
    }

    [MessageContract(WrapperName = "NdsRequest2", WrapperNamespace = "http://ws.unisoft/FNSNDSCAWS2/Request", IsWrapped = true)]
    public class NdsRequest2Request
    {
        /// <summary>
        /// Items are written as repeated NP elements directly inside the NdsRequest2 wrapper, with
        /// no array element around them.
        /// </summary>
        [MessageBodyMember(Namespace = "http://ws.unisoft/FNSNDSCAWS2/Request", Order = 0)]
        [XmlElement("NP")]
        public NdsRequest2NP[] NP;

        public NdsRequest2Request() { }

        public NdsRequest2Request(NdsRequest2NP[] NP)
        {
            this.NP = NP;
        }
    }

    [MessageContract(IsWrapped = false)]
    public class NdsRequest2Response
    {
        /// <summary>
        /// Because the response is unwrapped, the NdsResponse2 element in the response namespace is
        /// the body element itself.
        /// </summary>
        [MessageBodyMember(Namespace = "http://ws.unisoft/FNSNDSCAWS2/Response", Order = 0)]
        [XmlElement(Namespace = "http://ws.unisoft/FNSNDSCAWS2/Response")]
        public NdsResponse2 NdsResponse2;
    }

    public class FNSNDSCAWS2_PortClient : ClientBase<FNSNDSCAWS2_Port>, FNSNDSCAWS2_Port
    {
        /// <summary>
        /// Takes the binding and address from the application configuration's endpoint for this
        /// contract.
        /// </summary>
        public FNSNDSCAWS2_PortClient() { }

        public FNSNDSCAWS2_PortClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

        /// <summary>
        /// Needs no configuration entry, since the binding and address are given in code.
        /// </summary>
        public FNSNDSCAWS2_PortClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        public NdsRequest2Response NdsRequest2(NdsRequest2Request request)
        {
            // Forwards the request over the client's channel; communication and fault exceptions
            // reach the caller unchanged.
            return Channel.NdsRequest2(request);
        }
    }
}
