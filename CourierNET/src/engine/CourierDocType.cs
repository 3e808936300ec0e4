/*
 * Describes one document type read from an XML node: its type, code, version and description, plus
 * a list of signature flag sets, any one of which is enough for the signatures to count as
 * complete.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MelveLin.util;

namespace Courier.NET.engine
{
    public class CourierDocType
    {
		protected CourierDocTypes docTypeList;

        public string docType;
        public string code;
        public string version;
        public string description;
        protected List<int> requiredSignatures = new List<int>();

        public CourierDocType(CourierDocTypes docTypeList)
        {
            this.docTypeList = docTypeList;
        }

        public List<int> RequiredSignatures
        {
            get
            {
                return requiredSignatures;
            }
        }

        /// <summary>
        /// Checks whether flags contain every bit of at least one required set. For example, with
        /// required sets 3 and 4 and flags 5, 3&amp;5 is 1, so no match, while 4&amp;5 is 4, a
        /// match, so the result is true. An empty list gives false.
        /// </summary>
        public bool isSignaturesSetComplete(int flags)
        {
            foreach (int sigFlags in requiredSignatures)
            {
                if ((sigFlags & flags) == sigFlags)
                {
                    return true;
                }
            }
            return false;
        }

        public void loadFromXML(XmlNode node)
        {
            docType = XmlUtil.getAttrValue(node, "DocType");
            description = XmlUtil.getAttrValue(node, "Desc");
            code = XmlUtil.getAttrValue(node, "Code");
            version = XmlUtil.getAttrValue(node, "Version");
			XmlNodeList nodes = node.ChildNodes;
			foreach(XmlNode item in nodes)
			{
				if ( item.Name.Equals("RequiredSignatures") )
				{
					int flags = int.Parse(item.Attributes["Flags"].Value);
					requiredSignatures.Add(flags);
				}
			}

        }
    }
}
