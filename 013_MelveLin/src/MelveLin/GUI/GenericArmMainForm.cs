using System.Windows.Forms;

namespace MelveLin.GUI
{
    /// <summary>
    /// Главное окно АРМ: дерево папок и список документов.
    /// </summary>
    public interface IGenericArmMainForm
    {
        TreeView getMainTreeView();
        ListView getDocList();
    }

    /// <summary>
    /// Дерево без мерцания при перерисовке.
    /// </summary>
    public class DoubleBufferedTreeView : TreeView
    {
        public DoubleBufferedTreeView()
        {
            DoubleBuffered = true;
        }
    }
}
