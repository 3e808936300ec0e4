/*
 * Prints a FlowDocumentScrollViewer's document through the standard print dialog, only after the
 * user confirms it, passing the document's paginator and the job description "1".
 */
using System.Printing;
using System.Windows.Controls;

namespace CommonWpfLib.utils
{
    public class PrintHelper
    {
        public static void Print(FlowDocumentScrollViewer ctrl)
        {
            PrintDialog pd = new PrintDialog();
            if (pd.ShowDialog() == true)
            {
                pd.PrintDocument(((System.Windows.Documents.IDocumentPaginatorSource)ctrl.Document).DocumentPaginator, "1");
            }
        }    
    }
}
