/*
 * Archive filter variant that shows the attachment-name box and matches it against ATT_FILENAME
 * instead of DOC_FILENAME; the base constructor has already built and filled the controls, so this
 * one only adjusts them.
 */
using MelveLin.engine;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_plugins
{
    /// <summary>
    /// Фильтр для отображения и поиска документов.
    /// </summary>
    [FilterPlugin]
    public partial class ArchiveAttFilterPlugin : CourierPluginNalogPFR.standard_plugins.ArchiveFilterPlugin
    {
        /// <summary>
        /// Конструктор класса ArchiveAttFilterPlugin
        /// </summary>
        public ArchiveAttFilterPlugin()
        {
            if (GenericPluginsManager.pluginsLoadingInProgress) return;

            InitializeComponent();

            StateBox.SelectedIndex = 0;
            ExtStateBox.SelectedIndex = 0;
            fieldFilename = "ATT_FILENAME";

            if (!DesignMode)
            {
                // Reloading here is harmless: loadStatesList first strips every item above the
                // placeholder at index 0.
                loadStatesList();
            }
        }

    }
}
