/*
 * Action plugin that opens an editor. With an empty parameter it edits the local organization;
 * otherwise it loads the abonent whose ABN_ID equals the parameter and passes it to the edit form
 * that the plugins manager picks for that abonent.
 */
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.engine;

namespace CourierPluginMaintaince
{
    [PluginAttribute]
    public class EditAbonentPlugin : IActionPlugin
    {
        public bool execute(GenericArmEngine engine, string parameter)
        {
            // The cast uses as, so any engine that is not a CourierEngine reaches the typed
            // overload as null.
            return execute(engine as CourierEngine,parameter);
        }

        public bool execute(CourierEngine engine, string parameter)
        {
            CourierAbonent abon = null;
            if (string.IsNullOrEmpty(parameter))
            {
                engine.editLocalOrganization();
                return true;
            }
            else
            {
                // The parameter is passed as a bound query value. If no record matches, the method
                // returns false.
                abon = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", new object[] { parameter });
                if (abon != null)
                {
                    // The form is initialised with the CourierEngine singleton rather than the
                    // engine argument, and the result of edit becomes the plugin's result.
                    Courier.NET.VisualComponents.ICourierAbnBaseForm aef = CourierEngine.Instance.PluginsManager.getAbonentEditFormPlugin(abon);
                    aef.init(CourierEngine.Instance);
                    return aef.edit(abon);
                }
                else
                    return false;
            };
        }
    }
}
