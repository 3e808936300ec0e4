/*
 * A Pattern groups Rule objects under a name and an XPath. getErrors asks each rule, in the order
 * it was added, for its errors against the same document and joins them into a new list.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Xsl;


namespace WpfFormsLib.classes.nabivalka.shematron
{
    class Pattern
    {
        string xpath;
        List<Rule> rules = new List<Rule>();

        public Pattern(string n,string xpath1)
        {
            xpath = xpath1;
            Name = n;
        }

        public string Name
        {
            get;
            set;
        }

        public void addRule(Rule r)
        {
            rules.Add(r);
        }

        /// <summary>
        /// With no rules added, the result is an empty list and never null.
        /// </summary>
        public List<Error> getErrors(XmlDocument docToCheck)
        {
            List<Error> l = new List<Error>();
            foreach (Rule r in rules)
            {
                List<Error> l1 = r.getErrors(docToCheck);
                l.AddRange(l1);
            }
            return l;
        }
    }
}
