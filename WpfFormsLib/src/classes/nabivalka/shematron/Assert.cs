/*
 * Holds one check made of an XPath that locates the node to examine, a test expression and a list
 * of Error objects added through addError. getError selects that node in the given document and
 * counts the matching attribute nodes under it. Rule calls it and drops any null result.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace WpfFormsLib.classes.nabivalka.shematron
{
    class Assert
    {
        string xpath;
        string test;
        List<Error> errors = new List<Error>();

        public Assert(string test1,string xpath1)
        {
            test = test1;
            xpath = xpath1;
        }

        public void addError(Error e)
        {
            errors.Add(e);
        }

        public Error getError(XmlDocument docToCheck)
        {
            // When the xpath matches nothing in docToCheck the result is null, and
            // SelectSingleNode takes only the first match.
            XmlNode nMainList = docToCheck.SelectSingleNode(xpath);
            if (nMainList == null)
                return null;
            //аналог count(GrKap1/СведЮЛ/@ИННЮЛ))>1
            int xx = count(nMainList, "@ИННЮЛ");

            return null;
        }

        private int count(XmlNode nMain, string arg)
        {
            // Surrounding whitespace is trimmed so that a padded argument still parses as XPath.
            arg = arg.Trim();
            XmlNodeList x = nMain.SelectNodes(arg);
            return x.Count;
        }
    }
}
