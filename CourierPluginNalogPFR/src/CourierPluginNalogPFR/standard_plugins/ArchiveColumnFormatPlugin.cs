using System;
using Courier.NET.engine;
using MelveLin.util;
using MelveLin.engine;
using Courier.NET.DB;

namespace CourierPluginNalogPFR.standard_plugins
{
    /// <summary>
    /// Плагин - выводит в ячейке столбца листа документов значок
    /// для документов, помеченных как архивные.
    /// </summary>
    [ColumnPlugin]
    public class ArchiveColumnFormatPlugin : AbstractColumnPlugin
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
            // Any document that is not a CourierDocument gives null here and throws; archived
            // documents get an icon, the rest an empty name.
            return courierDoc.isArchived ? "my_documents.png" : "";
        }

        /// <summary>
        /// getCellData
        /// </summary>
        /// <param name="val"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public override CourierDocListColumn.CourierDocListCell getCellData(Object val, IGenericArmDocument doc)
        {
            // The text is always empty, so the cell shows only the icon, while the raw value is
            // kept in dbValue.
            return new CourierDocListColumn.CourierDocListCell(formatLine(val, doc), getIconName(val, doc)) { dbValue = val };
        }
    }
}
