/*
 * Builds an Abn record from one of three sources. The first is a string of fields joined by FACE,
 * the second is three explicit values, and the third is a dictionary row whose ABN_EXT_INFO column
 * may hold XML with КодНО and КПП elements. Each constructor fills only the fields its source
 * carries. The rest stay null, apart from the optional tail, which gets "" and false.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using csv_parser_lib;

namespace csv_parser_lib
{
    public class Abn
    {
        Dictionary<string, object> map1;
        /// <summary>
        /// Separator for the packed form read by the string constructor. Parts 0 to 13 are required
        /// and parts 14 to 16 are optional.
        /// </summary>
        public const char FACE = '☺';
        public string naimnp;
        public string podpfam, podpima, podpotch, period, filetreb, year, prizn, org, doc;
        public string inn2, kpp2;
        public bool useInn2;

        public Abn(string innfull)
        {
            // Any exception, such as fewer than 14 parts or unparsable text in part 16, is
            // swallowed. Fields assigned before the failure keep their values and later ones stay
            // at their defaults.
            try
            {
                var arr = innfull.Split(FACE);
                inn = arr[0];
                kpp = arr[1];
                taxcode = arr[2];
                taxcode1 = arr[3];
                naimnp = arr[4];
                podpfam = arr[5];
                podpima = arr[6];
                podpotch = arr[7];
                period = arr[8];
                filetreb = arr[9];
                year = arr[10];
                prizn = arr[11];
                org = arr[12];
                doc = arr[13];
                // Parts 14 to 16 may be absent. For example, a 15-part string gives inn2 its
                // value, kpp2 "" and useInn2 false.
                inn2 = getValue(arr, 14);
                kpp2 = getValue(arr, 15);
                useInn2 = getValueBool(arr, 16);
            }
            catch (Exception)
            {

            }
        }
        string getValue(string[] sarr, int ind)
        {
            if (ind >= sarr.Length) return "";
            return sarr[ind];
        }
        bool getValueBool(string[] sarr, int ind)
        {
            if (ind >= sarr.Length) return false;
            // bool.Parse accepts only True or False, ignoring case and surrounding whitespace.
            // Other text throws, and the string constructor catches it.
            return bool.Parse(sarr[ind]);
        }

        public Abn(string t, string i, string k)
        {
            inn = i; taxcode = t;kpp = k;
        }
        public Abn(Dictionary<string, object> map)
        {
            map1 = map;
            // Each of the four keys must exist and hold a non-null value, or the indexer or
            // ToString throws to the caller uncaught.
            Id = map["ABN_ID"].ToString();
            name = map["ABN_NAME"].ToString();
            type = map["ABN_TYPE"].ToString();
            inn = map["ABN_CODE"].ToString();

            string extinfo = map["ABN_EXT_INFO"].ToString();

            // Blank extra info skips XML parsing and leaves taxcode and kpp null. Malformed XML
            // makes LoadXml throw.
            if (! string.IsNullOrWhiteSpace(extinfo))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(extinfo);

                // The relative XPath matches only a direct child of the root element. A missing
                // node leaves the field unchanged.
                XmlNode nkpp = doc.DocumentElement.SelectSingleNode("КодНО");

                if (nkpp != null)
                    taxcode = nkpp.InnerText;

                nkpp = doc.DocumentElement.SelectSingleNode("КПП");

                if (nkpp != null) kpp = nkpp.InnerText;
            }


        }
        public string Id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string inn { get; set; }
        public string kpp { get; set; }
        public string taxcode { get; set; }
        public string taxcode1 { get; set; }
    }//Abn
}
