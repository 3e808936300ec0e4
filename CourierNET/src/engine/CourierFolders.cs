/*
 * Folder handling reuses the base folder logic and looks up folder filter plugins by name through
 * the plugin manager of the engine, which must be a CourierEngine.
 */
using MelveLin.engine;
using Courier.NET.DB;
using Courier.NET.VisualComponents;

namespace Courier.NET.engine {
	public class CourierFolders : GenericArmFolders {

		public CourierFolders(GenericArmEngine engine) : base(engine) { }
		
		public override IFilterPlugin getFolderFilterPlugin(string filterName) {
			return (Engine as CourierEngine).PluginsManager.getFolderFilterPlugin(filterName);
		}

	}
}
