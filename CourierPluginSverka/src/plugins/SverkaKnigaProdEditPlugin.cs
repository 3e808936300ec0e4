/*
 * Book-view plugin bound to code "КнигаПродаж" under doc type "Сверка"; all filtering and viewing
 * comes from SverkaKnigaEditDocPlugin.
 */
using MelveLin.util;
using MelveLin.mns;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using CourierPluginNalogPFR.standard_plugins.nalog534.Declaration;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using CourierPluginSverka.documents;

namespace CourierPluginSverka.plugins
{
    public class SverkaKnigaProdEditPlugin : SverkaKnigaEditDocPlugin
    {
        protected override void init()
        {
            docType = "Сверка";
            code = "КнигаПродаж";
        }
    }
}
