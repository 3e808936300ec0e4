using System;
using System.Collections.Generic;
using System.Linq;
using Courier.NET.GUI;
using System.Xml;
using MelveLin.util;
using System.Windows.Forms;
using MelveLin.w7;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Static helpers that walk a Windows Forms control tree to init, save, restore, check and
    /// highlight data fields.
    /// </summary>
    public static class VisualComponentUtils
    {
        /// <summary>
        /// Стандартный корневой элемент для генерации XML
        /// </summary>
        public const string ROOT_ELEMENT_NAME = "document";

        /// <summary>
        /// Initial tooltip delay in milliseconds; a negative value turns off tooltip creation in
        /// generateTooltipForComponent.
        /// </summary>
        public static int ToolTipShowDelay = 100;

        public static Color ToolTipColor = Color.FromArgb(200, 255, 200);

        public static Color ToolTipNonReqColor = Color.Gainsboro;

        /// <summary>
        /// Создает новый xml-элемент в родительском узле, имя которого совпадает с полем XmlTagName
        /// переданного компонента. При этом возможно указание полной иерархии с использованием /,
        /// например TaxPayer/MainInfo/EmplNum. При этом все промежуточные узлы будут созданы, или (если существуют)
        /// не будут пересозданы.
        /// </summary>
        /// <param name="component"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static XmlNode createComponentXmlNode(ICourierVisualComponent component, XmlNode parent)
        {
            // A null tag is rejected before Trim so the failure names the component instead of
            // throwing a null reference.
            if (component.XmlTagName == null)
                throw new Exception("Не указано свойство XmlTagName для компонента " + component.Description);

            String xmlTagName = component.XmlTagName.Trim();

            if (xmlTagName == "")
                throw new Exception("Свойство XmlTagName не должно быть пустым для компонента " + component.Description);

            // "//" would make an empty path segment and a space is not allowed in an element name,
            // so both are rejected up front.
            if (xmlTagName.Contains("//") || xmlTagName.Contains(" "))
                throw new Exception("Свойство XmlTagName не должно содержать // или пробелов для компонента " + component.Description);

            if (xmlTagName.Contains("/"))
            {
                // RemoveEmptyEntries drops a leading or trailing slash, so "/A/B/" is handled as
                // "A/B".
                string[] children = xmlTagName.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                XmlNode res = null;
                for (int i = 0; i < children.Length; i++)
                {
                    // The walk always starts from the given parent; each later step descends into
                    // the node found or created.
                    if (i == 0) res = parent;

                    XmlNode sub = null;
                    // SelectNodes takes the segment as an XPath relative to the current node; only
                    // the first match is reused, so "A/B" twice shares one A.
                    XmlNodeList subnodeList = res.SelectNodes(children[i]);
                    if (subnodeList.Count == 0)
                        sub = parent.OwnerDocument.CreateElement(children[i]);
                    else
                        sub = subnodeList[0];

                    // AppendChild on a node that is already a child moves it to the end, so a
                    // reused intermediate node moves after its siblings.
                    res.AppendChild(sub);
                    res = sub;
                }

                return res;
            }
            else
            {
                // Without a slash a new element is always created, so two components with the same
                // plain tag give two sibling elements.
                XmlElement result = parent.OwnerDocument.CreateElement(xmlTagName);
                parent.AppendChild(result);

                return result;
            }
        }

        /// <summary>
        /// Поиск, инициализация и подготовка всех дочерних элементов интерфейса
        /// </summary>
        /// <param name="control"></param>
        public static void initChildControls(ICourierDocumentBaseForm form, Control control)
        {
            // Only direct children are scanned; recursion happens only into plain controls, since
            // the three component kinds init their own children.
            foreach (Control subControl in control.Controls)
            {
                if (subControl is ICourierVisualComponent)
                {
                    (subControl as ICourierVisualComponent).init(form);
                }
                else
                    if (subControl is ICourierControlsContainer)
                    {
                        (subControl as ICourierControlsContainer).init(form);
                    }
                    else
                        if (subControl is CourierUserControl)
                        {
                            (subControl as CourierUserControl).init(form);
                        }
                        else initChildControls(form, subControl);
            }
        }

        /// <summary>
        /// Сохранение состояния интерфейса в XML-документ 
        /// </summary>
        /// <param name="control"></param>
        public static void saveControlsState(Control parentControl, XmlNode node)
        {
            // Save order follows the Controls collection, not the visual layout.
            foreach (Control control in parentControl.Controls)
            {
                if (control is ICourierVisualComponent)
                    (control as ICourierVisualComponent).writeToXML(node);
                else
                    if (control is CourierUserControl)
                    {
                        // добавляем вложенный узел в нашем XML
                        CourierUserControl userControl = control as CourierUserControl;
                        String tagName = userControl.XmlTagName;
                        XmlNode subNode = node;
                        if (!String.IsNullOrEmpty(tagName))
                        {
                            tagName = tagName.Trim();
                            // A nested user control with a tag writes its children under a new
                            // subnode; later siblings in this loop stay in the parent node.
                            subNode = MelveLin.util.XmlUtil.AppendNode(node, tagName);
                        }

                        // теперь инициализируем подъэлементы
                        saveControlsState(control, subNode);
                    }
                    else
                        saveControlsState(control, node);
            }
        }

        /// <summary>
        /// Сохранение интерфейса в XML-документ (стандарт для обмена)
        /// </summary>
        /// <param name="control"></param>
        public static void writeXMLForTransport(Control parentControl, XmlNode node)
        {
            // Controls are sorted top to bottom, then left to right, so the exchange XML follows
            // screen order rather than the Controls collection order.
            foreach (Control control in parentControl.Controls.OfType<Control>().OrderBy(p => p.Top).ThenBy(p => p.Left))
            {
                // Disabled controls and everything inside them are left out of the exchange XML.
                if (control.Enabled)
                {
                    if (control is ICourierVisualComponent)
                    {
                        ICourierVisualComponent comp = control as ICourierVisualComponent;
                        comp.writeToExternalXML(node);
                    }
                    else
                        if (control is Courier.NET.GUI.ICourierControlsContainer)
                        {
                            (control as Courier.NET.GUI.ICourierControlsContainer).writeToExternalXML(node);
                        }
                        else
                            writeXMLForTransport(control, node);
                }
            }
        }

        /// <summary>
        /// Возвращает все контролы с данными, вложенные в родительский и компоненты данного родительского и упорядоченные по табкету
        /// </summary>
        /// <param name="parentControl"></param>
        /// <returns></returns>
        public static List<ICourierVisualComponent> getAllDatafieldControls(Control parentControl)
        {
            // Recursion stops at each data component, so components nested inside another
            // component are not collected.
            List<ICourierVisualComponent> result = new List<ICourierVisualComponent>();

            foreach (Control control in parentControl.Controls)
            {
                if (control is ICourierVisualComponent)
                {
                    result.Add(control as ICourierVisualComponent);
                }
                else
                {
                    result.AddRange(getAllDatafieldControls(control));
                }
            }

            return result;
        }

        /// <summary>
        /// Считывание состояния интерфейса из XML-документа
        /// </summary>
        /// <param name="control"></param>
        /// <param name="node"></param>
        public static void restoreControlsState(Control parentControl, XmlNode doc)
        {
            foreach (Control control in parentControl.Controls)
            {
                if (control is Courier.NET.GUI.ICourierVisualComponent)
                {
                    Courier.NET.GUI.ICourierVisualComponent visComponent = control as Courier.NET.GUI.ICourierVisualComponent;
                    // Read errors for one component are swallowed so one bad value does not stop
                    // the rest of the form from loading.
                    try
                    {
                        // The tag is used as an XPath relative to doc, so a slash path such as
                        // "A/B/C" reads back what createComponentXmlNode built.
                        XmlNode node = doc.SelectSingleNode(visComponent.XmlTagName);
                        if (node != null)
                            visComponent.readFromXML(node);
                    }
                    catch
                    {
                    }
                }
                else
                    if (control is CourierUserControl)
                    {
                        // вычисляем подузел в нашем XML
                        CourierUserControl userControl = control as CourierUserControl;
                        XmlNode node = doc;
                        if (!String.IsNullOrEmpty(userControl.XmlTagName))
                        {
                            // When the user control's subnode is missing, node may come back
                            // without a match and the children then read from that result.
                            node = MelveLin.util.XmlUtil.getFirstSubnodeByTag(doc, userControl.XmlTagName);
                        }
                     
                        // теперь инициализируем подъэлементы
                        restoreControlsState(control, node);
                    }
                    else
                        restoreControlsState(control, doc);
            }
        }

        /// <summary>
        /// Обходит подчиненные контролы, среди которых есть только графические контролы и контейнеры, и еще что-то
        /// </summary>
        public delegate void VisualCompDelegate(ICourierVisualComponent component);

        /// <summary>
        /// Перебирает все контролы с данными для заданного родительского контрола
        /// </summary>
        /// <param name="skipDisabled">true - считать только контролы в состоянии Enabled=true</param>
        /// <param name="func"></param>
        public static void walk(Control rootControl, VisualCompDelegate func, bool skipDisabled = false)
        {
            // With skipDisabled a disabled root yields nothing; otherwise disabled containers are
            // still descended.
            if (skipDisabled && !rootControl.Enabled)
                return;

            foreach (Control control in rootControl.Controls)
            {
                if (!(control is Courier.NET.GUI.ICourierVisualComponent))
                {
                    // A disabled data component itself is still passed to func; only disabled
                    // containers are pruned.
                    if (!skipDisabled || control.Enabled)
                        walk(control, func, skipDisabled);
                }
                else
                {
                    // Data components are not descended into, so callers that need a component's
                    // inner controls recurse themselves, as the clone tab case does.
                    func(control as Courier.NET.GUI.ICourierVisualComponent);
                }
            }
        }

        /// <summary>
        /// Обновляет все близлежащие control-ы с названиями кодов, например для Buildings.Building.BuildingCode - картинку
        /// </summary>
        /// <param name="category"></param>
        public static void refreshAfterReferenceUpdate(Control rootControl, string category = "")
        {
            // An empty category refreshes every reference picker; otherwise only pickers of that
            // category refresh.
            VisualComponentUtils.walk(rootControl, delegate(ICourierVisualComponent c)
            {
                if (c is CourierSubEdit)
                    (c as CourierSubEdit).refreshAfterReferenceUpdate(category);
                else
                    if (c is CourierCloneTabControl)
                    {
                        // Clone tab controls are walked on their own because walk does not descend
                        // into data components.
                        VisualComponentUtils.refreshAfterReferenceUpdate(c as Control, category);
                        (c as CourierCloneTabControl).refreshTabNames();
                    }
                    else
                        if (c is ReferencePicker)
                        {
                            ReferencePicker refPicker = c as ReferencePicker;
                            if (String.IsNullOrEmpty(category) || refPicker.ReferenceCategory == category)
                                refPicker.setTextByKey();
                        }
            }, false);
        }

        /// <summary>
        /// Результат проверки ошибки
        /// </summary>
        public struct ComponentWithError
        {
            public ICourierVisualComponent ctrl;
            public string errorMessage;
        }

        /// <summary>
        /// Проверка всех контролов в данной группе на корректность данных
        /// </summary>
        public static List<ComponentWithError> checkGroup(Control root)
        {
            List<ComponentWithError> componentsWithErrors = new List<ComponentWithError>();
            
            // A disabled group reports no errors, so nothing in it is checked.
            if (!root.Enabled) return componentsWithErrors;

            // skipDisabled=true prunes disabled containers below the root as well.
            VisualComponentUtils.walk(root, delegate(ICourierVisualComponent c)
            {
                string msg = "";
                if (!c.check(out msg))
                {
                    componentsWithErrors.Add(new ComponentWithError { ctrl = c, errorMessage = msg });
                }
            }, true);

            return componentsWithErrors;
        }

        /// <summary>
        /// Список контролов с ошибками
        /// </summary>
        public static List<ICourierVisualComponent> ControlsWithErrors { get; set; }

        /// <summary>Шаблоны проверки, которые формы задают именем (ИНН, КПП, сумма, сумма со знаком, дата).</summary>
        private static readonly Dictionary<string, string> namedPatterns = new Dictionary<string, string>
        {
            { "{inn}", @"^(\d{10}|\d{12})$" },
            { "{kpp}", @"^\d{4}[0-9A-Z]{2}\d{3}$" },
            { "{currency}", @"^\d{1,17}([.,]\d{1,2})?$" },
            { "{currency-}", @"^-?\d{1,17}([.,]\d{1,2})?$" },
            { "{date}", @"^\d{2}\.\d{2}\.\d{4}$" }
        };

        /// <summary>
        /// Проверка корректности введенного значения
        /// </summary>
        /// <returns>true - если все в порядке</returns>
        public static bool checkField(ICourierVisualComponent ctrl, out string errorMessage, bool addToErrorList=true)
        {
            errorMessage = "";
            
            // A disabled field always passes, even when it is required.
            if (!ctrl.Enabled) return true;

            string val = ctrl.getValue();
            // Required is checked first, so an empty required field reports the emptiness message
            // rather than the mask one.
            if (ctrl.Required && String.IsNullOrEmpty(val))
            {
                errorMessage = "Значение обязательного реквизита не может быть пустым!";
                if (addToErrorList && ControlsWithErrors != null)
                    ControlsWithErrors.Add(ctrl);

                return false;
            }

            // An empty optional value passes without the mask, so the pattern only applies to
            // non-empty input.
            if (String.IsNullOrEmpty(val))
                return true;

            if (String.IsNullOrEmpty(ctrl.CheckPattern))
                return true;

            // Regex.IsMatch finds a match anywhere in the value, so the pattern needs ^ and $ to
            // cover the whole string. A pattern named in braces ({$inn}, {kpp?}, {$currency-}, {date}) stands for its regex.
            string pattern;
            if (!namedPatterns.TryGetValue(ctrl.CheckPattern.Replace("$", "").Replace("?", ""), out pattern))
                pattern = ctrl.CheckPattern;
            if (!Regex.IsMatch(val, pattern))
            {
                errorMessage = "Значение не удовлетворяет форматной маске!";
                if (addToErrorList && ControlsWithErrors != null)
                    ControlsWithErrors.Add(ctrl);
                return false;
            }

			return true;
        }

        /// <summary>
        /// Генерирует ToolTip для данного контрола, учитывая top-level-формы
        /// </summary>
        /// <param name="cmp"></param>
        /// <returns></returns>
        public static ToolTip generateTooltipForComponent(ICourierVisualComponent cmp)
        {
            return generateTooltipForComponent(cmp, cmp as Control);
        }

        /// <summary>
        /// Генерирует ToolTip для данного контрола, учитывая top-level-формы
        /// </summary>
        /// <param name="cmp"></param>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public static ToolTip generateTooltipForComponent(ICourierVisualComponent cmp, Control ctrl)
        {
            if (VisualComponentUtils.ToolTipShowDelay < 0)
                return null;

            if (ctrl == null) return null;

            if (String.IsNullOrEmpty(cmp.Description) && String.IsNullOrEmpty(cmp.ToolTipText))
                return null;

            ToolTip tt = null;
            // A blank description is replaced with a space so it can serve as a key in the form's
            // tooltip dictionary and as a title.
            if (String.IsNullOrEmpty(cmp.Description))
                cmp.Description = " ";
            if (cmp.form != null && cmp.form.ToolTips != null)
            {
                // Tooltips are shared per form by description, so components with the same
                // Description reuse one ToolTip object.
                bool contained = cmp.form.ToolTips.ContainsKey(cmp.Description);
                if (contained)
                    tt = cmp.form.ToolTips[cmp.Description];
            }

            if (tt == null)
            {
                // ищем пресловутый контейнер для контролов - без этого тайпы на референсах не дизайнятся
                System.ComponentModel.IContainer cont = (cmp as Control).Container;
                // The form's designer container takes priority over the control's own container.
                if (cmp.form!=null && cmp.form.Components!=null)
                    cont = cmp.form.Components;

                tt = cont == null ? new ToolTip() : new ToolTip(cont);
                tt.ToolTipTitle = cmp.Description;
                tt.ToolTipIcon = ToolTipIcon.Info;
                // AutoPopDelay is 5000 ms when W7Utils.isVista() is true and 32000 ms otherwise.
                tt.AutoPopDelay = W7Utils.isVista() ? 5000 : 32000;
                tt.InitialDelay = VisualComponentUtils.ToolTipShowDelay;
                tt.ShowAlways = false;
            }

            updateToolTipForComponent(cmp, ctrl, tt);
            return tt;
        }

        public static void disposeOfToolTip(ICourierDocumentBaseForm form, ToolTip tt)
        {
            try
            {
                // A tooltip still held in the form's dictionary is shared with other components
                // and is not disposed here.
                if (form == null || form.ToolTips == null || !form.ToolTips.ContainsKey(tt.ToolTipTitle))
                    tt.Dispose();
            } 
            catch {
                // некоторые компоненты не содержат окончательных Description и Tooltip - не страшно
            }
        }

        /// <summary>
        /// Обновляет ToolTip для данного компонента
        /// </summary>
        /// <param name="cmp"></param>
        /// <param name="ctrl"></param>
        /// <param name="tt"></param>
        public static void updateToolTipForComponent(ICourierVisualComponent cmp, Control ctrl, ToolTip tt)
        {
            // контролируем изменение заголовка
            if (tt.ToolTipTitle != cmp.Description)
            {
                RennefenLogger.warn("Изменился заголовок с " + tt.ToolTipTitle + " на " + cmp.Description);
            }

            string bodyText = cmp.ToolTipText;
            if (bodyText == null) bodyText = "";
            // "|" in ToolTipText stands for a line break; for example "a|b" shows as two lines.
            bodyText = bodyText.Replace("|", "\r\n");
            if (!String.IsNullOrEmpty(bodyText))
                bodyText += "\r\n";

            // The required or optional note and the mask note are always added, so the body is
            // never empty.
            bodyText += cmp.Required ? "Поле ОБЯЗАТЕЛЬНО к заполнению" : "Поле необязательно к заполнению";

            if (!String.IsNullOrEmpty(cmp.CheckPattern))
                bodyText += "\r\nЗначение должно соответствовать форматной маске";

            tt.SetToolTip(ctrl, bodyText);
        }

        /// <summary>
        /// Возврат имени для реквизита в Навигаторе на основе текста самого контрола (или его родителей) либо Description-а
        /// </summary>
        /// <param name="cmp"></param>
        /// <returns></returns>
        public static string getNavigatableName(ICourierVisualComponent cmp)
        {
            return getNavigatableName(cmp, null);
        }

        /// <summary>
        /// Возврат имени для реквизита в Навигаторе на основе текста самого контрола (или его родителей) либо Description-а
        /// </summary>
        /// <param name="cmp"></param>
        /// <returns></returns>
        public static string getNavigatableName(ICourierVisualComponent cmp, Control untilParent)
        {
            string titleName = cmp.Description;
            // For a labeled edit with a blank description, the label text is used as the name.
            if (cmp is CourierLabeledEdit && String.IsNullOrWhiteSpace(cmp.Description)) // ищем текст в лайбле
                titleName = (cmp as CourierLabeledEdit).label.Text;
            Control currControl = cmp as Control;
            if (String.IsNullOrEmpty(titleName))
            {
                // Fallback order: Description or label text, then ExternalXMLField, then the
                // control's Name.
                if (!String.IsNullOrWhiteSpace(cmp.ExternalXMLField))
                    titleName = cmp.ExternalXMLField;
                else
                    titleName = currControl.Name;
            }

            string prefix = "";
            // Parent texts are collected up to the form or untilParent, outermost first, joined by
            // ">".
            for (Control parent = currControl.Parent; parent != null && !(parent is Form); parent = parent.Parent)
            {
                if (parent == untilParent) break;

                string parentText = parent.Text;
                // Texts over 32 characters are cut to 30 plus "..."; for example 40 characters
                // become 33.
                if (parentText != null && parentText.Length > 32)
                    parentText = parentText.Substring(0, 30) + "...";

                if (parentText != "")
                    prefix = parentText + (prefix != "" ? ">" + prefix : "");
            }

            if (!String.IsNullOrWhiteSpace(prefix))
                titleName += " [" + prefix + "]";

            return titleName;
        }

        /// <summary>
        /// Хранилище для сохранения реальных цветов фона при показе неправильных контролов
        /// </summary>
        static Dictionary<object, Color> bgColors = new Dictionary<object, Color>();

        /// <summary>
        /// Composite controls are recolored through their inner text box or title label, since the
        /// outer control's back color is not the visible one.
        /// </summary>
        private static void setBGColor(Control ctrl, Color col, out Color prevColor)
        {
            Control ctrl2 = ctrl;
            if (ctrl is ReferencePicker)
                ctrl2 = (ctrl as ReferencePicker).textBox;
            else if (ctrl is CourierLabeledEdit)
                ctrl2 = (ctrl as CourierLabeledEdit).textBox;
            else if (ctrl is CourierDatePicker)
                if ((ctrl as CourierDatePicker).TitleLabel != null) // контрол может инициализироваться и после - не страшно
                    ctrl2 = (ctrl as CourierDatePicker).TitleLabel;

            prevColor = ctrl2.BackColor;
            ctrl2.BackColor = col;
        }

        /// <summary>
        /// Страшный хак, который делает кнтролы с ошибками желтыми
        /// </summary>
        public static void HighlightControlsWithErrors()
        {
            // ControlsWithErrors must be set before this call; with no entries nothing is focused
            // or highlighted.
            if (ControlsWithErrors.Count == 0) return;
            bgColors.Clear();

            Control first = ControlsWithErrors[0] as Control;
            // Every enclosing TabPage is selected so the first faulty control becomes visible
            // before it is focused.
            for(Control parent = first.Parent;  parent != null && !(parent is Form); parent = parent.Parent)
            {
                try
                {
                    if (parent is TabPage)
                        ((parent as TabPage).Parent as TabControl).SelectedTab = (parent as TabPage); // это хак для показа TabPage
                }
                catch
                {
                    // не страшно
                }
            }
            try
            {
                first.Focus();
            }
            catch
            {
                // не обраба
            }

            // сначала выставим все цвета
            try
            {
                // Three blinks, each 200 ms yellow and 200 ms restored, about 1.2 s blocking the
                // UI thread; DoEvents lets the repaints happen.
                for (int i = 0; i < 3; i++)
                {
                    foreach (ICourierVisualComponent ctrl2 in ControlsWithErrors)
                    {
                        Color col;
                        setBGColor(ctrl2 as Control, Color.Yellow, out col);

                        // Only the first color seen is stored, so the later loops do not capture
                        // yellow as the original color.
                        if (!bgColors.ContainsKey(ctrl2))
                            bgColors.Add(ctrl2, col);
                    }

                    Application.DoEvents();
                    Thread.Sleep(200);

                    foreach (ICourierVisualComponent ctrl2 in ControlsWithErrors)
                    {
                        Color c;
                        setBGColor(ctrl2 as Control, bgColors[ctrl2], out c);
                    }

                    Application.DoEvents();
                    Thread.Sleep(200);
                }
            }
            catch { }
        }

        /// <summary>
        /// Страшный хак, который делает кнтролы с ошибками желтыми
        /// </summary>
        public static void HighlightControlsWithErrors(List<Control> ControlsWithErrors)
        {
            // Same blink as above for plain controls; bgColors is not cleared here, so a color
            // stored earlier for the same control is reused.
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    foreach (Control ctrl in ControlsWithErrors)
                    {
                        Color col;
                        setBGColor(ctrl, Color.Yellow, out col);

                        if (!bgColors.ContainsKey(ctrl))
                            bgColors.Add(ctrl, col);
                    }

                    Application.DoEvents();
                    Thread.Sleep(200);

                    foreach (Control ctrl in ControlsWithErrors)
                    {
                        Color c;
                        setBGColor(ctrl, bgColors[ctrl], out c);
                    }

                    Application.DoEvents();
                    Thread.Sleep(200);
                }
            }
            catch { }
        }

        /// <summary>
        /// GetFocus returns the focused window of the calling thread, which may be a child handle
        /// that Control.FromHandle does not map.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr GetFocus();

        /// <summary>
        /// Возвращает текущий контрол-виндовс в данной форме, который содержит фокус ввода
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public static Control FindFocusedControl(Form form)
        {
            Control focusedControl = null;

            IntPtr focusedHandle = GetFocus();
            if (focusedHandle != IntPtr.Zero)
                focusedControl = Control.FromHandle(focusedHandle);

            return focusedControl;
        }

        /// <summary>
        /// Проверка заполненености данной строки в гриде для последующего возможного удаления
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static bool isRowEmpty(System.Windows.Forms.DataGridViewRow row)
        {
            // пока так - заполнены все графы однозначно
            bool allEmpty = true;

            // A cell counts as empty when its value is null or whitespace; any other value makes
            // the row non-empty.
            foreach (DataGridViewCell cell in row.Cells)
            {
                if (cell.Value != null && !String.IsNullOrWhiteSpace(cell.Value.ToString()))
                {
                    allEmpty = false;
                    break;
                }
            }

            return allEmpty;
        }
    }
}
