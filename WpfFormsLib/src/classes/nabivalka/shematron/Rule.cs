/*
 * A Rule ties a context string to a list of Assert checks. getErrors runs every assert against the
 * document and keeps only the non-null errors, in the order the asserts were added, so Pattern can
 * merge rule results directly.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml;

namespace WpfFormsLib.classes.nabivalka.shematron
{
    class Rule
    {
        List<Assert> asserts = new List<Assert>();
        public Rule(string context1)
        {
            this.Context = context1;
        }
        public string Context
        {
            get;
            set;
        }

        public void addAssert(Assert a)
        {
            asserts.Add(a);
        }

        internal List<Error> getErrors(XmlDocument docToCheck)
        {
            List<Error> l = new List<Error>();

            foreach (Assert a in asserts)
            {
                Error e = a.getError(docToCheck);
                if (e != null)
                    l.Add(e);
            }

            return l;
        }
    }
}
