/*
 * Holds one postal address and converts it between several forms: an XML element with one
 * attribute per property, a positional string array, a dictionary of address-service fields, a
 * semicolon-joined line, and value and header arrays for spreadsheet export. Most of these
 * conversions go through runProps, which walks the property names in listProps in their fixed
 * order and then Descr. That order therefore decides array positions, header order and attribute
 * order. Only properties whose first attribute is an AdrAttribute take part in the array
 * constructor and in the header and value lists, which keeps those three aligned by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Windows;

namespace WpfFormsLib.classes.nabivalka.abn
{
    public class AddrItem
    {
        public const string COUNTRY_CODE = "CountryCode";
        public const string COUNTRY = "Country";

        /// <summary>
        /// Calls act with each property named in listProps, in list order, passing its current
        /// value. Names with no matching public property, or with no setter, are skipped. Descr is
        /// handled last, outside the list, so every reader and writer that goes through runProps
        /// also sees the description.
        /// </summary>
        void runProps(Action<PropertyInfo, object> act)
        {
            PropertyInfo pi;
            foreach (string name in listProps) {
                pi = typeof(AddrItem).GetProperty(name);
                if (pi == null) continue;
                if (!pi.CanWrite)
                {
                    continue;
                }
                object val = pi.GetValue(this, null);
                act(pi, val);
            }
            //обработаем еще desc
            pi = typeof(AddrItem).GetProperty("Descr");
            object val1 = pi.GetValue(this, null);
            act(pi, val1);
        }
        
        /// <summary>
        /// порядок в pipe для headers
        /// </summary>
        public static List<string> listProps = new List<string> {
                COUNTRY_CODE
            , COUNTRY
            , "Index","KodReg","District","City","NaselPunkt","Street","Home","Korpus","Flat"
            , "PlaniStru","StroeLiter","guid"
        };

        /// <summary>
        /// дынные идут от ФИАС, извлекается из тега Object
        /// </summary>
        [Adr("GUID (Заполняется только при выборе через ФИАС)",36,"","",false,null,-1,true)]
        [AdrReadonly]
        public string guid { get; set; } = "";
     

        /// <summary>
        /// Kept apart from the properties and from runProps, so it is neither serialized nor
        /// exported; only setAoGuid sets it.
        /// </summary>
        string aoguid = null;

        /// <summary>
        /// конструктор по умолчанию - юридический адрес
        /// </summary>
        public AddrItem() {
            
            Descr = "Юридический";
        }
        /// <summary>
        /// чтение из узла
        /// </summary>
        /// <param name="node"></param>
        public AddrItem(XmlNode node) : this()
        {
            // Calling this() first makes Descr start as the legal-address text; a Descr attribute
            // on the node replaces it. Each property whose same-named attribute exists is set: a
            // bool-typed property is parsed with bool.Parse, and every other property receives the
            // attribute text unchanged. Missing attributes leave the property null.
            runProps((n,v) =>
            {
                XmlAttribute q = node.Attributes[n.Name];
                if (q != null)
                {
                    var val = q.Value;
                    //взять тип
                    object v1;
                    if (n.PropertyType == typeof(bool))
                    {
                        v1 = bool.Parse(val);
                    }
                    else v1 = val;
                    n.SetValue(this, v1, null);
                }
            });             

        }
        /// <summary>
        /// конструктор из массива - порядок по listProps
        /// </summary>
        /// <param name="resArr"></param>
        public AddrItem(string[] resArr)
        {
            // This constructor does not call this(), so Descr stays null. The index i advances
            // only on properties that carry an AdrAttribute, so CountryCode and Descr take no
            // slot. resArr[0] goes to Country, resArr[1] to Index, and so on through guid at
            // resArr[12]. Values past those slots are ignored, and a shorter array leaves the
            // remaining properties null.
            int i = 0;
            runProps((pi, o) =>
            {
                var atr = getAtrib(pi);
                if (atr!=null) {
                    if (i > resArr.Length-1) return;
                    pi.SetValue(this, resArr[i], null);
                    i++;
                }
                
            });
        }

        /// <summary>
        /// Logs a header line, then every key=value pair of the incoming map on its own line.
        /// </summary>
        void logAddr(Dictionary<string,string> map) {
            engineLib.log("адрес от фиаса:",false);
            StringBuilder sb = new StringBuilder();
            foreach (var kvp in map)
            {
                sb.AppendLine(kvp.Key+"="+kvp.Value);
            }
            engineLib.log(sb.ToString(),false);
        }

        /// <summary>
        /// заполнение из словаря
        /// </summary>
        /// <param name="map"></param>
        public void fillFromDic(Dictionary<string,string> map)
        {
            // Overwrites the address parts from the address-service map; getVal turns each missing
            // key into an empty string. Country, CountryCode, Flat and Descr are left as they
            // were.
            logAddr(map);

            KodReg = getVal(map, "RegCode");
            Index = getVal(map, "Index");
            Home = getVal(map, "House");
            Street = getVal(map, "L8");
            Korpus = getVal(map, "Build");
            City = getVal(map, "L5");
            NaselPunkt = getVal(map, "L6");
            // District prefers L2 and falls back to L14; with neither key present it is emptied,
            // and with both present L14 is ignored.
            if (map.ContainsKey("L2")) {
                District = map["L2"];
            }
            else if(map.ContainsKey("L14")) {
                District = map["L14"];
            }
            else District = "";

            Oktmo = getVal(map, "OKTMO");
            guid = getVal(map, "GUID");
            PlaniStru = getVal(map, "L7");
            StroeLiter = getVal(map, "Struct");
        }

        public string getGuid() {
            return guid;
        }

        public string Oktmo { get; set; }

        /// <summary>
        /// Returns map[k], or an empty string rather than null when the key is absent.
        /// </summary>
        string getVal(Dictionary<string,string> map,string k)
        {
            if (map.ContainsKey(k)) return map[k];
            else return "";
        }

        /// <summary>
        /// код страны
        /// </summary>
        public string CountryCode { get; set; }
        /// <summary>
        /// страна - только для спит
        /// </summary>
        [Adr("Страна", 50, "", "",false,"oksm")]
        public string Country { get; set; }
        /// <summary>
        /// индекс
        /// </summary>
        [Adr("Индекс", 6, @"\d{6}", "Почтовый индекс должен состоять из 6 цифр", true)]        
        public string Index { get; set; }
        /// <summary>
        /// код региона
        /// </summary>
        [Adr("Код региона", 2, @"\d{2}", "Код региона должен быть двухзначным числом", false)]
        public string KodReg { get; set; }
        /// <summary>
        /// район
        /// </summary>
        [Adr("Район", 50, "", "", false)]
        public string District { get; set; }
        /// <summary>
        /// город
        /// </summary>
        [Adr("Город", 50, "", "", false)]
        public string City { get; set; }
        /// <summary>
        /// населенный пункт
        /// </summary>
        [Adr("Населенный пункт", 50, "", "", false)]
        public string NaselPunkt { get; set; }
        /// <summary>
        /// улица
        /// </summary>
        [Adr("Улица", 50, "", "", false)]
        public string Street { get; set; }
        /// <summary>
        /// дом
        /// </summary>
        [Adr("Дом", 20, "", "", true)]
        public string Home { get; set; }
        /// <summary>
        /// корпус
        /// </summary>
        [Adr("Корпус", 20, "", "", true)]
        public string Korpus { get; set; }
        /// <summary>
        /// квартира
        /// </summary>
        [Adr("Квартира", 20, "", "", true)]
        public string Flat { get; set; }

        /// <summary>
        /// планировочная структура
        /// </summary>
        [Adr("Планировочная структура", 100, "", "",false,null,-1,true)]
        public string PlaniStru { get; set; }
        /// <summary>
        /// литер
        /// </summary>
        [Adr("Литер", 3, "", "", true)]
        public string StroeLiter { get; set; }
        /// <summary>
        /// устанавливается, когда выбран через ФИАС, пригождается для получения родительского элемента
        /// </summary>
        /// <param name="s"></param>
        public void setAoGuid(string s)
        {
            aoguid = s;
        }
        public string getAoGuid() { return aoguid; }

        public bool IsSame { get; set; }

        /// <summary>
        /// Windows-1251 Cyrillic code page, looked up again on every access.
        /// </summary>
        public static Encoding Enc { get { return Encoding.GetEncoding(1251); } }

        public string serialize()
        {
            // The writer encodes with the same code page the bytes are decoded with below. Flush
            // and Close must run before ms.ToArray so that all buffered output is in the stream.
            MemoryStream ms = new MemoryStream();
            XmlTextWriter w = new XmlTextWriter(ms, Enc);

            writeToXmlStream(w);
            w.Flush();
            w.Close();
            return Enc.GetString(ms.ToArray());
        }

        /// <summary>
        /// запись в рабочий поток
        /// </summary>
        /// <param name="w"></param>
        public void writeToXmlStream(XmlTextWriter w)
        {
            // Writes one addr element whose attributes are named after the properties, in
            // listProps order followed by Descr. Null values are left out and the others are
            // trimmed, which is the shape the XmlNode constructor reads back.
            w.WriteStartElement("addr");

            runProps((n, v) =>
            {
                if (v != null) {
                    w.WriteAttributeString(n.Name, v.ToString().Trim());
                }                
            });

            w.WriteEndElement();
        }

        /// <summary>
        /// Описание адреса (Фактический или юридический)
        /// </summary>
        public string Descr { get; set; }

        public string AdrOneLine
        {
            get
            {
                string s = getOneString();
                return s;
            }
        }

        internal string getOneString()
        {
            List<string> lst = new List<string>();
            // Collects every non-null value except Descr and CountryCode, in listProps order, and
            // joins them with semicolons. Empty strings still count. Example: Index '101000' and
            // City 'Москва', guid at its default '' and all else null gives '101000;Москва;'.
            runProps((p,o) => {
                if (o != null)
                {
                    if (p.Name == "Descr" || p.Name == COUNTRY_CODE) return;
                    lst.Add(o.ToString());
                }
            });

            return string.Join(";", lst.ToArray());
            
        }

        public override string ToString()
        {
            // base.ToString() yields the type's full name, so the result is that name, a comma and
            // the description.
            return base.ToString() + ", "+Descr;

        }

        /// <summary>
        /// Looks only at the first custom attribute. It yields null when the property has no
        /// attributes or when the first one is not an AdrAttribute.
        /// </summary>
        AdrAttribute getAtrib(PropertyInfo pi)
        {
            var arr = pi.GetCustomAttributes(false);
            if (arr!=null && arr.Length!=0) {
                AdrAttribute a = arr[0] as AdrAttribute;
                return a;
            }
            return null;
        }

        public string[] getValuesAsStringArray() {
            return getValuesAsStringArray(null);
        }
        /// <summary>
        /// список значений для excel
        /// </summary>
        public string[] getValuesAsStringArray(string exceptPropNames)
        {
            // exceptPropNames is a comma-separated list of property names, matched exactly as
            // split with no trimming, so it must not contain spaces; null excludes nothing.
            List<string> namesExcept = new List<string>();
            if (exceptPropNames!=null) {
                namesExcept = new List<string>(exceptPropNames.Split(','));
            }

            List<string> lst = new List<string>();
            runProps((pi,o) => {
                var atr = getAtrib(pi);
                // Only AdrAttribute properties contribute, in listProps order, so the result lines
                // up index by index with getHeaders called with the same exclusions. An unset
                // value comes through as null.
                if (atr != null && !namesExcept.Contains(pi.Name)) lst.Add(o as string);
            });
            return lst.ToArray();
        }
        /// <summary>
        /// заголовочные строки для excel
        /// </summary>
        public string[] getHeaders(string exceptPropNames)
        {
            List<string> namesExcept = new List<string>();
            if (exceptPropNames != null)
            {
                namesExcept = new List<string>(exceptPropNames.Split(','));
            }

            List<string> lst = new List<string>();
            
            runProps((pi, o) => {
                var atr = getAtrib(pi);
                if (atr != null && !namesExcept.Contains(pi.Name))
                {
                    // Uses the attribute's Title, so each header matches the value at the same
                    // index in getValuesAsStringArray.
                    lst.Add(atr.Title);
                }
            }
            );
            return lst.ToArray();
        }
    }

    /// <summary>
    /// Display and check settings for one address field: Title is the caption, Max the length
    /// limit, Pattern a pattern such as \d{6} with Explain as its message, and RefName an optional
    /// reference name. BoxWidth stays -1 unless a width is passed.
    /// </summary>
    public class AdrAttribute : Attribute
    {
        public int BoxWidth { get; set; } = -1;
        public AdrAttribute(string title1, int max, string pattern, string explain, bool bott,string refName=null,int w=-1,bool wrapTitle1=false)
        {
            Title = title1;
            Pattern = pattern;
            Max = max;
            Explain = explain;
            IsBottomed = bott;
            RefName = refName;
            BoxWidth = w;
            wrapTitle = wrapTitle1;
        }
        
        public string Explain { get; set; }

        public string Title { get; set; }

        public string Pattern { get; set; }

        public string RefName { get; set; }

        public int Max { get; set; }

        public bool IsBottomed { get; set; }
        public bool wrapTitle { get; set; }
    }

    /// <summary>
    /// A marker with no data; in AddrItem it sits on guid, after the AdrAttribute.
    /// </summary>
    public class AdrReadonlyAttribute : Attribute
    {
        public AdrReadonlyAttribute()
        {

        }
    }
}
