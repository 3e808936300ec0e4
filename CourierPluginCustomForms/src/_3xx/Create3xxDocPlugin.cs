/*
 * Declares a creation plugin that runs the default initialisation and then sets the document type
 * to "3XX" and a fixed code.
 */
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms._3xx
{
    [CourierDocPlugin]
    public class Create3xxDocPlugin : DefaultCreateDocPlugin
    {
        protected override void init()
        {
            base.init();

            this.docType = "3XX";
            this.code = "1112233";
        }
    }
}
