/*
 * Holds one subscriber record (abonent). It is filled either from the XML string in `xml` or from
 * a database row node, and it writes itself back to the `abonent` and `[user]` tables. initViaXml
 * first calls reloadClassifs to fill the classifier map and address list. It then reads root
 * elements into tax, fund and contact properties, reads row/a tables into the staff and obosob
 * lists, and parses the panelUl1 and panel_predst sections into reused AbonentMan objects whose
 * fields are copied into flat properties. The INN length decides whether the subscriber is ЮЛ, and
 * that choice drives the name, KPP and head-of-staff getters. updateToDb, and addToDb on MSSQL,
 * need listUsersTemp assigned, and rebuild it from engineLib's global user list after saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace WpfFormsLib.classes
{
    public class Abonent
    {
        /// <summary>
        /// Whole emplo_ext element from the last initViaXml; while it is non-null,
        /// getEmploFullCollection builds staff items from it instead of from listEmplo rows.
        /// </summary>
        XmlNode nodeEmploExt;
        /// <summary>
        /// Placed by getFioFull between non-blank name parts, never before the first one.
        /// </summary>
        public const char FIO_DIV = ' '; 
        /// <summary>
        /// гаечный ключ
        /// </summary>
        XmlDocument doc;

        /// <summary>
        /// 484 - FNS - ФНС
        /// 466 - PFR - ПФР
        /// 466 - FSS - ФСС
        /// 501 - TAMONJ - ТАМОНЖ
        /// 
        /// </summary>
        private nabivalka.dirs.DirGeneric dir;
        /// <summary>
        /// Row node given to the XmlNode constructor; getAtr reads attributes from it, so getAtr
        /// needs an object built that way, otherwise this is null.
        /// </summary>
        XmlNode n;



        /// <summary>
        /// Backing value for Kpp; the getter hides it when Inn has 12 characters.
        /// </summary>
        string kpp;
        /// <summary>
        /// Backing value for PredstKpp; the getter hides it when PredstInn has 12 characters.
        /// </summary>
        string predstKpp;
        /// <summary>
        /// Cleared and refilled in place by reloadClassifs, so a list already obtained through
        /// getAddresses sees later reloads.
        /// </summary>
        List<nabivalka.abn.AddrItem> listAddresses = new List<nabivalka.abn.AddrItem>();
        /// <summary>
        /// Reused on every initViaXml; AbonentMan.parse only overwrites properties whose elements
        /// exist, so values from an earlier parse survive when an element is missing.
        /// </summary>
        AbonentMan m1 = new AbonentMan();
        /// <summary>
        /// Same reuse rule as m1, filled from panel_predst.
        /// </summary>
        AbonentMan mPredst = new AbonentMan();

        /// <summary>
        /// Keyed by the element names under classif; getClassif looks keys up exactly,
        /// getClassifList upper-cases them first.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, XmlNode> mapClassifs =
            new Dictionary<string, XmlNode>();


        bool ul = true;

        /// <summary>
        /// Each row is the a texts of one emplo2 row; the old-style collection reads indexes 0–5
        /// into Fam, Ima, Otch, Dol, Inn, Snils and an optional index 6 as a date.
        /// </summary>
        List<string[]> listEmplo = new List<string[]>();
        /// <summary>
        /// Same row format, read from obosob2.
        /// </summary>
        List<string[]> listObosob = new List<string[]>();
        /// <summary>
        /// Loaded once per instance and returned by ImgActive while IsSelected is true.
        /// </summary>
        System.Windows.Media.Imaging.BitmapImage imgActive = CommonWpfLib.utils.CommonHelper.getBitmapImage(WpfFormsLib.forms.PanelNabivalka.getImgPath("identity.png"), typeof(WpfFormsLib.forms.PanelNabivalka));
        public Abonent()
        {
            // default DIR!
            dir = new nabivalka.dirs.DirFns();


        }

        /// <summary>
        /// Parses xml afresh; a blank xml leaves the old map and addresses untouched. The map is
        /// replaced by a new dictionary, but the address list is the same object cleared and
        /// refilled.
        /// </summary>
        void reloadClassifs()
        {
            if (string.IsNullOrWhiteSpace(xml)) return;

            mapClassifs = new Dictionary<string, XmlNode>();
            var doc1 = new XmlDocument();
            doc1.LoadXml(xml);
            var nClassif = doc1.DocumentElement.SelectSingleNode("classif");
            if (nClassif != null)
            {
                foreach (XmlNode n in nClassif.ChildNodes)
                {
                    // Text, comment and whitespace children are skipped so only elements become
                    // keys; for duplicate names the first one is kept.
                    if (n.NodeType != XmlNodeType.Element) continue;
                    if (!mapClassifs.ContainsKey(n.Name))
                        mapClassifs.Add(n.Name, n);
                }
            }

            // Addresses are read whether or not a classif element exists.
            var nAddrs = doc1.DocumentElement.SelectNodes("addresses/addr");

            listAddresses.Clear();
            // fill Mans!
            foreach (XmlNode n in nAddrs)
            {
                var item = new nabivalka.abn.AddrItem(n);
                listAddresses.Add(item);
            }

        }


        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<nabivalka.abn.AddrItem> getAddresses()
        {
            return listAddresses;
        }

        /// <summary>
        /// Examples: a 10-digit Inn with isUP true gives "ЮЛ УП"; a 12-digit Inn with isUP false
        /// gives "ИП".
        /// </summary>
        public string TrickType
        {
            get
            {
                var s = isUl() ? "ЮЛ" : "ИП";
                if (isUP) s += " УП";
                return s;
            }
        }

        /// <summary>
        /// параметр xml уже полность должен быть установлен!
        /// </summary>
        public void initViaXml()
        {
            // With blank xml every property keeps its current value.
            if (string.IsNullOrWhiteSpace(xml)) return;

            var doc1 = new XmlDocument();
            doc1.LoadXml(xml);

            // тут сначала классифкаторы!
            reloadClassifs();

            // общая информация
            Taxcode1 = getRootValue(doc1, "taxcode1");
            Taxcode2 = getRootValue(doc1, "taxcode2");
            Taxcode1Name = getRootValue(doc1, "taxcode1name");
            Taxcode2Name = getRootValue(doc1, "taxcode2name");
            // getRootValue yields "" for a missing element, so absent string fields become "" here
            // rather than null.
            PfrCodeTO = getRootValue(doc1, "pfrcode");
            PfrRegNom = getRootValue(doc1, "pfrRegNom");
            // True only when the up text parses with bool.TryParse as true; "1", "yes" or a
            // missing element give false.
            isUP = getRootValueBool(doc1, "up");


            // Read by Taxcode2Anyway and Taxcode2NameAnyway to fall back to the first tax code.
            IsSameTaxcode = getRootValueBool(doc1, "sameTaxcode");


            FssRegNom = getRootValue(doc1, "fss_regnom");
            FssKodPodchi = getRootValue(doc1, "fss_kodpodchi");

            Okpo = getRootValue(doc1, "rs_okpo");


            PredstNaimDoc = getRootValue(doc1, "doc_podtver");




            // массив
            listEmplo = initViaXmlEmplo(doc1, "emplo2");
            // Becomes null when emplo_ext is absent, which switches getEmploFullCollection back to
            // listEmplo rows.
            this.nodeEmploExt = doc1.DocumentElement.SelectSingleNode("emplo_ext");

            // обособки
            listObosob = initViaXmlEmplo(doc1, "obosob2");




            // билдер!

            var nMan1 = doc1.DocumentElement.SelectSingleNode("panelUl1");
            // Without panelUl1, m1 is not parsed but is still copied below, carrying earlier
            // values or nulls.
            if(nMan1 != null)
            {
                m1.parse(nMan1);
            }




            // AbonentMan properties stay null until a matching element is seen, so these can be
            // null.
            NaimOrg = m1.name;
            NaimOrgShort = m1.nameShort;
            Kpp = m1.kpp;
            Ogrn = m1.ogrn;
            // && binds tighter than ||, so ogrnip replaces Ogrn when ogrn is blank and ogrnip is
            // set, or when m1.inn has 12 characters and ogrnip is set even if ogrn is filled; e.g.
            // inn of 12 digits, ogrn "A", ogrnip "B" gives Ogrn "B".
            if (string.IsNullOrWhiteSpace(Ogrn)
                && !string.IsNullOrWhiteSpace(m1.ogrnip)
                || m1.inn != null && m1.inn.Length == 12 && !string.IsNullOrWhiteSpace(m1.ogrnip)) 
                Ogrn = m1.ogrnip;
            Phone = m1.phone;

            // AbonentFio parts stay null until a fio element has been parsed, then missing parts
            // become "".
            Fam = m1.Fio.f;
            Ima = m1.Fio.i;
            Otch = m1.Fio.o;


            // представители
            var nPredst = doc1.DocumentElement.SelectSingleNode("panel_predst");
            if (nPredst != null)
            {
                mPredst.parse(nPredst);
                
            }

            // Same copy pattern as for m1, giving the representative's fields; a missing panel
            // keeps the previous values.
            PredstNaimOrg = mPredst.name;
            PredstInn = mPredst.inn;
            PredstKpp = mPredst.kpp;
            PredstOgrn = mPredst.ogrn;

            PredstFam = mPredst.Fio.f;
            PredstIma = mPredst.Fio.i;
            PredstOtch = mPredst.Fio.o;

            // Root-level fio fills the *UL properties; if absent they keep their previous values.
            var n2 = doc1.DocumentElement.SelectSingleNode("fio");
            if (n2 != null)
            {
                var fioPredst = new AbonentFio();
                fioPredst.parse(n2);
                PredstImaUL = fioPredst.i;
                PredstFamUL = fioPredst.f;
                PredstOtchUL = fioPredst.o;
            }

        }



        /// <summary>
        /// Returns an empty list, never null, when the section is missing. Rows may differ in
        /// length, including zero cells.
        /// </summary>
        List<string[]> initViaXmlEmplo(XmlDocument doc, string s)
        {
            var res = new List<string[]>();

            var nn = doc.DocumentElement.SelectSingleNode(s);
            if (nn == null) return res;
            var nns = nn.SelectNodes("row");
            foreach (XmlNode n in nns)
            {
                var l = new List<string>();
                var nnns = n.SelectNodes("a");
                foreach (XmlNode nnn in nnns)
                {
                    l.Add(nnn.InnerText);
                }
                res.Add(l.ToArray());
            }
            return res;
        }

        /// <summary>
        /// Missing, empty or unparsable text all give false.
        /// </summary>
        bool getRootValueBool(XmlDocument doc, string a)
        {
            var v1 = getRootValue(doc, a);
            if (v1 == "") return false;
            bool b;
            if (bool.TryParse(v1, out b)) return b;
            return false;
        }
        /// <summary>
        /// Takes the first matching child of the root by case-sensitive name and returns its
        /// InnerText, or "" when absent.
        /// </summary>
        private string getRootValue(System.Xml.XmlDocument doc, string a)
        {
            var n = doc.DocumentElement.SelectSingleNode(a);
            if (n != null) return n.InnerText;

            return "";
        }

        /// <summary>
        /// Looks for the row with a "Руководитель" cell first and falls back to "Генеральный
        /// директор"; null when neither is found.
        /// </summary>
        string[] getStringsOfGendir()
        {
            var txt = "Руководитель";
            var strs = getStringsByText(listEmplo, txt);
            if (strs == null)
            {
                // ФИО Генерального директора
                strs = getStringsByText(listEmplo, "Генеральный директор");
                if (strs == null) return null;

            }
            return strs;
        }
        /// <summary>
        /// Cell 3 of the matched row, so that row needs at least four cells.
        /// </summary>
        public string getDolgGendir()
        {
            var strs = getStringsOfGendir();
            if (strs == null) return null;
            return strs[3];
        }

        /// <summary>
        /// First three cells of the matched row, copied into a new array.
        /// </summary>
        public string[] getFioGendir()
        {
            var strs = getStringsOfGendir();
            if (strs == null) return null;
            return new string[] { strs[0], strs[1], strs[2] };
        }

        /// <summary>
        /// Compares every cell, trimmed and lower-cased, in any column, row by row. It returns the
        /// first matching row array itself, so changing it changes listEmplo.
        /// </summary>
        private string[] getStringsByText(List<string[]> a, string txt)
        {
            txt = txt.ToLower().Trim();
            // perebor!
            for (int i = 0; i < a.Count; i++)
            {
                for (int j = 0; j < a[i].Length; j++)
                {
                    var x = a[i][j].ToLower().Trim();
                    if (x == txt) return a[i];
                }
            }
            return null;
        }



        // это цельное xml.tag, включая род тэг
        // KLSR_NEW_RAW_PERS_1_01_05_01_06
        // он же ФНС_XML_NALPLAT_1_01_03_183_01
        public XmlNode getNodeEmploExt()
        {
            return nodeEmploExt;
        }

        /// <summary>
        /// Every row must have at least six cells. Date1 is set only when a seventh cell exists and
        /// DateTime.TryParse accepts it under the current culture.
        /// </summary>
        private List<Object> getEmploFullCollectionOldStyle()
        {
            var coll = new List<Object>();
            foreach (var el in listEmplo)
            {
                var pf = new nabivalka.abn.EmploItem();
                pf.Fam = el[0];
                pf.Ima = el[1];
                pf.Otch = el[2];
                pf.Dol = el[3];
                pf.Inn = el[4];
                pf.Snils = el[5];
                DateTime d;
                if (el.Length > 6 && DateTime.TryParse(el[6], out d))
                {
                    pf.Date1 = d;
                }


                coll.Add(pf);
            }
            return coll;
        }
        /// <summary>
        /// The old-style path never returns null; here null comes only from
        /// EmploItem.getListFromNodeExt returning null.
        /// </summary>
        public List<Object> getEmploFullCollection()
        {
            var nwhole = getNodeEmploExt();
            if (nwhole == null)
            {
                return getEmploFullCollectionOldStyle();
            }


            var t = nabivalka.abn.EmploItem.getListFromNodeExt(nwhole);
            if (t == null) return null;
            var coll = new List<Object>();

            foreach(var e in t) coll.Add(e);

            return coll;




        }


        public List<string[]> ListObosob
        {
            get { return listObosob; }
        }

        /// <summary>
        /// Live list; clearEmplo empties this same object.
        /// </summary>
        public List<string[]> getListEmplo()
        {
            return listEmplo;
        }


        /// <summary>
        /// Краткое название
        /// </summary>
        public string NaimOrgShort { get; set; }

        /// <summary>
        /// налоговый код одинаков, нет второго кода
        /// </summary>
        public bool IsSameTaxcode { get; set; }

        /// <summary>
        /// ПФР
        /// </summary>
        public string PfrRegNom { get; set; }

        /// <summary>
        /// фонд соц страх.
        /// </summary>
        public string FssRegNom { get; set; }
        /// <summary>
        /// фонд соц страх.
        /// </summary>
        public string FssKodPodchi { get; set; }

        /// <summary>
        /// Код  налоговый
        /// </summary>
        public string PfrCodeTO { get; set; }
        /// <summary>
        /// тип "должность" ответственного лица
        /// </summary>
        public string RsOtvDolg { get; set; }

        /// <summary>
        /// фио лица
        /// 2 - фио
        /// </summary>
        public string RsOtvFio { get; set; }

        /// <summary>
        /// Телефон ответственного лица.
        /// раз есть другой телефон, то можно вовсе убрать
        /// </summary>
        public string RsOtvTel { get; set; }


        /// <summary>
        /// Окпо
        /// </summary>
        public string Okpo { get; set; }


        #region вспомогательные функции для доступа
        /// <summary>
        /// Only sets the subscriber's own name parts; xml is unchanged, so a later initViaXml
        /// overwrites them.
        /// </summary>
        public void setFio(string f, string i, string o)
        {
            Fam = f;
            Ima = i;
            Otch = o;
        }

        public void setValueIfPropExist()
        {



        }

        /// <summary>
        /// вересия, но пока не используется никак
        /// </summary>
        /// <param name="dir1"></param>
        public Abonent(nabivalka.dirs.DirGeneric dir1)
        {
            // default DIR!
            dir = dir1;

        }
        #endregion



        /// <summary>
        /// Source for initViaXml and reloadClassifs, and stored verbatim in abn_ext by addToDb and
        /// updateToDb.
        /// </summary>
        public string xml { get; set; }
        public int addToDb(CommonLib.SQL.DinamicSQLGeneric sql)
        {
            // A set DateDeleted inserts the row already deleted, stamped with the database's
            // getdate().
            var se = (DateDeleted.HasValue) ? "getdate()" : "NULL";
            var scr = string.Format(@"insert into abonent (abn_name, abn_inn, abn_deleted,abn_suspended, abn_ext) values(@par1,@par2, {0},NULL, @par3)",
                se);

            var p = sql.ExecuteNonQuery(scr, Name, Inn, xml);
            var id = Convert.ToInt32(sql.Identity);

            // если create user у MSSQL Generic - то это из процедуры
            if (sql.IsMSSQL)
            {
                // суперстремный код, но как иначе быть
                // быстренько оно же уже создано (из хранимой процедуры)
                var listU = listUsersTemp.Select(l => l.Login).ToList();
                // гипер задача больше не учитывать ниже
                if (!listU.Contains(engineLib.loginCurrent))
                {
                    var con = sql.getConnection();
                    forms.WinMigration.createUser(null, con, id, engineLib.loginCurrent);

                }
                // Id must be set before addOrUpdateUsers, because inserted user rows take
                // USR_ABN_ID from this.Id.
                Id = id;
                addOrUpdateUsers(sql);
            }

            return id;
        }

        /// <summary>
        /// Reloads the classifiers first so the map and addresses match the xml being saved. Id
        /// must have a value, since it is formatted into the statement.
        /// </summary>
        public void updateToDb(CommonLib.SQL.DinamicSQLGeneric sql)
        {
            reloadClassifs();

            var scr = string.Format(
                @"update abonent set abn_name=@par1, abn_inn=@par2, abn_ext=@par3  where abn_id={0}",
                Id);
            engineLib.log("обновляем абонента скриптом " + scr, false);
            var cnt = sql.ExecuteNonQuery(scr, Name, Inn, xml);

            engineLib.log("обновлено: " + cnt, false);

            addOrUpdateUsers(sql);
        }



        /// <summary>
        /// Entries with Id -1 and no Deleted are inserted with their RoleId. Every other entry gets
        /// a login/name update when Updated is set and a USR_DELETED stamp when Deleted has a
        /// value, so an entry with Id -1 and Deleted targets USR_ID -1.
        /// </summary>
        private void addOrUpdateUsers(CommonLib.SQL.DinamicSQLGeneric sql)
        {
            foreach (var u in listUsersTemp)
            {
                if (u.Id == -1 && !u.Deleted.HasValue) // гипертрюк
                {
                    var scr = string.Format(
                        @"insert into [user] (USR_NAME,USR_LOGIN,USR_ABN_ID, USR_ROLE_ID) values (@par1, @par2, {0}, {1})", 
                        this.Id, u.RoleId);
                    var cnt = sql.ExecuteNonQuery(scr, u.Name, u.Login);
                }
                else
                {
                    if (u.Updated)
                    {
                        var scr = string.Format(
                            @"update [user] set USR_LOGIN=@par1, USR_NAME=@par2 where USR_ID={0}", u.Id);
                        var cnt = sql.ExecuteNonQuery(scr, u.Login, u.Name);
                    }
                    if (u.Deleted.HasValue)
                    {
                        var scr = string.Format(
                            @"update [user] set USR_DELETED=getdate() where USR_ID={0}", u.Id);
                        var cnt = sql.ExecuteNonQuery(scr);
                    }
                }

            }
            // Must come before reloadUsers, which filters engineLib.listAllUsers, so that new
            // entries come back with their database ids.
            engineLib.reloadAllUsers(sql);
            // надо обновить листUsersTemp, на всякий случай
            reloadUsers();


        }
        public Nullable<int> Id { get; set; }
        /// <summary>
        /// Read by addToDb, pic and restore; restore sets it back to null.
        /// </summary>
        public Nullable<DateTime> DateDeleted { get; set; }

        /// <summary>
        /// только из базы данных инициализация!!!
        /// </summary>
        /// <param name="n1"></param>
        public Abonent(System.Xml.XmlNode n1)
        {
            // Kept for getAtr.
            this.n = n1;

            // A missing inn attribute gives null, which counts as ЮЛ and skips the name
            // attributes.
            Inn = getAtr("inn");
            // определение UL или нет
            if (isUl())
            {
            }
            else
            {
                Fam = getAtr("fam");
                Ima = getAtr("ima");
                Otch = getAtr("otch");

            }
        }
        /// <summary>
        /// Returns null for a missing attribute, unlike getRootValue, which returns "".
        /// </summary>
        string getAtr(string s)
        {
            var a = n.Attributes[s];
            if (a == null) return null;
            return a.Value;

        }

        /// <summary>
        /// строка с описанием абонентов, содержит resume
        /// полезно для споиска и простого сравнения
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            // Example: Id 5, ЮЛ with NaimOrg "A", Inn "1234567890" and PredstInn null give
            // "id:5,A,ИНН:1234567890, ИННПредст: ".
            return string.Format("id:{0},{1},ИНН:{2}, ИННПредст: {3}",
                Id, getNaimOrgOrFio(), Inn, PredstInn);
        }
        public bool isUP { get; set; }
        
        /// <summary>
        /// Inn null is ЮЛ; otherwise only exactly 10 characters is ЮЛ, so "", 9 or 12 characters
        /// are not.
        /// </summary>
        public bool isUl()
        {
            // проверияльщик юритик или нет
            // должна определиться однозначно, если ИНН с 10 цифрами - то ЮЛ
            if (Inn == null)
                return true;
            return Inn.Length == 10;
        }



        /// <summary>
        /// Фамилия and Имя are written every time; Отчество only when non-blank. The caller must
        /// have the writer positioned inside an element.
        /// </summary>
        public void writeFio(XmlTextWriter w, string fioTag = "ФИО") // этот тег меняется зависимо от себя
        {

            w.WriteStartElement(fioTag);
            w.WriteAttributeString("Фамилия", Fam);
            w.WriteAttributeString("Имя", Ima);
            if (!string.IsNullOrWhiteSpace(Otch))
                w.WriteAttributeString("Отчество", Otch);
            w.WriteEndElement(); // ФИО

        }

        /// <summary>
        /// Parts are not trimmed and blank ones are dropped; ("Ivanov", "", "Petrovich") gives
        /// "Ivanov Petrovich", and three nulls give "".
        /// </summary>
        public static string getFioFull(string f, string i, string o)
        {
            var sb = new StringBuilder();
            bool flag1 = false;
            bool flag2 = false; 
            if (!string.IsNullOrWhiteSpace(f))
            {
                sb.Append(f);
                flag1 = true;
            }
            if (!string.IsNullOrWhiteSpace(i))
            {
                string sep = flag1 ? FIO_DIV.ToString() : "";
                sb.Append(sep+i);
                flag2 = true;
            }
            if (!string.IsNullOrWhiteSpace(o))
            {
                // The non-short-circuit | gives the same result here as ||.
                string sep = flag2 | flag1 ? FIO_DIV.ToString() : "";
                sb.Append(sep + o);
            }

            return sb.ToString();
        }

        /// <summary>
        /// краткое либо ФИО
        /// </summary>
        /// <returns></returns>
        public string getNaimOrgShortOrFio()
        {
            // For ЮЛ it returns NaimOrgShort even when that is null or empty.
            if (isUl())
            {
                return NaimOrgShort;
            }
            else
                return getFioFull();

        }
        public string getFioFull()
        {
            return getFioFull(Fam, Ima, Otch);
        }

        /// <summary>
        /// 1 - исп
        /// </summary>
        /// <returns></returns>
        public string getNaimOrgOrFio()
        {
            // Same choice as getNaimOrgShortOrFio, but with the full NaimOrg.
            if (isUl())
            {
                return NaimOrg;
            }
            else
            {
                var fio = getFioFull();
                return fio;
            }

        }

        public string Id_in_KO { get; set; }


        /// <summary>
        /// ИНН 1 - ?? параметр с номером ТОГО налогового органа к которому принадлежит абонент
        /// </summary>
        public string Inn { get; set; }

        public string NaimOrgOrFio { get { return getNaimOrgOrFio(); } }

        /// <summary>
        /// имя или фио если не ЮЛ
        /// </summary>
        public string NameOrFio 
        { 
            // For ЮЛ it uses Name, the value addToDb and updateToDb store in abn_name, not
            // NaimOrg.
            get 
            {
                if (isUl())
                {
                    return Name;
                }
                else
	            {
                    return getFioFull();
	            } 
            } 
        }
        /// <summary>
        /// ИМЯ.для ЮЛ - наименование организации!
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// для ЮЛ КПП
        /// </summary>
        public string Kpp { get {

            // для ИП это обязательно "", емли наоборот!
            if (Inn != null && Inn.Length == 12) return "";
            // Returned for null Inn and for any length other than 12.
            return kpp;
                        
            
            } set { kpp = value; } }
        public string Phone { get; set; }

        /// <summary>
        /// INFS_ID
        /// тут один из кодов НАЛОГОВОГО органа
        /// </summary>
        public string Taxcode1 { get; set; }
        public string Taxcode1Name { get; set; }
        public string Taxcode2Name { get; set; }
        /// <summary>
        /// Falls back to Taxcode1Name when IsSameTaxcode is true, whatever Taxcode2Name holds.
        /// </summary>
        public string Taxcode2NameAnyway { get { return IsSameTaxcode ? Taxcode1Name : Taxcode2Name; } }

        /// <summary>
        /// TF_FNS_ID - ref to FNS
        /// </summary>
        public string Taxcode2 { get; set; }
        /// <summary>
        /// Same fallback for the code itself.
        /// </summary>
        public string Taxcode2Anyway { get { return IsSameTaxcode ? Taxcode1 : Taxcode2; } }

        /// <summary>
        /// OGRN1
        /// </summary>
        public string Ogrn { get; set; }

        
        /// <summary>
        /// NM_ORG - only FOR UL - 1.
        /// </summary>
        public string NaimOrg { get; set; }

        /// <summary>
        /// M1_FAM - FIO_f -Фамилия - first
        /// Задаю fam.m1_fam = FIO.f; 
        /// </summary>
        public string Fam { get; set; }
        /// <summary>
        /// M1_IMA - FIO_i
        /// </summary>
        public string Ima { get; set; }
        /// <summary>
        /// M1_OTCH - FIO_o - in m1_money
        /// </summary>
        public string Otch { get; set; }




        ///////////////////// представитель details
        /// <summary>
        /// 1 представитель
        /// </summary>
        public string PredstInn { get; set; }


        /// <summary>
        /// 1 представитель
        /// </summary>
        public string PredstKpp {
            get
            {
                // Same 12-character rule as Kpp.
                if (PredstInn != null && PredstInn.Length == 12) return "";
                return predstKpp;
            }
            set
            {
                predstKpp = value;
            }
        }

        /// <summary>
        /// NM_ORG - only FOR UL - 1.представитель
        /// </summary>
        public string PredstNaimOrg { get; set; }
        /// <summary>
        /// 1. 
        /// </summary>
        public string PredstNaimDoc { get; set; }

        /// <summary>
        /// NM_ORG - only FOR UL - 1.представитель
        /// </summary>
        public string PredstOgrn { get; set; }
        /// <summary>
        /// M1_FAM - FIO_f -Фамилия - first представитель
        /// Задаю fam.m1_fam = FIO.f; 
        /// </summary>
        public string PredstFam { get; set; }
        /// <summary>
        /// M1_IMA - FIO_i представитель
        /// </summary>
        public string PredstIma { get; set; }
        /// <summary>
        /// M2_OTCH - FIO_o - in m1_money представитель
        /// </summary>
        public string PredstOtch { get; set; }

        /// <summary>
        /// Filled only from the root fio element in initViaXml.
        /// </summary>
        public string PredstFamUL { get; set; }

        public string PredstImaUL { get; set; }
        public string PredstOtchUL { get; set; }

        /// <summary>
        /// Null or blank PredstInn counts as ЮЛ here, while isPredstUL gives false for it; e.g.
        /// PredstInn "" makes this true and isPredstUL false.
        /// </summary>
        public bool PredstIsUl
        {
            get { 
                if (string.IsNullOrWhiteSpace(PredstInn)) return true;
                return PredstInn.Length == 10;
            }
        }




        /// <summary>
        /// н/д проверочное
        /// </summary>
        /// <returns></returns>
        public string getSpecialInfo()
        {
            return string.Format("{0},{1},  ИНН: {2}", Id, Name, Inn);
        }

        /// <summary>
        /// 2015-05-10 доп проверки информации
        /// </summary>
        /// <returns></returns>
        public string getAccuracy()
        {
            // Kpp is already "" for a 12-character Inn.
            var s = string.Format("ИНН: {0}, КПП: {1}, Название/ФИО: {2}",
                Inn, Kpp, getNaimOrgOrFio());

            return s;
        }

        public bool IsHasObosobkas()
        {
            // listObosob starts as an empty list, so this is false until obosob2 rows are loaded.
            var b = (listObosob != null && listObosob.Count > 0);
            return b;
        }

        public System.Windows.Media.ImageSource pic
        {
            get
            {
                // Null while not deleted; once deleted, each read loads a new image.
                if (!DateDeleted.HasValue) return null;
                var img = CommonWpfLib.utils.CommonHelper.getBitmapImage(WpfFormsLib.forms.PanelNabivalka.getImgPath("agt_stop.png"), typeof(WpfFormsLib.forms.PanelNabivalka));
                return img;
            }
        }



        /// <summary>
        /// Uses the r attribute of the first item only. It returns "" when the key or the items are
        /// missing, and the key is not upper-cased.
        /// </summary>
        private string getClassif(string s)
        {
            if (!mapClassifs.ContainsKey(s)) return "";
            var n = mapClassifs[s];
            var nn = n.SelectNodes("item");
            if (nn.Count == 0) return "";
            var nn1 = nn[0];
            // r - окфс код, v - текстовое описание ОКФС
            return CommonLib.XmlUtils.ReadAttr(nn1, "r");
        }
        /// <summary>
        /// Upper-cases the key with the current culture and joins one "r-v" string per item with
        /// CRLF; items r=1 v=A and r=2 v=B give "1-A\r\n2-B".
        /// </summary>
        public string getClassifList(string s)
        {
            s = s.ToUpper();
            if (!mapClassifs.ContainsKey(s)) return "";
            var n = mapClassifs[s];
            var nn = n.SelectNodes("item");
            if (nn.Count == 0) return "";
            var l1 = new List<string>(); 
            foreach (XmlNode nn1 in nn)
            {                 
                var v = CommonLib.XmlUtils.ReadAttr(nn1, "r");
                var o = CommonLib.XmlUtils.ReadAttr(nn1, "v");
                l1.Add(v + "-" + o);
            }
            return string.Join("\r\n", l1.ToArray());
        }
        /// <summary>
        /// These getters look up fixed Cyrillic keys and recompute on every read.
        /// </summary>
        public string Okfs
        {
            get
            {
                return getClassif("ОКФС");
            }
        }
        public string Okvad
        {
            get 
            {
                return getClassif("ОКВЭД");
            }
        }
        public string OkfsList
        {
            get
            {
                return getClassifList("ОКФС");
            }
        }
        public string OkopfList
        {
            get
            {
                return getClassifList("ОКОПФ");
            }
        }
        public string OkvadList
        {
            get
            {
                return getClassifList("ОКВЭД");
            }
        }
        public string Okopf
        {
            get
            {
                return getClassif("ОКОПФ");
            }
        }
        /// <summary>
        /// по строкам
        /// </summary>
        /// <returns></returns>
        public string getOktmoList()
        {
            var s = getClassifList("ОКТМО");
            return s;
        }
        /// <summary>
        /// Восстанавливает удаленного абонента в базе данных
        /// </summary>
        /// <param name="sql"></param>
        public void restore(CommonLib.SQL.DinamicSQLGeneric sql)
        {
            // Id must have a value. DateDeleted is cleared locally whatever row count the update
            // reports.
            var scr = @"update abonent set abn_deleted=NULL where abn_id=" + this.Id.ToString();
            engineLib.log("восстанавливаем абонента " + scr, false);

            var r = sql.ExecuteNonQuery(scr);
            engineLib.log("обработано: " + r, false);
            this.DateDeleted = null;


        }


        /// <summary>
        /// выбран представитель ЮЛ!!!
        /// </summary>
        public bool isPredstUL
        {
            get
            {
                // Unlike PredstIsUl, null or blank PredstInn gives false here.
                var use = PredstInn != null && PredstInn.Length == 10;
                return use;
            }

        }

        /// <summary>
        /// Switches ImgActive between imgActive and null.
        /// </summary>
        public bool IsSelected { get; set; }

        public System.Windows.Media.ImageSource ImgActive
        {
            get
            {
                if (IsSelected) return imgActive;
                return null;
            }
        }

        /// <summary>
        /// Finds the first address whose Descr, trimmed and lower-cased, equals "юридический"; null
        /// if none does.
        /// </summary>
        public nabivalka.abn.AddrItem getAddressJurik()
        {
            var l = getAddresses();
            var l2 = l.Where(b => b.Descr != null && b.Descr.Trim().ToLower() == "юридический").ToList();

            if (l2.Count > 0) return l2[0];
            return null;
        }

        /// <summary>
        /// Not created by this class; it must be assigned before reloadUsers, isHasCurrentLogin,
        /// updateToDb or addToDb on MSSQL.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<nabivalka.abn.UserEntry> listUsersTemp { get; set; }


        /// <summary>
        /// Clears in place and re-adds a UserEntry for each global user whose AbnId equals Id.
        /// </summary>
        internal void reloadUsers()
        {
            listUsersTemp.Clear();
            foreach (var a in engineLib.listAllUsers)
            {
                if (a.AbnId == Id)
                {
                    var item = new nabivalka.abn.UserEntry(a);
                    listUsersTemp.Add(item);
                }
            }
        }

        /// <summary>
        /// проверякласс
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        internal bool isHasCurrentLogin(string p)
        {
            // Trimmed, case-insensitive comparison; a null p or a null Login throws.
            p = p.ToLower().Trim();
            foreach (var a in listUsersTemp)
            {
                if (a.Login.ToLower().Trim() == p) return true; 

            }
            return false;
        }

        internal string getAdrJuriqIfSingle()
        {
            return getAdrJuriqIfSingle1("юридический");
        }

        internal string getAdrFacticalIfSingle()
        {
            return getAdrJuriqIfSingle1("фактический");
        }

        /// <summary>
        /// ss must be lower case to match; returns "" when there is no matching address or more
        /// than one, otherwise its values joined with "; ".
        /// </summary>
        internal string getAdrJuriqIfSingle1(string ss)
        {
            var l = getAddresses();
            var l2 = l.Where(b => b.Descr != null && b.Descr.Trim().ToLower() == ss).ToList();

            if (l2.Count == 1)
            {
                var ss1 = l2[0].getValuesAsStringArray();
                return string.Join("; ", ss1);
            }
            return "";
        }

        /// <summary>
        /// nodeEmploExt is untouched, so getEmploFullCollection can still return items from it.
        /// </summary>
        public void clearEmplo()
        {
            listEmplo.Clear();
        }

        public string getKppIfUl()
        {
            if (isUl()) return Kpp;
            return "";
        }

        /// <summary>
        /// ФИО руководителя: для ЮЛ из сотрудников, иначе самого абонента
        /// </summary>
        private string[] getArrayOfGendir()
        {
            string[] ss;
            // Non-ЮЛ uses the subscriber's own name; ЮЛ looks in the staff rows and gets null when
            // no head row exists.
            if (!isUl())
            {
                ss = new string[] { Fam, Ima, Otch };
            }
            else
            {
                ss = getFioGendir();
            }
            return ss;
        }

        public string RukoFam
        {
            get
            {
                var ss = getArrayOfGendir();
                // Each Ruko* getter repeats the staff lookup; the parts are trimmed, so a null
                // surname or name from the arrays would throw.
                return ss == null ? "" : ss[0].Trim();
            }
        }
        public string RukoIma
        {
            get
            {
                var ss = getArrayOfGendir();
                return ss == null ? "" : ss[1].Trim();
            }

        }


        public string RukoOtch
        {
            get
            {
                var ss = getArrayOfGendir();
                // Only the patronymic is guarded against null before trimming.
                return ss == null || ss[2] == null ? "" : ss[2].Trim();
            }
        }
        /// <summary>
        /// ФИО генерального директора - руководителя
        /// </summary>
        public string RukoFio
        {
            // Example: "A", "", "C" gives "A C"; "A", "B", "" leaves a trailing space, "A B ".
            get
            {
                var fio = "";
                if (RukoFam != "") fio = fio + RukoFam + " ";
                if (RukoIma != "") fio = fio + RukoIma + " ";
                if (RukoOtch != "") fio = fio + RukoOtch;
                return fio;
            }
        }
        public string RukoDolgn
        {
            get
            {
                // getDolgGendir always searches the staff rows, even when the subscriber is not
                // ЮЛ.
                var s = getDolgGendir();
                return s == null ? "" : s;
            }
        }
    }

}
