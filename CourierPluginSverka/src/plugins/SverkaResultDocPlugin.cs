/*
 * Delete handling for the reconciliation result document. The inherited deleteImportantDocument
 * receives a warning text, a lookup of the source invitation, and a selector for the state that
 * invitation should get back.
 */
using MelveLin.GUI;
using MelveLin.util;
using MelveLin.engine;

using Courier.NET.DB;
using Courier.NET.engine;
using System.Windows.Forms;

namespace CourierPluginSverka.plugins
{
    public class SverkaResultDocPlugin : SverkaDocPlugin
    {

        protected override void init()
        {
            base.init();
            docType = SverkaDocPlugin.SVERKA_DOC_TYPE;
            code = SverkaDocPlugin.SVERKA_RESULT_DOC_CODE;
        }

        protected override bool performDelete(string parameter)
        {
            // The lookup accepts either linked id, but only for files named SVERKA_INVITATION* in
            // state EOD_OK or EOD_UU. The selector gives ACCEPTED for an incoming document and
            // VYPISKA_RCVD for any other.
            return deleteImportantDocument("Удаляйте сформированный результат сверки только в крайнем случае, если хотите создать скорректированную версию.\r\nДля сохранения логики документооборота, исходному приглашению будет возвращен предыдущий статус, а данный документ будет удален БЕЗВОЗВРАТНО.\r\nПродолжить?", () =>
            {
                // The id alternatives are grouped, so the file name and state filters apply to
                // both relatedDocId and relatedOriginalDocId.
                return CourierDocument.get<CourierDocument>("(DOC_ID=@param1 OR DOC_ID=@param2) AND DOC_FILENAME LIKE 'SVERKA_INVITATION%' AND " +
                    "(DOC_EXT_STATE=@param3 OR DOC_EXT_STATE=@param4)",
                    document.relatedDocId,
                    document.relatedOriginalDocId,
                    "EOD_OK",
                    "EOD_UU");
            }, (p) => { return p.isIncoming ? "ACCEPTED" : "VYPISKA_RCVD"; });
        }
    }

}
