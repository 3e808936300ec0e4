/*
 * Holds identifying fields of one record, filled by one of three constructors: from a string whose
 * parts are separated by FACE, from three explicit values, or from a column map whose ABN_EXT_INFO
 * value is XML carrying taxcode and kpp. Id, name and type are set only by the map constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using csv_parser.classes;

namespace csv_parser
{
    public class Abn
    {
        public const char FACE = '☺';
        private Dictionary<string, Object> map1;
        private string ab;
        private string ac;
        private string ad;
        private string ae;
        private string af;
        private string ag;
        private string ah;

        public Abn(string innfull)
        {
            // Needs at least four FACE-separated parts, otherwise a[3] throws
            // IndexOutOfRangeException; "1☺2☺3☺4" gives inn 1, kpp 2, taxcode 3, taxcode1 4, and
            // extra parts are ignored.
            var a = innfull.Split(FACE);
            inn = a[0];
            kpp = a[1];
            taxcode = a[2];
            taxcode1 = a[3];
        }

        public Abn(string t, string i, string k)
        {
            inn = i;
            taxcode = t;
            kpp = k;
        }

        public Abn(Dictionary<string, Object> map)
        {
            map1 = map;
            // Each key must be present, else KeyNotFoundException, and its value non-null, since
            // ToString is called on it.
            this.Id = map["ABN_ID"].ToString();
            name = map["ABN_NAME"].ToString();
            type = map["ABN_TYPE"].ToString();
            inn = map["ABN_CODE"].ToString();
            String xml = map["ABN_EXT_INFO"].ToString();
            if (!String.IsNullOrWhiteSpace(xml))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                // Only direct children of the root element are searched; when a node is absent the
                // property keeps its null default.
                XmlNode xmlNode = doc.DocumentElement.SelectSingleNode("КодНО");
                if (xmlNode != null)
                    taxcode = xmlNode.InnerText;

                xmlNode = doc.DocumentElement.SelectSingleNode("КПП");
                if (xmlNode != null)
                    kpp = xmlNode.InnerText;
            }
        }

        public string Id
        {
            get { return ab; }
            set { ab = value; }
        }

        public string name
        {
            get { return ac; }
            set { ac = value; }
        }

        public string type
        {
            get { return ad; }
            set { ad = value; }
        }

        public string inn
        {
            get { return ae; }
            set { ae = value; }
        }

        public string kpp
        {
            get { return af; }
            set { af = value; }
        }

        public string taxcode
        {
            get { return ag; }
            set { ag = value; }
        }

        public string taxcode1
        {
            get { return ah; }
            set { ah = value; }
        }
    }
}
