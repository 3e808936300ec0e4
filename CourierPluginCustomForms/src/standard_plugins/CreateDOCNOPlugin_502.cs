/*
 * A CreateDOCNPNOPlugin variant that creates documents with version 5.02.
 */
namespace CourierPluginCustomForms.standard_plugins {
    public class CreateDOCNOPlugin_502 : CreateDOCNPNOPlugin {
        protected override void init() {
            base.init();
            version = "5.02";
        }
    }
}
