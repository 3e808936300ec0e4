/*
 * Combines two plugin contracts and adds two hooks, each taking a CourierAttachment.
 */
using MelveLin.engine;
using Courier.NET.DB;
using System.Windows.Forms;

namespace Courier.NET.engine
{
    public interface IDocumentPlugin : IGenericArmDocumentPlugin, IGenericDocPlugin
    {
        void afterAddAttachment(CourierAttachment att);

        void afterDeleteAttachment(CourierAttachment att);

    }
}
