/*
 * Abstract base for a recipient (abonent) kind: each subclass supplies its title, paths,
 * abonent-type constant, grid headers and processor. Reflection does the rest. getDirs creates one
 * instance of every subclass in the assembly, and getPanels turns each DirAttrib property into a
 * PanelCheck. createXml writes the panel values into the private xml string under the property
 * names, and init reads such XML back into the properties. addToDb and updateToDb store Name, Inn,
 * the runtime class name and that xml in the abonent table. The class also supplies the comparers
 * that sort grid columns, and setCol records the column and direction that subclass compare1
 * overrides read.
 */
using CommonLib;
using CommonLib.SQL;
using CommonLib.util.check;
using CommonWpfLib.components.gridsort;
using CommonWpfLib.utils.check;
using CommonWpfLib.utils.serial;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using WpfFormsLib.classes.procInfos;

namespace WpfFormsLib.classes.nabivalka.dirs
{
    public abstract class DirGeneric : IComparer
    {

        /// <summary>
        /// Each ABN_TYPE constant is what one subclass returns from AbnTypeKO, for example
        /// ABN_TYPE_NP for DirFns.
        /// </summary>
        public const string ABN_TYPE_PREDST = "ПредстЛицо";
        public const string ABN_TYPE_NP = "НП";
        public const string ABN_TYPE_FSS = "КлиентФСС";
        public const string ABN_TYPE_PFR = "Страхователь";
        public const string ABN_TYPE_RS = "Респондент";
        public const string HDR_VID_DOCUMENTA_INIT = "Вид документа";

        public abstract ProcInfo getProcessor();

        public abstract string getPathToSave();


        public abstract void setPathForImport(string s);

        /// <summary>
        /// отображается в диалоге выбора типа органа (КО)-куда.
        /// </summary>
        public abstract string getTextForCombo();

        public abstract string getInitialDirToLoad();

        public System.Nullable<DateTime> DateDeleted { get; set; }

        public string Name { get; set; }

        public string Inn { get; set; }

        /// <summary>
        /// какой абонент.
        /// </summary>
        public abstract string AbnTypeKO { get; }

        public abstract string Title { get; }

        public abstract string[] getOriginalHeaders();

        public abstract string[] getFormItems(ProcInfo proc);

        /// <summary>
        /// DirRS overrides this to false; every other shown subclass keeps true.
        /// </summary>
        public virtual bool canBeCorrected
        {
            get
            {
                return true;
            }
        }

        public virtual string getSubFolderOfForms()
        {
            // An empty string means forms sit in no subfolder; DirRS returns "rs".
            return "";
        }

        public virtual int ZIndex
        {
            get
            {
                return 1000;
            }
        }

        /// <summary>
        /// Builds one column per header, using the header string whole, including any "|width"
        /// part, as its text.
        /// </summary>
        GridView getGridView()
        {
            GridView gv = new GridView();
            string[] headers = this.getOriginalHeaders();
            foreach (string z in headers)
            {
                GridViewColumn vc = new GridViewColumn();
                vc.Header = z;
                gv.Columns.Add(vc);
            }
            return gv;
        }

        public virtual void setColumns(GridSort gs)
        {
        }

        /// <summary>
        /// cml must be well-formed XML, or LoadXml throws. Each child element of the root element
        /// is matched by name to a public property of the runtime class. Unknown names, read-only
        /// properties and blank text are skipped, so those properties keep their current values.
        /// For example, &lt;root&gt;&lt;PfrCode&gt;7&lt;/PfrCode&gt;&lt;/root&gt; on a DirPfr sets
        /// PfrCode to "7". This method does not set the xml field, so getXml still returns null
        /// until createXml runs.
        /// </summary>
        public void init(string cml)
        {
            doc = new XmlDocument();
            doc.LoadXml(cml);
            string s = doc.OuterXml;
            foreach (XmlNode u in doc.DocumentElement.ChildNodes)
            {
                PropertyInfo pr = this.GetType().GetProperty(u.Name);
                if (pr == null)
                {
                    continue;
                }
                else if (!pr.CanWrite)
                {
                    continue;
                }
                string textProp = u.InnerText;
                if (string.IsNullOrWhiteSpace(textProp))
                {
                    continue;
                }
                // The text is converted to the property's type by Deserializer, so PensAge on
                // DirPfr receives an int rather than a string.
                object pv = getPropValueFromString(pr, textProp);
                pr.SetValue(this, pv, null);
            }
        }

