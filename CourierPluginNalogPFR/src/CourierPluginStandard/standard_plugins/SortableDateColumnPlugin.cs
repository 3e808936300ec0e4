/*
 * Date column cell that shows the formatted date text, keeps the raw value as dbValue and sets
 * sortTag from getSortTagValue, so sorting can use that tag.
 */
using MelveLin.engine;
using static Courier.NET.engine.CourierDocListColumn;
using System.Security.Principal;
using MelveLin.util;

namespace CourierPluginStandard.standard_plugins {
    /// <summary>
    /// плагин колонки типа даты со специфическим sortTag
    /// </summary>
    [ColumnPluginAttribute]
    public class SortableDateColumnPlugin : DateColumnPlugin {
        public override CourierDocListCell getCellData(object val, IGenericArmDocument doc) {
            string txt = this.formatLine(val, doc);
            CourierDocListCell c = new CourierDocListCell(txt)
            {
                dbValue = val,
                sortTag = getSortTagValue(val, doc)
            };
            return c;
        }
    }

}
