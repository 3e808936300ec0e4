using System;
using Courier.NET.engine;
using MelveLin.util;
using MelveLin.engine;
using Courier.NET.DB;

namespace CourierPluginNalogPFR.standard_plugins
{
    /// <summary>
    /// Плагин - выводит в ячейке столбца листа документов значок
    /// для документов, имеющих вложения.
    /// </summary>
    [ColumnPlugin]
    public class AttColumnFormatPlugin : AbstractColumnPlugin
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
            // Throws for any document that is not a CourierDocument; only documents with
            // attachments get the clip icon.
            CourierDocument courierDoc = doc as CourierDocument;
            return courierDoc.hasAttachments ? "attach.png" : "";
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