        public string getXml()
        {
            // Returns the string stored by createXml, or null if createXml has not been called on
            // this instance.
            return xml;
        }

        private object getPropValueFromString(PropertyInfo pi, string s)
        {
            return Deserializer.getObjectFromProp(pi, s);
        }

        public virtual List<PanelCheck> getPanels()
        {
            List<PanelCheck> list = new List<PanelCheck>();
            // One panel per DirAttrib property, in the order reflection returns the properties,
            // and the panel's Tag keeps the property so that getXml can write it back under the
            // property name.
            processAtributedProps(delegate (PropertyInfo pi1, DirAttrib dAtr)
            {
                // Properties whose first attribute is not a DirAttrib arrive with null and get no
                // panel.
                if (dAtr == null)
                {
                    return;
                }
                PanelCheck panel = new PanelCheck();
                if (dAtr.pl != null)
                {
                    // The type needs a public parameterless constructor; a type that is not an
                    // ICheckPlugin yields null through the as cast.
                    ICheckPlugin pl = Activator.CreateInstance(dAtr.pl) as ICheckPlugin;
                    panel.setPlugin(pl);
                }
                panel.Title = dAtr.title;
                panel.Tag = pi1;
                list.Add(panel);
            }
                );
            return list;
        }

        /// <summary>
        /// Only public properties are visited, and only the first custom attribute of each is
        /// tested. A DirAttrib placed after another attribute therefore reaches act as null.
        /// </summary>
        public void processAtributedProps(Action<PropertyInfo, DirAttrib> act)
        {
            PropertyInfo[] pfs = this.GetType().GetProperties();
            foreach (PropertyInfo pi in pfs)
            {
                object[] attrs = pi.GetCustomAttributes(false);
                if (attrs.Length != 0)
                {
                    act(pi, attrs[0] as DirAttrib);
                }
            }
        }

        public int Id { get; set; }

        private string procXml(Action<XmlTextWriter> act)
        {
            // The root element is named "root"; init reads the children of whatever the document
            // element is, so the two agree.
            return XmlUtils.procXml("root", act);
        }

        public void createXml(List<PanelCheck> list1)
        {
            // The stored string is what addToDb and updateToDb write to abn_ext.
            string s = getXml(list1);
            xml = s;
        }

        private string getXml(List<PanelCheck> list)
        {
            string s = procXml(delegate (XmlTextWriter w)
            {
                foreach (PanelCheck pc in list)
                {
                    // Tag must hold the PropertyInfo set by getPanels; any other Tag gives null
                    // here and pi.Name throws.
                    PropertyInfo pi = pc.Tag as PropertyInfo;
                    w.WriteStartElement(
                           pi.Name
                       );
                    // The plugin's value becomes the element text, which init later converts back
                    // according to the property's type.
                    w.WriteString(pc.getValueOfPligin());
                    w.WriteEndElement();
                }
            });
            return s;
        }

        public void updateToDb(DinamicSQLGeneric sql)
        {
            // Id is formatted into the SQL text, while the four values are passed as @par1 to
            // @par4 in argument order.
            string s = string.Format(
                   "update abonent set abn_name=@par1, abn_dir=@par2, abn_ext=@par3, abn_inn=@par4 where abn_id={0}"
                   , this.Id);

            engineLib.log("обновляем абонента скриптом " + s, false);
            // abn_dir receives the runtime class name, such as DirPfr. Null Name, xml or Inn are
            // passed as they are here, while addToDb replaces them with "".
            int i = sql.ExecuteNonQuery(s,
                this.Name, this.GetType().Name, this.xml, this.Inn
                );
            engineLib.log("обновлено: " + i, false);
        }

