/*
 * Extends the default signing plugin for "Сверка" documents so that the attachments stored under
 * the document are signed with the same certificates.
 */
using System.Collections.Generic;
using Courier.NET.engine;
using Courier.NET.DB;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using Courier.NET;
using MelveLin.util;
using MelveLin.GUI;


namespace CourierPluginSverka.plugins
{
    [CourierDocPlugin]
    public class SignSverkaDocPlugin : DefaultSignDocPlugin
    {
        protected override void init()
        {
            // Same string as SverkaDocPlugin.SVERKA_DOC_TYPE, written out here as a literal.
            docType = "Сверка";
        }

        /// <summary>
        /// Every attachment stored under this document's id is signed along with the document
        /// itself.
        /// </summary>
        protected override void signAdditionalFiles(CourierCert courierCert, X509Certificate2 cert)
        {
            // Attachments are selected by ATT_DOC_ID, with the document's id bound to @param1.
            List<CourierAttachment> attachments = CourierAttachment.getAll<CourierAttachment>("ATT_DOC_ID=@param1", "", document.Id);
            signAttachments(courierCert, cert, attachments);
        }
    }
}
