/*
 * Two UT229 edit plugins change how a warrant is handled. Code 1114319 overrides
 * addWarrantIfNeeded with an empty body, so no warrant step runs. Code 1114308 delegates it to
 * CreateFNSDocPlugin.addWarrantIfNeed with a new Import1114308DocPlugin and also reports
 * one-window mode as off.
 */
using System;
using Rennefen.DocGetterNalog.IFNS.ImportXmlDialogs;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using CourierPluginNalogPFR.standard_plugins;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using CourierPluginNalogPFR.standard_plugins.nalog534;

namespace CourierPluginCustomForms.standard_plugins
{
    [CourierDocPlugin]
    public class EditUT229BankGarantPlugin : EditUT229Plugin534
    {
        
        protected override void init()
        {
            base.init();
            docType = "UT229";
            code = "1114319";
        }

        protected override void addWarrantIfNeeded(String TaxCode2, String TaxCode1)
        {
        }
      
    }

    [CourierDocPlugin]
    public class Edit1114308DocPlugin : EditUT229Plugin534
    {
        protected override void init()
        {
            base.init();
            docType = "UT229";
            code = "1114308";
        }

        protected override void addWarrantIfNeeded(String TaxCode2, String TaxCode1)
        {
            Import1114308DocPlugin importPlugin = new Import1114308DocPlugin();
            // The tax codes go in the reverse order of this method's parameters: TaxCode1 before
            // TaxCode2.
            CreateFNSDocPlugin.addWarrantIfNeed(document, true, TaxCode1, TaxCode2, importPlugin);
        }

        public override bool isOneWindowMode()
        {
            return false;
        }
    }
}
