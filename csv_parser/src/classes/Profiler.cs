/*
 * Holds a split map from zero-based field index to separator character and uses it to widen a row
 * of fields, each mapped field becoming two. The map comes from a profile XML file under the
 * application folder, from an XML node with item children, or from a list of CutItem; the file
 * form also supplies recoverString and separatorCommon. cutElements applies the map and records a
 * rejected row in WrongDividers, while save writes the map back in the layout that load reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using csv_parser.forms;

namespace csv_parser.classes
{
    public class Profiler
    {
        private string aq;

        private char ar;

        public static bool isProfileExists(string profName)
        {
            string fullname = getProfileFullName(profName);
            return File.Exists(fullname);
        }

        private string profName = "";
        
        private Dictionary<int, char> map = new Dictionary<int, char>();

        private int maxInd = 0;

        private bool wrongDividers = false;

        public Profiler(string prof)
        {
            profName = prof;
            loadByProfilename(prof);
        }

        public Profiler(XmlNode itemsOwnerNode, char sepCmn)
        {
            separatorCommon = sepCmn;
            map = new Dictionary<int, char>();
            loadItemsFromNode(itemsOwnerNode);
        }

        /// <summary>
        /// addInfo must be a boxed char, otherwise the cast throws InvalidCastException; a repeated
        /// index keeps its first symbol, and MaxIndice stays 0 because only loadItemsFromNode sets
        /// it.
        /// </summary>
        public Profiler(List<CutItem> ciList, object addInfo)
        {
            separatorCommon = (char)addInfo;
            map = new Dictionary<int, char>();
            foreach (CutItem ci in ciList)
            {
                if (!map.ContainsKey(ci.index))
                    map.Add(ci.index, ci.symbol);
            }
        }

        public bool WrongDividers
        {
            get {
                return wrongDividers;
            }
        }
        
        public void addItem(int index1, char symb)
        {
            if (!map.ContainsKey(index1))
                map.Add(index1, symb);
        }

        private void loadByProfilename(string prof)
        {
            string fullname = getProfileFullName(prof);
            load(fullname);
        }

        public string recoverString
        {
            get { return aq; }
            set { aq = value; }
        }

        public char separatorCommon
        {
            get { return ar; }
            set { ar = value; }
        }

        public void load(string s)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(s);
            
            // Attributes are read by position, so the root must carry the panel string first and
            // the common separator second, as save writes them; an empty second attribute makes
            // sepCmn[0] throw.
            recoverString = doc.DocumentElement.Attributes[0].Value;
            string sepCmn = doc.DocumentElement.Attributes[1].Value;
            separatorCommon = sepCmn[0];

            map = new Dictionary<int, char>();
            XmlNode rootNode = doc.DocumentElement;
            loadItemsFromNode(rootNode);
        }

        private void loadItemsFromNode(XmlNode itemsOwnerNode)
        {
            // Only direct item children count; index must parse as int and symbol must be exactly
            // one character, else a FormatException ends the load. A repeated index keeps its
            // first symbol, and indices 5, 2, 9 give MaxIndice 9.
            XmlNodeList xnl = itemsOwnerNode.SelectNodes("item");
            var lstInds = new List<int>();
            foreach (XmlNode node in xnl)
            {
                int ind = int.Parse(node.Attributes["index"].Value);
                char chr = char.Parse(node.Attributes["symbol"].Value);
                if (!map.ContainsKey(ind))
                {
                    map.Add(ind, chr);
                    lstInds.Add(ind);
                }
            }
            //find maximal index
            if (lstInds.Count > 0)
            {
                lstInds.Sort();
                maxInd = lstInds[lstInds.Count-1];
            }
        }

        public string CutMap
        {
            get
            {
                List<string> lstStr = new List<string>();
                foreach(var item in map)
                {
                    // A map holding 1 to '-' and 4 to '/' gives "1:-|4:/".
                    lstStr.Add(item.Key+":"+item.Value);
                }
                return String.Join("|", lstStr.ToArray());
            }
        }

        private string getIndexedErrString(int i, string[] sarr)
        {
          // This local shadows the separatorCommon property, so the message always joins the
          // original fields with ';'.
          char separatorCommon = ';';
          return String.Format(" Индекс сегмента: {0}, начальная строка (разделитель={1}): {2}", i,
            separatorCommon, String.Join(separatorCommon.ToString(), sarr));
            
        }

        public int MaxIndice
        {
            get
            {
                return maxInd;
            }
        }

        /// <summary>
        /// Map indices refer to positions in the input, not the output, and indices past its end
        /// are ignored; unmapped fields are copied unchanged, while mapped ones are split and both
        /// halves trimmed. When the mapped separator equals parentSep, the separator that produced
        /// sarr, alterSep is used instead. ["a","12-3","b"] with map {1:'-'} gives
        /// ["a","12","3","b"]; a field with no separator gives its text plus an empty string, so
        /// each mapped field adds exactly one column.
        /// </summary>
        public string[] cutElements(string[] sarr, char parentSep, char alterSep)
        {
            wrongDividers = false;
            string[] sar1 = sarr;
            List<string> lstRes = new List<string>();
            for (int n = 0; n < sar1.Length; n++)
            {
                // if there is element with n-th index we'll delete it and make 2 new elements instead
                if (map.ContainsKey(n))
                {
                    char currSplit = map[n];
                    if (parentSep == currSplit)
                    {
                        currSplit = alterSep;
                    }
                    string[] ss = sar1[n].Split(currSplit);

                    // Three or more parts cannot fit two columns, so the row is rejected and
                    // WrongDividers stays true until the next call.
                    if (ss.Length > 2)
                    {
                        string x = getIndexedErrString(n, sarr);
                        string ax = ProfilePanel.getStringOrSpaceWordByChar(currSplit);
                        wrongDividers = true;
                        throw new ExceptionWrongDividers
                          ("В ячейке, предназначенной для автоматической разбивки, не может быть больше 2 элементов с разделителем [" + ax + "]!\r\n" + x);
                    }

                    if (ss.Length == 2)
                    {
                        lstRes.Add(ss[0].Trim());
                        lstRes.Add(ss[1].Trim());
                    }

                    if (ss.Length == 1)
                    {
                        lstRes.Add(ss[0].Trim());
                        lstRes.Add("");
                    }

                    if (ss.Length == 0)
                    {
                        string x = getIndexedErrString(n, sarr);
                        throw new Exception("ошибка извлечения данных из сегмента строки. " + x);
                    }
                }

                else
                {
                    lstRes.Add(sar1[n]);
                }
            }

            return lstRes.ToArray();
        }

        public static string getProfileFullName(string prName)
        {
            // engine.APP_FOLDER_NAME names the folder under the application's startup directory,
            // and the file name is prName plus .xml.
            return Path.Combine(Application.StartupPath, engine.APP_FOLDER_NAME, prName+".xml");
        }

        public void save(string profName, List<LogicItem> listLogic)
        {
            // Each LogicItem contributes its ToString text, joined with '|', to the panels
            // attribute; maxInd is not saved and is recomputed on load.
            string panelSettings = string.Join<LogicItem>(LogicItem.splitter.ToString(), listLogic.ToArray());
            string fullname = getProfileFullName(profName);

            XElement root1 = new XElement("rood",
                    new XAttribute("panels", panelSettings),
                    new XAttribute("commonChar", separatorCommon.ToString()));
            foreach (var item in map)
            {
                root1.Add(
                    new XElement("item",
                      new XAttribute("index", item.Key.ToString()),
                      new XAttribute("symbol", item.Value.ToString())));
            }
            root1.Save(fullname);
        }

        internal string showProfile()
        {
            List<string> lstStr = new List<string>();
            foreach (var item in map)
            {
              lstStr.Add(item.Key + ":" + item.Value);
            }

            return "профиль: "+profName+" "+String.Join(" | ", lstStr.ToArray());
        }

    }
}
