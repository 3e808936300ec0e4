/*
 * Handles reconciliation agreement documents: it sets the document type and code, and guards
 * deletion with a confirmation text. The related invitation is passed to the deletion helper.
 */
using Courier.NET.DB;
using Courier.NET.engine;
using System;

namespace CourierPluginSverka.plugins
{
    public class SverkaAgreementDocPlugin : SverkaDocPlugin
    {

        protected override void init()
        {
            base.init();
            docType = SVERKA_DOC_TYPE;
            code = SVERKA_AGREEMENT_DOC_CODE;
        }

        protected override bool performDelete(string parameter)
        {
            // The lookup returns the related invitation only while its extended state is ACCEPTED;
            // the second lambda returns an empty string for any input.
            return deleteImportantDocument("Удаляйте сформированное согласие только в крайнем случае.\r\nДля сохранения логики документооборота, исходному приглашению будет возвращен предыдущий статус, а данный документ будет удален БЕЗВОЗВРАТНО.\r\nПродолжить?",
                () => CourierDocument.get<CourierDocument>("DOC_ID=@param1 AND DOC_EXT_STATE=@param2", new Object[] { document.relatedDocId, "ACCEPTED" }),
                p => "");
        }
    }
}
