/*
 * Expands placeholder TemplateFake elements in a loaded form document into copies of the
 * GridSplittered2 grids stored under templates/tab, matched by guid. Templates are resolved among
 * themselves first, repeating until none holds a placeholder, and then one pass replaces the
 * placeholders in the rest of the document.
 */
using System.Collections.Generic;
using System.Xml;

namespace WpfFormsLib.classes.editor.html
{
    public static class XmlTemplater
    {
        /// <summary>
        /// Подставить вместо обмазки, вставить настоящие грид
        /// </summary>
        public static void substituteTemplatesIfNeeded(XmlDocument doc)
        {
            var nl = doc.DocumentElement.SelectNodes("templates/tab");
            if (nl.Count > 0)
            {
                substituteTemplates(nl);
            }
        }

        /// <summary>
        /// Заменит все fake
        /// </summary>
        /// <param name="templTabs"></param>
        private static void substituteTemplates(XmlNodeList templTabs)
        {
            XmlElement nParentOfTemplates = templTabs[0].ParentNode as XmlElement;

            var fakes = nParentOfTemplates.GetElementsByTagName("TemplateFake");

            int i = 1;
            // A substituted grid may itself hold TemplateFake elements, so the search repeats
            // until the templates section has none left.
            while (fakes.Count > 0)
            {
                subst(nParentOfTemplates, fakes);
                fakes = nParentOfTemplates.GetElementsByTagName("TemplateFake");
            }

            // By now no template holds a placeholder, so the clones placed in this single pass
            // over the whole document bring in none.
            var l1 = nParentOfTemplates.OwnerDocument.DocumentElement.GetElementsByTagName("TemplateFake");
            subst(nParentOfTemplates, l1);
            var res = nParentOfTemplates.OwnerDocument.DocumentElement.OuterXml;

        }

        private static void subst(XmlNode nParentOfTemplates, XmlNodeList list)
        {
            // GetElementsByTagName gives a live list that shrinks as items are removed, so it is
            // copied before any replacement.
            List<XmlNode> list2 = new List<XmlNode>();

            foreach (XmlNode item in list)
            {
                list2.Add(item);
            }

            foreach (XmlNode item in list2)
            {
                string tagName = item.Attributes["TagName"].Value;

                // The fake's TagName must match a tab's guid; with no such tab the Clone call
                // below throws.
                XmlNode nTemplateGrid = nParentOfTemplates.SelectSingleNode("tab[@guid='" + tagName + "']/GridSplittered2");

                XmlNode nTemplateGridClone = nTemplateGrid.Clone();
                bool wasChanged = nTemplateGridClone.Attributes["TagName"] != null;

                string s = item.OuterXml;
                //задать z index нового места
                var zAtrib = item.Attributes["Z"];

                // A Z of, say, 5 sets ZIndex to 5 on the clone; a missing, empty or 0 Z leaves the
                // clone's ZIndex as it was.
                if (zAtrib != null && zAtrib.Value != "" && zAtrib.Value != "0")
                {
                    XmlAttribute zIndexAtrib = nTemplateGridClone.Attributes["ZIndex"];
                    if (zIndexAtrib == null)
                    {
                        zIndexAtrib = nTemplateGridClone.OwnerDocument.CreateAttribute("ZIndex");
                        nTemplateGridClone.Attributes.Append(zIndexAtrib);
                    }
                    zIndexAtrib.Value = zAtrib.Value;
                }

                //дескриптор
                var descr2 = item.Attributes["Descr"];
                // Clones carrying a TagName attribute whose placeholder's Descr contains
                // MULTY_FOR_TEMPLATE are marked clonable and selectable.
                if (wasChanged)//отлет если много стои... при зачтитывании стало плодиться
                {
                    if (descr2 != null && descr2.Value.Contains("MULTY_FOR_TEMPLATE"))
                    {
                        addAtribOrSet(nTemplateGridClone, "IsClonable", "True");
                        addAtribOrSet(nTemplateGridClone, "IsSelectable", "True");

                    }
                }

                // The clone takes the fake's position: inserted before it, then the fake is
                // removed.
                XmlNode nParent = item.ParentNode;
                nParent.InsertBefore(nTemplateGridClone, item);
                nParent.RemoveChild(item);
            }
        }

        private static void addAtribOrSet(XmlNode nGridTemplate, string atribName, string atrValue)
        {
            XmlAttribute atr = nGridTemplate.Attributes[atribName];
            if (atr == null)
            {
                atr = nGridTemplate.OwnerDocument.CreateAttribute(atribName);
                nGridTemplate.Attributes.Append(atr);
            }
            atr.Value = atrValue;
        }
    }
}
