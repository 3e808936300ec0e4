/*
 * Marks news as read: clears the NEWS warning in the GUI, opens the URL from the
 * FolderURLs/NewsUrl setting, deletes the temporary page.htm and sets LastNewsViewed in the
 * application settings.
 */
using MelveLin.engine;

namespace CourierPluginStandard.standard_actions
{
    [PluginAttribute]
    public class NewsActionPlugin : IActionPlugin
    {
        public bool execute(GenericArmEngine engine, string parameter)
        {
            // The generic entry point casts with as, so an engine that is not a CourierEngine
            // arrives as null.
            return execute(engine as Courier.NET.engine.CourierEngine, parameter);
        }

        public bool execute(Courier.NET.engine.CourierEngine engine, string parameter)
        {
            engine.getGUI().clearGenericWarning("NEWS");
            engine.getGUI().openUrl(engine.getSetting("FolderURLs", "NewsUrl"));

            var file = GenericArmEngine.TempPath + System.IO.Path.DirectorySeparatorChar + "page.htm";
            // Any failure while deleting page.htm is ignored, so the action still returns true.
            try
            {
                if (System.IO.File.Exists(file))
                {
                    System.IO.File.Delete(file);
                }
            }
            catch
            { }

            // Запоминаем, что просмотрено. Те, кто новый, или не видели вообще - видят окно с информацией об обновлениях
            // Остальные - нет.
            MelveLin.util.ComitaLogger.infoDevMode("Новости просмотрены пользователем! Проставляем LastNewsViewed = true");
            CourierNETLib.Properties.Settings.Default.LastNewsViewed = true;
            return true;
        }
    }
}
