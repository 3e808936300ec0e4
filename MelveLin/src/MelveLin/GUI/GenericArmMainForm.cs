/*
 * Declares the getters through which the main window hands out its menu, toolbar, folder tree,
 * filter box, preview browser, document list, image lists and status-bar parts. It also supplies a
 * tree view subclass that turns on double buffering to cut flicker when a large tree is redrawn.
 */
using System.Windows.Forms;

namespace MelveLin.GUI
{
    /// <summary>
    /// Главное окно АРМ: дерево папок и список документов.
    /// </summary>
    public interface IGenericArmMainForm
    {
        MenuStrip getMainMenu();
        ToolStrip getMainToolbar();
        TreeView getMainTreeView();
        GroupBox getDocFilterBox();
        WebBrowser getPreviewArea();
        ListView getDocList();
        ImageList getDocImageList();
        ImageList getDocImageList32();
        ImageList getDocImageList24();
        ImageList getStateImageList();
        ToolStripProgressBar getProgressBar();
        ToolStripLabel getStateLabel();
        LinkLabel getWarningsLabel();
        SplitContainer getRightSplitContainer();
        string getCurrentDocListDescription();
    }

    /// <summary>
    /// Дерево без мерцания при перерисовке.
    /// </summary>
    public class DoubleBufferedTreeView : TreeView
    {
        public DoubleBufferedTreeView()
        {
            // Double buffering paints into an off-screen buffer first, so each repaint reaches the
            // screen in one step.
            DoubleBuffered = true;
        }
    }
}
