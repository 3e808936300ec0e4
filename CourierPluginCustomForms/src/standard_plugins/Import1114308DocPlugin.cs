/*
 * Import plugin for 1114308 documents read from XML files. It turns off one-window mode, returns
 * an empty abonent filter for that mode, and parses files with BGParsingFilterPlugin.
 */
using System;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using CourierPluginNalogPFR.standard_plugins.nalog534.BankGarant;
using Courier.NET.engine;

namespace CourierPluginCustomForms.standard_plugins
{
    [Courier.NET.engine.CourierDocPlugin]
    public class Import1114308DocPlugin : ImportUT229Plugin534
    {

        protected override void init()
        {
            base.init();
            docType = "UT229";
            code = "1114308";
            // A matching name starts with VO_FVBG_ and two four-digit groups, followed by either
            // 12 digits or 14 digits plus two alphanumerics plus three digits. It ends with an
            // 8-digit group, a suffix of 1 to 36 characters, and .xml.
            filemask = @"^VO_FVBG_\d{4}_\d{4}_(\d{12}|\d{14}[0-9A-Z]{2}\d{3})_\d{8}_[0-9_\-A-Za-z]{1,36}\.xml$";
        }
        protected override string getAbnFilterForOneWindowMode()
        {
            return "";
        }

        public override string getFileDialogFilter()
        {
            return "XML-файлы представлений НП|VO_FVBG_*_" + this.engine.LocalOrganization.code + "*.xml";
        }

        public override Type getFileParsingFilterType()
        {
            return new BGParsingFilterPlugin().GetType();
        }
        public override bool isOneWindowMode()
        {
            return false;
        }

       

    }
}
