/*
 * Binds the default edit plugin to the "ФСРАР" document type.
 */
using Courier.NET.engine;

namespace CourierPluginEGAIS.plugins
{
    [CourierDocPluginAttribute]
    public class EGAISEditDocPlugin : DefaultEditDocPlugin
    {
        protected override void init()
        {
            docType = EGAISDocPlugin.ALCO_DOC_TYPE;
        }
    }
}
