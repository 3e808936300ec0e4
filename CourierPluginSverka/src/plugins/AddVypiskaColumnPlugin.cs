/*
 * Column plugin that draws only an icon: the text is always empty, and the icon is shown when the
 * cell value is the string "true". getCellData bundles the text, the icon name and the raw value
 * into one cell.
 */
using MelveLin.engine;

namespace CourierPluginSverka.plugins
{
    [ColumnPlugin()]
     public class AddVypiskaColumnPlugin : AbstractColumnPlugin
     {
        
         public override string formatLine(object val, IGenericArmDocument doc)
         {
             return "";
         }

         public override bool isWithIcon()
         {
             return true;
         }

         public override string getIconName(object val, IGenericArmDocument doc)
         {
             Courier.NET.DB.CourierDocument cdoc = doc as Courier.NET.DB.CourierDocument;
             // val must be a string or null: a null value gives "", while a value of any other
             // type makes the cast throw.
             return (string)val == "true" ? "kformula_kfo.png" : "";
         }

         public override Courier.NET.engine.CourierDocListColumn.CourierDocListCell getCellData(object val, IGenericArmDocument doc)
         {
             // dbValue keeps the raw value next to the formatted cell.
             return new Courier.NET.engine.CourierDocListColumn.CourierDocListCell(formatLine(val, doc),
                                                                         getIconName(val, doc))
             {
                 dbValue = val
             };
         }
     }
         
}
