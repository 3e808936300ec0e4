/*
 * Action plugin that asks the user to confirm a database migration warning and then shows
 * ExportDocsForm modally, disposing it afterwards.
 */
using Courier.NET.engine;
using MelveLin.engine;
using System.Windows.Forms;
using Courier.NET.DB;
using CourierPluginMaintaince.Util;

namespace CourierPluginMaintaince
{
    [PluginAttribute]
    public class ExportDocumentsPlugin : IActionPlugin
    {
        public bool execute(GenericArmEngine engine, string parameter)
        {
            if (!Courier.NET.GUI.CourierGUI.Instance.showWarningDlg("Миграция БД должна по возможности проводиться квалифицированным пользователем. Продолжить?"))
                return false;

            using (var f = new ExportDocsForm())
            {
                f.ShowDialog();
                // Returns true whatever the dialog result, so only declining the warning returns
                // false.
                return true;
            }
        }
    }
}
