/*
 * Signing plugin for CZN letters. Besides the main document, it signs each attachment separately
 * with the same certificate and passes the attachment's id along with each signature. Incoming
 * letters map here through the _IN alias.
 */
using System.Collections.Generic;
using Courier.NET.DB;
using Courier.NET.engine;
using System.Security.Cryptography.X509Certificates;
using MelveLin.GUI;
using MelveLin.util;

namespace CourierPluginCZN.plugins
{
    /// <summary>
    /// Плагин подписи только для *Одного* типа документа "Письмо" !!!
    /// </summary>
    [CourierDocPlugin]
    public class CZNSignDocPlugin : DefaultSignDocPlugin
    {
        /// <summary>
        /// Flag value demanded from operator-signed documents; the confirmation plugin uses it,
        /// while this plugin itself requires only the default flags.
        /// </summary>
        public const int REQUIRED_OPERATOR_SIGN_FLAGS = 256; 

        protected override void init()
        {
            this.docType = CZNDocPlugin.CZN_TYPE_PREFIX + @"_письмо";
        }

        protected override int getRequiredSignRights()
        {
            return DEFAULT_REQUIRED_SIGN_FLAGS;
        }

        protected override void signAdditionalFiles(CourierCert courierCert, X509Certificate2 cert)
        {
            List<CourierAttachment> attachments = document.getAttachments();

            foreach (CourierAttachment att in attachments)
            {
                byte[] bb = att.getFile();
                this.signFile(courierCert, cert, bb, att.Id);
            }
        }

        public override List<string> getPluginAliasTypes()
        {
            List<string> ss = new List<string>();
            ss.Add(this.docType + "_IN");

            return ss;
        }

    }
}
