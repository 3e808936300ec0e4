/*
 * These are the XML data types and WCF message contracts for a certificate reissue SOAP service.
 * Each operation is a pair of classes, a request wrapper and a response wrapper, each with one
 * body member. The wrapper elements are in the service namespace, while their member elements are
 * unqualified. Binary payloads travel as base64 text. The reissueCertificate operation answers
 * with a plain string. The reissueCertificate2 operation answers with an object holding a string
 * id, the same form of id that getReissueResult and getInvoices take.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;

// Сообщения и типы данных сервиса перевыпуска сертификатов (http://ws.reissue.ccee.rennefen.ru/),
// в том виде, в каком их описывают интерфейс Reissue и клиент ReissueClient.
namespace Courier.NET.ReissueService
{
    /// <summary>
    /// Holds a single unqualified message element. The type name is spelled as it stands, because
    /// the XML type name is taken from the class name.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://ws.reissue.ccee.rennefen.ru/")]
    public class ReissueExeption
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string message { get; set; }
    }

    /// <summary>
    /// The request body of getPrice. Each member is an unqualified child element named after its
    /// property.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://ws.reissue.ccee.rennefen.ru/")]
    public class getPriceRequest
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DateTime certificateEndDate { get; set; }
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public accountType typeAccount { get; set; }
    }

    /// <summary>
    /// AnonymousType makes XmlSerializer treat this as the inline type of the return element, with
    /// no named schema type.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://ws.reissue.ccee.rennefen.ru/")]
    public class getPriceResponseReturn
    {
        /// <summary>
        /// The three amounts arrive as independent doubles; nothing here computes one from another.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double price { get; set; }
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double nds { get; set; }
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double total { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://ws.reissue.ccee.rennefen.ru/")]
    public class reissueCertificate2ResponseReturn
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string id { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://ws.reissue.ccee.rennefen.ru/")]
    public class getInvoicesResponseReturn
    {
        /// <summary>
        /// DataType base64Binary makes the serializer read and write the byte array as base64 text.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "base64Binary")]
        public byte[] invoices { get; set; }
    }

    /// <summary>
    /// IsWrapped puts the body inside a reissueCertificate element in the service namespace.
    /// Namespace "" leaves the request element unqualified.
    /// </summary>
    [MessageContract(WrapperName = "reissueCertificate", WrapperNamespace = "http://ws.reissue.ccee.rennefen.ru/", IsWrapped = true)]
    public class reissueCertificate
    {
        [MessageBodyMember(Namespace = "", Order = 0)]
        [XmlElement(DataType = "base64Binary")]
        public byte[] request;
    }

    [MessageContract(WrapperName = "reissueCertificateResponse", WrapperNamespace = "http://ws.reissue.ccee.rennefen.ru/", IsWrapped = true)]
    public class reissueCertificateResponse
    {
        /// <summary>
        /// The @ prefix lets the C# keyword serve as the member name, so the element is named
        /// "return".
        /// </summary>
        [MessageBodyMember(Namespace = "", Order = 0)]
        public string @return;
    }

    [MessageContract(WrapperName = "getPrice", WrapperNamespace = "http://ws.reissue.ccee.rennefen.ru/", IsWrapped = true)]
    public class getPrice
    {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public getPriceRequest request;
    }

    [MessageContract(WrapperName = "getPriceResponse", WrapperNamespace = "http://ws.reissue.ccee.rennefen.ru/", IsWrapped = true)]
    public class getPriceResponse
    {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public getPriceResponseReturn @return;
    }

    [MessageContract(WrapperName = "getReissueResult", WrapperNamespace = "http://ws.reissue.ccee.rennefen.ru/", IsWrapped = true)]
    public class getReissueResult
    {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public string id;
    }

    [MessageContract(WrapperName = "getReissueResultResponse", WrapperNamespace = "http://ws.reissue.ccee.rennefen.ru/", IsWrapped = true)]
    public class getReissueResultResponse
    {
        /// <summary>
        /// The result comes back as base64, and XmlElement(DataType) decodes it into bytes.
        /// </summary>
        [MessageBodyMember(Namespace = "", Order = 0)]
        [XmlElement(DataType = "base64Binary")]
        public byte[] @return;
    }

    [MessageContract(WrapperName = "reissueCertificate2", WrapperNamespace = "http://ws.reissue.ccee.rennefen.ru/", IsWrapped = true)]
    public class reissueCertificate2
    {
        [MessageBodyMember(Namespace = "", Order = 0)]
        [XmlElement(DataType = "base64Binary")]
        public byte[] request;
    }

    [MessageContract(WrapperName = "reissueCertificate2Response", WrapperNamespace = "http://ws.reissue.ccee.rennefen.ru/", IsWrapped = true)]
    public class reissueCertificate2Response
    {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public reissueCertificate2ResponseReturn @return;
    }

    [MessageContract(WrapperName = "getInvoices", WrapperNamespace = "http://ws.reissue.ccee.rennefen.ru/", IsWrapped = true)]
    public class getInvoices
    {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public string id;
    }

    [MessageContract(WrapperName = "getInvoicesResponse", WrapperNamespace = "http://ws.reissue.ccee.rennefen.ru/", IsWrapped = true)]
    public class getInvoicesResponse
    {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public getInvoicesResponseReturn @return;
    }
}
