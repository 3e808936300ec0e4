/*
 * Reloads the folder view by selecting the GUI's current folder again by name. The action is
 * offered only while the first panel of the main form's splitContainer2 is expanded.
 */
using Courier.NET.engine;
using MelveLin.engine;
using Courier.NET.GUI;
using MelveLin.GUI;

namespace CourierPluginNalogPFR.standard_actions
{
    [PluginAttribute]
    public class FindActionPlugin : IActionPluginExt
    {

        public bool execute(GenericArmEngine engine, string parameter)
        {
            return execute(engine as CourierEngine, parameter);
        }

        public bool execute(CourierEngine engine, string parameter)
        {
            ((GenericArmGUI)(CourierGUI.Instance)).selectFolder(((GenericArmGUI)(CourierGUI.Instance)).currentFolder.name);
            return true;
        }

        public bool isAvailableInCurrentMode()
        {
            return !(GenericArmGUI.mainForm as Courier.NET.CourierNETMainForm).splitContainer2.Panel1Collapsed;
        }
    }
}
