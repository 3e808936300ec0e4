/*
 * A tab control whose first page is a template, with further pages built as reflection copies of
 * its controls. Adding, deleting and sorting pages renumber the titles through refreshTabNames
 * unless ManuallyNamedTabs is set. readFromXML first grows or shrinks the page set to the saved
 * count and then restores each page's control state. init must get the form so child controls are
 * set up; pages cloned before a form is set stay uninitialized. check validates every page's
 * fields itself, because the form's own check does not reach inside this control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.GUI;
using MelveLin.util;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Вкладки-повторы: первая вкладка - образец, кнопки CourierMultitabControls добавляют ее копии.
    /// Внутренняя сериализация: элемент XmlTagName с дочерним "Page" на каждую вкладку; внешняя -
    /// ExternalXMLField на каждую вкладку и (если задано) число вкладок в атрибуте TotalNumField.
    /// </summary>
    public class CourierCloneTabControl : TabControl, ICourierVisualComponent
    {
        /// <summary>
        /// Called from check only after all page fields have passed.
        /// </summary>
        public event CheckFieldEventHandler CustomCheck;
        /// <summary>
        /// Raised by activateTab with the index of the page just selected.
        /// </summary>
        public event ActivateDynamicTabEventHandler ActivateDynamicTab;

        /// <summary>
        /// Optional panel whose go-to list is refreshed by refreshGoToBoxText.
        /// </summary>
        public CourierMultitabControls MultiTabControls { get; set; }
        public ICourierDocumentBaseForm form { get; set; }

        [Category("Курьер")] public string XmlTagName { get; set; }
        [Category("Курьер")] public string CheckPattern { get; set; }
        [Category("Курьер")] public bool DontCheckEmpty { get; set; }
        [Category("Курьер")] public bool IsDocHeader { get; set; }
        [Category("Курьер")] public string Description { get; set; }
        [Category("Курьер")] public string ToolTipText { get; set; }
        [Category("Курьер")] public bool Required { get; set; }
        [Category("Курьер")] public string ExternalXMLField { get; set; }
        [Category("Курьер"), Description("Вкладки создаются при первом показе")] public bool DynamicTabs { get; set; }
        [Category("Курьер"), Description("Префикс заголовка вкладки перед номером")] public string TabNumPrefix { get; set; }
        [Category("Курьер"), Description("Атрибут родителя с числом вкладок")] public string TotalNumField { get; set; }
        [Category("Курьер"), Description("Заголовки вкладок задает пользователь")] public bool ManuallyNamedTabs { get; set; }

        bool ICourierVisualComponent.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public virtual void init(ICourierDocumentBaseForm form)
        {
            this.form = form;
            foreach (TabPage p in TabPages) VisualComponentUtils.initChildControls(form, p);
        }

        /// <summary>Новая вкладка - копия первой (элементы того же типа с теми же свойствами).</summary>
        public int addClonedPage()
        {
            // With no template page nothing can be cloned, and -1 is returned.
            if (TabPages.Count == 0) return -1;
            TabPage src = TabPages[0];
            TabPage page = new TabPage();
            foreach (Control c in src.Controls.Cast<Control>().Reverse()) page.Controls.Add(cloneControl(c));
            TabPages.Add(page);
            // Clones are initialized against the form only when init has already stored one.
            if (form != null) VisualComponentUtils.initChildControls(form, page);
            refreshTabNames();
            // The new page becomes the selected one, and its index is returned.
            SelectedTab = page;
            return TabPages.Count - 1;
        }

        private static Control cloneControl(Control src)
        {
            // Every cloned control type needs a public parameterless constructor, or Activator
            // throws and addClonedPage fails.
            Control c = (Control)Activator.CreateInstance(src.GetType());
            foreach (PropertyInfo p in src.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only plain read/write properties are considered; indexers and read-only or
                // write-only properties are skipped.
                if (!p.CanRead || !p.CanWrite || p.GetIndexParameters().Length > 0) continue;
                bool courier = p.GetCustomAttributes(typeof(CategoryAttribute), true).Cast<CategoryAttribute>().Any(a => a.Category == "Курьер");
                // Only properties in the "Курьер" category plus this fixed layout list are copied.
                // Event handlers and every other property keep their defaults, and Name is copied,
                // so clones share the template's control names.
                if (!courier && !new[] { "Name", "Location", "Size", "Text", "Dock", "Anchor", "Font", "TabIndex", "Visible", "Enabled" }.Contains(p.Name)) continue;
                // A property whose setter throws is left at its default instead of stopping the
                // copy.
                try { p.SetValue(c, p.GetValue(src, null), null); } catch { }
            }
            // a user control builds its own children in its constructor
            if (!(src is UserControl))
                foreach (Control ch in src.Controls.Cast<Control>().Reverse()) c.Controls.Add(cloneControl(ch));
            return c;
        }

        public void deleteClonedPage(int index)
        {
            // The template at index 0 is never removed, and an index out of range is ignored.
            if (index <= 0 || index >= TabPages.Count) return;
            TabPages.RemoveAt(index);
            refreshTabNames();
        }

        /// <summary>Вкладки - в порядке ключа (строки, порядковое сравнение; равные сохраняют порядок).</summary>
        public void sortTabs(Func<TabPage, string> keySelector)
        {
            TabPage selected = SelectedTab;
            // OrderBy keeps equal keys in their current order. Ordinal comparison is by character
            // code, so "10" sorts before "9".
            TabPage[] pages = TabPages.Cast<TabPage>().OrderBy(keySelector, StringComparer.Ordinal).ToArray();
            TabPages.Clear();
            TabPages.AddRange(pages);
            // The page that was selected stays selected after the pages are re-added.
            if (selected != null) SelectedTab = selected;
            refreshTabNames();
            refreshGoToBoxText();
        }

        /// <summary>Список перехода по вкладкам панели управления (если есть) - с текущими заголовками и выбранной вкладкой.</summary>
        public void refreshGoToBoxText()
        {
            if (MultiTabControls == null || MultiTabControls.GoToPageBox == null) return;
            ComboBox box = MultiTabControls.GoToPageBox;
            box.Items.Clear();
            foreach (TabPage page in TabPages) box.Items.Add(MultiTabControls.getFullTabTitle(page));
            // When the selected index has no matching entry in the list, the list shows no
            // selection.
            box.SelectedIndex = SelectedIndex < box.Items.Count ? SelectedIndex : -1;
        }

        public void refreshTabNames()
        {
            if (ManuallyNamedTabs) return;
            // With prefix P the titles become P1, P2, P3. A null prefix gives just the numbers.
            for (int i = 0; i < TabPages.Count; i++) TabPages[i].Text = (TabNumPrefix ?? "") + (i + 1);
        }

        public void activateTab(TabPage page)
        {
            // A page not in this control gives index -1, which the overload below ignores.
            activateTab(TabPages.IndexOf(page));
        }

        public void activateTab(int index)
        {
            if (index < 0 || index >= TabPages.Count) return;
            SelectedIndex = index;
            // Subscribers are notified only after the selection has changed.
            if (ActivateDynamicTab != null) ActivateDynamicTab(this, index);
        }

        public XmlNode writeToXML(XmlNode parent)
        {
            XmlNode myNode = VisualComponentUtils.createComponentXmlNode(this, parent);
            foreach (TabPage p in TabPages)
            {
                XmlNode pageNode = XmlUtil.AppendNode(myNode, "Page");
                // The title is always saved, but readFromXML restores it only when
                // ManuallyNamedTabs is set.
                XmlUtil.setAttrValue(pageNode, "title", p.Text);
                VisualComponentUtils.saveControlsState(p, pageNode);
            }
            return myNode;
        }

        public void readFromXML(XmlNode node)
        {
            // Pages are cloned until their count matches the saved count, and extra pages are
            // removed down to it but never below one. For example, 4 pages and 2 saved pages
            // leaves 2. With no saved pages, the template is kept, and its state is not touched.
            List<XmlNode> pages = XmlUtil.getSubnodesByTag(node, "Page");
            while (TabPages.Count < pages.Count) addClonedPage();
            while (TabPages.Count > Math.Max(1, pages.Count)) TabPages.RemoveAt(TabPages.Count - 1);
            for (int i = 0; i < pages.Count; i++)
            {
                VisualComponentUtils.restoreControlsState(TabPages[i], pages[i]);
                // A page without a title attribute keeps its current title.
                if (ManuallyNamedTabs) TabPages[i].Text = XmlUtil.getAttrValue(pages[i], "title", TabPages[i].Text);
            }
        }

        public XmlNode writeToExternalXML(XmlNode parent)
        {
            // A disabled control contributes nothing, not even the page count.
            if (!Enabled) return parent;
            // The page count goes on the parent itself, as the attribute named by TotalNumField.
            if (!string.IsNullOrEmpty(TotalNumField)) XmlUtil.setAttrValue(parent, TotalNumField, TabPages.Count.ToString());
            foreach (TabPage p in TabPages)
            {
                // With a blank ExternalXMLField, all pages write their fields straight into the
                // parent. Otherwise each page gets its own element.
                XmlNode node = string.IsNullOrWhiteSpace(ExternalXMLField) ? parent : XmlUtil.AppendNode(parent, ExternalXMLField, null);
                VisualComponentUtils.writeXMLForTransport(p, node);
            }
            return parent;
        }

        /// <summary>
        /// The value is the page count as text. setValue ignores its input, so pages cannot be set
        /// through this interface.
        /// </summary>
        public string getValue() { return TabPages.Count.ToString(); }

        public void setValue(string value) { }

        public bool check(out string errorMessage)
        {
            errorMessage = "";
            // the fields on the pages (the check of the form does not go into this control)
            List<VisualComponentUtils.ComponentWithError> errors = new List<VisualComponentUtils.ComponentWithError>();
            foreach (TabPage page in TabPages)
                errors.AddRange(VisualComponentUtils.checkGroup(page));
            if (errors.Count > 0)
            {
                // At most the first 15 messages are shown, one per line.
                errorMessage = string.Join("\r\n", errors.Take(15).Select(e => e.errorMessage));
                return false;
            }
            if (CustomCheck != null) return CustomCheck(this, out errorMessage);
            return true;
        }
    }

    /// <summary>
    /// Вкладки-повторы многостраничной панели (CourierMultiTabPanel).
    /// </summary>
    public class CourierCloneTabControlXML : CourierCloneTabControl
    {
    }
}
