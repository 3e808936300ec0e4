/*
 * Maps column indices to the character used to split that column in two, and keeps one common
 * separator. A Profiler is built in one of three ways: from a named XML profile file, from the
 * item children of an XML node, or from a list of CutItem. cutElements takes a row that has
 * already been split and cuts each mapped segment into two columns. save writes the panel string,
 * the separator and the map to the profile file, in the layout that load reads back. For duplicate
 * indices, the first symbol is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace csv_parser_lib.classes
{
    /// <summary>
    /// Профиль разбиения колонок строк, загружаемый из xml-файла.
    /// Кроме мапы колонок хранит и общий разделитель - separatorCommon.
    /// </summary>
    public class Profiler
    {
        /// <summary>
        /// существует ли xml-файл этого профиля
        /// </summary>
        /// <param name="profName"></param>
        /// <returns></returns>
        public static bool isProfileExists(string profName)
        {
            // The name goes through getProfileFullName, so NDS_10_profile and NDS_11_profile both
            // check the shared file.
            string path = getProfileFullName(profName);
            return File.Exists(path);
        }

        /// <summary>
        /// Only the string constructor sets this; otherwise showProfile prints it empty.
        /// </summary>
        private string profName = ""; // данные этого профиля

        /// <summary>
        /// В мапе - то, что по каждой колонке .. и символ, по которому ее разбивать.
        /// </summary>
        private Dictionary<int, char> map = new Dictionary<int, char>();

        // максимальный индекс колонки, загруженный из узлов item
        private int maxInd = 0;
        /// <summary>
        /// Ругался ли он на плохие разделители при парсинге
        /// </summary>
        private bool wrongDividers = false;

        public Profiler(string prof)
        {
            profName = prof;
            loadByProfilename(prof);
        }

        /// <summary>
        /// maxInd is set by loadItemsFromNode. recoverString stays null, because no file is read
        /// here.
        /// </summary>
        public Profiler(XmlNode itemsOwnerNode, char sepCmn)
        {
            separatorCommon = sepCmn;
            map = new Dictionary<int, char>();
            loadItemsFromNode(itemsOwnerNode);
        }

        /// <summary>
        /// addInfo is unboxed straight to char, so it must hold a boxed char or the cast throws.
        /// maxInd stays 0 for this constructor.
        /// </summary>
        public Profiler(List<CutItem> ciList, object addInfo)
        {
            separatorCommon = (char)addInfo;
            map = new Dictionary<int, char>();
            foreach (var v in ciList)
            {
                if (!map.ContainsKey(v.index))
                    map.Add(v.index, v.symbol);
            }
        }

        public bool WrongDividers
        {
            get { return wrongDividers; }
        }

        /// <summary>
        /// добавляет к мапе индекс + символ, если его там нет.
        /// </summary>
        /// <param name="index1"></param>
        /// <param name="symb"></param>
        public void addItem(int index1, char symb)
        {
            if (!map.ContainsKey(index1))
                map.Add(index1, symb);
        }

        private void loadByProfilename(string prof)
        {
            string path = getProfileFullName(prof);
            load(path);
        }

        /// <summary>
        /// строка восстановления панелей (первый атрибут корня профиля)
        /// </summary>
        public string recoverString
        {
            get;
            set;
        }

        public char separatorCommon
        {
            get;
            set;
        }

        /// <summary>
        /// загружает профиль из xml-файла
        /// </summary>
        /// <param name="s"></param>
        public void load(string s)
        {
            var xmlDoc = new XmlDocument();

            xmlDoc.Load(s);
            // Root attributes are read by position: the first must be the panels string and the
            // second the common separator. save writes them in that order. The second attribute
            // must be non-empty, because only its first character is used.
            recoverString = xmlDoc.DocumentElement.Attributes[0].Value;

            var ss = xmlDoc.DocumentElement.Attributes[1].Value;
            separatorCommon = ss[0];

            // The map is recreated so that reloading replaces the old columns instead of merging
            // with them.
            map = new Dictionary<int, char>();
            XmlNode cols = xmlDoc.DocumentElement;
            loadItemsFromNode(cols);
        }

        private void loadItemsFromNode(XmlNode itemsOwnerNode)
        {
            List<int> li = new List<int>();
            foreach (XmlNode v in itemsOwnerNode.SelectNodes("item"))
            {
                // Each item needs index and symbol attributes. char.Parse accepts only a
                // one-character symbol.
                int ind = int.Parse(v.Attributes["index"].Value);
                char symbol = char.Parse(v.Attributes["symbol"].Value);
                if (!map.ContainsKey(ind))
                {
                    map.Add(ind, symbol);
                    li.Add(ind);
                }
            }

            // maxInd changes only when at least one new index was added. For example, indices 5,
            // 2, 7 sort to 2, 5, 7, which gives 7.
            if (li.Count > 0)
            {
                li.Sort();
                maxInd = li[li.Count - 1];
            }
        }

        /// <summary>
        /// мапа в виде строки: индекс:символ, через |
        /// </summary>
        public string CutMap
        {
            get
            {
                var sList = new List<string>();
                foreach (var v in map)
                {
                    sList.Add(v.Key + ":" + v.Value.ToString());
                }
                // For example, the map {2:'-', 5:'/'} yields "2:-|5:/", in the dictionary's
                // enumeration order.
                return string.Join("|", sList.ToArray());
            }
        }

        /// <summary>
        /// внут. метод - оформляющий передаваемый массив как строку
        /// </summary>
        /// <param name="i"></param>
        /// <param name="sarr"></param>
        /// <returns></returns>
        private string getIndexedErrString(int i, string[] sarr)
        {
            char separt = ';';
            // The segments are always shown joined by ';', whatever separator split the row.
            return string.Format(" Индекс сегмента: {0}, начальная строка (разделитель={1}): {2}", i, separt, String.Join(separt.ToString(), sarr));
        }

        public int MaxIndice
        {
            get
            {
                return maxInd;
            }
        }

        public string[] cutElements(string[] sarr, char parentSep, char alterSep)
        {
            // With an empty map, the same array instance is returned and wrongDividers keeps its
            // previous value.
            if (map.Count == 0) return sarr;
            wrongDividers = false;
            string[] sarr1 = sarr;

            List<string> liString = new List<string>();
            // каждый сегмент из мапы разрезается по своему символу
            for (int j = 0; j < sarr1.Length; j++)
            {
                if (map.ContainsKey(j))
                {
                    char symb = map[j];
                    // The parent separator has already split the row, so it cannot appear inside a
                    // segment. In that case the alternative separator is used.
                    if (parentSep == symb)
                    {
                        symb = alterSep;
                    }
                    string[] sarr2 = sarr1[j].Split(symb);
                    if (sarr2.Length > 2)
                    {
                        // With more than two parts, only the first part is trimmed, and the rest
                        // keeps everything after the first symbol. For example, "a-b-c" on '-'
                        // becomes "a" and "b-c".
                        liString.Add(sarr2[0].Trim());
                        string s = sarr1[j];
                        int cut = s.IndexOf(symb);
                        liString.Add(s.Substring(cut + 1));
                    }
                    if (sarr2.Length == 2)
                    {
                        liString.Add(sarr2[0].Trim());
                        liString.Add(sarr2[1].Trim());
                    }

                    // When the symbol is absent, an empty column is appended, so every mapped
                    // index always yields exactly two output columns.
                    if (sarr2.Length == 1)
                    {
                        liString.Add(sarr2[0].Trim());
                        // --- для того чтоб на каждый выпадающий был ровно 1 столбец в Grid`e
                        liString.Add("");
                    }

                    if (sarr2.Length == 0)
                    {
                        string s = getIndexedErrString(j, sarr);
                        throw new Exception("ошибка извлечения данных из сегмента строки. " + s);
                    }
                }
                else
                {
                    liString.Add(sarr1[j]);
                }
            }
            // The output length is the input length plus the number of mapped indices below it.
            // For example, 4 segments with map {1:'-'} give 5 columns.
            return liString.ToArray();
        }

        public static string getProfileFullName(string prName)
        {
            // Both NDS_10 and NDS_11 profiles read and write one shared file.
            if (prName == "NDS_10_profile" || prName == "NDS_11_profile")
                prName = "NDS_10_11_profile";
            // Profiles live in a folder under the application startup directory, named by
            // engine.APP_FOLDER_NAME.
            return Path.Combine(Application.StartupPath, engine.APP_FOLDER_NAME, prName + ".xml");
        }

        /// <summary>
        /// сохраняет профиль (панели, общий разделитель и мапу) в xml-файл
        /// </summary>
        /// <param name="profName"></param>
        /// <param name="listLogic"></param>
        public void save(string profName, List<LogicItem> listLogic)
        {
            // Each LogicItem string is joined with '|'. For example, items (1,'x') and (0,';')
            // give "Truex|False;".
            string recover
                = string.Join(LogicItem.splitter.ToString(), listLogic);

            string path = getProfileFullName(profName);
            // The attribute order here matters, because load reads panels and commonChar by
            // position, not by name.
            var rood =
                    new XElement("rood",
                        new XAttribute("panels", recover),
                        new XAttribute("commonChar", separatorCommon.ToString()));

            foreach (var v in map)
            {
                // Each map entry becomes an item element with index and symbol attributes, which
                // loadItemsFromNode reads back.
                rood.Add(new XElement("item",
                        new XAttribute("index", v.Key.ToString()),
                        new XAttribute("symbol", v.Value.ToString())));
            }

            // Any existing profile file at that path is overwritten.
            rood.Save(path);
        }

        internal string showProfile()
        {
            List<string> lis = new List<string>();
            foreach (var v in map)
            {
                lis.Add(v.Key + ":" + v.Value);
            }
            return ("профиль: " + profName + " " + string.Join(" | ", lis.ToArray()));
        }
    }
}
