using System;
using System.IO;
using System.Xml;

namespace CourierPluginNalogPFR.standard_plugins.nalog534.Documents.FZ229
{
    /// <summary>Информационное сообщение ФЗ-229: номер и дата документа (требования), о котором оно.</summary>
    public class FZ229InfSoobDoc
    {
        public class InfSoobData
        {
            public string DocNumber { get; set; }
            public DateTime DocDate { get; set; }
        }
    }

    /// <summary>Документ ON_DOCNPNO 5.01 (опись документов): отправитель - СвОтпрДок/ОтпрНО (КодНО, НаимНО).</summary>
    public class FZ229DOCNPNO_501Document
    {
        public XmlDocument xml;
        public XmlNode senderNode;

        public void parse(byte[] content)
        {
            xml = new XmlDocument();
            using (Stream s = new MemoryStream(content)) xml.Load(s);
            senderNode = xml.SelectSingleNode("/Файл/Документ/СвОтпрДок/ОтпрНО");
        }
    }
}
