/*
 * Finds a sent outgoing document of one fixed type and code whose header fields match the given
 * payer, correction number, year and period, and warns the user through the GUI when none or
 * several match.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using System;
using Courier.NET.engine;
using Courier.NET.DB;

using Courier.NET.GUI;
using MelveLin.engine;
using MelveLin.util;

namespace CourierPluginCustomForms.util
{
    public class NDSDocumentFinder
    {
        public CourierDocument findOriginalNDS(string innPayer, string kppPayer, string periodCode, string periodYear, string corrNum)
        {
            String query = "SELECT * FROM ${V_OUT_DOCS} WHERE DT_TYPE='NALOGXML534' AND DT_CODE='1151001' AND DOC_STATE='SENT'";
            query = GenericArmFolders.resolveVariables(query);

            string columns = "ИНННП,КПП,КоррНом,ГодОтч,ПериодОтч";
            // Joins the five header fields in as columns so the outer query can filter on them by
            // name.
            query = ((GenericArmEngine)CourierEngine.Instance).dbAdapter.joinDocHeadersToQuery(query, columns.Split(','));
            query = "SELECT * FROM(" + query + ") TT WHERE [ИНННП]=@param1 AND [КПП]=@param2 AND [КоррНом]=@param3 AND [ГодОтч]=@param4 AND [ПериодОтч]=@param5 ORDER BY DOC_ID DESC";

            // Values bind to @param1..@param5 by position, so corrNum goes before periodYear and
            // periodCode, unlike the parameter order.
            List<CourierDocument> results = CourierDocument.select<CourierDocument>(query, innPayer, kppPayer, corrNum, periodYear, periodCode);
            
            if (results.Count == 0)
            {
                CourierGUI.Instance.showWarningMessage(String.Format(
                    "Не обнаружено ни одного исходного документа (НДС) по следующим параметрам:\r\nИНННП: {0}, КППНП: {1}, КоррНом: {2}, ГодОтч: {3}, ПериодОтч: {4}",
                    innPayer, kppPayer, corrNum, periodYear, periodCode));
                // Callers receive null when nothing matches.
                return null;
            }
            else if (results.Count > 1)
            {
                CourierGUI.Instance.showWarningMessage(String.Format("Найдено " + TextUtils.verboseDocNum(results.Count) + ", удовлетворяющих условиям:\r\nИНННП: {0}, КППНП: {1}, КоррНом: {2}, ГодОтч: {3}, ПериодОтч: {4}\r\nБудет выбран последний.",
                    innPayer, kppPayer, corrNum, periodYear, periodCode));
            }
            // With several matches, the DOC_ID DESC ordering makes this the highest id.
            return results[0];
        }
    }
}
