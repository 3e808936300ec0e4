using MelveLin.engine;

namespace CourierPluginMaintaince
{
    /// <summary>
    /// Перенос БД АРМ из SQL CE в MS SQL (команда MIGRATE_TO_MSSQL главного меню): открывает SQLMigrationForm.
    /// </summary>
    [Plugin]
    public class SQLMigrationPlugin : IActionPlugin
    {
        public bool execute(GenericArmEngine engine, string parameter)
        {
            using (SQLMigrationForm form = new SQLMigrationForm())
            {
                form.ShowDialog();
            }
            return true;
        }
    }
}
