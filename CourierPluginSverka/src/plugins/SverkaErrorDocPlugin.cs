/*
 * Registers the document plugin for docType Сверка with code Ошибка; it keeps the default
 * behaviour except that CHECK_SIGNATURES is always reported as disabled.
 */
using Courier.NET.engine;
using Courier.NET.DB;

namespace CourierPluginSverka.plugins {
    [CourierDocPlugin]
    public class SverkaErrorDocPlugin : DefaultDocumentPlugin {
        protected override void init() {
            docType = "Сверка";
            code = "Ошибка";
        }

        public override bool isActionEnabled(string actionName) {
            if (actionName == "CHECK_SIGNATURES")
                return false;
            return base.isActionEnabled(actionName);
        }
    }
}
