/*
 * Letter-document plugin for the 1114319 form. Like OTTRNDSDocPlugin, it disables and hides SIGN
 * and ENCTRYPT and offers an inventory action, here CREATE_OPIS_FOR_BANK_GARANT, only in state
 * CHECKED.
 */
using Courier.NET.engine;
using Courier.NET.DB;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;

namespace CourierPluginCustomForms.standard_plugins
{
    public class UT229BankGarantPlugin : UT229LetterDocPlugin534
    {
        protected override void init()
        {
            base.init();
            this.code = "1114319";
        }

        public override bool isActionEnabled(string actionName)
        {
            if (actionName == "SIGN" || actionName == "ENCTRYPT")
                return false;
            else if (actionName == "CREATE_OPIS_FOR_BANK_GARANT")
            {
                return ((document.state == "CHECKED"));
            }
            else
                return base.isActionEnabled(actionName);
        }
        public override bool isActionAdvertised(string actionName)
        {
            if (actionName == "SIGN" || actionName == "ENCTRYPT")
                return false;
            else if (actionName == "CREATE_OPIS_FOR_BANK_GARANT")
            {
                return (document.state == "CHECKED");
            }
            else
                return base.isActionAdvertised(actionName);
        }

        public override bool performAction(string actionName, string parameter, params object[] targets)
        {
            // Calls OTTRNDSDocPlugin.performCreateOpis with isNDSMode false, so no original
            // document or ФайлНДС name is looked up and the inventory is created without an
            // original document.
            if (actionName == "CREATE_OPIS_FOR_BANK_GARANT")
                return OTTRNDSDocPlugin.performCreateOpis(document,false);
            else
                return base.performAction(actionName, parameter, targets);
        }

    }
}
