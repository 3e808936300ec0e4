using CommonLib.util;
using System.Linq;
using System.Xml;

namespace WpfFormsLib.classes.editor
{
    /** info for nodes in some statistic window */
    public class NodeInfo
    {
		private bool req=false;
		private bool mul=false;
        public XmlNode Node { get; set; }

		private string getAtr(XmlNode node1, string n)
		{
			var att1 = node1.Attributes[n];
			if (att1 == null) return null;
			else return att1.Value;
		}



		/** At some spot we should copy-paste this code :(( */
		private bool getReq(XmlNode n)
		{
			var s = getAtr(n, "minOccurs");

			// A missing minOccurs counts as required, following the schema default of 1.
			bool b1 = s == null || s != "0";
			return b1;
		}

		private bool getMultyOfNode(XmlNode n)
		{
			var s = getAtr(n, "maxOccurs");

			// maxOccurs counts as multiple only when it is present and neither "0" nor "1".
			bool b1 = (s != null && s != "0" && s != "1");
			return b1;
		}

		private string reqStr = "не реализовано";

		/** the main constructor  */
		public NodeInfo(XmlNode n, XmlNode[] parentElements)
        {
            Node = n;            
			req = getReq(Node);
			mul = getMultyOfNode(Node);
			createStringWithReq(parentElements);
        }


		private string getLetter(XmlNode n)
		{
			// The marker is О for required or Н for optional, with М added when the node can
			// repeat.
			string s = getReq(n) ? "О" : "Н";
			bool b1 = getMultyOfNode(n);
			if (b1)
			{
				s += "М";
			}
			return "[" + s + "]";
		}

		/** должно быть вычисление поля reqStr*/
		private void createStringWithReq(XmlNode[] parentElements)
		{
			// An element declared by reference shows its ref value in place of a name.
			string[] strs = parentElements.Select(e => (getAtr(e, "name") ?? getAtr(e, "ref")) + getLetter(e) ).ToArray();
			reqStr = string.Join("/", strs);			
		}

		public string ReqString
		{
			get
			{
				return reqStr; 
			}
		}

		public bool Require { 
			get
			{
				return req;
				
			} }

		public bool Mul { get { return mul; } }
	}

}
