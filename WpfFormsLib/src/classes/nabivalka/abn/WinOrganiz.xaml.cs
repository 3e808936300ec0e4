/*
 * A WPF dialog for editing an Abonent record, opened through the static editAbn overloads. Those
 * overloads build the window and call setVisualActions, init and the field checks. They then show
 * it modally and, after OK, turn the form back into a new Abonent with getAbonent and write it
 * through updateToDb. init fills the controls from the Abonent's properties and then from its
 * stored xml. getAbonent writes every Tag-bearing ICheckPlugin control, the obosob and emplo
 * grids, the panels, classifiers and addresses back into one XML string. Sysadmins also get a
 * users tab, which edits an in-memory UserEntry list and can create SQL Server logins and database
 * users. Edits reach the database only when the dialog is saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using CommonLib.SQL;
using CommonLib.util;
using CommonWpfLib.components;
using CommonWpfLib.utils;
using System.Xml;
using CommonLib.util.check;
using CommonWpfLib.XSD;
using CommonWpfLib.utils.check;
using WpfFormsLib.forms;
using WpfFormsLib.uc;
using WpfFormsLib;
using System.Collections.ObjectModel;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.nabivalka.abn;

namespace WpfFormsLib.classes.nabivalka.abn
{
    public partial class WinOrganiz
    {

        /// <summary>
        /// Database helper that the one-argument constructor sets; the parameterless constructor
        /// leaves it null. It supplies queries, the connection, its database name and the
        /// connection string used by the user and login handlers.
        /// </summary>
        private DinamicSQLGeneric sql;
        /// <summary>
        /// Set from a.Id.Value in setUsersList; a.Id is nullable, so an abonent without an Id makes
        /// that call throw when a current user exists.
        /// </summary>
        private  int abnid;
        private const string DOLG = "Должность";
        public const string D_GENDIR_OLD = "Генеральный директор";
        public const string D_GENDIR = "Руководитель";
        public const string D_BUHGAL = "Главный бухгалтер";
        public const string D_EMPLO = "Ответственный сотрудник";
        /// <summary>
        /// A single restriction panel shared by every field that setVisualActions restricts. It is
        /// created in the constructor, so it exists before editAbn1 calls setVisualActions.
        /// </summary>
        private PanelCreateRestrict panRestr;
        /// <summary>
        /// Chains to the parameterless constructor first, so every XAML control already exists when
        /// sql is stored.
        /// </summary>
        public WinOrganiz(DinamicSQLGeneric sql)
            : this()
        {
            this.sql = sql;
        }
        /// <summary>
        /// Users attached to the abonent. setUsersList replaces this field with a new collection,
        /// which is why reloadListUsers rebinds listViewUsers afterwards. getAbonent hands this
        /// same instance to the result as listUsersTemp.
        /// </summary>
        private ObservableCollection<UserEntry> listUsers = new ObservableCollection<UserEntry>();
        /// <summary>
        /// Address rows. The field is bound to dataGridAdr once and never reassigned. init only
        /// clears and refills it, so the grid binding stays valid.
        /// </summary>
        private ObservableCollection<AddrItem> listAdr1 = new ObservableCollection<AddrItem>();
        public WinOrganiz()
        {
            InitializeComponent();
            // The orange border starts collapsed. While it stays collapsed, the OK handler asks
            // before saving a form with red fields.
            borderOrange.Visibility = Visibility.Collapsed;
            tbErrObosob.Visibility = Visibility.Hidden;
            tbErrEmplo.Visibility = Visibility.Hidden;
            dataGridAdr.ItemsSource = listAdr1;

            // Starts both grids on empty collections that already have their change handlers. Rows
            // added before any data is loaded still subscribe to item changes and re-run the error
            // checks.
            var emploSet = new ObservableCollection<ObosobItem>();
            emploSet.CollectionChanged += obosob_CollectionChanged;
            dataGridObosob.ItemsSource = emploSet;

            var emploSet2 = new ObservableCollection<EmploItem>();
            emploSet2.CollectionChanged += emplo_CollectionChanged;
            dataGridEmplo.ItemsSource = emploSet2;

            tabUsers.Visibility = Visibility.Collapsed;
            // The users tab is shown only when a current user exists and is a sysadmin; in every
            // other case it stays collapsed.
            if (engineLib.user_cu != null && engineLib.user_cu.IsSysAdmin)
            {
                tabUsers.Visibility = Visibility.Visible;
            }
            engineLib.setIcon(this);
            engineLib.setVisToGroup(btnUrik, btnFizik, btnBtn);

            // Setting IsChecked from XAML or code raises no Click, so the handler is called by
            // hand to make tabPredst match the checkbox's initial state.
            cbUP_Click(cbUP, null);


            panRestr = new PanelCreateRestrict();
            listViewUsers.ItemsSource = listUsers;
        }
       

        /// <summary>
        /// Maps 0 to abnUL_1, 1 to abnUL_2 and any other value, negatives included, to abnFL.
        /// </summary>
        public void setTypeOfAbonent(int i)
        {
          

            RadioButton rb;
            if (i==0)
                rb = abnUL_1;
            else if (i == 1)
                rb = abnUL_2;
            else
                rb = abnFL;

            rb.IsChecked = true;
            // Checking a radio button in code does not raise Click, so the handler is run directly
            // to update tabObosob and panelUl1.UL.
            RadioButtonCheck_Click(rb, null);
        }

        // функция принимает Абонента, если а = нулл то пустого абонента, которого и возвращает
        public static Abonent editAbn(Abonent a, DinamicSQLGeneric sql,Window w)
        {
            // These overloads only fill in defaults: tab index -1 keeps the XAML tab selection,
            // and null extra data, classifier and tab name apply no restriction. For example,
            // editAbn(a, sql, w, 2) reaches the last overload as (a, sql, w, null, null, 2, null).
            return editAbn(a,sql,w,-1);
        }
        public static Abonent editAbn(Abonent a, DinamicSQLGeneric sql, Window w,int t)
        {
            return editAbn(a, sql, w, t,null);
        }
        public static Abonent editAbn(Abonent a, DinamicSQLGeneric sql, Window w, int t,object data)
        {
            return editAbn(a, sql, w, null,null,t,data);
        }
        public static Abonent editAbn(Abonent a,DinamicSQLGeneric sql,Window w,string classof,string tabonly)
        {
            return editAbn(a, sql, w, classof, tabonly,-1,null);
        }
        public static Abonent editAbn(Abonent a, DinamicSQLGeneric sql, Window w, string classof, string tabonly,int t,object extraData)
        {
            // The callback runs only after OK. It copies the incoming abonent's Id onto the newly
            // built one, saves it with updateToDb and then re-reads it with initViaXml. It reads
            // a.Id, so a must not be null; init also dereferences a before the dialog opens.
            Abonent res = editAbn1(a, sql, w, classof, tabonly,t,extraData, (a2) =>
            {
                // запись по id изменений
                a2.Id = a.Id;
                a2.updateToDb(sql);
                a2.initViaXml();
            });

            return res;
        }

        public TabControl getTabControlMain()
        {
            return tab1;
        }

        public TabControl TabDopInfo
        {
    	    get { return tabDopInfo;}
        }

        public TabControl getTabControlClassifs()
        {
            return tabClassifPages;
        }

        public void  setBorderOrangeVisible(bool vis)
        {
            if (vis)
                borderOrange.Visibility = Visibility.Visible;
            else
                borderOrange.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Builds the window, applies the optional restrictions, shows it modally and, only on OK,
        /// passes the rebuilt abonent to act. Cancel, closing and any exception all return null.
        /// </summary>
        private static Abonent editAbn1(Abonent a, DinamicSQLGeneric sql, Window w, string classifOnly, string tabOnlyName,int vkladka,object extraData, Action<Abonent> act)
        {
            try
            {
                WinOrganiz wo = new WinOrganiz(sql);
                wo.Owner = w;
                // Restrictions are attached before init loads the values, and the checks at
                // checkAllElementsIfNeeded run after both, so the loaded values are checked as
                // soon as the window opens.
                wo.setVisualActions();
                wo.init(a);
                wo.setBorderOrangeVisible(false);

              

                List<TextBoxCheckGeneric> resList;
                // With a tab name given, every main tab whose Name differs is disabled and the
                // matching one is selected. The orange border then marks the restricted mode,
                // which also skips the save prompt for red fields.
                if (tabOnlyName != null)
                {
                    foreach (TabItem citem in wo.getTabControlMain().Items)
                    {
                        if (citem.Name != tabOnlyName)
                        {
                            citem.IsEnabled = false;
                        }
                        else
                        {
                                citem.IsSelected = true;
                        }
                    }
                    wo.setBorderOrangeVisible(true);
                }

                // A classifier filter leaves only the tab named tabClassif enabled and selects the
                // first classifier sub-tab whose header string equals classifOnly. Neither loop
                // re-enables a tab, so when both filters are passed only a tab that matches both
                // names stays enabled.
                if (classifOnly != null)
                {
                    foreach (TabItem citem in wo.getTabControlMain().Items)
                    {
                        if (citem.Name != "tabClassif")
                        {
                            citem.IsEnabled = false;
                        }
                        else
                        {
                            citem.IsSelected = true;
                        }
                    }
                    foreach (TabItem citem in wo.getTabControlClassifs().Items)
                    {
                        string s = wo.getTextFromClassifHeader(citem);
                        if (s == classifOnly)
                        {
                            citem.IsSelected = true;
                            break;
                        }
                    }
                    wo.setBorderOrangeVisible(true);
                }

                resList = wo.checkAllElementsIfNeeded();

                // Any value other than -1 is used as an index into the main tabs. It is applied
                // after the filters above, so it takes over the selection they made.
                if (vkladka != -1)
                {
                    wo.getTabControlMain().SelectedIndex = vkladka;
                }

                if (extraData != null)
                {
                    // Only a LinkSetting is understood here; its subindex picks the tabDopInfo
                    // sub-tab, and any other extra data is ignored.
                    if (extraData is LinkSetting)
                    {
                        wo.tabDopInfo.SelectedIndex = (extraData as LinkSetting).subindex;
                    }
                }

                wo.showFiasButoonOnOktmo();

                // Called after init so the users list comes from the same abonent. It does nothing
                // when no current user is set.
                wo.setUsersList(a);

                // ShowDialog returns true only when PanelOkCancel_OnOkClick sets DialogResult
                // after its checks pass.
                bool? b = wo.ShowDialog();

                if (b == true)
                {
                    // getAbonent returns a new object without an Id; act supplies the Id before
                    // saving.
                    Abonent a2 = wo.getAbonent();

                    act(a2);
                    return a2;
                }
                else
                {
                    // Users soft-deleted during this session get their Deleted flag cleared,
                    // because those entries are shared with the abonent's own list.
                    wo.restoreDeletedUsersOnCancel();
                    return null;
                }
            }
            catch (Exception exc)
            {
                // Any failure while building, showing or saving is reported through runEx, and the
                // caller sees null exactly as on cancel.
                engineLib.runEx(exc);
                
                return null;
            }
        }

        private List<string> getNames(string sql1)
        {
            // Each result row is a dictionary; its NAME value is cast to string and collected in
            // row order.
            List<Dictionary<string, object>> l = sql.ExecuteQuery(sql1);
            List<string> l1 = new List<string>();
            foreach (Dictionary<string, object> d in l)
            {
                string s = (string)d["NAME"];
                l1.Add(s);
            }
            return l1;
        }

        private List<string> getLogins()
        {
            // Enabled server principals of type S and U, which SQL Server uses for SQL logins and
            // Windows logins.
            return getNames("select name from sys.server_principals WHERE type in ('S','U') and is_disabled=CAST(0 as bit)");
        }

        private List<string> getDBRoles()
        {
            var db = sql.getConnection().Database;
            // Despite the method's name, this reads the names of sysusers rows flagged islogin in
            // the connection's current database, which are database users mapped to logins.
            return getNames("select name from ["+db+"] .[sys].[sysusers] where islogin=CAST(1 as bit)");
        }

        /// <summary>
        /// Both lists are queried from the server on every call. The "да"/"нет" strings it sets are
        /// the values listViewUsers_SelectionChanged compares against.
        /// </summary>
        private void reloadLogins(UserEntry u)
        {
            var logins = getLogins();
            var roles = getDBRoles();
            u.PresentLogin = logins.Contains(u.Login) ? "да" : "нет";
            u.PresentDBUser = roles.Contains(u.Login) ? "да" : "нет";
        }
        private void setUsersList(Abonent a)
        {
            if (engineLib.user_cu==null)
                return;
            abnid = a.Id.Value;

            var logins = getLogins();
            var roles = getDBRoles();

            // The ObservableCollection constructor copies the elements into a new collection, so
            // adding or removing rows does not touch a.listUsersTemp. The UserEntry objects
            // themselves are shared, so editing one changes the abonent's entry too.
            listUsers = new ObservableCollection<UserEntry>(a.listUsersTemp);
            for (int i = 0; i < listUsers.Count; i++)
            {
                var u = listUsers[i];
                u.PresentLogin = logins.Contains(u.Login) ? "да" : "нет";
                // Unlike reloadLogins, an entry whose Name is "Первичный пользователь" counts as
                // having a database user even when the query does not list it.
                u.PresentDBUser = (roles.Contains(u.Login) || u.Name=="Первичный пользователь") ? "да" : "нет";
            }

            // The field now points to a new collection, so the list view must be rebound to show
            // it.
            reloadListUsers();
        }
        public void showFiasButoonOnOktmo()
        {
            var w = this;

            // Every classifier tab's Content is read as a PanelClassif. The Fias button is shown
            // only when the panel asks for it and engineLib.FiasUrl is set.
            foreach (TabItem citem in w.getTabControlClassifs().Items)
            {
                PanelClassif p = citem.Content as PanelClassif;
                bool flag1 = p.IsShowFiasButton && engineLib.FiasUrl != null;
                p.setFiasButtVisibility(flag1);
                if (flag1)
                {
                    Image im1 = p.getImageFias();
                    string s = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images\\32x32\\browser.png");
                    // Uses a 16-pixel browser icon from the application folder when that file
                    // exists. The checkbox then takes its state from the saved IsFiasPressed
                    // setting.
                    setPicToImageIfExist(im1, s, 16);
                    CheckBox c = p.getCheckBox();
                    c.IsChecked = engineLib.settHelper.IsFiasPressed;
                }
            }
        }


        private string obosob2_GetInitValue(int arg)
        {
            // Only argument 1 returns the Inn typed in panelUl1; any other value gives an empty
            // string.
            if (arg == 1)
                return panelUl1.Inn;
            else
                return "";
        }

        public bool isUP
        {
            get
            {
                // An indeterminate (null) checkbox counts as not checked.
                return cbUP.IsChecked == true;
            }
        }


        public string PfrCodeTO
        {
           // This and the following read-only properties return the controls' current getValue on
           // every read, so they reflect edits made since init.
           get {
            return pfrcode.getValue();
            }
      }
      public string PfrRegNom
        {
            get
            {
                return pfrRegNom.getValue();
            }
        }
      public string FssRegNom
      {
          get
          {
              return fss_regnom.getValue();
          }
      }
      public bool PredstIsUl
        {
            get
            {
                return rbPredst1.IsChecked == true;
            }
        }
        public string Kpp
        {
            get
            {
                return panelUl1.getKpp();
            }
        }
        public string PredstNaimDoc
        {
            get
            {
                return predstNaimDoc.getValue();
            }
        }
        public string Okpo
        {
            get
            {
                return rs_okpo.getValue();
            }
      }


        public string Taxcode1
        {
            get
            {
                return tbTaxcode1.getValue();
            }
        }

        public string Taxcode2
        {
            get
            {
                return tbTaxcode2.getValue();
            }
        }

        public string Taxcode1Name
        {
            get
            {
                return tbTaxcode1Name.getValue();
            }
        }

        public string Taxcode2Name
        {
            get
            {
                return tbTaxcode2Name.getValue();
            }
      }




      private XmlNodeList getListObosob(Abonent abn)
        {
            // Both the stored obosob list and the emplo list are turned into XML row nodes, so
            // readObosob and readEmplo can load them with the same code that reads the rows inside
            // abn.xml.
            List<string[]> list = abn.ListObosob;
            return getListOfRow(list);
        }

        private XmlNodeList getListEmplo(Abonent abn)
        {
            List<string[]> list = abn.getListEmplo();
            return getListOfRow(list);
        }

       

        /// <summary>
        /// Builds &lt;root&gt; with one &lt;row&gt; per array and one &lt;a&gt; per cell, then
        /// parses it and returns the row nodes. For example, two arrays of three strings give two
        /// rows of three &lt;a&gt; elements. An empty list yields no rows, and the readers return
        /// without rebinding.
        /// </summary>
        private  XmlNodeList getListOfRow(List<string[]> lst)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<root>");
            
            foreach (string[] s in lst)
            {
                sb.AppendLine("<row>");
                foreach (string c in s)
                {
                    sb.Append("<a>");
                    // Each cell goes through RsHelper.XmlEscape before LoadXml parses the
                    // assembled text.
                    sb.Append(getEscaped(c));
                    sb.AppendLine("</a>");
                }
                sb.AppendLine("</row>");
            }
            
            sb.AppendLine("</root>");

            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sb.ToString());
            XmlNodeList xl = xd.DocumentElement.SelectNodes("row");
            return xl;
        }

        private string getEscaped(string s)
        {
            return RsHelper.XmlEscape(s);
        }

        /// <summary>
        /// Loading happens in two stages. The first fills the controls from the Abonent's
        /// properties. The second, when abn.xml is not blank, overwrites them from that XML.
        /// Handlers are re-run after each stage because setting IsChecked or text from code raises
        /// no Click.
        /// </summary>
        public void init(Abonent abn)
        {
            

            XmlNodeList obosob1 = getListObosob(abn);
            readObosob(obosob1);



            XmlNodeList emplo1 = getListEmplo(abn);
            XmlNode emplo_ext = abn.getNodeEmploExt();

            readEmplo(emplo_ext, emplo1);

            // A classifier panel is filled only when its tab header string equals the map key;
            // keys with no matching tab are skipped.
            foreach (KeyValuePair<string, XmlNode> kv in abn.mapClassifs)
            {
                foreach (TabItem ti in tabClassifPages.Items)
                {
                    if ((ti.Header as string) == kv.Key)
                    {
                        PanelClassif pc = ti.Content as PanelClassif;
                        pc.init(kv.Value);
                    }
                }
            }

            // адреса
            List<AddrItem> addresses1 = abn.getAddresses();
            listAdr1.Clear();
            // Each address is serialized and parsed into a new AddrItem, so edits in the grid work
            // on these copies and not on the abonent's own address objects.
            foreach (AddrItem ai in addresses1)
            {
                string s1 = ai.serialize();
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(s1);
                AddrItem a2 = new AddrItem(xd.DocumentElement);
                listAdr1.Add(a2);
            }


            // представитель
            panel_predst.Inn = abn.PredstInn;
            panel_predst.Kpp = abn.PredstKpp;
            panel_predst.NaimOrg = abn.PredstNaimOrg;
            panel_predst.Ogrn = abn.PredstOgrn;

            panel_predst.Fam = abn.PredstFam;
            panel_predst.Ima = abn.PredstIma;
            panel_predst.Otch = abn.PredstOtch;
            predstNaimDoc.Text = abn.PredstNaimDoc;

            object rbPredst;
            if (abn.PredstIsUl)
                rbPredst = rbPredst1;
            else
                rbPredst = rbPredst_ip;
            (rbPredst as RadioButton).IsChecked = true;

            // The radio was set in code, so its handler is called directly to set panel_predst.UL
            // and subScriber visibility.
            radio_predst_Click(rbPredst, null);

            predstUlFio.Fam = abn.PredstFamUL;
            predstUlFio.Ima = abn.PredstImaUL;
            predstUlFio.Otch = abn.PredstOtchUL;



            cbUP.IsChecked = abn.isUP;
            cbUP_Click(cbUP, null);


            // Only abnUL_1 or abnFL is chosen here; abnUL_2 is selected only through
            // setTypeOfAbonent.
            if (abn.isUl())
            {
                abnUL_1.IsChecked = true;
            }
            else
            {
                abnFL.IsChecked = true;
            }

            panelUl1.Inn = abn.Inn;
            panelUl1.NaimOrg = abn.Name;
            // The short name receives the same value as the full name.
            panelUl1.NaimOrgShort = abn.Name;
            panelUl1.Ogrn = abn.Ogrn;
            panelUl1.Kpp = abn.Kpp;
            panelUl1.Phone = abn.Phone;
            tbTaxcode1.Text = abn.Taxcode1;
            tbTaxcode1Name.Text = abn.Taxcode1Name;
            tbTaxcode2.Text = abn.Taxcode2;
            tbTaxcode2Name.Text = abn.Taxcode2Name;

            pfrcode.Text = abn.PfrCodeTO;
            pfrRegNom.Text = abn.PfrRegNom;
            rs_okpo.Text = abn.Okpo;

            fss_regnom.Text = abn.FssRegNom;

            if (!abn.isUl())
            {
                panelUl1.setFio(abn.Fam, abn.Ima, abn.Otch);
            }
            
            activateSelectedAbnType();
            


            // With no stored XML, the property values loaded above are final.
            if (string.IsNullOrWhiteSpace(abn.xml))
                return;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(abn.xml);

            Dictionary<string,ICheckPlugin> dict = new Dictionary<string,ICheckPlugin>();
            
             

            // Each ICheckPlugin that has a Tag uses it as an XPath under the root. If no node
            // matches, the control keeps the value loaded from the properties.
            CommonHelper.processAllChild(this, (t) =>
            {
                if (t is ICheckPlugin && (t as FrameworkElement).Tag != null)
                {
                    XmlNode node3 = doc.DocumentElement.SelectSingleNode((t as FrameworkElement).Tag as string);
                    if (node3 != null)
                    {
                        (t as ICheckPlugin).setValue(node3.InnerText);
                    }
                    
                }
            });



            panel_predst.read(doc);

            panelUl1.read(doc);

            predstUlFio.init(doc.DocumentElement.SelectSingleNode("fio"));


            cbUP_Click(cbUP, null);
            // radio_predst_Click decides only by rbPredst1.IsChecked, so passing rbPredst1 gives
            // the right result whichever radio the XML left checked.
            radio_predst_Click(rbPredst1, null);

            // The handler ignores both arguments; it just re-syncs the second tax code fields with
            // cbSameTaxcode.
            cbSameTaxcode_Click(null, null);

            activateSelectedAbnType();


            // If the XML has no obosob2 or emplo2 rows, readObosob and readEmplo return early, and
            // the grids keep the lists loaded from the properties.
            XmlNodeList obosob2 = doc.DocumentElement.SelectNodes("obosob2/row");
            readObosob(obosob2);

            XmlNodeList emplo2 = doc.DocumentElement.SelectNodes("emplo2/row");
            XmlNode emplo_ext2 = doc.DocumentElement.SelectSingleNode("emplo_ext");
            readEmplo(emplo_ext2, emplo2);

        }

      

        private void activateSelectedAbnType()
        {
            // Replays the click of whichever category radio is checked, so tabObosob visibility
            // and panelUl1.UL follow it.
            foreach (UIElement u in stackCategory.Children)
            {
                if ((u is RadioButton) && (u as RadioButton).IsChecked == true)
                {
                    RadioButtonCheck_Click(u as  RadioButton, null);
                }
            }
        }

        public bool getIsSameTaxcode()
        {
            return cbSameTaxcode.IsChecked == true;
        }


        /// <summary>
        /// Creates one panel of type t for each node matching ss; t needs a parameterless
        /// constructor and must implement IPanelObosob. Every child node is written into that
        /// panel's grid, and the panel is added to the stack in document order.
        /// </summary>
        private void writeValuesOfRows(StackPanel stackObosob1,  XmlDocument doc,string ss,Type t)
        {
            XmlNodeList nl1 = doc.DocumentElement.SelectNodes(ss);
            foreach (XmlNode n2 in nl1)
            {
                FrameworkElement panObosob = (FrameworkElement)Activator.CreateInstance(t);
                foreach (XmlNode n3 in n2.ChildNodes)  // для панели Обособленного подразделения у каждого такого дочернего нода свой грид 
                {
                    Grid grid = (panObosob as IPanelObosob).getGrid();
                    PanelObosob.setValue(n3, grid);
                }
                stackObosob1.Children.Add(panObosob);
            }
        }

 

        private void processAllICheckPlugins(Action<FrameworkElement> act)
        {
            CommonHelper.processAllChild(this, (u) =>
            {
                if (u is ICheckPlugin)
                {
                    act(u as FrameworkElement);
                }
            });
        }

        public Abonent getAbonent()
        {
            // Builds a fresh Abonent with no Id; editAbn copies the Id in afterwards.
            Abonent a = new Abonent();
            string s1 = panelUl1.getNaimOrgOrFio().Trim();
            // The name is trimmed and cut to 1000 characters, so a 1200-character name keeps its
            // first 1000.
            if (s1.Length>1000)
            {
                s1=s1.Substring(0,1000);
            }
            a.Name = s1;

            a.Inn = panelUl1.Inn;
            // The same collection instance is handed over, including entries soft-deleted in this
            // session, which still carry their Deleted time.
            a.listUsersTemp = listUsers;

            List<TextBoxCheckGeneric> errorList = new List<TextBoxCheckGeneric>();

            a.xml = CommonLib.XmlUtils.procXml("root", delegate(XmlTextWriter w)
            {
                CommonHelper.processAllChild(this, (t) =>
                {
                    // The Tag is written as an element name here but read back as an XPath in
                    // init, so only Tags that are plain element names round-trip.
                    if (t is ICheckPlugin && (t as FrameworkElement).Tag != null)
                    {
                        ICheckPlugin plug = t as ICheckPlugin;
                        w.WriteStartElement((t as FrameworkElement).Tag as string);
                        w.WriteString(plug.getValue().Trim());
                        w.WriteEndElement();
                    }
                });

                // The element names obosob2, emplo2, emplo_ext and fio written here are the ones
                // init looks up when reloading abn.xml.
                writeObosob(w, dataGridObosob, "obosob2");
                writeEmplo(w, dataGridEmplo, "emplo2");
                panelUl1.write(w);
                panel_predst.write(w);
                predstUlFio.writeXml(w);

                // Each classifier panel writes itself inside a single classif element, keyed by
                // its tab header.
                w.WriteStartElement("classif");
                procPanelsClassif(delegate(PanelClassif pc, TabItem ti)
                {
                    pc.write(w, ti.Header as string);
                });
                w.WriteEndElement();

                w.WriteStartElement("addresses");
                var adrs = listAdr1;
                if (adrs!=null)
                    foreach (AddrItem ai in adrs)
                    {
                        ai.writeToXmlStream(w);
                    }
                w.WriteEndElement();

            });
            return a;

        }

        /// <summary>
        /// Receives the emplo grid despite its parameter name. Rows with no data are left out of
        /// emplo2, but emplo_ext gets the extended properties of every row, empty ones included.
        /// </summary>
        private void writeEmplo(XmlTextWriter w, DataGrid dataGridObosob, string nodeName)
        {
            ObservableCollection<EmploItem> items = dataGridObosob.ItemsSource as ObservableCollection<EmploItem>;
            w.WriteStartElement(nodeName); // emplo2
            foreach (EmploItem item in items)
            {
                if (item.isHasNoData())
                    continue;
                item.write(w);
            }
            w.WriteEndElement();

            w.WriteStartElement("emplo_ext");
            // расширенные данные сотрудников
            foreach (EmploItem item in items)
                item.writeAllProps(w);
                
            w.WriteEndElement();
        }

        /// <summary>
        /// Unlike writeEmplo, every obosob row is written, with no filtering.
        /// </summary>
        private void writeObosob(XmlTextWriter w, DataGrid dataGridObosob, string nodeName)
        {
            var dt = dataGridObosob.ItemsSource.GetType();
            ObservableCollection<ObosobItem> items = dataGridObosob.ItemsSource as ObservableCollection<ObosobItem>;
            w.WriteStartElement(nodeName);
            foreach (ObosobItem item in items)
            {
                item.write(w);
            }
            w.WriteEndElement();
        }

        private void procPanelsClassif(Action<PanelClassif, TabItem> act)
        {
            // Every classifier tab's Content is passed to act as a PanelClassif, together with its
            // TabItem.
            foreach (TabItem ti in tabClassifPages.Items)
            {
                PanelClassif pc = ti.Content as PanelClassif;
                act(pc, ti);
            }
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            List<UIElement> list = new List<UIElement>();

            // Collects every TextBoxCheckGeneric in the window and shows their type names, one per
            // line.
            CommonHelper.processAllChild<TextBoxCheckGeneric>(this, (t) =>
            {
                list.Add(t);
            });

            string[] ss = list.Select(l => l.GetType().Name).ToArray();
            MessageBox.Show(string.Join("\r\n", ss));
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            PanelObosob po = new PanelObosob("7725000900");
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
        }

     

        private void btnAddEmplo_Click(object sender, RoutedEventArgs e)
        {
            PanelEmplo p = new PanelEmplo();
           p.IsShowHeader = false;
        }

        private void cbUP_Click(object sender, RoutedEventArgs e)
        {
            
            // The representative tab is visible only while cbUP is checked. The OK handler
            // likewise checks the representative's Inn and Kpp only in that state.
            if ((sender as CheckBox).IsChecked == true)
            {
                tabPredst.Visibility = Visibility.Visible;
            }
            else
                tabPredst.Visibility = Visibility.Collapsed;
        }

        

        

        private void init_fields()
        {
            // Every TextBox that is also an ICheckPlugin gets the next counter value (0, 1, 2 and
            // so on) in traversal order. The two tax code boxes are then overwritten with fixed
            // values.
            int k = 0;
            CommonHelper.processAllChild(this, (t) =>
                {
                    if (t is ICheckPlugin && t is TextBox)
                    {
                        (t as TextBox).Text = k.ToString();
                        k++;
                    }
                });

            tbTaxcode1.Text = "7725";
            tbTaxcode2.Text = "7845";
        }


        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            // Fills the form with fixed sample values for panelUl1.UL set to true, including a
            // 10-character Inn, which is the length OK accepts when abnFL is unchecked.
            panelUl1.UL = true;
            init_fields();
        
            panelUl1.Inn = "7725000888";
            panelUl1.NaimOrg = "панды атакуют";
            panelUl1.Kpp = "772501001";
            panelUl1.Ogrn = "5077746887312";

            panel_predst.Inn = "9999111555";
            panel_predst.Kpp = "999901001";
        }

        public PanelUL getPanelPredst()
        {
            return panel_predst;
        }

        public PanelSimpleFio getPanelSimpleFio()
        {
            return predstUlFio;
        }

        public PanelUL getPanelUl()
        {
            return panelUl1;
        }

            private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            // Fills the form with fixed sample values for panelUl1.UL set to false, including a
            // 12-character Inn and an empty Kpp.
            panelUl1.UL = false;
            init_fields();
            panelUl1.Inn = "772500002010";
            panelUl1.Fam = "Набоков";
            panelUl1.Ima = "Владимир";
            panelUl1.Otch = "Владимирович";
            panelUl1.Kpp = "";


            panel_predst.Inn = "7845111555";
            panel_predst.Kpp = "784501001";
        }

        

        private void RadioButtonCheck_Click(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Only a radio whose Tag is exactly "ip" hides tabObosob and clears panelUl1.UL; every
            // other radio shows the tab and sets UL. The null checks let the handler run even if
            // the named controls are not yet assigned.
            bool isIP = rb.Tag != null && (string)rb.Tag=="ip";
            if (tabObosob != null)
            {
                tabObosob.Visibility = isIP ? Visibility.Collapsed : Visibility.Visible;
            }

            if (panelUl1 != null) panelUl1.UL = !isIP;
        }

        private void radio_predst_Click(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;

            // The Tag test needs sender to carry a string Tag, but the if below overwrites its
            // result. The outcome depends only on rbPredst1: when it is unchecked, panel_predst.UL
            // is false and subScriber is collapsed.
            bool ull = (rb.Tag as string).Contains("ip");
            if (rbPredst1.IsChecked == true)
            {
                ull = false;
            }
            else
            {
                ull = true;
            }
            panel_predst.UL = !ull;

            if (ull)
                subScriber.Visibility = Visibility.Collapsed;
            else
                subScriber.Visibility = Visibility.Visible;
        }

        private void panelUl1_OnTextChanging(TextBox arg1, string arg2)
        {
        }

        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            Abonent abn = getAbonent();
            // Shows the length and full text of the XML that getAbonent would produce for the
            // current form.
            engineLib.tell("размер: " + abn.xml.Length + "\r\n" + abn.xml);
        }

        private void cbSameTaxcode_Click(object sender, RoutedEventArgs e)
        {
            // The second tax code and its name are editable only when cbSameTaxcode is explicitly
            // false; an indeterminate checkbox disables them as well.
            tbTaxcode2Name.IsEnabled = tbTaxcode2.IsEnabled = cbSameTaxcode.IsChecked == false;
        }

        /// <summary>
        /// Indexed in tab order by setVisualActions to build the icon file names for tabDopInfo, so
        /// that control can have at most four tabs.
        /// </summary>
        private string[] pics = new string[] { "НП", "Страхователь", "КлиентФСС", "Респондент" };

        private void initPics()
        {
        }


        /// <summary>
        /// Returns true when t1 should be added. A control with a blank Name is always added, and a
        /// named one is added only if no named entry in list has the same Name. For example, two
        /// different controls both named tbInn yield one entry.
        /// </summary>
        private bool isListHasNotItem(TextBoxCheckGeneric t1, List<TextBoxCheckGeneric> list)
        {
            if (string.IsNullOrWhiteSpace(t1.Name))
                return true;
            
            foreach (TextBoxCheckGeneric t in list)
            {
                if (string.IsNullOrWhiteSpace(t.Name))
                    continue;
                
                if (t.Name == t1.Name)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Gathers the failing controls from checkRunRed across all ICheckPlugins, then merges in
        /// the restricted checks of panelUl1 and panel_predst, deduplicated by control Name.
        /// </summary>
        public List<TextBoxCheckGeneric> checkAllElementsIfNeeded()
        {
            List<TextBoxCheckGeneric> res = new List<TextBoxCheckGeneric>();
            processAllICheckPlugins((f) =>
                {
                    TextBoxCheckGeneric t = TextBoxCheckGeneric.checkRunRed(f);
                    if (t != null)
                    {
                        bool has = isListHasNotItem(t, res);
                        if (has)
                            res.Add(t);
                    }
                });

            List<TextBoxCheckGeneric> l1 = panelUl1.checkAllRestricted();
            List<TextBoxCheckGeneric> l2 = panel_predst.checkAllRestricted();
            foreach (TextBoxCheckGeneric t in l1)
            {
                if (isListHasNotItem(t, res))
                    res.Add(t);
            }

            foreach (TextBoxCheckGeneric t in l2)
            {
                if (isListHasNotItem(t, res))
                    res.Add(t);
            }
            return res;
        }





        public void setVisualActions()
        {
            // The tax codes must be exactly four digits. The two ПФР fields take the patterns
            // ddd-ddd-dddddd and ddd-ddd, both with a 14-character limit; the first pattern is
            // exactly 3+1+3+1+6 = 14 characters.
            TextBox1.setREstr(tbTaxcode1, panRestr, XsdBaseTypes.xsdString, "[0-9]{4}", 4, "Код налогового органа, 4 цифры");
            TextBox1.setREstr(tbTaxcode2, panRestr, XsdBaseTypes.xsdString, "[0-9]{4}", 4, "Код налогового органа, 4 цифры");
            TextBox1.setREstr(pfrRegNom, panRestr, XsdBaseTypes.xsdString, @"\d{3}-\d{3}-\d{6}", 14, "Рег. номер ПФР должен иметь вид XXX-XXX-XXXXXX");
            TextBox1.setREstr(pfrcode, panRestr, XsdBaseTypes.xsdString, @"\d{3}-\d{3}", 14, "Код участка ПФР должен иметь вид XXX-XXX");
            TextBox1.setRestrOkpo(rs_okpo, panRestr);

            // Passes the same setREstr method as a delegate, so both panels register their own
            // fields on the same terms.
            panelUl1.setRestricts(TextBox1.setREstr);
            panel_predst.setRestricts(TextBox1.setREstr);


            // картинки
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            int j = 0;
            // Each tabDopInfo header must be a Panel with an Image as child 0 and a TextBlock as
            // child 1. The tab at index j gets images\48x48\AbnType_<pics[j]>.png, shown at 32
            // pixels when the file exists.
            foreach (TabItem ti in tabDopInfo.Items)
            {
                Panel p = ti.Header as Panel;
                Image im = p.Children[0] as Image;
                im.Margin = new Thickness(5);
                TextBlock tb = p.Children[1] as TextBlock;
                tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                tb.Margin = new Thickness(5, 0, 0, 0);
                string fullName = System.IO.Path.Combine(directory, "images\\48x48\\AbnType_" + pics[j] + ".png");
                setPicToImageIfExist(im, fullName, 32);
                j++;
            }

        }

        public static void setPicToImageIfExist(Image img1, string s, double W)
        {
            // When the file is missing, the Image keeps its current source and size. Otherwise it
            // becomes a W by W square.
            if (System.IO.File.Exists(s))
            {
                BitmapImage im = getImageFromFile(s);
                img1.Source = im;
                img1.Width = img1.Height = W;
            }

        }

        private static BitmapImage getImageFromFile(string s)
        {
            BitmapImage imageSource = new BitmapImage();
            imageSource.BeginInit();
            imageSource.UriSource = new Uri(s, UriKind.RelativeOrAbsolute);
            // OnLoad reads the whole image into memory during EndInit, so the file on disk is not
            // kept open.
            imageSource.CacheOption = BitmapCacheOption.OnLoad;
            imageSource.EndInit();
            return imageSource;
        }

        public bool isAbnUL()
        {
            // True whenever abnFL is not checked, which covers both abnUL_1 and abnUL_2.
            return abnFL.IsChecked == false;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure with a message, leaving the
        /// dialog open. The abonent's Inn is checked first, then the representative when cbUP is
        /// checked, then the red-field summary.
        /// </summary>
        private void PanelOkCancel_OnOkClick(object obj)
        {
            string Inn = panelUl1.Inn;

            if (string.IsNullOrWhiteSpace(Inn))
            {
                engineLib.tell("Не заполнен обязательный реквизит - ИНН!", this);
                return;
            }
            // The length is taken from the raw text. For example, "12345" fails here, a
            // 12-character Inn fails while abnFL is unchecked, and a 10-character one fails while
            // abnFL is checked.
            if (Inn.Length!=10 && Inn.Length!=12)
            {
                engineLib.tell("ИНН может быть 10 или 12 символов!", this);
                return;
            }

            if (abnFL.IsChecked == true && Inn.Length == 10)
            {
                engineLib.tell("Для ФЛ ИНН должен быть 12 символов!", this);
                return;
            }

            if (abnFL.IsChecked == false && Inn.Length == 12)
            {
                engineLib.tell("Для ЮЛ ИНН должен быть 10 символов!", this);
                return;
            }

            


            if (cbUP.IsChecked == true)
            {
                string innPredst = panel_predst.Inn;
                string kppPredst = panel_predst.Kpp;
                if (string.IsNullOrWhiteSpace(innPredst))
                {
                    engineLib.tell("Не заполнен обязательный реквизит - ИНН представителя!", this);
                    return;
                }
                // The Kpp is required unless rbPredst_ip is checked, so an indeterminate
                // rbPredst_ip still requires it.
                if (!(rbPredst_ip.IsChecked == true))
                {
                    if (string.IsNullOrWhiteSpace(kppPredst))
                    {
                        engineLib.tell("Не заполнен обязательный реквизит - КПП представителя!", this);
                        return;
                    }
                }

                if (innPredst.Length!= 10 && innPredst.Length !=12)
                {
                    engineLib.tell("ИНН представителя должен быть 10 или 12 символов!", this);
                    return;
                }
                if (rbPredst_ip.IsChecked == true && innPredst.Length == 10)
                {
                    engineLib.tell("Для представителя-ФЛ ИНН должен быть 12 символов!", this);
                    return;
                }
                // When rbPredst_ip is explicitly unchecked, the representative needs a
                // 10-character Inn and a 9-character Kpp.
                if (rbPredst_ip.IsChecked == false)
                {
                    if (innPredst.Length == 12)
                    {
                        engineLib.tell("Для представителя-ЮЛ ИНН должен быть 10 символов!", this);
                        return;
                    }
                    if (kppPredst.Length!=9)
                    {
                        engineLib.tell("КПП представителя-ЮЛ должен быть 9 символов!", this);
                        return;
                    }
                }

            }


            string s = redCheck();
            // Red fields trigger a confirmation only while the orange border is collapsed. In the
            // restricted modes set by editAbn1, the dialog saves without asking.
            if (s != null && borderOrange.Visibility==Visibility.Collapsed)
            {
                if (!engineLib.ask(s+" Все равно хотите сохранить данные?"))
                    return;
            }

         

            // Setting DialogResult closes the window and makes ShowDialog return true to editAbn1.
            DialogResult = true;
        }

        /// <summary>
        /// Returns one fixed warning text when anything is wrong and null otherwise. red1 only
        /// counts the problems: red fields on visible tabs with no hidden ancestor, classifier
        /// duplicates and the two grid error labels.
        /// </summary>
        private string redCheck()
        {
            
            List<TextBoxCheckGeneric> list = checkAllElementsIfNeeded();

            List<string> red1 = new List<string>();
            foreach (TextBoxCheckGeneric tb in list)
            {
                List<object> parents = CommonHelper.getParentalsChain(tb, true);
                // Takes the fourth element from the end of the parent chain as the field's tab.
                // This relies on every checked field sitting at the same depth under the window,
                // below one of its main tabs.
                TabItem tabItem = (parents[parents.Count - 4] as TabItem);
                if (tabItem.Visibility != Visibility.Visible) // отсеиваем элементы, которые лежат на вкладках, не видимых для пользователя 
                    continue;

                bool isInvisible = false;
                foreach (UIElement u in parents)
                {
                    if (u.Visibility != Visibility.Visible)
                    {
                        isInvisible = true;
                        break;
                    }
                }
                if (isInvisible)
                    continue;
                red1.Add(string.Format("{0}, {1}", tb.Text, tb.Name));

            }

            procPanelsClassif((p, t) =>
                 {
                     if (p.IsHasDups)
                     {
                         red1.Add("дублирующиеся классификаторы");
                     }
                 });

            

            if (tbErrEmplo.Visibility == Visibility.Visible)
                red1.Add("Есть некорректные данные на вкладке Сотрудники");
            if (tbErrObosob.Visibility == Visibility.Visible)
                red1.Add("Есть некорректные данные на вкладке Обособленные подразделения");
            
            return (red1.Count > 0) ? "На форме есть поля, заполненные с ошибками (их значения показаны красным цветом)." : null;
        }

        private AddrItem getEditedAdr(AddrItem ai0)
        {
            // Passes ai0 to the editor, which is null for a new address. Returns the editor's
            // address on OK and null on cancel.
            WinEditAddress wea = new WinEditAddress(ai0);
            engineLib.setIconAndBackground(wea);
            wea.Owner = this;
            bool? b1 = wea.ShowDialog();
            if (b1 == true)
            {
                AddrItem a2 = wea.getAdr();
                return a2;
            }
            return null;
        }

        

        private void reloadAddr()
        {
            // Refreshing the default view makes the grid re-read item values after an edit that
            // did not change the collection.
            ListCollectionView colView = (ListCollectionView)CollectionViewSource.GetDefaultView(listAdr1);
            colView.Refresh();
        }

        
        private void Button_Click_6(object sender, RoutedEventArgs e)
        {
        }

        private void emploEdit_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            // A button whose Tag is null creates a new row. Otherwise the row is edited through a
            // copy, so cancelling leaves it unchanged.
            EmploItem ei = b.Tag as EmploItem;
            bool isNew = false;
            EmploItem eiCopy=null;
            if (ei==null)
            {
                eiCopy = new EmploItem();
                isNew = true;
            }
            else
            {
                eiCopy =ei.createCopy();
            }
            var obsCol = dataGridEmplo.ItemsSource as ObservableCollection<EmploItem>;
            // The editor receives the grid's collection as well as the copy, so it can see the
            // other rows.
            WpfFormsLib.classes.nabivalka.abn.WinEmploEdit w1 = new WpfFormsLib.classes.nabivalka.abn.WinEmploEdit(eiCopy, obsCol);
            engineLib.setIconAndBackground(w1);
            engineLib.setNonSizeble(w1);
            w1.Owner = this;
            bool? b1 = w1.ShowDialog();
            if (b1 == true)
            {
                // On OK an existing row takes the copy's values through fill, while a new one is
                // added. Adding raises CollectionChanged, which subscribes the row and re-runs
                // emploCheck.
                if (!isNew)
                ei.fill(eiCopy);
                if (isNew)
                    obsCol.Add(eiCopy);
                
                ListCollectionView colView = (ListCollectionView)CollectionViewSource.GetDefaultView(obsCol);
                colView.Refresh();

            }
        }

        private void addressEdit_Click(object sender, RoutedEventArgs e)
        {
            object o = CommonHelper.getDataGridRowItem(sender);
            AddrItem ai = o as AddrItem;
            // A click outside a row yields a null item, which runAdr treats as a new address.
            runAdr(ai);
        }

        

        private void runAdr(AddrItem ai)
        {
            // For an existing address nothing is added; only reloadAddr runs, and the grid shows
            // whatever values that entry now holds.
            bool isnew = ai == null;
            
            AddrItem ai3 = getEditedAdr(ai);

            if (ai3 == null)
                return;
            
             
            if (isnew)
            {
                listAdr1.Add(ai3);
            }
            reloadAddr();
        }

        private void dataGridAdr_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
           
            if (dataGridAdr.SelectedItem == null)
                return;

            AddrItem ai = dataGridAdr.SelectedItem as AddrItem;

            runAdr(ai);
        }

        private void readEmplo(XmlNode node_explo_ext, XmlNodeList list1)
        {
            ObservableCollection<EmploItem> es;
            // An emplo_ext node takes priority as the source of the items; without one, the items
            // are built from the row nodes.
            if (node_explo_ext == null)
            {
                es = EmploItem.getListFromNode(list1);
            }
            else
            {
                es = EmploItem.getListFromNodeExt(node_explo_ext);
            }

            // With no row nodes, the method returns before binding, and the grid keeps its current
            // collection.
            if (list1 == null || list1.Count == 0)
                return;

            // Both the collection and each item are subscribed, so adding rows and editing cells
            // both re-run emploCheck.
            es.CollectionChanged += emplo_CollectionChanged;
            foreach (EmploItem ei in es)
                ei.PropertyChanged += emp_PropertyChanged;

            dataGridEmplo.ItemsSource = es;


            emploCheck();
        }


        private void readObosob(XmlNodeList list1)
        {
            if (list1 == null || list1.Count == 0)
                return;

            // The new collection replaces the grid's source, and each loaded item is subscribed so
            // that later edits trigger obosob_PropertyChanged.
            ObservableCollection<ObosobItem> es = ObosobItem.getListFromNode(list1);

            es.CollectionChanged += obosob_CollectionChanged;
            foreach (ObosobItem ei in es)
                ei.PropertyChanged += obosob_PropertyChanged;

            dataGridObosob.ItemsSource = es;
            obosobCheck();
        }



        private void obosob_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // After any item property change, the items are copied into a new collection and the
            // grid is bound to null and then to the copy, which forces it to redraw. The items
            // keep their PropertyChanged subscription, and only the new collection needs a
            // CollectionChanged handler.
            ObservableCollection<ObosobItem> col = new ObservableCollection<ObosobItem>(dataGridObosob.ItemsSource as ObservableCollection<ObosobItem>);
            col.CollectionChanged += obosob_CollectionChanged;

            dataGridObosob.ItemsSource = null;
            dataGridObosob.ItemsSource = col;
            obosobCheck();
        }


        private void obosobCheck()
        {
            // The error label is hidden first, so it is visible only when at least one current row
            // reports IsHasRed.
            tbErrObosob.Visibility = Visibility.Hidden;
            ObservableCollection<ObosobItem> col = dataGridObosob.ItemsSource as ObservableCollection<ObosobItem>;
            if (col==null || col.Count == 0)
                return;
            List<ObosobItem> l2 = col.Where(a => a.IsHasRed).ToList();
            if (l2.Count>0)
                tbErrObosob.Visibility = Visibility.Visible;
        }

        private void emploCheck()
        {
            tbErrEmplo.Visibility = Visibility.Hidden;
            tbErrEmplo.Text = "некоторые поля заполнены с ошибками";
            ObservableCollection<EmploItem> col = dataGridEmplo.ItemsSource as ObservableCollection<EmploItem>;
            if (col == null || col.Count == 0)
                return;
            List<EmploItem> l2;
            // All duplicate marks are cleared before every check, so a mark from an earlier run
            // cannot linger once the duplicate is gone.
            for (int i=0;i<col.Count;i++) col[i].setInnDup(false);
            for (int i=0;i<col.Count ;i++) col[i].setSnilsDup(false);

            // Rows with their own errors take precedence; the duplicate scan runs only when no row
            // is red.
            l2 = col.Where(a => a.IsHasRed).ToList();
            
            if (l2.Count > 0)
            {
                tbErrEmplo.Visibility = Visibility.Visible;
                
            }
            else
            {
                // Stops at the first repeated Inn or Snils and marks only the later row. For
                // example, Inn values A, B, A mark just the third row. Blank values are ignored,
                // comparisons are exact, and a repeated Inn ends the scan before that row's Snils
                // is checked.
                List<string> inns=new List<string>();
                List<string> snilss=new List<string>();
                for (int i=0;i<col.Count;i++)
                {
                    EmploItem e = col[i];
                    if (!string.IsNullOrWhiteSpace(e.Inn))
                    {
                        if (inns.Contains(e.Inn))
                        {
                            e.setInnDup(true);
                            tbErrEmplo.Visibility = Visibility.Visible;
                            tbErrEmplo.Text = "Есть повторяющиеся ИНН";
                            break;
                        }
                        inns.Add(e.Inn);
                    }
                    if (!string.IsNullOrWhiteSpace(e.Snils))
                    {
                        if (snilss.Contains(e.Snils))
                        {
                            e.setSnilsDup(true);
                            tbErrEmplo.Visibility = Visibility.Visible;
                            tbErrEmplo.Text = "Есть повторяющиеся СНИЛС";
                            break;
                        }
                        snilss.Add(e.Snils);
                    }
                }
            }
        }

        private void obosob_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only NewItems[0] is subscribed, and only for Add actions; ObservableCollection.Add
            // raises one event per added item.
            if (e.NewItems != null && e.NewItems.Count>0 && e.Action == NotifyCollectionChangedAction.Add)
            {
                ObosobItem oi = e.NewItems[0] as ObosobItem;
                oi.PropertyChanged += obosob_PropertyChanged;
            }
            obosobCheck();
        }

        private void emplo_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
           
            if (e.NewItems != null && e.NewItems.Count > 0 && e.Action == NotifyCollectionChangedAction.Add)
            {
                EmploItem oi = e.NewItems[0] as EmploItem;
                oi.PropertyChanged += emp_PropertyChanged;
            }
            emploCheck();
        }



        private void emp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           
            ListCollectionView colView = (ListCollectionView)CollectionViewSource.GetDefaultView(dataGridEmplo.ItemsSource);
            // Rebuilds and rebinds the grid exactly as obosob_PropertyChanged does, then re-runs
            // the employee checks.
            ObservableCollection<EmploItem> col = new ObservableCollection<EmploItem>(dataGridEmplo.ItemsSource as ObservableCollection<EmploItem>);
            col.CollectionChanged += emplo_CollectionChanged;

            dataGridEmplo.ItemsSource = null;
            dataGridEmplo.ItemsSource = col;
            emploCheck();
        }




        private void deleteEmplo_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridEmplo.SelectedItems.Count == 0)
                return;
            // A single selection that is not an EmploItem, such as the grid's new-row placeholder,
            // is ignored.
            if (dataGridEmplo.SelectedItems.Count == 1 && !(dataGridEmplo.SelectedItems[0] is EmploItem))
                return;
            if (!engineLib.ask("Удалить?"))
                return;
            
            // The selection is copied first, because removing rows changes SelectedItems while it
            // is being enumerated. Each Remove raises CollectionChanged, which re-runs emploCheck.
            List<EmploItem> list = new List<EmploItem>();
            ObservableCollection<EmploItem> col = dataGridEmplo.ItemsSource as ObservableCollection<EmploItem>;
            foreach (object o in dataGridEmplo.SelectedItems)
            {
                if (o is EmploItem)
                    list.Add(o as EmploItem);
            }
            

            foreach(EmploItem ei in list)
            {
                col.Remove(ei);
            }
        }

        /// <summary>
        /// Yields rows only for items whose containers the grid has already generated; with
        /// virtualization, rows scrolled out of view give null and are skipped.
        /// </summary>
        public IEnumerable<DataGridRow> GetDataGridRows(DataGrid grid)
        {
            var itemsSource = grid.ItemsSource as IEnumerable;
            if (null == itemsSource) yield break;
            foreach (var item in itemsSource)
            {
                var row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if (null != row) yield return row;
            }
        }

        /// <summary>
        /// Shows the text of each TextBlock cell of the generated rows in its own message box;
        /// row.Item must be a DataRowView, or the cast throws.
        /// </summary>
        private void showCellTexts(DataGrid nameofyordatagrid)
        {
            var g2=GetDataGridRows(nameofyordatagrid);

            foreach (System.Windows.Controls.DataGridRow row in g2)
            {
                System.Data.DataRowView drv = (System.Data.DataRowView)row.Item;

                foreach (System.Windows.Controls.DataGridColumn col in nameofyordatagrid.Columns)
                {
                    if (col.GetCellContent(row) is TextBlock)
                    {
                        TextBlock value = col.GetCellContent(row) as TextBlock;

                        MessageBox.Show(value.Text);
                    }
                }
            }
        }

        private void deleteObosob_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridObosob.SelectedItems.Count == 0)
                return;
            if (dataGridObosob.SelectedItems.Count == 1 && !(dataGridObosob.SelectedItems[0] is ObosobItem))
                return;
            if (!engineLib.ask("Удалить?"))
                return;

            List<ObosobItem> list = new List<ObosobItem>();
            ObservableCollection<ObosobItem> col = dataGridObosob.ItemsSource as ObservableCollection<ObosobItem>;
            foreach (object o in dataGridObosob.SelectedItems)
            {
                if (o is ObosobItem)
                    list.Add(o as ObosobItem);
            }
            

            foreach (ObosobItem ei in list)
            {
                col.Remove(ei);
            }
            // obosobCheck is also called directly after the removals to refresh the error label.
            obosobCheck();
        }

        private void deleteAdr_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridAdr.SelectedItems.Count == 0)
                return;
            if (dataGridAdr.SelectedItems.Count == 1 && !(dataGridAdr.SelectedItems[0] is AddrItem))
                return;
            if (!engineLib.ask("Удалить?"))
                return;

            List<AddrItem> list = new List<AddrItem>();
            foreach (object o in dataGridAdr.SelectedItems)
            {
                if (o is AddrItem)
                    list.Add(o as AddrItem);
            }


            foreach (AddrItem ei in list)
            {
                // listAdr1 is the bound collection, so removing entries updates the grid with no
                // refresh.
                listAdr1.Remove(ei);
            }
        }

        private bool IsSelectedObosob
        {
            get
            {
                return false;
            }
        }

        private void deletePressed(object sender, System.Windows.Input.KeyEventArgs e, Action<object, RoutedEventArgs> deleter)
        {


            // A Delete pressed inside a TextBox, such as a cell being edited, is left to that box.
            // Otherwise the given deleter runs with null arguments, which none of them reads.
            // Marking the event handled keeps the grid from removing rows itself.
            if (e.Key == System.Windows.Input.Key.Delete)
            {
                if (e.OriginalSource is TextBox)
                    return;
                deleter(null, null);
                e.Handled = true;
            }
        }

        private void dataGridObosob_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            deletePressed(sender, e, deleteObosob_Click);
        }

        private void dataGridEmplo_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            deletePressed(sender, e, deleteEmplo_Click);
        }

        private void dataGridAdr_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            deletePressed(sender, e, deleteAdr_Click);
        }
        private void dataGridObosob_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
        }
        private void dataGridObosob_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {

            var bvbv = e.Row.Item as ItemGeneric;
            var g2 = bvbv.GetType();
        }

        public string getTextFromClassifHeader(TabItem t)
        {
            // Returns null when the header is not a plain string, so such tabs never match a
            // classifier name.
            string s = t.Header as string;

            return s;
        }

        public List<string> getClassifsFromTabs()
        {
            List<string> l = new List<string>();
            foreach (TabItem t in  tabClassifPages.Items)
            {
                string s = getTextFromClassifHeader(t);
                l.Add(s);
            }
            return l;
        }

        private void dataGridEmplo_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {


        }


        public bool CheckDBLogin(SqlConnection conn, string login)
        {
            // Opens the connection when needed but leaves it open; CreateDBLogin closes it
            // afterwards. COUNT(*) returns an int, so the unboxing cast holds.
            if (conn.State != System.Data.ConnectionState.Open) conn.Open();
            string sql = "select count (*) from sys.server_principals WHERE name = @lgn";
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("lgn", login);
            object res = cmd.ExecuteScalar();
            if (res == null)
                return false;
            int res1 = (int)res;
            return res1 > 0;
        }

        private void CloseConnection(SqlConnection conn)
        {
            if (conn.State == System.Data.ConnectionState.Open) conn.Close();
        }

        private string q(string s)
        {
            // Strips single and double quotes, so o'ne becomes one.
            return s.Replace("'", "").Replace("\"", "");
        }

        private string qb(string s)
        {
            // Doubles closing brackets for a bracket-quoted identifier, so a]b becomes a]]b.
            return s.Replace("]", "]]");
        }

        public void createDBUser(string login,
            string dbName, string dbRole, string dbSchema)
        {

            login = q(login);

            // DBUtils is configured globally for SQL Server with this window's connection string,
            // and exceptions on errors are forced on. The finally block restores the earlier flag
            // even when a step throws.
            DBUtils.InitFactory(MyDBType.MsSql);
            DBUtils.ConnectionString = this.sql.getConnStr();

            bool b0 = DBUtils.raiseExceptionOnErrors;
            try
            {
                DBUtils.raiseExceptionOnErrors = true;

                // An existing database user loses four fixed role memberships; failures there are
                // only reported and the method goes on. A missing user is created with
                // sp_grantdbaccess, and a failure there aborts.
                bool b = CheckDBUser(dbName, login);
                if (b)
                {
                    try
                    {

                        DBUtils.execute("EXEC sp_droprolemember 'db_owner', '" + login + "'");
                        DBUtils.execute("EXEC sp_droprolemember 'CourierUser', '" + login + "'");
                        DBUtils.execute("EXEC sp_droprolemember 'CourierGroupUser', '" + login + "'");
                        DBUtils.execute("EXEC sp_droprolemember 'CourierPowerUser', '" + login + "'");

                    }
                    catch (Exception e)
                    {
                        engineLib.tell("Не удалось удалить полномочия имеющегося пользователя уровня БД [" + login + "]:\r\n" + e.Message + "\r\nПроверьте полномочия пользователя вручную и при необходимости удалите лишние!");
                    }
                }
                else
                {
                    try
                    {
                        engineLib.log("Создаем нового юзера БД...", false);
                        DBUtils.execute("EXEC sp_grantdbaccess '" + login + "'");
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Ошибка добавления нового пользователя " + login + " в базу данных: " + e.Message, e);
                    }
                }

                try
                {
                    // The requested role is then added, and the default schema is set with both
                    // names bracket-escaped; a failure in either step throws with the step named.
                    DBUtils.execute("EXEC sp_addrolemember '" + q(dbRole) + "', '" + login + "'");
                }
                catch (Exception e)
                {
                    throw new Exception("Ошибка добавление роли [" + dbRole + "] для пользователя " + login + ": " + e.Message, e);
                }

                string sql1 = "ALTER USER [" + qb(login) + "] WITH DEFAULT_SCHEMA=[" + qb(dbSchema) + "]";

                try
                {
                    DBUtils.execute(sql1);
                }
                catch (Exception e)
                {
                    throw new Exception("Ошибка определения схемы по умолчанию [" + dbSchema + "] для пользователя " + login + ": " + e.Message);
                }
            }
            finally
            {
                DBUtils.raiseExceptionOnErrors = b0;
            }
        }

        public bool CheckDBUser(string dbName,  string user)
        {
            // The database name is placed in brackets as given, while the user name is passed as a
            // parameter.
            string db = "[" + dbName + "].[sys].[sysusers]";
            string sql = "SELECT COUNT(*) FROM " + db + " WHERE " + db + ".[name]=@param1";
            int res=CommonLib.util.DBUtils.executeScalar<Int32>(sql,user);
            return res> 0;
        }

        public bool CreateDBLogin(string login, string pwd, string defaultName /*куда логинимся на сервере*/)
        {
            SqlConnection conn = (SqlConnection)sql.getConnection();
            // Open is called without checking the state, so the connection must be closed on
            // entry. Every path below closes it again.
            conn.Open();
            SqlCommand cmd = null;
            bool b = CheckDBLogin(conn, login);
            if (b)
            {
                engineLib.tell("Логин " + login + " уже присутсвует в СУБД.");
                CloseConnection(conn);
                return false;
            }
            if (login.IndexOf("\\") > 0)
            {
                // доменный логин
                cmd = new SqlCommand("CREATE LOGIN [" + qb(q(login)) + "] FROM WINDOWS ", conn);
            }
            else
            {
                cmd = new SqlCommand("CREATE LOGIN [" + qb(q(login)) + "] WITH PASSWORD='" + q(pwd) + "', CHECK_POLICY=OFF", conn);
            }

            try
            {
                cmd.ExecuteScalar();
            }
            catch (Exception e)
            {
                CloseConnection(conn);
                throw new Exception("Не удалось создать имя входа " + login + " на SQL Server: " + e.Message);
            }
            CloseConnection(conn);
            return true;
        }

        /// <summary>
        /// Snapshot of the window's current logins, filled just before WinAskUser opens and read by
        /// isLoginExist.
        /// </summary>
        private List<string> logins = null;
        private bool isLoginExist(string s)
        {
            // A blank login counts as already existing, so the dialog treats an empty login as
            // taken. Other values are trimmed and compared case-sensitively with List.Contains.
            if (string.IsNullOrWhiteSpace(s))
                return true;
            return logins.Contains(s.Trim());
        }
        private void createUser_Click(object sender, RoutedEventArgs e)
        {
            WinAskUser w = new WinAskUser();
            logins = listUsers.Select(a => a.Login).ToList();
            w.isLoginExist = isLoginExist;
            w.Owner = this;
            engineLib.setIconAndBackground(w);
            bool? b = w.ShowDialog();
            if (b == true)
            {
                // The new entry gets its server and database status from reloadLogins and is added
                // to the bound list. It reaches the database only when the abonent is saved.
                UserEntry u = new UserEntry();
                u.Login = w.getLogin();
                u.Name = w.getName();
                u.RoleId = w.getRoleId();
                reloadLogins(u);
                listUsers.Add(u);

            }
        }
        private void createDBUser_Click(object sender, RoutedEventArgs e)
        {
            if (listViewUsers.SelectedItem == null)
                return;

            UserEntry u = listViewUsers.SelectedItem as UserEntry;

            var dbName = sql.getConnection().Database;

            try
            {
                // Creates the user in the connection's current database with role UchetUser and
                // default schema dbo. The status is set to "да" without querying again.
                createDBUser(u.Login, dbName, "UchetUser", "dbo");
                u.PresentDBUser = "да";
                reloadListUsers();

                engineLib.tell("Успешно завершено создание пользователя БД");
            }
            catch (Exception e2)
            {
                engineLib.runEx(e2);
            }




        }

        private void createServerLogin_Click(object sender, RoutedEventArgs e)
        {
            DinamicSQLGeneric sqlLocal = sql;
            if (listViewUsers.SelectedItem == null)
                return;

            UserEntry u = listViewUsers.SelectedItem as UserEntry;
            // A backslash after the first character means a Windows login, which needs no
            // password; any other login asks for one, and cancelling aborts.
            bool isWindow = u.Login.IndexOf("\\") > 0;

            string pwd = null;
            
            if (!isWindow)
            {
                WinAskPassword wap = new WinAskPassword(u.Name + " (" + u.Login + ")");
                wap.Owner = this;
                engineLib.setIconAndBackground(wap);
                bool? b1 = wap.ShowDialog();
                if (b1 == true)
                {
                    pwd = wap.getPass();
                }
                else
                {
                    return;
                }
            }

            var defaultName = sql.getConnection().Database;

            try
            {

                bool b = CreateDBLogin(u.Login, pwd, defaultName);
                // false means the login already existed; CreateDBLogin has shown its own message
                // and the status is left unchanged.
                if (!b)
                    return;
                u.PresentLogin = "да";
                reloadListUsers();

                engineLib.tell("Успешно завершено создание на сервере имени входа");
            }
            catch (Exception e2)
            {
                engineLib.runEx(e2);
            }
        }

        private void addUser_Click(object sender, RoutedEventArgs e)
        {
            List<string> logins1 = listUsers.Select(u => u.Login).Distinct().ToList();
            List<string> loginsDeleted = usersDeletedTemp.Select(de => de.Login).Distinct().ToList();

            Dictionary<string, UserEntry> d = new Dictionary<string, UserEntry>();
            // Candidates are keyed by login, and the first occurrence wins. A login qualifies when
            // it is not in this window's list or was soft-deleted in this session. For example,
            // with a and b listed and b deleted, everyone except a is offered.
            foreach (UserEntry ue in engineLib.listAllUsers)
            {
                if (!d.ContainsKey(ue.Login))
                {
                    if (!(logins1.Contains(ue.Login)) || loginsDeleted.Contains(ue.Login))
                    {
                        d.Add(ue.Login, ue);
                    }
                }
            }


            WinSelectUser win = new WinSelectUser(d);

            win.Owner = this;
            win.ShowInTaskbar = false;
            engineLib.setIconAndBackground(win);
            bool? b1 = win.ShowDialog();
            if (b1 == true)
            {
                UserEntry selectedFromAll = win.getUser();
                // A fresh UserEntry with the chosen Login, Name and RoleId is added, and not the
                // shared object from listAllUsers.
                UserEntry u = new UserEntry();
                u.Login = selectedFromAll.Login;
                u.Name = selectedFromAll.Name;

                u.RoleId = selectedFromAll.RoleId;
                listUsers.Add(u);

                reloadLogins(u);
                reloadListUsers();

                UserEntry deleted = isLoginInUsersDeleted(u.Login);
                // Removes every deleted-this-session record with the same login, so a later cancel
                // does not clear their Deleted flags.
                while (deleted != null)
                {
                    usersDeletedTemp.Remove(deleted);
                    deleted = isLoginInUsersDeleted(u.Login);
                }
            }

        }

        private UserEntry isLoginInUsersDeleted(string l)
        {
            // Returns the first deleted record with this login, or null if there is none.
            List<UserEntry> r = usersDeletedTemp.Where(a => a.Login == l).ToList();
            if (r.Count > 0)
                return r[0];
            return null;
        }

        private void editUser()
        {
          


            if (listViewUsers.SelectedItem == null)
                return;

            UserEntry u = listViewUsers.SelectedItem as UserEntry;

            WinAskUser w = new WinAskUser();
            logins = listUsers.Select(a => a.Login).ToList();
            w.setEditMode(true);
            w.setUser(u);
            w.Owner = this;
            engineLib.setIconAndBackground(w);
            bool? b = w.ShowDialog();
            if (b == true)
            {
                // Only Login and Name are taken from the dialog; RoleId is not changed here.
                // Updated marks the entry as edited.
                u.Login = w.getLogin();
                u.Name = w.getName();
                u.Updated = true;
                reloadLogins(u);
                reloadListUsers();

            }
        }

        private void reloadListUsers()
        {
            // Rebinding is needed when listUsers has been replaced, and the selected position is
            // restored afterwards. The filter is set on the collection's default view and hides
            // every entry whose Deleted is set.
            var n = listViewUsers.SelectedIndex;
            listViewUsers.ItemsSource = null;
            listViewUsers.ItemsSource = listUsers;
            listViewUsers.SelectedIndex = n;
            ListCollectionView colView = (ListCollectionView)CollectionViewSource.GetDefaultView(listViewUsers.ItemsSource);

            colView.Filter = o =>
            {
                UserEntry u = o as UserEntry;

                return u.Deleted == null;
            };
        }

        private void listViewUsers_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            editUser();
        }

        private void edit_User_click(object sender, RoutedEventArgs e)
        {
            editUser();

        }

        private void deleteUser_Click(object sender, RoutedEventArgs e)
        {
            if (listViewUsers.SelectedItem == null)
            {
                return;
            }
            if (!engineLib.ask("Удалить пользователя?"))
            {
                return;
            }

            UserEntry u = listViewUsers.SelectedItem as UserEntry;
            // Soft delete: the entry stays in listUsers with a timestamp, so a save sends it with
            // Deleted set. Refreshing re-applies the filter, which hides it.
            u.Deleted = DateTime.Now;
            usersDeletedTemp.Add(u);
            ListCollectionView colView = (ListCollectionView)CollectionViewSource.GetDefaultView(listViewUsers.ItemsSource);
            colView.Refresh();
        }

        /// <summary>
        /// Entries soft-deleted since the window opened, kept so a cancel can undo them and
        /// addUser_Click can offer their logins again.
        /// </summary>
        List<UserEntry> usersDeletedTemp = new List<UserEntry>();
        /// <summary>
        /// Возвращаем значение Deleted в null тем пользователям, которые были удалены, но не сохранены
        /// </summary>
        public void restoreDeletedUsersOnCancel()
        {
            // Only the flags are cleared; the list itself stays, because editAbn1 discards the
            // window after cancel.
            for (int i = 0; i < usersDeletedTemp.Count; i++)
            {
                usersDeletedTemp[i].Deleted = null;
            }
        }
        private void listViewUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listViewUsers.SelectedItem == null)
                return;
            UserEntry u = listViewUsers.SelectedItem as UserEntry;
            // Each create button is enabled only when its status string is "нет". When the
            // selection is cleared, both buttons keep their previous state.
            btnCreateLogin.IsEnabled = u.PresentLogin=="нет";
            btnCreateUserDB.IsEnabled = u.PresentDBUser == "нет";
        }
    }
}
