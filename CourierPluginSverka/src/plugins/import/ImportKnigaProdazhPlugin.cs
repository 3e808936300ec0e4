/*
 * Variant of ImportSverkaDocPlugin for a book with code КнигаПродаж. It gives the base import a
 * KnigaProdazhSaxParser, a file filter for the local organization and one extra header.
 */
using System;
using CourierPluginSverka.util;
using System.Xml;
using MelveLin.util;
using Courier.NET.engine;
using Courier.NET.DB;
using System.Windows.Forms;

namespace CourierPluginSverka.plugins.import {
    public class ImportKnigaProdazhPlugin : ImportSverkaDocPlugin {

        protected override void init() {
            docType = "Сверка";
            code = "КнигаПродаж";
        }

        public override Type getFileParsingFilterType() {
            KnigaProdazhParsingFilter filter = new KnigaProdazhParsingFilter();
            return filter.GetType();
        }

        public override string getFileDialogFilter() {
            CourierAbonent org = CourierEngine.Instance.LocalOrganization;
            String ustcode = org.code;
            // Example: with organization code 123 the dialog matches NO_NDS.9_*_*_123*.xml, so
            // only files carrying that code are offered.
            return @"Книги Продаж|NO_NDS.9_*_*_" + ustcode + "*.xml";
        }

        protected override KnigaSaxParser getParser() {
            return new KnigaProdazhSaxParser();
        }

        protected override void addExtraHeaders(XmlNode docnode) {
            // The header is named Сумма, but its value is read from the digest key СумНДСВсКПк.
            XmlUtil.setAttrValue(docnode, "Сумма", TextUtils.getValue(digest, "СумНДСВсКПк", ""));
        }

        protected override string generateDescription() {
            return "КНИГА ПРОДАЖ";
        }
    }
}