        public int addToDb(DinamicSQLGeneric sql)
        {
            // Only whether DateDeleted has a value is used: with a value the row gets the server's
            // getdate(), without one it gets NULL. abn_suspended is always NULL.
            string delStr = DateDeleted.HasValue ? "getdate()" : "NULL";
            string query = string.Format(
                    "insert into abonent (abn_name, abn_inn, abn_dir,abn_deleted,abn_suspended, abn_ext) values(@par1, @par2, @par3,{0},NULL, @par4)"
                    , delStr);
            int i = sql.ExecuteNonQuery(query,
                Name ?? "", Inn ?? "", this.GetType().Name, xml ?? "");
            // The new identity is returned but not assigned to the Id property, so the caller must
            // store it.
            int Id=Convert.ToInt32(sql.Identity);
            return Id;
        }

        /// <summary>
        /// получить все dir-ы.
        /// </summary>
        public static DirGeneric[] getDirs()
        {
            // Only this assembly is scanned. Every subclass found must be concrete and have a
            // public parameterless constructor, or CreateInstance throws. The result keeps the
            // order of GetTypes and is not sorted by ZIndex.
            Assembly a = typeof(DirGeneric).Assembly;

            Type[] classes = a.GetTypes();

            var list = classes.Where(t => t.IsSubclassOf(typeof(DirGeneric)));
            Type[] types = list.ToArray();

            List<DirGeneric> dirs = new List<DirGeneric>();
            foreach (Type t in types)
            {
                DirGeneric dg = Activator.CreateInstance(t) as DirGeneric;
                dirs.Add(dg);
            }
            return dirs.ToArray();
        }

        public override string ToString()
        {
            // A fresh DirFss prints as "DirFss, id:0, ФСС, , ".
            return this.GetType().Name + ", " + string.Format("id:{0}, {1}, {2}, {3}",
                Id
                , this.Title, this.Inn, this.Name
                )
                ;
        }

