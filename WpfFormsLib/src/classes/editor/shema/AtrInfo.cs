/*
 * Wraps one XML schema node as an attribute description: the constructor keeps the node, its path
 * and optional context, takes the display name from the node's "name" attribute or else from the
 * last path segment, and gathers every other attribute into one "key=value; " string. Static
 * helpers turn a node's ancestors into a slash-joined path of xs:element names, using the
 * attribute readers, which fall back to null, "" or a given default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CommonLib;

namespace WpfFormsLib.classes.editor.shema
{
	public class AtrInfo
	{

		public AtrInfo(XmlNode n1, string p, XmlNode nodeElement1 = null, string fn1 = null, XmlNamespaceManager nsm1 = null)
		{
			nsm = nsm1;
			FnShema = fn1;
			nodeElement = nodeElement1;
			path = p;
			NodeAtrib = n1;
			// With no "name" attribute the last path segment is used, e.g. p "A/B/C" gives name
			// "C".
			var att = n1.Attributes["name"];
			if (att == null){
				var ss = p.Split('/');
				name = ss.Last();
			} else name = att.Value;
			foreach (XmlAttribute node in n1.Attributes){
				if (node.Name == "name") continue;
				// allAtribs starts as null, and concatenating null gives "", so the first
				// attribute yields e.g. "type=int; ".
				allAtribs += $"{node.Name}={node.Value}; ";
			}
		}

		public string FnShema { get; set; }

		public override string ToString()
		{
			return GetType().Name + string.Format("; name={0}, path={1}", name, path);
		}

		public static string getPath(XmlNode n)
		{
			var lst = new List<string>();
			List<XmlNode> paths = GetFullParentPath1(n);
			foreach (var p in paths)
			{
				// Only xs:element ancestors add a segment, so other wrappers such as types or
				// sequences leave no trace in the path.
				if (p.Name.Equals("xs:element"))
				{
					string nameElem = ReadAttr(p, "name", "unknown");
					lst.Add(nameElem);
				}
			}
			return string.Join("/", lst);
		}


		public string name { get; set; }
		public string path { get; set; }
		public string allAtribs { get; set; }
		public XmlNode NodeAtrib { get; set; }

		/// <summary>
		/// The list runs from the topmost ancestor down to the child itself, and the reversed
		/// list's first entry, the topmost node, is dropped.
		/// </summary>
		public static List<XmlNode> GetFullParentPath1(XmlNode child)
		{
			var lst = new List<XmlNode>();
			lst.Add(child);
			var node = child.ParentNode;
			if (node != null) lst.Add(node);
			while (node != null)
			{
				node = node.ParentNode;
				if (node != null) lst.Add(node);
			}
			lst.Reverse();
			lst.RemoveAt(0); //remove #document
			return lst;
		}

		public static string ReadAttr(XmlNode node, string attrName, bool nullIfEmpty)
		{
			if (node == null)
			{
				return nullIfEmpty ? null : "";
			}
			// A missing attribute gives null when nullIfEmpty is set, otherwise "".
			return (node.Attributes[attrName] == null) ? nullIfEmpty ? null : ""
				: node.Attributes[attrName].Value;
		}

		public static string ReadAttr(XmlNode node, string attrName, string defa)
		{
			var res = ReadAttr(node, attrName, true);
			if (res == null) return defa;
			return res;
		}

		public string InnerType { get; set; }
		public XmlNamespaceManager nsm;
		public XmlNode nodeElement;
	}
}
