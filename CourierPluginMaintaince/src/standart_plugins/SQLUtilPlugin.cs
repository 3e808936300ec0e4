/*
 * Opens the SQL utility form for the given engine as a modal dialog, disposes it when closed and
 * always returns true.
 */
using MelveLin.engine;

namespace CourierPluginMaintaince.standart_plugins
{
    [Plugin]
    public class SQLUtilPlugin: IActionPlugin
    {
        public bool execute(GenericArmEngine engine, string parameter)
        {
            using (MelveLin.SQLUtilForm sqlUtilForm = new MelveLin.SQLUtilForm(engine)) 
            {
                sqlUtilForm.ShowDialog();
            }
            return true;
        }
    }
}
