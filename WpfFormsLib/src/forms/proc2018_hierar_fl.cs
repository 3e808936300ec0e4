/*
 * Adds employee handling to the hierarchical form: two extra toolbar buttons let the user add
 * sections for several employees taken from the abn collection at once, or jump to a section
 * through a navigation dialog. Every section tagged with getTagNameOfSpravkaRazdel gets a tree
 * caption made from the surname and initials, and this caption is refreshed after sections are
 * added, copied, loaded, calculated or visualized. A person is identified by surname, first name
 * and patronymic joined and upper-cased, which marks the employees that already have a section.
 * New sections are created from the XML node of the first existing one and then filled from the
 * chosen EmploItem.
 */
using CommonWpfLib.utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.abn;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsRes.forms.fns.ndfl2.ver506;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// The virtual members let subclasses change where sections sit in the hierarchy, which tag
    /// marks them, and how their data is read and filled.
    /// </summary>
    public class proc2018_hierar_fl : proc2018_hierar
    {
        public override void setNabivalka(PanelNabivalka n)
        {
            base.setNabivalka(n);
            nabi.setBlockRazdelName("Сотрудники");

            ToolBar tb = nabi.getToolbarLeft();
            Button b = getButton("edit_add_mul.png", "добавить\r\nнескольких");
            b.Click += new RoutedEventHandler(addAllPersons_Click);
            b.IsTabStop = false;
            // The buttons are inserted at fixed positions 8 and 9, so the left toolbar must
            // already hold at least eight items.
            tb.Items.Insert(8, b);

            Button bNavigate = getButton("filter.png", "навигация");
            bNavigate.IsTabStop = false;
            tb.Items.Insert(9, bNavigate);
            bNavigate.Click += navigateMenu_Click;
        }

        void navigateMenu_Click(object sender, RoutedEventArgs e)
        {
            // The current section is saved before the dialog reads section data through
            // getSpravkaInfo.
            saveCurrentSpravka();
            PluginTabNavigate506 p506 = new PluginTabNavigate506(tree1, getSpravkaInfo);


            WinRefSelectExt ws = new WinRefSelectExt(p506, this);
            ws.Title = "Навигация по сотрудникам";
            ws.hideButtonEditElement();
            ws.Owner = Application.Current.MainWindow;
            bool? d = ws.ShowDialog();
            // On confirmation, the chosen object is treated as a TreeViewItem, selected and
            // scrolled into view.
            if (d == true)
            {
                object tvi = ws.getCurObject();
                TreeViewItem t = tvi as TreeViewItem;
                t.IsSelected = true;
                t.BringIntoView();
            }
        }

        /// <summary>
        /// Builds the key for a person: surname, first name and patronymic joined and upper-cased,
        /// so "Ab", "Cd" and "" give "ABCD". It must match getHashOfEmplo so that existing sections
        /// are recognized.
        /// </summary>
        String getHashOfSpravka(PanelLight spr)
        {
            SpravkaInfo si = getSpravkaInfo(spr);
            string s = si.Fam + si.Ima + si.Otch;
            return s.ToUpper();
        }

        /// <summary>
        /// Collects the distinct keys of all sections currently in the form.
        /// </summary>
        List<String> getAllPersonsHashes()
        {
            List<String> res = new List<string>();
            procSpravkas(p =>
            {
                string hash = getHashOfSpravka(p);
                if (!res.Contains(hash))
                    res.Add(hash);
            });
            return res;

        }

        /// <summary>
        /// Sections are expected three levels down, under the first child of the first child of
        /// hierarMain; an override can point elsewhere.
        /// </summary>
        protected virtual List<PanelHierar> getEnumeratedHierarhs()
        {
            return hierarMain.listChildHierarhs[0].listChildHierarhs[0].listChildHierarhs;
        }

        /// <summary>
        /// Runs the action on every child at that level whose tag equals getTagNameOfSpravkaRazdel;
        /// other children are skipped.
        /// </summary>
        private void procSpravkas(Action<PanelLight> act)
        {
            List<PanelHierar> hh = getEnumeratedHierarhs();

            foreach (PanelHierar panelHierar in hh)
            {
                String tag = getTagNameOfSpravkaRazdel();
                if (panelHierar.Light.TagName == tag)
                    act(panelHierar.Light);
            }
        }

        private string getHashOfEmplo(EmploItem s)
        {
            string h = s.Fam + s.Ima + s.Otch;
            return h.ToUpper();
        }
        

        protected virtual SpravkaInfo getSpravkaInfo(PanelLight light)
        {
            SpravkaInfo info = SpravkaInfo.getSpravkaInfo(light);
            return info;
        }

        protected virtual string getTagNameOfSpravkaRazdel()
        {
            return "СправДох";
        }

        /// <summary>
        /// Starts at index 1, so the first tree item is never renamed. Each later item whose
        /// section carries the section tag gets "Справка: " followed by the surname and initials,
        /// or "[неизвестный]" when no name is known.
        /// </summary>
        void refreshNamesOnVkladkas()
        {
            for (int i = 1; i < tree1.Items.Count; i++)
            {
                TreeViewItem t = tree1.Items[i] as TreeViewItem;
                PanelTreeViewItem pt = t.Header as PanelTreeViewItem;
                PanelLight p = pt.Hierar.Light;
                string swd = getTagNameOfSpravkaRazdel();
                if (p.TagName == swd)
                {
                    SpravkaInfo si = getSpravkaInfo(p);
                    bool has;
                    string res = getFioForTitul(si.Fam, si.Ima, si.Otch,out has);
                    if (!has) { res = "[неизвестный]"; }

                    res = "Справка: " + res;
                    pt.setDisplay(res);
                }
            }
        }

        /// <summary>
        /// 3 позиции подряд: фамилия имя отчество
        /// </summary>
        private string getFioForTitul(String Fam, String Ima, String Otch, out bool has)
        {
            has = true;

            // Builds "Surname I. O.", adding an initial only for a name that is not blank, so
            // "Ab", "Cd", "Ef" give "Ab C. E.". When the result is blank, has is set to false.
            string s = Fam;

            if (!string.IsNullOrWhiteSpace(Ima))
            {
                s = s + " " + Ima.Substring(0, 1).ToString() + ".";
            }

            if (!string.IsNullOrWhiteSpace(Otch))
            {
                s = s + " " + Otch.Substring(0, 1).ToString() + ".";
            }

            if (string.IsNullOrWhiteSpace(s)) { 
                s = "[]"; 
                Fam = s;
                has = false;
            }

            return s.Trim();
        }

        /// <summary>
        /// добавить сотрудников из абонементов
        /// </summary>
        void addAllPersons_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                saveCurrentSpravka();

                List<Object> listAll = abn.getEmploFullCollection();
                List<String> eipWas = getAllPersonsHashes();
                List<EmploItem> listEipToAdd = new List<EmploItem>();
                
                // Every employee is offered. NotInNdfl is true only for employees whose key
                // matches no existing section, so an employee who already has a section gets
                // false.
                for (int i = 0; i < listAll.Count; i++)
                {
                    EmploItem E = listAll[i] as EmploItem;
                    listEipToAdd.Add(E);
                    E.NotInNdfl = true;
                    string hash = getHashOfEmplo(E);
                    if (eipWas.Contains(hash)) E.NotInNdfl = false;
                }

                WinSelectManyEmplo w = new WinSelectManyEmplo(listEipToAdd);
                engineLib.setIconAndBackground(w);
                w.Owner = CommonHelper.getParentalWindow(nabi);

                // Cancelling the dialog returns before anything is added.
                bool? d = w.ShowDialog();
                if (d == true)
                {
                    listEipToAdd = w.getSelected();
                }
                else return;



                //добавление раздела
                List<PanelHierar> hh = getEnumeratedHierarhs();
                // The first existing section serves as the template, so at least one must exist.
                // Otherwise First throws and the catch below shows its message.
                PanelHierar pSpr = hh.First(h => h.Light.TagName == getTagNameOfSpravkaRazdel());
                PanelHierar pParent = pSpr.Parent;
                XmlNode xSpr = pSpr.getNodeElem();


                // Each chosen employee gets a new section created from the template's XML node.
                // The section is attached to the template's parent, appended to the tree and then
                // filled by setDataToSpravka.
                foreach (EmploItem ei in listEipToAdd)
                {
                    PanelHierar pn = createHierarhFromElemNode(xSpr);
                    pn.Parent = pParent;
                    pParent.listChildHierarhs.Add(pn);
                    TreeViewItem tn = getTreeViewItemFromHierar(pn);
                    tree1.Items.Add(tn);

                    PanelLight l = pn.Light;

                    setDataToSpravka(l, ei);
                }

                //выбор последнего добавленного справка
                if (tree1.Items.Count > 0)
                {
                    (tree1.Items[tree1.Items.Count - 1] as TreeViewItem).IsSelected = true;
                    (tree1.Items[tree1.Items.Count - 1] as TreeViewItem).BringIntoView();
                }

                // Captions are refreshed only after all new sections have been filled, so they
                // show the new names.
                refreshNamesOnVkladkas();

                nabi.setMody(true);
            }
            catch (Exception ex)
            {
                // Any failure is shown through engineLib.tell instead of being propagated.
                engineLib.tell(ex.Message);
            }

        }

        /// <summary>
        /// Expects the section to contain ПолучДох, with УдЛичнФЛ and ФИО inside it, and copies the
        /// values attribute by attribute. The birth date is set only when Date1 has a value, and it
        /// uses the current culture's short date format.
        /// </summary>
        protected virtual void setDataToSpravka(PanelLight spravka0, EmploItem ei)
        {
            PanelLight el = spravka0.getPanelOwnByTagName("ПолучДох");
            PanelLight el1 = el.getPanelOwnByTagName("УдЛичнФЛ");
            PanelLight ef = el.getPanelOwnByTagName("ФИО");

            el.setAtrValueByTag("ИННФЛ", ei.Inn);
            el.setAtrValueByTag("ИННИно", ei.InnInostr);
            el.setAtrValueByTag("Гражд", ei.Grazhd);
            el.setAtrValueByTag("Статус", ei.Status);
            if (ei.Date1 != null)
                el.setAtrValueByTag("ДатаРожд", ei.Date1.Value.ToShortDateString());

            el1.setAtrValueByTag("СерНомДок", ei.SerNom);
            el1.setAtrValueByTag("КодУдЛичн", ei.KodUdLich);

            ef.setAtrValueByTag("Фамилия", ei.Fam);
            ef.setAtrValueByTag("Имя", ei.Ima);
            ef.setAtrValueByTag("Отчество", ei.Otch);
        }

        /// <summary>
        /// This override and the ones below run the base behaviour first and then refresh the
        /// captions, so new, copied, loaded or recalculated sections show their current names.
        /// </summary>
        public override void razdelAdd()
        {
            base.razdelAdd();
            refreshNamesOnVkladkas();
        }

        public override void razdelCopy()
        {
            base.razdelCopy();
            refreshNamesOnVkladkas();
        }

        protected override void afterVisualize(PanelLight current)
        {
            base.afterVisualize(current);
            refreshNamesOnVkladkas();
        }

        public override List<PanelError> calc()
        {
            List<PanelError> errors = base.calc();
            refreshNamesOnVkladkas();
            return errors;
        }

        public override void xmlLoadFromDoc(XmlDocument doc)
        {
            base.xmlLoadFromDoc(doc);
            refreshNamesOnVkladkas();
        }
    }
}
