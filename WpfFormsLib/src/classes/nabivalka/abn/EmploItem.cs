/*
 * Represents one employee row (name parts, position, INN, SNILS, citizenship and identity-document
 * fields) with validity flags for display and two XML formats. The XmlNode constructor leaves
 * reading to ItemGeneric, while writeAllProps and getListFromNodeExt with initFromExt use
 * reflection to write and read an extended emplo element with one child per public property.
 * AtribEmploPass marks the properties that writeAllProps and isHasNoData skip. Inn and Snils raise
 * PropertyChanged; together with the duplicate flags set from outside, they drive IsGoodInn,
 * IsGoodSnils and IsHasRed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Globalization;
using CommonLib.util;

namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// элемент списка сотрудников
    /// </summary>
    public class EmploItem : ItemGeneric, System.ComponentModel.INotifyPropertyChanged
    {
        string inn;

        /// <summary>
        /// Set from outside through setInnDup; true makes IsGoodInn false even for a valid INN.
        /// </summary>
        bool dupInn = false;

        string snils;

        /// <summary>
        /// Set through setSnilsDup; true makes IsGoodSnils false even when checkSnils accepts the
        /// value.
        /// </summary>
        bool dupSnils = false;

        /// <summary>
        /// расширенные данные
        /// </summary>
        public const string EMPLO_EXT = "emplo_ext";

        public EmploItem()
        {
        }

        public EmploItem(XmlNode n):base(n)
        {

        }

        public string getFio()
        {
            string res = "";
            // Joins the non-blank name parts with single spaces and trims the end. Example: Fam
            // 'Иванов', a blank Ima and Otch 'Петрович' give 'Иванов Петрович'.
            if (!string.IsNullOrWhiteSpace(Fam))
            {
                res += Fam + " ";
            }
            if (!string.IsNullOrWhiteSpace(Ima))
            {
                res += Ima + " ";
            }
            if (!string.IsNullOrWhiteSpace(Otch))
            {
                res += Otch;
            }
            return res.Trim();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Returns the seven property names, in this order, that the ItemGeneric base asks its
        /// subclass for.
        /// </summary>
        protected override List<string> getNames()
        {
            return new List<string>("Fam,Ima,Otch,Dol,Inn,Snils,Date".Split(','));
        }

        //свойства, кот. не попадут в list
        /// <summary>
        /// дата заполнения
        /// </summary>
        [AtribEmploPass]
        public string Date { get; set; }

        /// <summary>
        /// признак выбора
        /// </summary>
        [AtribEmploPass]
        public bool IsSel { get; set; }

        /// <summary>
        /// метка
        /// </summary>
        [AtribEmploPass]
        public object Tag { get; set; }
        /// <summary>
        /// не указывать в ndfl
        /// </summary>
        [AtribEmploPass]
        public bool NotInNdfl { get; set; }

        /// <summary>
        /// дата заполнения формы
        /// </summary>
        public DateTime? Date1
        {
            // Parses Date with the current culture on each read; an empty or unparseable Date
            // reads as null.
            get
            {
                DateTime res;
                if (DateTime.TryParse(Date, out res)) return res;
                else return null; 
            }
            set
            {
                // Assigning null leaves Date unchanged rather than clearing it. The change is
                // announced as 'Date', not 'Date1'.
                if (value.HasValue)
                {
                    Date = value.Value.ToShortDateString();
                    OnPropertyChanged("Date");
                }
            }
        }

        /// <summary>
        /// должность
        /// </summary>
        [AtribEmploPass]
        public List<string> ListDol
        {
            get
            {
                // Returns a new list on each read, so changes made to the returned list are not
                // kept.
                return new List<string> { "Руководитель", "Главный бухгалтер", "Ответственный сотрудник" };
            }
        }

        

        /// <summary>
        /// ИНН - корректный
        /// </summary>
        [AtribEmploPass]
        public bool IsGoodInn
        {
            get
            {
                // A blank INN counts as good. Otherwise checkINN_FL must return blank text and the
                // INN must not be marked as a duplicate.
                if (string.IsNullOrWhiteSpace(Inn)) return true;
                else return inn_check() && !dupInn;
            }
        }
        /// <summary>
        /// СНилС - корректный
        /// </summary>
        [AtribEmploPass]
        public bool IsGoodSnils
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Snils)) return true;
                else
                {
                    // checkSnils returns null for an accepted SNILS; any other result means the
                    // check failed.
                    string sres = CommonLib.XSD.XmlSchemaFacetSnils.checkSnils(Snils);
                    return sres == null && !dupSnils;
                }
            }
        }



        bool inn_check()
        {
            var s = CommonUtils.checkINN_FL(Inn);
            return string.IsNullOrWhiteSpace(s);
        }

        public override string ToString()
        {
            return string.Format("{0}; {1} Inn:{2}, IsSel:{3} ", GetType().Name, Fam + " " + Ima + " " + Otch, Inn, IsSel);
        }

        #region реквизиты

        /// <summary>
        /// фамилия
        /// </summary>
        public string Fam { get; set; }

        /// <summary>
        /// имя
        /// </summary>
        public string Ima { get; set; }

        /// <summary>
        /// отчество
        /// </summary>
        public string Otch { get; set; }

        /// <summary>
        /// должность
        /// </summary>
        public string Dol { get; set; }

        /// <summary>
        /// инн
        /// </summary>
        public string Inn { get { return inn; } set { inn = value; OnPropertyChanged("Inn"); } }

        /// <summary>
        /// снилс
        /// </summary>
        public string Snils { get { return snils; } set { snils = value; OnPropertyChanged("Snils"); } }

        /// <summary>
        /// получить список из узла
        /// </summary>
        /// <param name="listObosob"></param>
        /// <returns></returns>
        public static ObservableCollection<EmploItem> getListFromNode(XmlNodeList listObosob)
        {
            // Each node goes to the XmlNode constructor, which hands reading to ItemGeneric.
            ObservableCollection<EmploItem> lst = new ObservableCollection<EmploItem>();

            foreach (XmlNode node in listObosob)
            {
                EmploItem e = new EmploItem(node);
                lst.Add(e);
            }

            return lst;
        }

        #endregion

        /// <summary>
        /// есть красные места
        /// </summary>
        [AtribEmploPass]
        public bool IsHasRed
        {
            get
            {
                // True when INN or SNILS fails its check or is marked duplicate; blank values
                // never make it true.
                bool res = IsGoodInn && IsGoodSnils;
                return !res;
            }
        }

        internal EmploItem createCopy()
        {
            // Copies the data fields but not IsSel, Tag, NotInNdfl or the duplicate flags. Date
            // travels through Date1, so an unparseable Date leaves the copy's Date null.
            EmploItem e = new EmploItem();
            e.Fam = Fam;
            e.Ima = Ima;
            e.Otch = Otch;
            e.Inn = Inn;
            e.Date1 = Date1;
            e.Snils = Snils;
            e.Dol = Dol;

            e.Status = Status;
            e.Grazhd = Grazhd;
            e.InnInostr = InnInostr;
            e.SerNom = SerNom;
            e.KodUdLich = KodUdLich;

            return e;
        }

        internal void fill(EmploItem e)
        {
            // Copies the same fields as createCopy. If e.Date1 is null, this item keeps its own
            // Date, because the Date1 setter ignores null.
            Fam = e.Fam;
            Ima = e.Ima;
            Otch = e.Otch;
            Inn = e.Inn;
            Date1 = e.Date1;
            Snils = e.Snils;
            Dol = e.Dol;

            Status = e.Status;
            Grazhd = e.Grazhd;
            InnInostr = e.InnInostr;
            SerNom = e.SerNom;
            KodUdLich = e.KodUdLich;
        }


        public string Status { get; set; }
        public string Grazhd { get; set; }

        /// <summary>
        /// расширенная форма
        /// </summary>
        [AtribEmploPass]
        public string GrazhdExt {
            get
            {
                // Returns the citizenship code unchanged when it is blank or absent from
                // engineLib.mapOksm, and the mapped text otherwise.
                if (string.IsNullOrWhiteSpace(Grazhd)) return Grazhd;
                if (engineLib.mapOksm != null && engineLib.mapOksm.ContainsKey(Grazhd))
                {
                    return engineLib.mapOksm[Grazhd];
                }
                return Grazhd;
            }
        }
        public string InnInostr { get; set; }
        public string SerNom { get; set; }
        public string KodUdLich { get; set; }

        private bool isHasEmploAtrib(object[] arr)
        {
            // True if any attribute in arr is an AtribEmploPass; a null or empty array gives
            // false.
            if (arr == null || arr.Length == 0) return false;

            List<object> lst = arr.Where(a => a is AtribEmploPass).ToList();
            return lst.Count!=0;
        }
        /// <summary>
        /// пишем все свойства без атрибутов
        /// </summary>
        /// <param name="w"></param>
        internal void writeAllProps(XmlTextWriter w)
        {
            // Reflects over all public properties, inherited ones included, and skips those marked
            // AtribEmploPass, so the date is written as Date1 rather than Date. Each remaining
            // property becomes a child element of emplo holding its trimmed ToString text, or an
            // empty element when the value is null. A DateTime is written in the current culture's
            // format, which initFromExt parses back with the same culture.
            var pis = this.GetType().GetProperties();
            w.WriteStartElement("emplo");
            
            foreach (var pi in pis)
            {
                var arr = pi.GetCustomAttributes(false);
                if (isHasEmploAtrib(arr))
                {
                    continue;
                }

                w.WriteStartElement(pi.Name);
                var o = pi.GetValue(this,null);
                
                if (o != null)
                {
                    string s1 = o.ToString().Trim();
                    w.WriteString(s1);
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }
        /// <summary>
        /// формируем список сотрудников из нода node_ext
        /// </summary>
        /// <param name="node_explo_ext"></param>
        /// <returns></returns>
        internal static ObservableCollection<EmploItem> getListFromNodeExt(XmlNode node_explo_ext)
        {
            // A null node returns null rather than an empty collection, so callers must check for
            // it.
            if (node_explo_ext == null) return null;
            ObservableCollection<EmploItem> lst = new ObservableCollection<EmploItem>();
            var nl = node_explo_ext.SelectNodes("emplo");
            
            foreach (XmlNode n in nl)
            {
                EmploItem e = new EmploItem();
                e.initFromExt(n);
                lst.Add(e);

            }
            return lst;
        }

        /// <summary>
        /// заполняем объект данными с узла
        /// </summary>
        private void initFromExt(XmlNode n)
        {
            var cur = CultureInfo.CurrentCulture;
            var t = this.GetType();

            // Each child element is matched to a property by its element name; blank texts and
            // names with no property are skipped. DateTime? properties are parsed with the current
            // culture, and a failed parse is only logged. Every other property receives the raw
            // text, which works only for string-typed properties.
            foreach (XmlNode child in n.ChildNodes)
            {
                if (string.IsNullOrWhiteSpace(child.InnerText)) continue;

                var pi = t.GetProperty(child.Name);
                if (pi == null) continue;

                if (pi.PropertyType == typeof(DateTime?))
                {
                    DateTime dt;
                    if (DateTime.TryParse(child.InnerText, out dt))
                    {
                        pi.SetValue(this, dt, null);
                    }
                    else
                    {
                        engineLib.log(string.Format("плохая дата у сотрудника: {0}, curCul: {1}",child.InnerText,cur),false);
                    }
                }
                else pi.SetValue(this, child.InnerText, null);
            }
        }

        /// <summary>
        /// дубликат инн
        /// </summary>
        /// <param name="p"></param>
        internal void setInnDup(bool p)
        {
            dupInn = p;
        }

        /// <summary>
        /// дубликат снилс
        /// </summary>
        /// <param name="p"></param>
        internal void setSnilsDup(bool p)
        {
            dupSnils = p;
        }

        /// <summary>
        /// все поля пустые
        /// </summary>
        /// <returns></returns>
        internal bool isHasNoData()
        {
            // Returns false at the first unmarked property that holds anything other than null or
            // blank text. A set Date1, or any non-null non-string value, counts as data.
            var pis = this.GetType().GetProperties();

            foreach (var pi in pis)
            {
                var arr = pi.GetCustomAttributes(false);
                if (isHasEmploAtrib(arr))
                {
                    continue;
                }

                var o = pi.GetValue(this, null);
                if (o != null)
                {
                    if ((o is string) && (string.IsNullOrWhiteSpace(o as string)))
                    {
                        continue;
                    }
                    return false;
                    
                }
                
            }
            return true;
        }

    }

    /// <summary>
    /// свойство не пишется в расширенные данные сотрудника
    /// </summary>
    public class AtribEmploPass : Attribute
    {
        public AtribEmploPass()
        {
        }
    }
}
