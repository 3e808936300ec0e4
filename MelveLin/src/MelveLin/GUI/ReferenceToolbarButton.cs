using System;
using System.Windows.Forms;

namespace MelveLin.GUI
{
    /// <summary>
    /// Кнопка, которую плагин справочника добавляет на панель инструментов окна справочника:
    /// надпись, иконка (из images/) и действие по нажатию.
    /// </summary>
    public class ReferenceToolbarButton
    {
        public Action ButtonAction;
        public string Title;
        public string iconName;

        public ToolStripButton createToolStripButton()
        {
            ToolStripButton btn = new ToolStripButton(Title, GenericArmGUI.iconsCache.getIcon(iconName));
            btn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            btn.Click += (s, e) => { if (ButtonAction != null) ButtonAction(); };
            return btn;
        }
    }
}
