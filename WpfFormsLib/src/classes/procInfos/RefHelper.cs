/*
 * Loads reference XML files from the folder of the given path and turns each top-level node into a
 * ProcInfo made by the matching DirGeneric from engineLib.listDirs. In normal mode it reads
 * ref_fns, ref_pfr, ref_fss and ref_rs plus an optional custom file. In custom mode it reads only
 * the custom file, into doc_rs. Lookups scan the flat listProcInfo, while the Rosstat methods edit
 * doc_rs in memory and save writes it back. listProcInfo is rebuilt only by Reset, so lookups do
 * not see edits to doc_rs until then.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.nabivalka.dirs;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.procInfos {
	public class RefHelper {
		/// <summary>
		/// Index order must match the document list built in reload: fns, pfr, rs, fss.
		/// </summary>
		public static string[] DIR_NAMES = new string[] { "DirFns", "DirPfr", "DirRS", "DirFss" };

		private bool customMode;

		List<ProcInfo> listProcInfo = new List<ProcInfo>();
		XmlDocument doc_fns;
		XmlDocument doc_pfr;
		XmlDocument doc_fss;
		XmlDocument doc_rs;
		XmlDocument docCustom = null;


		string fn_fns;
		string fn_pfr;
		string fn_fss;
		string fn_rs;
		private string fnCustomRef;
		string fnRefXml;
		public RefHelper( string fnRefXml1, bool customMode1) {
			customMode = customMode1;
			fnRefXml = fnRefXml1;
			// Only the folder of fnRefXml1 is used; the file itself is not loaded.
			string folderRef = Path.GetDirectoryName(fnRefXml1);

			fn_fns = Path.Combine(folderRef, "ref_fns.xml");
			fn_pfr = Path.Combine(folderRef, "ref_pfr.xml");
			fn_fss = Path.Combine(folderRef, "ref_fss.xml");
			fn_rs = Path.Combine(folderRef, "ref_rs.xml");

			Reset();
		}

		public void Reset() {
			string folderRef = Path.GetDirectoryName(fnRefXml);
			// Each call starts from freshly loaded documents, so unsaved changes to doc_rs are
			// dropped; a missing file makes Load throw.
			doc_rs = new XmlDocument();

			fnCustomRef = Path.Combine(folderRef, engineLib.REF_CUSTOM_NAME);
			// In custom mode, doc_fns, doc_pfr and doc_fss stay null and reload skips them.
			if (!customMode) {
				doc_fns = new XmlDocument();
				doc_pfr = new XmlDocument();
				doc_fss = new XmlDocument();
				doc_fns.Load(fn_fns);
				doc_pfr.Load(fn_pfr);
				doc_fss.Load(fn_fss);
				doc_rs.Load(fn_rs);
			} else {
				doc_rs.Load(fnCustomRef);
			}
			if (!customMode && File.Exists( fnCustomRef )) {
				docCustom = new XmlDocument();
				docCustom.Load(fnCustomRef);


				//временный патч файла rs_custom
				if (docCustom.OuterXml.Contains("<DirFns>")) {
					// A custom file still in the grouped layout, detected by a DirFns element, is
					// rewritten in place as a flat ref root that holds only its DirRS items. Its
					// count is set to their number, so three items give count="3".
					XmlNodeList xlist = docCustom.DocumentElement.SelectNodes("DirRS/item");
					StringBuilder sbItems = new StringBuilder();
					foreach (XmlNode xelem in xlist) {
						sbItems.Append(xelem.OuterXml);
					}
					string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ref count=\"###\" >" + sbItems.ToString() + "</ref>";
					xml = xml.Replace("###", xlist.Count.ToString());
					XmlDocument doc1 = new XmlDocument();
					doc1.LoadXml(xml);
					doc1.Save(fnCustomRef);
					docCustom = doc1;
				}
			}
			reload();
		}

		/// <summary>
		/// загрузка дерева форм
		/// </summary>
		private void reload() {
			listProcInfo.Clear();
			//это все мелкие справочники!
			List<XmlDocument> docLocals = new List<XmlDocument>() { doc_fns, doc_pfr, doc_rs, doc_fss };

			for (int i = 0; i < docLocals.Count; i++) {
				XmlDocument docLocal = docLocals[i];
				if (docLocal == null) continue;
				string nm = DIR_NAMES[i];
				DirGeneric[] darr = engineLib.listDirs.Where(d => d.GetType().Name == nm).ToArray();
				// Throws when no entry in listDirs has this type name.
				DirGeneric dir = darr[0];
				// Every node becomes a ProcInfo, because returning false never stops the walk.
				processNodes(docLocal, (string s1, XmlNode n) => {
					ProcInfo pi = dir.getProcessor();
					pi.init(n);
					listProcInfo.Add(pi);
					return false;
				});
			}


			if (docCustom != null) {
				// Custom nodes are always processed as DirRS entries.
				processNodes(docCustom, (string s1, XmlNode n) => {
					DirGeneric[] darr = engineLib.listDirs.Where(d => d.GetType().Name == "DirRS").ToArray();
					DirGeneric dir = darr[0];

					ProcInfo pi = dir.getProcessor();
					pi.init(n);
					listProcInfo.Add(pi);
					return false;
				});
			}
		}

		public override string ToString() {
			return base.ToString() + ", ProcCount: " + ProcCount;
		}

		/// <summary>
		/// фильтруем по типу справочника
		/// </summary>

		public List<ProcInfo> getProcInfoListByDir(DirGeneric d) {
			// Matches the exact runtime type of Dir, not subclasses.
			List<ProcInfo> res = listProcInfo.Where(p => p.Dir.GetType() == d.GetType()).ToList();
			return res;
		}

		public List<ProcInfo> getProcInfoList() {
			return listProcInfo;
		}


		void processNodes(XmlDocument docLocal, Func<string, XmlNode, bool> act) {
			// Every child of the root must carry a proc attribute, or the whole load throws; a
			// callback returning true stops the walk early.
			foreach (XmlNode node in docLocal.DocumentElement) {
				XmlAttribute attr_proc = node.Attributes["proc"];
				if (attr_proc == null) throw new Exception("Не найден обязательный атрибут proc в узле " + node.OuterXml);
				bool toBreak = act(attr_proc.Value, node);
				if (toBreak) break;
			}
		}


		public int ProcCount {
			get { return listProcInfo.Count; }
		}

		/// <summary>
		/// отыскать по имени файла формы
		/// </summary>
		public ProcInfo getProcByFilename(string s) {
			foreach (ProcInfo pi in listProcInfo) {
				// Only the form filename is lowercased, so callers must pass s in lower case to
				// get a match.
				string ss = pi.getFormFilename().ToLower();
				if (ss == s) return pi;
			}
			return null;
		}


		/// <summary>
		/// отыскать по идентификатору
		/// </summary>
		public List<ProcInfo> getProcsById(string s) {
			List<ProcInfo> res = new List<ProcInfo>();
			foreach (ProcInfo pi in listProcInfo) {
				string ss = pi.getIdentifier();
				string ss1 = pi.getIdentifierOld();
				// A ProcInfo is added once even if both its identifiers equal s.
				if (ss == s) res.Add(pi);
				else if (ss1 == s) res.Add(pi);
			}
			return res;
		}

		/// <summary>
		/// проверить принадлежность формы перечню форм данного справочника
		/// </summary>
		public bool isFormExist(string s) {
			foreach (ProcInfo pi in listProcInfo) {
				if (s == pi.getIdentifier()) return true;
				if (s == pi.getIdentifierOld()) return true;
			}
			return false;
		}


		public void save() {
			// Custom mode writes doc_rs back to the custom file, and normal mode writes it to
			// ref_rs.xml.
			if(customMode) doc_rs.Save(fnCustomRef);
			else doc_rs.Save(fn_rs);
		}




		public void saveCustom() {
			if (docCustom != null)
				docCustom.Save(fnCustomRef);
		}

		/// <summary>
		/// узлы главного справочника РС
		/// </summary>
		public int getRosstatItemsCount() {
			XmlNode nrs = getNodeRS();
			XmlNodeList ndss = nrs.SelectNodes("item");
			return ndss.Count;
		}

		public void createRsNode(List<string> nodesTexts) {
			try {
				string tagname = "ref";
				// Each string must be a well-formed element, because the whole text is parsed; two
				// items give <ref count='2' > with both inside. The new document replaces doc_rs
				// and is saved at once.
				StringBuilder sb = new StringBuilder("<?xml version='1.0' encoding='utf-8'?><" + tagname + string.Format(" count='{0}' >", nodesTexts.Count.ToString()));
				foreach (string s in nodesTexts) {
					sb.AppendLine(s);
				}
				sb.AppendLine("</" + tagname + ">");
				var doc1 = new XmlDocument();
				string xml = sb.ToString();
				doc1.LoadXml(xml);
				doc_rs = doc1;

				save();
			} catch (Exception) {
				throw;
			}
		}

		/// <summary>
		/// узел главного справочника РС
		/// </summary>

		public XmlNode getNodeRS() {

			XmlNode n = doc_rs.DocumentElement;



			return n;
		}

		public XmlNode getNodeRSCustom() {
			string s = engineLib.dirRS.GetType().Name;
			// Requires docCustom, which is loaded only outside custom mode and only when the
			// custom file exists.
			XmlNode n = docCustom.DocumentElement;

			return n;
		}

	public	int checkExist(string xml) {
			XmlNode nrs = getNodeRS();
			XmlNode nvvedi = CommonLib.XmlUtils.getNodeFromText(doc_rs, xml);
			string okudString = CommonLib.XmlUtils.ReadAttr(nvvedi, "okud", null);
			string idf = CommonLib.XmlUtils.ReadAttr(nvvedi, "form", null);
			string idp = CommonLib.XmlUtils.ReadAttr(nvvedi, "idp", null);
			string region = CommonLib.XmlUtils.ReadAttr(nvvedi, "region", "");
			string dateVvedi = CommonLib.XmlUtils.ReadAttr(nvvedi, "date", "");
			// okud, form and idp are required; region and date default to empty.
			if (string.IsNullOrWhiteSpace(okudString) || string.IsNullOrWhiteSpace(idf) || string.IsNullOrWhiteSpace(idp)) {
				throw new Exception(string.Format("Ошибка в окуд, idf или idp, вытащенных из шаблона: [okud: {0}, idf: {1}, idp: {2}]", okudString, idf, idp));
			}

			string query;
			// Without a region, the XPath counts items whose region is absent or empty, so the
			// result can exceed 1.
			if (string.IsNullOrWhiteSpace(region))
				query = string.Format("item[@okud='{0}' and @form='{1}' and @idp='{2}' and @date='{3}' and (not (@region) or @region='')]", okudString, idf, idp, dateVvedi);
			else {
				query = string.Format("item[@okud='{0}' and @form='{1}' and @idp='{2}' and @date='{3}']", okudString, idf, idp, dateVvedi);
				XmlNodeList nlist1 = nrs.SelectNodes(query);
				// With a region, matches on the other four attributes are checked by hand. Items
				// lacking a region attribute are skipped, and the region compare ignores case, so
				// the result is 1 or 0; "msk" matches an item with "MSK".
				foreach (XmlNode xn in nlist1) {
					XmlAttribute xreg = xn.Attributes["region"];
					if (xreg == null) continue;
					else if (xreg.Value.ToLower() == region.ToLower()) return 1;
				}
				return 0;
			}

			XmlNodeList nlist = nrs.SelectNodes(query);
			return nlist.Count;
		}

		/// <summary>
		/// добавление или обновление узла РС + возвращает 0/1 - true if inserted/insert else update
		/// + output info for CustomFormInfo
		/// </summary>
		public int addOrUpdateNodeRosstat(string xml, out EditorPanel.CustomFormInfo cfi) {
			XmlNode nrs = getNodeRS();
			XmlNode nvvedi = CommonLib.XmlUtils.getNodeFromText(doc_rs, xml);
			string okudString = CommonLib.XmlUtils.ReadAttr(nvvedi, "okud", null);
			string idf = CommonLib.XmlUtils.ReadAttr(nvvedi, "form", null);
			string idp = CommonLib.XmlUtils.ReadAttr(nvvedi, "idp", null);
			string region = CommonLib.XmlUtils.ReadAttr(nvvedi, "region", "");
			string dateVvedi = CommonLib.XmlUtils.ReadAttr(nvvedi, "date", "");
			string codeVvedi = CommonLib.XmlUtils.ReadAttr(nvvedi, "code", "");
			if (string.IsNullOrWhiteSpace(okudString) || string.IsNullOrWhiteSpace(idf) || string.IsNullOrWhiteSpace(idp)) {
				throw new Exception(string.Format("Ошибка в окуд, idf или idp, вытащенных из шаблона: [okud: {0}, idf: {1}, idp: {2}]", okudString, idf, idp));
			}
			string query;
			if (string.IsNullOrWhiteSpace(region))
				query = string.Format("item[@okud='{0}' and @form='{1}' and @idp='{2}' and @date='{3}' and (not (@region) or @region='')]", okudString, idf, idp, dateVvedi);
			else {
				// Here region is matched exactly inside the XPath, case included, unlike
				// checkExist.
				query = string.Format("item[@okud='{0}' and @form='{1}' and @idp='{2}' and @date='{3}' and @region='{4}']", okudString, idf, idp, dateVvedi, region);
			}
			XmlNodeList nlist = nrs.SelectNodes(query);
			cfi = new EditorPanel.CustomFormInfo();
			cfi.title = CommonLib.XmlUtils.ReadAttr(nvvedi, "title", null).Trim();
			cfi.okud = okudString;
			cfi.kod = codeVvedi;
			cfi.version = dateVvedi;

			int res = 0;
			// No match appends the node and returns 1, and one match replaces it and returns 0.
			// More than one match logs every matching node and throws without changing the
			// document.
			if (nlist.Count == 0) {
				nrs.AppendChild(nvvedi);
				res = 1;

			} else if (nlist.Count == 1) {
				nrs.ReplaceChild(nvvedi, nlist[0]);
			} else {
				string msg1 = string.Format("найдено больше одного ({0}) узла в справочнике с окуд {1} и идф {2} и idp {3}!", nlist.Count, okudString, idf, idp);
				CommonLib.RennefenLogger.info(msg1);
				CommonLib.RennefenLogger.info("ВЫГРУЖАЕМ УЗЛЫ");
				foreach (XmlNode n1 in nlist) {
					CommonLib.RennefenLogger.info(n1.OuterXml);
				}
				throw new Exception(msg1);
			}

			//обновим количество (общее кол-во уже актуально)
			XmlAttribute atrCount = nrs.Attributes["count"];
			// A missing count attribute is created as 1; an existing one is recomputed from the
			// current item children.
			if (atrCount == null) {
				atrCount = nrs.OwnerDocument.CreateAttribute("count");
				atrCount.Value = "1";
				nrs.Attributes.Append(atrCount);
			} else {
				XmlNodeList ndss = nrs.SelectNodes("item");
				atrCount.Value = ndss.Count.ToString();
			}
			return res;

		}





		public List<ProcInfoRosstat> getFilenameByOkud(string s) {
			// Returns an empty list when no ProcInfoRosstat has exactly this OKUD.
			List<ProcInfoRosstat> lpirs = listProcInfo.Where(a => (a is ProcInfoRosstat) && (a as ProcInfoRosstat).OKUD == s).Select( a=>a as ProcInfoRosstat).ToList();
			return lpirs;
		}
	}}