        /// <summary>
        /// DirRS overrides this to true.
        /// </summary>
        public virtual bool IsShowPerCats
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only quarters get a suffix. Quarter 2 gives "/полугодие", quarter 3 gives "/9 месяцев"
        /// and quarter 4 gives "/год". Quarter 1, any other number and every non-quarter category
        /// give "". DirRS overrides this to always return "".
        /// </summary>
        public virtual string getExtendedPeriodVerb(PeriodItem periodItem)
        {
            if (periodItem.Cat == PerCat.kvartal)
            {
                if (periodItem.Num == 2)
                {
                    return "/полугодие";
                }
                else if (periodItem.Num == 3)
                {
                    return "/9 месяцев";
                }
                else if (periodItem.Num == 4)
                {
                    return "/год";
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The HDR_ values serve as search headers and are compared with column header content in
        /// DirRS.IsColNeedsCustom and DirRS.compare1.
        /// </summary>
        public string HDR_NAIMENOVANIE
        {
            get
            {
                return "Наименование";
            }
        }

        public string HDR_VID_DOCUMENTA
        {
            get
            {
                return HDR_VID_DOCUMENTA_INIT;
            }
        }

        public virtual string HDR_DATA_RASCHETA
        {
            get
            {
                return "Дата расчета";
            }
        }

        /// <summary>
        /// Virtual because DirRS relabels this column "Опубликовано".
        /// </summary>
        public virtual string HDR_PRIM
        {
            get
            {
                return "Примечание";
            }
        }

        public string HDR_PRIKAZ
        {
            get
            {
                return "Утверждено";
            }
        }

        public string HDR_SROK_DEY
        {
            get
            {
                return "Срок действия";
            }
        }

        public string HDR_PERIODICHNOST
        {
            get
            {
                return "Периодичность";
            }
        }


        public virtual int comparePrim(ItemForSort s1, ItemForSort s2)
        {
            // The default compare for this column, and for comparePrikaz below, is
            // GridSort.compareClassic; DirRS replaces both with date comparisons.
            return GridSort.compareClassic(s1, s2);
        }

        public virtual int comparePrikaz(ItemForSort s1, ItemForSort s2)
        {
            return GridSort.compareClassic(s1, s2);
        }

        /// <summary>
        /// Expects "start - end" and uses only the part after the first dash. A blank end gives the
        /// end date of PeriodInfo.PeriodFuture. Text with no dash makes items[1] throw, and the
        /// dates themselves must not contain dashes. For example, "01.01.2020 - 31.12.2021" parses
        /// " 31.12.2021" after trimming, in the current culture.
        /// </summary>
        public static System.DateTime getDateLifeSpan(string s)
        {
            string[] items = s.Split(new Char[] { '-' });

            DateTime dt;
            if (string.IsNullOrWhiteSpace(items[1]))
            {
                PeriodInfo pf = PeriodInfo.PeriodFuture;
                dt = PeriodInfo.getDateOfEndOfPeriod(pf.Period, pf.Year);
            }
            else
            {
                dt = DateTime.Parse(items[1].Trim());
            }

            return dt;
        }

        private System.DateTime getDateSrokDey(ItemForSort i)
        {
            // ChildMain must be a TextBlock, or the cast yields null and Text throws.
            string s = (i.ChildMain as TextBlock).Text;
            return getDateLifeSpan(s);
        }

        public virtual int compareSrokDeystvia(ItemForSort s1, ItemForSort s2)
        {
            DateTime dt1 = getDateSrokDey(s1);
            DateTime dt2 = getDateSrokDey(s2);
            return dt1.CompareTo(dt2);
        }

        /// <summary>
        /// A blank cell stays at default(DateTime), 0001-01-01, so it sorts before any real date in
        /// ascending order. Non-blank text goes to DateTime.Parse in the current culture and throws
        /// FormatException if it cannot be parsed.
        /// </summary>
        public int compareDataRastch(ItemForSort s1, ItemForSort s2)
        {
            DateTime dt1 = new DateTime();
            DateTime dt2 = new DateTime();
            string s = (s1.ChildMain as TextBlock).Text;
            string s22 = (s2.ChildMain as TextBlock).Text;
            if (!string.IsNullOrWhiteSpace(s))
                dt1 = DateTime.Parse((s1.ChildMain as TextBlock).Text);
            if (!string.IsNullOrWhiteSpace(s22))
                dt2 = DateTime.Parse((s2.ChildMain as TextBlock).Text);
            int i = dt1.CompareTo(dt2);
            return i;
        }

        public virtual List<string> getHeadersToSearch()
        {
            // The base list holds only Наименование; subclasses append their own column names.
            List<string> res = new List<string>();
            res.Add(HDR_NAIMENOVANIE);
            return res;
        }

        public virtual List<PerCat> getPeriodCategories()
        {
            // Subclasses append to this list; for example, DirRS ends with [month, kvartal, week,
            // year].
            List<PerCat> res = new List<PerCat>();
            res.Add(PerCat.month);
            res.Add(PerCat.kvartal);
            return res;
        }

        protected virtual int compare1(FormInfo f, FormInfo f1)
        {
            // The default treats every pair as equal; only DirRS overrides it.
            return 0;
        }

        public int Compare(object x, object y)
        {
            // Arguments that are not FormInfo reach compare1 as null.
            FormInfo f = x as FormInfo;
            FormInfo f1 = y as FormInfo;
            int res = compare1(f, f1);
            return res;
        }


        /// <summary>
        /// Must be called before sorting, because DirRS.compare1 reads column.Content and throws
        /// while column is still null.
        /// </summary>
        public void setCol(GridViewColumnHeader column1, ListSortDirection di1)
        {
            column = column1;
            di = di1;
        }

        /// <summary>
        /// DirRS returns true for the Утверждено, Опубликовано and Срок действия headers.
        /// </summary>
        public virtual bool IsColNeedsCustom(GridViewColumnHeader column)
        {
            return false;
        }

        Encoding enc1251 = Encoding.GetEncoding(1251);
        /// <summary>
        /// The sort direction stored by setCol; DirRS.compare1 applies it itself.
        /// </summary>
        protected ListSortDirection di;
        XmlDocument doc;
        protected GridViewColumnHeader column = null;
        /// <summary>
        /// Set only by createXml; read by getXml, addToDb and updateToDb.
        /// </summary>
        string xml;
    }
}
