/*
 * Loads check definitions from the "shematron" element under a document's root and indexes them by
 * item number for lookup. WinEditAsserts.loadFromNode parses the "tags" child into lists keyed by
 * string, and those lists are then flattened into map. The "tag/item" nodes of the "tagsExt" child
 * become ShematronItemEdit objects in mapExt. getRuleByNumber and getSome read these maps, so load
 * must run first, and on a helper that was never loaded both lookups return null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WpfFormsLib.classes.editor.shematron;

namespace WpfFormsLib.classes.nabivalka.shematron
{
    public class ShematronHelper
    {
        Dictionary<string, List<ShematronItemEdit>> mapRulez;

        Dictionary<string, ShematronItemEdit> mapExt = new Dictionary<string, ShematronItemEdit>();
        XmlNode nodeExt = null;

        Dictionary<string, ShematronItemEdit> map = new Dictionary<string, ShematronItemEdit>();


        public void load(XmlDocument doc)
        {
            XmlNode nShematron = doc.DocumentElement.SelectSingleNode("shematron");
            if (nShematron != null)
            {
                XmlNode nTags = nShematron.SelectSingleNode("tags");
                if (nTags != null)
                {
                    mapRulez = WinEditAsserts.loadFromNode(nTags);
                    // Flattens every list in mapRulez into map keyed by Number. Dictionary.Add
                    // throws if two items share a number, and also if load runs twice on the same
                    // helper.
                    procRulez(
                        (s, r) =>
                    map.Add(r.Number.ToString(), r)
                    );
                }
                nodeExt = nShematron.SelectSingleNode("tagsExt");

                if (nodeExt != null)
                {
                    XmlNodeList l = nodeExt.SelectNodes("tag/item");
                    foreach (XmlNode n in l)
                    {
                        ShematronItemEdit sie = new ShematronItemEdit(n);
                        mapExt.Add(sie.Number.ToString(), sie);
                    }
                }

            }
        }

        /// <summary>
        /// Returns the listErrors of the extended item with number n, or null if no such item was
        /// loaded.
        /// </summary>
        public List<object> getSome(string n)
        {
            if (!mapExt.ContainsKey(n))
                return null;

            ShematronItemEdit sie = mapExt[n];
            return sie.listErrors;
        }

        public ShematronItemEdit getRuleByNumber(string s)
        {
            if (map.ContainsKey(s))
                return map[s];
            else
                return null;

        }



        private void procRulez(Action<string, ShematronItemEdit> act)
        {
            foreach (KeyValuePair<string, List<ShematronItemEdit>> pair in mapRulez)
            {
                foreach (ShematronItemEdit r in pair.Value)
                {
                    act.Invoke(pair.Key, r);
                }
            }
        }

    }
}
