using System;
using Courier.NET.engine;
using MelveLin.util;
using MelveLin.engine;
using Courier.NET.DB;

namespace CourierPluginNalogPFR.standard_plugins
{
    /// <summary>
    /// Плагин - выводит в ячейке столбца листа документов значок
    /// для документов, связанных с другим документом.
    /// </summary>
    [ColumnPlugin]
    public class LinkColumnFormatPlugin : AbstractColumnPlugin
    {
        /// <summary>
        /// форматирование
        /// </summary>
        /// <param name="val"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public override string formatLine(object val, IGenericArmDocument doc)
        {
            return "";
        }

        /// <summary>
        /// isWithIcon
        /// </summary>
        /// <returns></returns>
        public override bool isWithIcon()
        {
            return true;
        }

        /// <summary>
        /// Иконка
        /// </summary>
        /// <param name="val"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public override String getIconName(Object val, IGenericArmDocument doc)
        {
            CourierDocument courierDoc = doc as CourierDocument;
            // There is no icon when there is no related document or when the related id points to
            // the document itself, so a self-link is not shown as a link.
            return (!courierDoc.relatedDocId.HasValue || courierDoc.relatedDocId == courierDoc.Id) ? "" : "link.png";
        }

        /// <summary>
        /// getCellData
        /// </summary>
        /// <param name="val"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public override CourierDocListColumn.CourierDocListCell getCellData(Object val, IGenericArmDocument doc)
        {
            return new CourierDocListColumn.CourierDocListCell(formatLine(val, doc), getIconName(val, doc)) { dbValue = val };
        }
    }
}
