/*
 * Opens the reference window in view mode for one category, taken from the parameter or else from
 * the engine's default category; when neither gives a name, the references list page is shown
 * instead.
 */
using System.Windows.Forms;
using MelveLin.engine;
using Courier.NET.engine;

namespace Courier.NET.standard_actions
{
	/// <summary>
	/// Показать окно ручной работы со справочником в режиме просмотра
	/// </summary>
	[PluginAttribute]
	public class ReferencePlugin : IActionPlugin
	{
        private CourierEngine engine;

        public bool execute(GenericArmEngine engine, string parameter)
        {
            return execute(engine as CourierEngine, parameter);
        }

        public bool execute(CourierEngine engine, string parameter)
        {
            this.engine = engine;

            using (ReferenceForm refForm = new ReferenceForm())
            {
                refForm.Engine = engine;
                if (string.IsNullOrEmpty(parameter))
                {
                    parameter = engine.ReferenceCategories.DefaultRefCategory;
                }

                // Both the parameter and the default are empty here, so the list page opens and
                // the form created above is disposed without being shown.
                if (string.IsNullOrEmpty(parameter))
                {
                    var sp = new ReferencesPagePlugin();
                    sp.execute(engine, parameter);
                }
                else
                {
                    refForm.CategoryName = parameter;
                    refForm.showViewDialog();
                }

                return true;
            }
        }
    }
}
