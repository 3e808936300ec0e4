/*
 * Loads one XML file holding several named profile elements; getProfile picks one by tag name and
 * must be called first, because getProcessedArray reads the removeRange attribute of the element
 * it remembered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace csv_parser.classes
{
    public class SpecProfile
    {
        private XmlDocument doc;

        private string curProfName;

        public SpecProfile(string filename)
        {
            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filename);
        }


        public Profiler getProfile(string currPr)
        {
            curProfName = currPr;
            // The list indexer returns null when no element has this tag, which the check turns
            // into a readable error; only the first match is used, and its cols child supplies the
            // split items with ';' as separator.
            XmlNode xn = doc.GetElementsByTagName(curProfName)[0];
            if (xn == null)
                throw new Exception("В спецпрофиле не определен узел " + curProfName);

            Profiler p = new Profiler(xn.SelectSingleNode("cols"), ';');
            
            return p;
        }

        /// <summary>
        /// Turns a list such as "1-3, 7" into 1, 2, 3, 7; a reversed range like "5-3" adds nothing,
        /// and non-numeric parts throw FormatException.
        /// </summary>
        private List<int> getIndicesFromRange(string sRange)
        {
            string[] ss = sRange.Split(',');
            List<int> result = new List<int>();
            foreach (string s in ss)
            {
                string s1 = s.Trim();
                if (s1.Contains("-"))
                {
                    string[] ss1 = s1.Split('-');
                    int ind1 = int.Parse(ss1[0].Trim());
                    int ind2 = int.Parse(ss1[1].Trim());
                    for (int i = ind1; i <= ind2; i++)
                    {
                        result.Add(i);
                    }
                }
                else
                {
                    result.Add(int.Parse(s1));
                }
            }
            
            return result;
        }

        public string[] getProcessedArray(string[] sarr)
        {
            XmlNode xn3 = doc.GetElementsByTagName(curProfName)[0];

            string sAtts = xn3.Attributes["removeRange"].Value;
            List<int> rangesToRemove = getIndicesFromRange(sAtts);
            
            List<string> lstResult = new List<string>();
            // Indices are zero-based positions in sarr, and each removed one leaves the array one
            // element shorter.
            for (int i = 0; i < sarr.Length; i++)
            {
                if (!rangesToRemove.Contains(i))
                {
                    lstResult.Add(sarr[i]);
                }
            }

            return lstResult.ToArray();
        }
    }
}
