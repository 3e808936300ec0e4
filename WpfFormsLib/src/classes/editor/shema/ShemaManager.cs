/*
 * Flattens an XML Schema into a list of leaf fields, each an AtrInfo with a slash-separated path,
 * which getAtribInfo and getAtribInfoForDescription later look up by path. The constructor first
 * fills map with the named top-level types, groups and elements of the main schema, its includes
 * and its imports, keyed by name or by prefix:name. It then walks from the first top-level
 * xs:element through runElement, runType and runComplex. These resolve type, ref and base through
 * map and add an entry to listAtribs for each simple value and attribute. Map building must finish
 * before the walk, because a failed lookup ends a branch or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

namespace WpfFormsLib.classes.editor.shema
{
	public class ShemaManager
	{


		public XmlDocument docShema;

		/// <summary>
		/// Built-in names with ns1: put in front, such as ns1:xs:string, which runType also accepts
		/// as built-in.
		/// </summary>
		List<string> listNs1;
		const string XS_SIMPLE_TYPE = "xs:simpleType";
		const string XS_COMPLEX_TYPE = "xs:complexType";
		const string XS_SEQUENCE = "xs:sequence";
		const string XS_attribute = "xs:attribute";
		const string XS_ELEMENT = "xs:element";
		const string XS_CHOICE = "xs:choice";
		const string XS_GROUP = "xs:group";
		/// <summary>
		/// Names runType treats as built-in leaves when map has no entry. Matching is exact, so a
		/// bare string that a prefix turned into p:string is no longer found here.
		/// </summary>
		List<string> listInnerTypes = "xs:gYear,xs:string,string,xs:date,xs:dateTime,xs:normalizedString,xs:positiveInteger,xs:integer,xs:boolean,xs:decimal,xs:int,xs:long,xs:short,xs:double,xs:float,xs:time,xs:gYearMonth,xs:nonNegativeInteger,xs:base64Binary,integer,base64Binary,ns1:string,ns1:integer".Split(',').ToList();
		/// <summary>
		/// Records where a map entry came from: the declaring node, its file, and the prefix it was
		/// registered under. That prefix becomes the prefix for lookups inside the declaration.
		/// </summary>
		public class NodeExtender
		{
			public NodeExtender(XmlNode n, string fn, string pref)
			{
				node = n;
				filename = fn;
				prefix = pref;
			}


			public XmlNode node { get; set; }
			public string filename { get; set; }
			public string prefix { get; set; }
		}

		/// <summary>
		/// The key is a top-level declaration name, bare or as prefix:name. The first registration
		/// of a key wins and later ones are ignored.
		/// </summary>
		Dictionary<string, NodeExtender> map = new Dictionary<string, NodeExtender>();
		public List<AtrInfo> listAtribs = new List<AtrInfo>();
		/// <summary>
		/// Case-insensitive full paths of imported schemas whose own imports have already been
		/// followed, which stops import cycles from recursing forever.
		/// </summary>
		HashSet<string> importedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Complex types being expanded on the current branch. runType skips a type already listed
		/// here so that recursive types end, and removes it afterwards so that siblings can expand
		/// it again.
		/// </summary>
		HashSet<XmlNode> typesInProgress = new HashSet<XmlNode>();
		/// <summary>
		/// Child names allowed in a complex type that has no sequence, choice, complexContent or
		/// all; any other name makes runComplex throw. simpleContent passes this check but is not
		/// walked.
		/// </summary>
		List<string> enabled = "#comment,xs:attribute,xs:annotation,simpleContent,xs:simpleContent,xs:simpleType".Split(',').ToList();

		public ShemaManager(string shemaPath, Action<string> write1)
		{




			listNs1 = getns1List(listInnerTypes);

			this.Filename = shemaPath;
			docShema = new XmlDocument();
			docShema.XmlResolver = null;
			docShema.Load(shemaPath);

			var nsmgr = getNamespaceManager(docShema);
			// This order decides which declaration keeps a shared key: the main schema first, then
			// includes with no prefix, then imports with their prefixes.
			addTypes(docShema, Filename, null);
			addTypesInclude(docShema, Filename);
			
			var testaFamily = map;
			addTypesImport(docShema, Filename);
			
			List<string> types = new List<string>();
			foreach (var en in map)
			{
				types.Add(en.Key);
			}
			var sss = string.Join("\r\n", types);
			AllTypes = string.Join("\r\n", sss);

			if (write1 != null) write1(AllTypes);

			// Only the first top-level xs:element is walked, starting with an empty path and no
			// prefix.
			var root = docShema.DocumentElement.SelectSingleNode(XS_ELEMENT, nsmgr);

			List<PathInfo> pathList = new List<PathInfo>();
			runElement(root, nsmgr, pathList, null);
		}

		public string AllTypes { get; set; }

		/// <summary>
		/// собрать данные из всех режимов, для которых задан namespace
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="filename"></param>
		private void addTypesImport(XmlDocument doc, string filename)
		{
			if (filename.Contains("xmldsig_core_schema.xsd"))
			{
			}

			var nsmgr = getNamespaceManager(doc);
			// Each import that has a schemaLocation is loaded relative to the importing file's
			// directory. Its types are keyed under the prefix the importing root binds to the
			// import's namespace, so xmlns:p="urn:x" with namespace="urn:x" gives keys like
			// p:Name.
			var myNodeList = doc.DocumentElement.SelectNodes($"xs:import", nsmgr);

			foreach (XmlNode node in myNodeList)
			{
				var shemaLocAttr = node.Attributes["schemaLocation"];
				if (shemaLocAttr == null) continue;
				var shemaLoc = shemaLocAttr.Value;
				var dir = Path.GetDirectoryName(filename);
				var path1 = Path.Combine(dir, shemaLoc);
				var path2 = Path.GetFullPath(path1);

				var doc1 = new XmlDocument();
				doc1.XmlResolver = null;
				doc1.Load(path2);

				//xmlns - из корня - находим атрибут с именем namespaces (для линкемгр)
				string ns = node.Attributes["namespace"].Value;
				var pre = getPrefixByNamespace(doc, ns, filename);
				var testaszx = map;
				addTypes(doc1, path2, pre);
				addImportIncludes(doc1, path2, pre);
				// An already seen file still has its types added again, which leaves existing keys
				// untouched. Only the recursion into its own imports is limited to the first
				// visit.
				if (importedFiles.Add(path2))
					addTypesImport(doc1, path2);
			}
		}

		private string getPrefixByNamespace(XmlDocument doc, string ns, string path)
		{
			// Returns the part after the colon of the first root attribute whose value equals ns.
			// With no such attribute it returns null, and the imported types then get bare keys.
			foreach (XmlAttribute att in doc.DocumentElement.Attributes)
			{
				if (att.Value == ns)
				{
					var ss = att.Name.Split(':');
					return ss[1];
				}
			}

			return null;
		}

		/// <summary>
		/// собрать данные из всех режимов, для которых задан namespace
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="filename"></param>
		private void addTypesInclude(XmlDocument doc, string filename)
		{
			
			XmlNamespaceManager man = getNamespaceManager(doc);
			// Included schemas share the including schema's namespace, so their types are added
			// without a prefix and their own includes are followed recursively.
			var myNodeList = doc.DocumentElement.SelectNodes($"xs:include", man);
			foreach (XmlNode node in myNodeList)
			{
				var shemaLoc = node.Attributes["schemaLocation"].Value;
				var dir = Path.GetDirectoryName(filename);
				var path = Path.Combine(dir, shemaLoc);

				var doc1 = new XmlDocument();
				doc1.XmlResolver = null;
				doc1.Load(path);
				addTypes(doc1, path, null);
				addTypesInclude(doc1, path);
			}


		}

		private void addImportIncludes(XmlDocument doc, string filename, string pre)
		{
			// Works as for includes, but the prefix of the import that brought in this file is
			// carried down to every nested include.
			var myNodeList = doc.DocumentElement.SelectNodes("xs:include", getNamespaceManager(doc));
			foreach (XmlNode node in myNodeList)
			{
				var path = Path.Combine(Path.GetDirectoryName(filename), node.Attributes["schemaLocation"].Value);
				var doc1 = new XmlDocument();
				doc1.XmlResolver = null;
				doc1.Load(path);
				addTypes(doc1, path, pre);
				addImportIncludes(doc1, path, pre);
			}
		}

		private void addTypes(XmlDocument doc, string fn, string pre)
		{
			if (fn.Contains("xmldsig_core_schema.xsd"))
			{
			}

			string dopPref = null;
			// dopPref is the prefix of the first prefixed root attribute whose value is this
			// schema's targetNamespace. It gives every declaration a second key.
			var targetNamespace = doc.DocumentElement.Attributes["targetNamespace"];
			if (targetNamespace != null)
			{
				var ss1 = targetNamespace.Value;
				foreach (XmlAttribute att in doc.DocumentElement.Attributes)
				{					
					if (att.Value == ss1)
					{
						if (att.Name.Contains(":"))
						{
							dopPref = att.Name.Split(':').Last();
							break;
						}
					}
				}
			}

			var nsmgr = getNamespaceManager(doc);
			// Registration runs complexType, simpleType, group, element, so when a type and an
			// element share a name, the type keeps the key.
			var nodes1 = doc.DocumentElement.SelectNodes(XS_COMPLEX_TYPE, nsmgr);
			foreach (XmlNode node in nodes1)
			{
				addToMap(node, pre, fn, dopPref);
			}

			nodes1 = doc.DocumentElement.SelectNodes(XS_SIMPLE_TYPE, nsmgr);
			foreach (XmlNode node in nodes1)
			{
				addToMap(node, pre, fn, dopPref);
			}

			nodes1 = doc.DocumentElement.SelectNodes(XS_GROUP, nsmgr);
			foreach (XmlNode node in nodes1)
			{
				addToMap(node, pre, fn, dopPref);
			}

			nodes1 = doc.DocumentElement.SelectNodes(XS_ELEMENT, nsmgr);
			foreach (XmlNode node in nodes1)
			{
				addToMap(node, pre, fn, dopPref);
			}

		}

		private void addToMap(XmlNode node, string pre, string fn, string dop)
		{
			string name = node.Attributes["name"].Value;
			string key = name;
			// Example: name T with pre p and dop a gives keys p:T and a:T; with pre null they are
			// T and a:T.
			if (pre != null) key = pre + ":" + key;

			if (!map.ContainsKey(key))
				map.Add(key, new NodeExtender(node, fn, pre));
			if (dop != null && !name.Contains(":"))
			{
				var key2 = dop + ":" + name;
				if (!map.ContainsKey(key2))
					map.Add(key2, new NodeExtender(node, fn, pre));
			}
		}

		/// <summary>
		/// обработка уровня (с одним или несколькими дочерними элементами)
		/// </summary>
		/// <param name="nodeElement"></param>
		private void runElement(XmlNode nodeElement, XmlNamespaceManager nsm, List<PathInfo> pathList1, string pref)
		{
			string fn = "";
			//в родителе определили тип - пошли вниз

			var att = nodeElement.Attributes["name"];
			string curName = null;
			if (att != null)
			{
				curName = att.Value;
			}
			if (curName== "Страхователь")
			{
			}
			// A fresh copy of the parent path is extended, so names added below this element never
			// reach its siblings.
			List<PathInfo> pathList = new List<PathInfo>();
			pathList.AddRange(pathList1);
			if (curName != null) pathList.Add(new PathInfo(curName, pref));

			// Only one route is taken. A type attribute goes to runType; otherwise ref, then base,
			// is resolved through map, or else an inline complexType child is used, and that
			// result goes to runComplex.
			var aType = nodeElement.Attributes["type"];
			var aRef = nodeElement.Attributes["ref"];
			var aBase = nodeElement.Attributes["base"];
			
			XmlNode node;
			if (aType != null)
			{
				runType(aType, pref, nodeElement, pathList, nsm);
			}

			else
			{
				if (aRef != null)
				{
					var tref = aRef.Value;

					if (tref == "УТ2:РегНомер")
					{
					}
					// An unqualified ref is looked up under the current prefix, so ref=Item with
					// pref p uses key p:Item. On a hit, the referenced declaration's own prefix
					// and file take over.
					if (!tref.Contains(":") && pref != null) tref = pref + ":" + tref;
					// A missing key ends this branch silently, so no fields below it are listed.
					if (!map.ContainsKey(tref))
					{
						//произошла ошибка
						return;
					}
					else
					{
						var treff = map[tref];
						node = treff.node;
						fn = treff.filename;
						pref = treff.prefix;
					}
				}
				else if (aBase != null)
				{
					// base is met when runComplex passes in an xs:extension. It resolves to the
					// base type, whose fields are then walked under the current path.
					var tref = aBase.Value;
					if (!tref.Contains(":") && pref != null) tref = pref + ":" + tref;

					if (!map.ContainsKey(tref))
					{
						//где-то глюк мапы. может быть и пример 1сЗП, 
						//ошибка: xs:element name=Действия -> xs:complexType -> xs:complexContent -> xs:extension base=Действия
						return;
					}
					else
					{
						var treff = map[tref];
						node = treff.node;
						fn = treff.filename;
						pref = treff.prefix;
					}
				}
				else node = nodeElement.SelectSingleNode(XS_COMPLEX_TYPE, nsm);
				runComplex(nodeElement, node, pathList, nsm, fn, pref);

			}
		}


		private void runType(XmlAttribute aType, string pref, XmlNode nodeElement, List<PathInfo> pathList, XmlNamespaceManager nsm)
		{
			string fn = "";
			XmlNode node = null;
			string sss = aType.Value;
			if (sss == "SignatureType")
			{
					
			}

			// Qualifying happens before the built-in check, so a bare built-in name such as string
			// is recognised only while pref is null.
			if (!sss.Contains(":") && pref!=null)
			{
				sss = pref + ":" + sss;
				
			}
			if (sss.Contains(":"))
			{
			}


			if (!map.ContainsKey(sss))
			{
				if (listInnerTypes.Contains(sss) || listNs1.Contains(sss))
				{
					List<string> natureList1 = getLocalList(pathList);

					var ss2 = string.Join("/", natureList1);
					AtrInfo aInfo = new AtrInfo(nodeElement, ss2, nodeElement, fn, nsm);
					aInfo.InnerType = aType.Value;
					listAtribs.Add(aInfo);
					return;
				}
				else
				{
					throw new Exception("не найден тип " + aType.Value + " (" + sss + ") для узла " + nodeElement.OuterXml);
				}
			}
			else
			{
				var treff = map[sss];
				node = treff.node;
				fn = treff.filename;
				pref = treff.prefix;
			}

			if (node.Name != null && node.Name.EndsWith("simpleType"))
			{	//если тип - простой - запишем его значением в AtrList
				// A named simple type becomes a leaf whose path ends in the element's prefixed
				// name from getLocalList.
				List<string> natureList = getLocalList(pathList);
				var xx2 = string.Join("/", natureList);
				AtrInfo aInfo = new AtrInfo(node, xx2, nodeElement, fn, nsm);
				listAtribs.Add(aInfo);
				if (aInfo.name == "ТипКПП")
				{
				}
			}
			else
			{
				if (!typesInProgress.Add(node)) return;
				runComplex(nodeElement, node, pathList, nsm, fn, pref);
				typesInProgress.Remove(node);
			}
		}

		private List<string> getns1List(List<string> bb)
		{
			List<string> res = new List<string>();
			foreach (var spr in bb) res.Add("ns1:" + spr);
			return res;
		}

		//приводит имена ситуативные нативным 
		private List<string> getLocalList(List<PathInfo> pathList)
		{
			// Only the last segment gets its prefix: [Doc with no prefix, Item with p] joins to
			// Doc/p:Item. The list must not be empty, since Last throws on an empty sequence.
			List<string> list1 = pathList.Select(a => a.nodeName).ToList();
			List<string> list2 = pathList.Select(a => a.pref).ToList();
			if (list2.Last() != null)
			{
				var vvv = list1[list1.Count - 1];
				vvv = list2.Last() + ":" + vvv;
				list1[list1.Count - 1] = vvv;
			}
			return list1;
		}

		private void runComplex(XmlNode nodeElement, XmlNode complex, List<PathInfo> pathList, XmlNamespaceManager nsm, string fn, string prefix)
		{
			if (complex != null)
			{
				var ttt = complex.OuterXml;
				
			}


			// complex is null only when runElement found no type, ref, base or inline complexType.
			// An inline simpleType is then required, and the element becomes a leaf whose path has
			// no prefixes.
			if (complex == null)
			{

				//запишмем в result значение узла, если он содержит тип - простейшее значение

				var simpleTypeNode = nodeElement.SelectSingleNode(XS_SIMPLE_TYPE, nsm);

				if (simpleTypeNode == null)
				{
					throw new Exception("в узле ELEMENT нет ни узла COMPLEX ни SIMPLE: " + nodeElement.OuterXml);
				}
				else
				{
					var pref = prefix;
					//пример: //xs:element[@ref='aa:trnBody']/xs:complexType/xs:sequence/xs:element/@ref
					var nname = nodeElement.Attributes["name"].Value;
					if (nname == "ТипКПП")
					{
					}
					var list2 = pathList.Select(a => a.nodeName).ToList();

					var ss1 = string.Join("/", list2);
					if (prefix != null)
					{
					}
					AtrInfo aInfo = new AtrInfo(nodeElement, ss1, nodeElement, fn, nsm);
					listAtribs.Add(aInfo);

				}
			}
			else
			{	//пошли вниз
				if (complex.Attributes["name"] != null)
				{
					var name = complex.Attributes["name"].Value;
					if (name == "РегНомер")
					{
					}
					if (name == "SignedInfo")
					{
					}
				}
				var aType = complex.Attributes["type"];

				// With a type attribute, complex is an element declaration, typically one reached
				// through ref. Because a ref element carries no name, the declaration's name is
				// appended here, into the copy that runElement made.
				if (aType != null)
				{
					if (complex.Attributes["name"] != null)
					{
						pathList.Add(new PathInfo(complex.Attributes["name"].Value, prefix));
					}
					runType(aType, prefix, nodeElement, pathList, nsm);


				}
				else
				{
					//attr
					XmlNodeList nodes = complex.SelectNodes(XS_attribute, nsm);
					foreach (XmlNode xmlNode in nodes)
					{



						string prf = prefix;
						if (prefix != null)
						{
						}


						//в конец пути записываются имена узлов 
						List<PathInfo> newPathList = pathList;

						//добавляем доп в конец пути - атрибут через @
						//пример: //InventoryWaybill/InventoryWaybillBody/InventoryWaybillValues/InventoryWaybillValues[StringNumber='2']/@StringNumber
						// /ConsignmentNote/BuyerTitle/BuyerTitleItemInfo/BuyerTitleItemInfo[@StringNumber='0']/@StringNumber
						var list1 = pathList.Select(a => a.nodeName).ToList();
						// Each attribute becomes a leaf at the element path plus /@ and the
						// attribute's name, or its ref for a referenced attribute. The path list
						// itself is not extended.
						var ss1 = string.Join("/", list1) + "/@" + (xmlNode.Attributes["name"] ?? xmlNode.Attributes["ref"]).Value;
						AtrInfo aInfo = new AtrInfo(xmlNode, ss1, nodeElement, fn, nsm);
						listAtribs.Add(aInfo);

					}




					// Content is searched in a fixed order: sequence, else choice, else
					// complexContent, else all, else only the children tolerated by enabled.
					var seq = complex.SelectSingleNode(XS_SEQUENCE, nsm);


					if (seq == null)
					{
						var choise = complex.SelectSingleNode(XS_CHOICE, nsm);
						if (choise != null)
						{
							XmlNodeList nodes1 = choise.SelectNodes(XS_ELEMENT, nsm);
							foreach (XmlNode xmlNode in nodes1)
							{
								if (xmlNode.Attributes["name"] != null)
								{
									var sss = xmlNode.Attributes["name"].Value;
								}
								runElement(xmlNode, nsm, pathList, prefix);
							}

						}
						else
						{
							var complexContent = complex.SelectSingleNode("xs:complexContent", nsm);
							if (complexContent == null)
							{
								var all = complex.SelectSingleNode("xs:all", nsm);
								if (all == null)
								{
									var child = getNodesNames(complex);
									foreach (var s in child)
									{
										if (!enabled.Contains(s)) throw new Exception("неизвестный узел внутри комплекса: " + s + " в файле\r\n" + fn);
									}
								}
								else
								{
									XmlNodeList nodes6 = all.SelectNodes(XS_ELEMENT, nsm);
									foreach (XmlNode xmlNode in nodes6)
									{
										if (xmlNode.Attributes["name"] != null)
										{
											var sss = xmlNode.Attributes["name"].Value;
										}
										runElement(xmlNode, nsm, pathList, prefix);
									}
								}
							}
							else
							{
								var es = complexContent.SelectSingleNode("xs:extension", nsm);
								var base1 = es?.Attributes["base"];
								// The extension is walked twice. runElement follows base through
								// the map, so the base type's fields are listed first. runComplex
								// then walks the extension's own attributes and sequence. A
								// restriction restates its content, so only its own is walked.
								if (es != null) runElement(es, nsm, pathList, prefix);
								else es = complexContent.SelectSingleNode("xs:restriction", nsm);
								if (es != null) runComplex(nodeElement, es, pathList, nsm, fn, prefix);

								//добавить обработку дочернего complexTypa через extension
							}
						}

					}
					else
					{
						// Within a sequence, all direct elements are walked first, then the
						// elements of the first nested choice, then group references, whatever
						// their order in the schema.
						XmlNodeList nodes1 = seq.SelectNodes(XS_ELEMENT, nsm);
						foreach (XmlNode node2 in nodes1)
						{
							var ai = node2.Attributes["name"];
							if (ai != null&& ai.Value== "HMACOutputLength")
							{
							}
							runElement(node2, nsm, pathList, prefix);
						}
						var choi = seq.SelectSingleNode(XS_CHOICE, nsm);
						if (choi != null)
						{
							XmlNodeList nodes5 = choi.SelectNodes(XS_ELEMENT, nsm);
							foreach (XmlNode xmlNode in nodes5)
							{
								var ss = xmlNode.Attributes["name"]?.Value;
								runElement(xmlNode, nsm, pathList, prefix);
							}
						}
						var groups = seq.SelectNodes(XS_GROUP, nsm);
						foreach (XmlNode node6 in groups)
						{
							// A group reference reaches runElement with a ref, which resolves to
							// the group definition; that definition's sequence is then walked in
							// runComplex.
							runElement(node6, nsm, pathList, prefix);
						}

					}
				}
			}
		}

		/// <summary>
		/// возвращает уникальный список имен дочерних узлов переданного complex
		/// </summary>
		/// <param name="complex"></param>
		/// <returns></returns>
		private List<string> getNodesNames(XmlNode complex)
		{
			List<string> res = new List<string>();
			foreach (XmlNode node in complex.ChildNodes)
			{
				if (!res.Contains(node.Name)) res.Add(node.Name);
			}
			return res;
		}

		public string Filename { get; set; }

		XmlNamespaceManager getNamespaceManager(XmlDocument doc)
		{

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			// Queries resolve the xs prefix through this binding, so they match elements in the
			// XML Schema namespace whatever prefix the schema itself uses.
			nsmgr.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
			nsmgr.AddNamespace("sch", "http://purl.oclc.org/dsdl/schematron");
			nsmgr.AddNamespace("usch", "http://purl.oclc.org/dsdl/schematron");
			nsmgr.AddNamespace("sql", "http://www.unisoftware.ru/schematron-extensions");
			return nsmgr;
		}

		/// <summary>
		/// One path segment: a node name plus the prefix in effect when it was reached, which
		/// getLocalList applies to the last segment.
		/// </summary>
		public class PathInfo
		{
			public PathInfo(string nodeName1, string pref1)
			{
				nodeName = nodeName1;
				pref = pref1;
			}
			public string nodeName { get; set; }
			public string pref { get; set; }

			public override string ToString()
			{
				return this.GetType().Name + "; Name=" + nodeName;
			}
		}

		/// <summary>
		/// A non-null result from getOwnRestrictByFakePath short-circuits: it is passed out in
		/// restr1 and null is returned. Otherwise p may be replaced by the path getShemaPath gives,
		/// and the first AtrInfo with an equal path is returned.
		/// </summary>
		internal AtrInfo getAtribInfo(string p, ExtraProcessor extraProc, out string restr1)
		{
			restr1 = null;
			var restr = extraProc.getOwnRestrictByFakePath(p);
			if (restr != null)
			{
				restr1 = restr;
				return null;
			}

			var pathShema = extraProc.getShemaPath(p);
			if (pathShema != null) p = pathShema;

			foreach (var a in listAtribs)
			{
				if (a.path == p) return a;
			}

			return null;
		}


		/// <summary>
		/// Matches the path exactly, without translation. When the same path was listed more than
		/// once, the first entry is returned.
		/// </summary>
		internal AtrInfo getAtribInfoForDescription(string p)
		{
			foreach (var a in listAtribs)
			{
				if (a.path == p) return a;
			}
			return null;
		}
	}
}
