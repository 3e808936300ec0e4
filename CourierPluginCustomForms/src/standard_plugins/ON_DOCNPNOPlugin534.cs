/*
 * Reuses all of OPDOCNOPlugin534's behaviour, including the delete confirmation and the attachment
 * name lookup, and only changes the form code to 1184002 after the base init.
 */
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.standard_actions;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginCustomForms;
using MelveLin.util;
using Courier.NET.GUI;

namespace CourierPluginCustomForms.standard_plugins
{
    public class ON_DOCNPNOPlugin534 : OPDOCNOPlugin534
    {
        protected override void init()
        {
            base.init();
            code = "1184002";
        }
    }
}
