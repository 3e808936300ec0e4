/*
 * Variant of ImportSverkaDocPlugin for a book with code КнигаПокупок. It gives the base import a
 * KnigaPokupokSaxParser, a file dialog filter bound to the local organization code and three extra
 * headers taken from the parser digest.
 */
using System;
using CourierPluginSverka.util;
using System.Xml;
using MelveLin.util;
using Courier.NET.engine;
using Courier.NET.DB;
using System.Windows.Forms;

namespace CourierPluginSverka.plugins.import {
    public class ImportKnigaPokupokPlugin : ImportSverkaDocPlugin {

        protected override void init() {
            docType = "Сверка";
            code = "КнигаПокупок";
        }

        public override Type getFileParsingFilterType() {
            KnigaPokupokParsingFilter filter = new KnigaPokupokParsingFilter();
            return filter.GetType();
        }

        public override string getFileDialogFilter() {
            CourierAbonent org = CourierEngine.Instance.LocalOrganization;
            String ustcode = org.code;
            // Example: for organization code 123 the pattern is NO_NDS.8_*_*_123*.xml.
            return @"Книги Продаж|NO_NDS.8_*_*_" + ustcode + "*.xml";
        }

        protected override KnigaSaxParser getParser() {
            return new KnigaPokupokSaxParser();
        }

        protected override void addExtraHeaders(XmlNode docnode) {
            // Each value is copied from digest under the same key name, with "" passed as the
            // default.
            XmlUtil.setAttrValue(docnode, "СтПродБезНДС0", TextUtils.getValue(digest, "СтПродБезНДС0", ""));
            XmlUtil.setAttrValue(docnode, "СтПродБезНДС10", TextUtils.getValue(digest, "СтПродБезНДС10", ""));
            XmlUtil.setAttrValue(docnode, "СтПродБезНДС18", TextUtils.getValue(digest, "СтПродБезНДС18", ""));
        }

        protected override string generateDescription() {
            return "КНИГА ПОКУПОК";
        }
    }
}
