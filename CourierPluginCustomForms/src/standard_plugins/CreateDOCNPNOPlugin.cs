/*
 * Narrows the inherited CreateOPDOCNOPlugin534 creation logic to UT229 documents with code
 * 1184002. CreateDOCNOPlugin_502 builds on this class to fix the version.
 */
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.engine.docflow;

namespace CourierPluginCustomForms.standard_plugins {
    public class CreateDOCNPNOPlugin : CreateOPDOCNOPlugin534 {
        protected override void init() {
            base.init();

            docType = "UT229";
            code = "1184002";
        }
    }
}
