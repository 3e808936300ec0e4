/*
 * Holds extra per-form settings and round-trips them through an XML file: an alias map, overrides
 * for restricts, lists of trail restricts keyed by path, scroll marks, two path strings and every
 * property tagged MyExtraProp. load parses the file into a retained XmlDocument and fills the
 * maps, fields and tagged properties from it; between load and save the editor changes the maps
 * through the add and save methods and reads them through the get methods. save writes all of this
 * state back under a root element, and resetOnNewDoc clears only the marks and path fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using CommonLib;

namespace WpfFormsLib.classes.editor
{
    public class ExtraProcessor //пакеты функциональности xsd формы
    {
        /// <summary>
        /// When the tag is absent res is left unchanged, so the field keeps whatever value it had
        /// before load.
        /// </summary>
        void loadOneElem(XmlDocument doc, String tag, ref String res)
        {
            XmlNode n = doc.DocumentElement.SelectSingleNode(tag);
            if (n != null)
            {
                res = n.InnerText;
            }
        }

        /// <summary>
        /// Tagged properties are matched to XML elements by property name, so renaming one changes
        /// the element it reads and writes.
        /// </summary>
        [MyExtraProp]
        public string PfrRefLastDir { get; set; } = "";
        [MyExtraProp]
        public string PfrRefIndex { get; set; } = "";
        [MyExtraProp]
        public string PfrRefColumn { get; set; } = "";

        /// <summary>
        /// -1 is the value resetOnNewDoc restores, meaning no mark is selected.
        /// </summary>
        public int curMarkIndex = -1;
        public List<MarkInfo> listMark = new List<MarkInfo>();
        public String WayToOnlineUpload = "";
        public String WayFolderSourceDocs = "";

        /// <summary>
        /// Kept as a field because loadDic reads from it; loadDic therefore works only after
        /// LoadXml has filled it.
        /// </summary>
        XmlDocument doc = new XmlDocument();

        Dictionary<String, String> mapAliases = new Dictionary<string, string>(); //алиасы для быстрых элементов
        Dictionary<String, String> mapOwnRestricts = new Dictionary<string, string>(); //маппа, по которой ниже перезаписываются
        Dictionary<String, List<String>> mapTrails = new Dictionary<string, List<string>>(); //след рестриктов (по ключу - след, по значению - куда)

        /// <summary>
        /// Scans the public properties of the runtime type and keeps each one carrying
        /// MyExtraPropAttribute; load and save both rely on this list to map properties to element
        /// names.
        /// </summary>
        List<PropertyInfo> getProps()
        {
            List<PropertyInfo> l = new List<PropertyInfo>();
            var props = this.GetType().GetProperties();
            foreach (PropertyInfo p in props)
            {
                var attrs = p.GetCustomAttributes(true);
                foreach (var t in attrs)
                {
                    MyExtraPropAttribute a = t as MyExtraPropAttribute;
                    if (a != null) l.Add(p);
                }
            }

            return l;
        }

        internal void load(String fn)
        {
            String s = File.ReadAllText(fn, Encoding.UTF8);
            // The first character of the text is dropped before parsing, so the XML has to begin
            // at the second character of the file.
            s = s.Substring(1);
            // With no resolver, LoadXml does not fetch external resources such as DTDs.
            doc.XmlResolver = null;
            doc.LoadXml(s);
            loadDic(mapAliases, "aliases/alias");
            loadDic(mapOwnRestricts, "restricts/alias");

            // The trail map is cleared first, so load replaces the previous trails instead of
            // merging with them.
            mapTrails.Clear();
            XmlNodeList trailsAll = doc.DocumentElement.SelectNodes("trails/trail");
            foreach (XmlNode n in trailsAll)
            {
                // Every trail needs a key attribute, or reading .Value throws; a repeated key
                // makes Add throw.
                String key = n.Attributes["key"].Value;
                List<String> entries = new List<string>();
                XmlNodeList l = n.SelectNodes("value");
                foreach (XmlNode n1 in l)
                {
                    entries.Add(n1.InnerText);
                }

                mapTrails.Add(key, entries);
            }


            //дополнительная информация
            //пфр
            loadOneElem(doc, "online_way", ref WayToOnlineUpload);
            loadOneElem(doc, "folder_src", ref WayFolderSourceDocs);


            //дополнительная информация (может дальше и переопределять...)
            List<PropertyInfo> props = getProps();
            // SetValue assigns the element's text, so tagged properties must be strings; missing
            // elements leave the current value.
            foreach (PropertyInfo p in props)
            {
                XmlNode n = doc.DocumentElement.SelectSingleNode(p.Name);
                if (n != null)
                {
                    p.SetValue(this, n.InnerText, null);
                }
            }


            //загрузка закладок
            listMark.Clear();
            XmlNodeList marksList = doc.DocumentElement.SelectNodes("marks/mark");
            foreach (XmlNode nm in marksList)
            {
                String razdelTag = XmlUtils.ReadAttr(nm, "razdel");
                String offsetStr = XmlUtils.ReadAttr(nm, "offset");
                // The offset is parsed with the current culture and must be present and numeric,
                // or Parse throws.
                MarkInfo m = new MarkInfo() { razdelTag = razdelTag, offset = Double.Parse(offsetStr) };
                listMark.Add(m);
            }
        }


      

        public void save(String fn)
        {
            // Elements are written as aliases, restricts, trails, marks, the two paths and then
            // the tagged properties; load finds each one by its path under the root, so their
            // order does not matter when reading.
            String res = CommonLib.XmlUtils.procXml("root", true, Encoding.UTF8, (w) =>
            {



                //записываем алиасы
                writeDic(w, mapAliases, "aliases", "alias");

                //записываем переопределения рестриктов главного шаблона
                writeDic(w, mapOwnRestricts, "restricts", "alias");

                //записываем рестрикты каждого очередного шага
                w.WriteStartElement("trails");
                foreach (KeyValuePair<string, List<string>> k in mapTrails)
                {
                    w.WriteStartElement("trail");
                    w.WriteAttributeString("key", k.Key);
                    foreach (String s in k.Value)
                    {
                        w.WriteStartElement("value");
                        w.WriteString(s);
                        w.WriteEndElement();
                    }

                    w.WriteEndElement();
                }

                w.WriteEndElement();


                //закладки для скроллинга
                w.WriteStartElement("marks");
                foreach (MarkInfo m in listMark)
                {
                    w.WriteStartElement("mark");
                    w.WriteAttributeString("razdel", m.razdelTag);
                    // The cast truncates, so an offset of 12.7 is saved as "12" and comes back as
                    // 12 after reload.
                    w.WriteAttributeString("offset", ((int)m.offset).ToString());
                    w.WriteEndElement();
                }

                w.WriteEndElement();

                //пфр 
                writeOneValue(w, "online_way", WayToOnlineUpload);
                writeOneValue(w, "folder_src", WayFolderSourceDocs);



                //сохраняем допинформацию
                List<PropertyInfo> props = getProps();
                foreach (PropertyInfo p in props)
                {
                    w.WriteStartElement(p.Name);
                    // ToString is called directly, so a tagged property must not be null at save
                    // time, unlike the path fields, which writeOneValue turns into empty text.
                    String val = p.GetValue(this, null).ToString();
                    w.WriteString(val);
                    w.WriteEndElement();
                }
            });
            File.WriteAllText(fn, res, Encoding.UTF8);
        }

        private void writeOneValue(XmlTextWriter w, string tag, string val)
        {
            // A null value is written as an empty element, so the next load reads back an empty
            // string rather than null.
            if (val == null) val = "";
            w.WriteStartElement(tag);
            w.WriteString(val);
            w.WriteEndElement();
        }

        /// <summary>
        /// Only the marks, the mark index and the two paths are reset; the alias, restrict and
        /// trail maps and the tagged properties keep their values.
        /// </summary>
        public void resetOnNewDoc()
        {
            listMark.Clear();
            curMarkIndex = -1;
            WayToOnlineUpload = "";
            WayFolderSourceDocs = "";
        }

        /// <summary>
        /// Clears the target map and refills it from the nodes at the given path; each node needs
        /// key and value attributes, and a repeated key makes Add throw.
        /// </summary>
        void loadDic(Dictionary<String, String> map1, String path)
        {
            XmlNodeList alliases = doc.DocumentElement.SelectNodes(path);
            map1.Clear();
            foreach (XmlNode n in alliases)
            {
                String key = n.Attributes["key"].Value;
                String val = n.Attributes["value"].Value;
                map1.Add(key, val);
            }
        }

        void writeDic(XmlTextWriter w, Dictionary<String, String> map1, String s1, String s2)
        {
            w.WriteStartElement(s1);
            foreach (KeyValuePair<string, string> k in map1)
            {
                w.WriteStartElement(s2);
                w.WriteAttributeString("key", k.Key);
                w.WriteAttributeString("value", k.Value);
                w.WriteEndElement();
            }

            w.WriteEndElement();
        }

        /// <summary>
        /// The first alias stored for a path wins: a second call with the same pathOfFake returns
        /// false and leaves the existing schema path in place.
        /// </summary>
        internal bool saveAlias(String pathOfFake, String pathInShema)
        {
            if (!mapAliases.ContainsKey(pathOfFake))
            {
                mapAliases.Add(pathOfFake, pathInShema);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Returns null when no alias exists, so callers must test for null.
        /// </summary>
        internal String getShemaPath(String find)
        {
            if (mapAliases.ContainsKey(find))
            {
                String s = mapAliases[find];
                return s;
            }
            else return null;
        }



        /// <summary>
        /// Unlike saveAlias, this overwrites: the final assignment runs on every call, so the most
        /// recent p is kept whether or not the key existed.
        /// </summary>
        internal void addOwnRestrict(String xp, String p)
        {
            if (!mapOwnRestricts.ContainsKey(xp))
            {
                mapOwnRestricts.Add(xp, p);
            }

            mapOwnRestricts[xp] = p;
        }

        /// <summary>
        /// Returns the stored list itself, so changes the caller makes to it change the map and are
        /// written out by save; a missing key gives null.
        /// </summary>
        public List<string> getTrailRestricts(string k)
        {
            if (mapTrails.ContainsKey(k)) return mapTrails[k];
            else return null;
        }

        internal string getOwnRestrictByFakePath(string xp)
        {
            if (mapOwnRestricts.ContainsKey(xp)) return mapOwnRestricts[xp];
            else return null;
        }

        /// <summary>
        /// Appends without checking for duplicates: calling it twice with ("a", "x") leaves ["x",
        /// "x"] under "a".
        /// </summary>
        internal void addTrailRestrict(String xp, String p)
        {
            if (mapTrails.ContainsKey(xp))
            {
                mapTrails[xp].Add(p);
            }
            else
            {
                List<String> l = new List<string>();
                l.Add(p);
                mapTrails.Add(xp, l);
            }
        }
    }
}
