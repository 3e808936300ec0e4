/*
 * Reads an XML Schema file and flattens the fields it describes into listAtribs, one AtrInfo per
 * leaf element or attribute, each with a slash-joined path. The constructor first fills map with
 * every top-level complexType, simpleType, group and element from the main file, its includes and
 * its imports, keyed by prefix-qualified name; AllTypes lists those keys. It then walks from the
 * first top-level element. runElement resolves an element's type, ref or base through map.
 * runComplex descends into attributes, sequences, choices, groups and complexContent, calling
 * runElement back for each child. typesInProgress stops a type from being walked inside itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace WpfFormsLib.classes.editor.shema {
	public class ShemaInfo2 {
		#region .внутренний класс элемента словаря

		/// <summary>
		/// Map entry holding the declaring node, the file it came from and the import prefix used
		/// for it, which is null for the main file and its includes. runElement switches to this
		/// prefix when it follows the entry.
		/// </summary>
		public class NodeExtender {
			public NodeExtender(XmlNode n, string fn, string pref) {
				node = n;
				filename = fn;
				prefix = pref;
			}

			public XmlNode node { get; set; }
			public string filename { get; set; }
			public string prefix { get; set; }
		}

		#endregion

		#region .внутренний класс пути для родительских элементов

		/// <summary>
		/// One step of the path to an element: its name and the prefix in force where it was
		/// declared. Only getLocalList reads the prefix, and only for the last step.
		/// </summary>
		public class PathInfo {
			public PathInfo(string nodeName1, string pref1) {
				nodeName = nodeName1;
				pref = pref1;
			}

			public string nodeName { get; set; }
			public string pref { get; set; }

			public override string ToString() { return GetType().Name + "; Name=" + nodeName; }
		}

		#endregion
		private const string XS_SIMPLE_TYPE = "xs:simpleType";
		private const string XS_COMPLEX_TYPE = "xs:complexType";
        private const string XS_SEQUENCE = "xs:sequence";
        private const string XS_attribute = "xs:attribute";
        private const string XS_ELEMENT = "xs:element";
		private const string XS_CHOICE = "xs:choice";
		private const string XS_GROUP = "xs:group";
		/// <summary>
		/// The first declaration registered under a key wins. The constructor adds the main file,
		/// then includes, then imports, so earlier files shadow later ones.
		/// </summary>
		Dictionary<string, NodeExtender> map = new Dictionary<string, NodeExtender>();
		HashSet<string> importedFiles = new HashSet<string>();
		/// <summary>
		/// Type nodes on the current walk. Each is removed when its walk ends, so the same type can
		/// still be walked again under a different branch.
		/// </summary>
		HashSet<XmlNode> typesInProgress = new HashSet<XmlNode>();
		public List<AtrInfo> listAtribs = new List<AtrInfo>();

		/// <summary>
		/// Built-in leaf types, compared as literal text, so they match only when the schema writes
		/// them with the xs prefix.
		/// </summary>
		List<string> listInnerTypes = new List<string>("xs:gYear,xs:string,xs:date,xs:dateTime,xs:normalizedString,xs:positiveInteger,xs:integer,xs:boolean,xs:decimal,xs:int,xs:long,xs:short,xs:double,xs:float,xs:time,xs:gYearMonth,xs:nonNegativeInteger,xs:base64Binary"
			.Split(','));
		/// <summary>
		/// Child names allowed in a complexType that has no sequence, choice or complexContent;
		/// runComplex throws on any other, such as xs:simpleContent.
		/// </summary>
		List<string> enabled = new List<string>("#comment,xs:attribute,xs:annotation"
			.Split(','));


		public ShemaInfo2(string s, Action<string> write1) {
			Filename = s;

			var doc = new XmlDocument();
			// With no resolver, Load does not fetch external resources referenced by the file.
			doc.XmlResolver = null;
			doc.Load(s);

			var nsm = getNamespaceManager(doc);
			addTypes(doc, Filename, null);
			addTypesInclude(doc, Filename);
			addTypesImport(doc, Filename);

			List<string> al = new List<string>();
			foreach (var keyValuePair in map) {
				al.Add(keyValuePair.Key);
			}


			var w = string.Join("\r\n", al.ToArray());
			AllTypes = string.Join("\r\n", w);
			if (write1 != null) write1(AllTypes);


			// The walk starts only at the first top-level xs:element of the main file; other
			// declarations are reached through type, ref or base lookups.
			var nodeRoot = (XmlElement) doc.DocumentElement.SelectSingleNode(XS_ELEMENT, nsm);
			List<PathInfo> pathList = new List<PathInfo>();
			runElement(nodeRoot, nsm, pathList, null);
		}

		public string AllTypes {
			get => allTypes;
			set => allTypes = value;
		}

		/// <summary>
		/// Resolves each schemaLocation against the importing file's folder and registers the
		/// imported types and that file's includes under the prefix the importing file binds to the
		/// import's namespace. Example: xmlns:a="urn:a" with an import of namespace "urn:a" stores
		/// type Addr as "a:Addr".
		/// </summary>
		private void addTypesImport(XmlDocument doc, string filename) {
			var nsm = getNamespaceManager(doc);
			var nodeList = doc.DocumentElement.SelectNodes("xs:import", nsm);
			foreach (XmlNode node in nodeList) {
				var locationAttr = node.Attributes["schemaLocation"];
				if (locationAttr == null) continue;
				var attribute = locationAttr.Value;
				var tempDir = Path.GetDirectoryName(filename);
				var target = Path.Combine(tempDir, attribute);
				var fullname = Path.GetFullPath(target);

				var doc1 = new XmlDocument();
				doc1.XmlResolver = null;
				doc1.Load(fullname);
				var ns = node.Attributes["namespace"].Value;
				var prefix = getPrefixByNamespace(doc, ns, filename);
				addTypes(doc1, fullname, prefix);
				addImportIncludes(doc1, fullname, prefix);
				// Imports are followed recursively, each imported file only once, so two schemas
				// importing each other do not recurse without end.
				if (importedFiles.Add(fullname)) addTypesImport(doc1, fullname);
			}
		}

		/// <summary>
		/// Includes of an imported file, followed recursively, are registered under the same prefix
		/// pre as the file that includes them.
		/// </summary>
		private void addImportIncludes(XmlDocument doc, string filename, string pre) {
			foreach (XmlNode node in doc.DocumentElement.SelectNodes("xs:include", getNamespaceManager(doc))) {
				var target = Path.Combine(Path.GetDirectoryName(filename), node.Attributes["schemaLocation"].Value);
				var doc1 = new XmlDocument();
				doc1.XmlResolver = null;
				doc1.Load(target);
				addTypes(doc1, target, pre);
				addImportIncludes(doc1, target, pre);
			}
		}

		/// <summary>
		/// Returns the part after the colon in the name of the first root attribute whose value
		/// equals ns, so xmlns:a="urn:a" gives "a". Returns null when no attribute has that value.
		/// </summary>
		private string getPrefixByNamespace(XmlDocument doc, string ns, string path) {
			foreach (XmlAttribute attribute in doc.DocumentElement.Attributes) {
				if (attribute.Value == ns) {
					var parts = attribute.Name.Split(':');
					return parts[1];
				}
			}

			return null;
		}

		/// <summary>
		/// Includes of the main file, followed recursively, are registered without a prefix, so
		/// unqualified names in the main file find them.
		/// </summary>
		private void addTypesInclude(XmlDocument doc, string filename) {
			var nsm = getNamespaceManager(doc);
			var nodeList = doc.DocumentElement.SelectNodes("xs:include", nsm);
			foreach (XmlNode node in nodeList) {
				var attribute = node.Attributes["schemaLocation"].Value;
				var tempDir = Path.GetDirectoryName(filename);
				var target = Path.Combine(tempDir, attribute);

				var doc1 = new XmlDocument();
				doc1.XmlResolver = null;
				doc1.Load(target);
				addTypes(doc1, target, null);
				addTypesInclude(doc1, target);
			}
		}


		/// <summary>
		/// dop is the prefix the file binds to its own targetNamespace; the targetNamespace
		/// attribute itself has no colon and is skipped. Each declaration is then stored under its
		/// plain or import-prefixed name and also under dop.
		/// </summary>
		private void addTypes(XmlDocument doc, string fn, string pre) {
			string dop = null;
			var attr = doc.DocumentElement.Attributes["targetNamespace"];
			if (attr != null) {
				var val = attr.Value;
				foreach (XmlAttribute attribute in doc.DocumentElement.Attributes) {
					if (attribute.Value == val) {
						if (attribute.Name.Contains(":")) {
							var q = attribute.Name.Split(':');
							dop = q.Last();
							break;
						}
					}
				}
			}

			var nsm = getNamespaceManager(doc);
			XmlNodeList nodeList = doc.DocumentElement.SelectNodes(XS_COMPLEX_TYPE, nsm);
			foreach (XmlNode node in nodeList) {
				addToMap(node, pre, fn, dop);
			}

			nodeList = doc.DocumentElement.SelectNodes(XS_SIMPLE_TYPE, nsm);
			foreach (XmlNode node in nodeList) {
				addToMap(node, pre, fn, dop);
			}

			nodeList = doc.DocumentElement.SelectNodes(XS_GROUP, nsm);
			foreach (XmlNode node in nodeList) {
				addToMap(node, pre, fn, dop);
			}

			nodeList = doc.DocumentElement.SelectNodes(XS_ELEMENT, nsm);
			foreach (XmlNode node in nodeList) {
				addToMap(node, pre, fn, dop);
			}
		}

		/// <summary>
		/// Example: pre "a", dop "tns" and name "Addr" give keys "a:Addr" and "tns:Addr"; with pre
		/// null the keys are "Addr" and "tns:Addr". Both entries store pre, not dop.
		/// </summary>
		private void addToMap(XmlNode n, string pre, string fn, string dop) {
			string name = n.Attributes["name"].Value;
			var name1 = name;
			if (pre != null) name1 = pre + ":" + name1;

			if (!map.ContainsKey(name1)) map.Add(name1, new NodeExtender(n, fn, pre));

			if (dop != null) {
				if (!name.Contains(":")) {
					var name2 = dop + ":" + name;
					if (!map.ContainsKey(name2)) map.Add(name2, new NodeExtender(n, fn, pre));
				}
			}
		}

		/// <summary>
		/// Walks an xs:element, an xs:group reference or an xs:extension, given its ancestors' path
		/// and the prefix of its file. The content comes from type, else ref, else base, else an
		/// inline complexType. A built-in or simpleType type ends the branch with an AtrInfo.
		/// </summary>
		void runElement(XmlNode nodeElement, XmlNamespaceManager nsm, List<PathInfo> pathList1, string pref) {
			var filename = "";
			var nameAttr = nodeElement.Attributes["name"];
			string nameEl = null;
			if (nameAttr != null) {
				nameEl = nameAttr.Value;
			}

			// The path is copied so names added in this branch do not reach sibling elements that
			// share pathList1.
			List<PathInfo> pathList = new List<PathInfo>();
			pathList.AddRange(pathList1);
			if (nameEl != null) pathList.Add(new PathInfo(nameEl, pref));
			var leftTypeEl = nodeElement.Attributes["type"];
			var ref1Attr = nodeElement.Attributes["ref"];
			var baseAttr = nodeElement.Attributes["base"];

			XmlNode nodeComplex = null;
			if (leftTypeEl != null) {
				var name = leftTypeEl.Value;

				// An unqualified name takes the prefix of the file being walked: "Addr" read
				// inside the "a" import becomes "a:Addr".
				if (!name.Contains(":") && pref != null) {
					name = pref + ":" + name;
				}

				if (!map.ContainsKey(name)) {
					// Only the built-in types listed in listInnerTypes are accepted as leaves; any
					// other unknown type, including unlisted xs: built-ins, throws.
					if (listInnerTypes.Contains(name)) {
						var pathl = getLocalList(pathList);
						var ss1 = string.Join("/", pathl);
						var atrinfo1 = new AtrInfo(nodeElement, ss1);
						atrinfo1.InnerType = leftTypeEl.Value;
						listAtribs.Add(atrinfo1);
						return;
					}

					throw new Exception("не найден тип " + leftTypeEl.Value + " для узла " + nodeElement.OuterXml);
				}

				var nodeExtender = map[name];
				nodeComplex = nodeExtender.node;
				filename = nodeExtender.filename;
				// From here on the walk uses the type's own file and prefix.
				pref = nodeExtender.prefix;
				// A simpleType ends the branch. Its AtrInfo gets the type node rather than the
				// element, with the path from getLocalList.
				if (nodeComplex.Name != null && nodeComplex.Name.EndsWith("simpleType")) {
					var pathlist = getLocalList(pathList);
					var path = string.Join("/", pathlist);
					var atrinfo = new AtrInfo(nodeComplex, path);
					listAtribs.Add(atrinfo);
					return;
				}
			} else {
				if (ref1Attr != null) {
					var name = ref1Attr.Value;

					if (!name.Contains(":") && pref != null) name = pref + ":" + name;

					// An unresolved ref or base is skipped silently, unlike an unresolved type, so
					// a base such as xs:string adds nothing.
					if (!map.ContainsKey(name)) {
						return;
					}

					var nodeExtender = map[name];
					nodeComplex = nodeExtender.node;
					filename = nodeExtender.filename;
					pref = nodeExtender.prefix;
					// The referring node has no name and added none to the path; recursing on the
					// referenced element adds that element's name.
					if (nodeComplex.LocalName == "element") {
						runElement(nodeComplex, nsm, pathList, pref);
						return;
					}
				} else if (baseAttr != null) {
					var name = baseAttr.Value;
					if (!name.Contains(":") && pref != null) name = pref + ":" + name;

					if (!map.ContainsKey(name)) {
						return;
					}

					var nodeExtender = map[name];
					nodeComplex = nodeExtender.node;
					filename = nodeExtender.filename;
					pref = nodeExtender.prefix;
				} else nodeComplex = nodeElement.SelectSingleNode(XS_COMPLEX_TYPE, nsm);
			}

			// A type met again inside its own content is not walked again.
			if (nodeComplex != null && !typesInProgress.Add(nodeComplex)) return;
			// nodeComplex is null here when the element has no type, ref, base or inline
			// complexType; runComplex then expects an inline simpleType.
			runComplex(nodeElement, nodeComplex, pathList, nsm, filename, pref);
			if (nodeComplex != null) typesInProgress.Remove(nodeComplex);
		}

		/// <summary>
		/// Qualifies only the last name by its own prefix: Root (null) then Item ("a") gives
		/// ["Root", "a:Item"], joined as "Root/a:Item".
		/// </summary>
		private List<string> getLocalList(List<PathInfo> pathList) {
			var s1 = pathList.Select(a => a.nodeName);
			var s2 = pathList.Select(a => a.pref);
			var s3 = s2.ToList();
			var s4 = s1.ToList();
			var s41 = s3.Last();
			if (s41 != null) {
				var s5 = s4[s4.Count - 1];
				s5 = s3.Last() + ":" + s5;
				s4[s4.Count - 1] = s5;
			}

			return s4;
		}

		/// <summary>
		/// Adds the direct xs:attribute children of complex, then walks its content. With a
		/// sequence, its elements, then one choice inside it, then its group references are walked
		/// in that order. Without one, a choice's elements are walked, or complexContent is
		/// followed.
		/// </summary>
		private void runComplex(XmlNode nodeElement, XmlNode complex, List<PathInfo> pathList,
			XmlNamespaceManager nsm, string fn, string prefix) {
			// An element without a complex type must hold an inline simpleType. Its entry path
			// uses plain names, without prefixes.
			if (complex == null) {
				var n1 = nodeElement.SelectSingleNode(XS_SIMPLE_TYPE, nsm);
				if (n1 == null) {
					throw new Exception("в узле ELEMENT нет ни узла COMPLEX ни SIMPLE: " + nodeElement.OuterXml);
				}

				var name = nodeElement.Attributes["name"].Value;

				var pathlist = pathList.Select(a => a.nodeName).ToList();
				var path = string.Join("/", pathlist);

				var atrinfo = new AtrInfo(nodeElement, path);

				listAtribs.Add(atrinfo);
			}
			else {
				var s = complex.SelectNodes(XS_attribute, nsm);
				foreach (XmlNode child in s) {
					var pathlist = pathList.Select(a => a.nodeName).ToList();
					// An attribute without a name is a reference, so its ref value ends the path,
					// as in "Root/Item/@id".
					var path = string.Join("/", pathlist) + "/@" + (child.Attributes["name"] ?? child.Attributes["ref"]).Value;
					var atrinfo = new AtrInfo(child, path);

					listAtribs.Add(atrinfo);
				}

				var sequence = complex.SelectSingleNode(XS_SEQUENCE, nsm);
				if (sequence == null) {
					var choice = complex.SelectSingleNode(XS_CHOICE, nsm);

					if (choice != null) {
						XmlNodeList nodeList = choice.SelectNodes(XS_ELEMENT, nsm);
						foreach (XmlNode node in nodeList) {
							var name = node.Attributes["name"]?.Value;

							runElement(node, nsm, pathList, prefix);
						}
					}
					else {
						var node3 = complex.SelectSingleNode("xs:complexContent", nsm);
						if (node3 == null) {
							var list = getNodesNames(complex);
							foreach (var s2 in list) {
								if (!enabled.Contains(s2))
									throw new Exception("неизвестный узел внутри комплекса: " + s2 + " в файле\r\n" + fn);
							}
						}
						else {
							var node2 = node3.SelectSingleNode("xs:extension", nsm);
							// An extension is handled twice: runElement follows its base type,
							// then runComplex reads the extension's own attributes and content.
							// Both keep the same path, since xs:extension has no name. A
							// restriction gets only the runComplex pass.
							if (node2 != null) runElement(node2, nsm, pathList, prefix);
							else node2 = node3.SelectSingleNode("xs:restriction", nsm);
							if (node2 != null) runComplex(nodeElement, node2, pathList, nsm, fn, prefix);
						}
					}
				}
				else {
					XmlNodeList nodeList = sequence.SelectNodes(XS_ELEMENT, nsm);

					foreach (XmlNode node in nodeList) {
						runElement(node, nsm, pathList, prefix);
					}

					var choice = sequence.SelectSingleNode(XS_CHOICE, nsm);
					if (choice != null) {
						var nodeList2 = choice.SelectNodes(XS_ELEMENT, nsm);
						foreach (XmlNode node in nodeList2) {
							var name = node.Attributes["name"]?.Value;

							runElement(node, nsm, pathList, prefix);
						}
					}


					var groups = sequence.SelectNodes(XS_GROUP, nsm);
					foreach (XmlNode group in groups) {
						runElement(group, nsm, pathList, prefix);
					}
				}
			}
		}

		/// <summary>
		/// Returns the distinct Name values of the children, prefix included, in order of first
		/// appearance.
		/// </summary>
		private List<string> getNodesNames(XmlNode complex) {
			var list = new List<string>();
			foreach (XmlNode x in complex.ChildNodes) {
				if (!list.Contains(x.Name)) list.Add(x.Name);
			}

			return list;
		}

		public string Filename {
			get => fileName;
			set => fileName = value;
		}

		#region .Служебные функции

		/// <summary>
		/// Binds xs to the XML Schema namespace, so queries match schema elements whatever prefix
		/// the file itself writes. Queries in this class use no other prefix.
		/// </summary>
		private XmlNamespaceManager getNamespaceManager(XmlDocument doc) {
			var nsm = new XmlNamespaceManager(doc.NameTable);
			nsm.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
			nsm.AddNamespace("sch", "http://purl.oclc.org/dsdl/schematron");
			nsm.AddNamespace("usch", "http://purl.oclc.org/dsdl/schematron");
			nsm.AddNamespace("sql", "http://www.unisoftware.ru/schematron-extensions");
			return nsm;
		}

		#endregion
		private string allTypes;
		private string fileName;
	}
}
