/*
 * Delete handling for the reconciliation denial document, registered under SVERKA_DOC_TYPE with
 * code SVERKA_DENIAL_DOC_CODE.
 */
using MelveLin.GUI;
using MelveLin.util;
using MelveLin.engine;

using Courier.NET.DB;
using Courier.NET.engine;
using System.Windows.Forms;

namespace CourierPluginSverka.plugins
{
    public class SverkaDenialDocPlugin : SverkaDocPlugin
    {

        protected override void init()
        {
            base.init();
            docType = SverkaDocPlugin.SVERKA_DOC_TYPE;
            code = SverkaDocPlugin.SVERKA_DENIAL_DOC_CODE;
        }

        /// <summary>
        /// Passes to deleteImportantDocument a confirmation text, a lookup of the document
        /// referenced by relatedDocId whose DOC_EXT_STATE is REJECTED, and a state selector that
        /// returns an empty string for every document.
        /// </summary>
        protected override bool performDelete(string parameter)
        {
            return deleteImportantDocument("Удаляйте сформированный отказ только в крайнем случае.\r\nДля сохранения логики документооборота, исходному приглашению будет возвращен предыдущий статус, а данный документ будет удален БЕЗВОЗВРАТНО.\r\nПродолжить?", () =>
            {
                return CourierDocument.get<CourierDocument>("DOC_ID=@param1 AND DOC_EXT_STATE=@param2", document.relatedDocId, "REJECTED");
            }, (p) => { return ""; });
        }
    }
}
