/*
 * Registers a UT229 document-creation plugin for code 1114308, with all behaviour inherited from
 * CreateUT229DocPlugin. Its form opens in a separate window rather than in one-window mode.
 */
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;

namespace CourierPluginCustomForms.standard_plugins {
    [CourierDocPlugin]
    public class Create1114308DocPlugin : CreateUT229DocPlugin {
        protected override void init() {
            base.init();

            docType = "UT229";
            code = "1114308";
        }

        /// <summary>
        /// Returning false stops this plugin from using the shared one-window layout.
        /// </summary>
        public override bool isOneWindowMode() {
            return false;
        }

    }
}
