/*
 * Runs the engine's MNS file parser over a document's content behind a progress form and waits
 * until it reports completion, keeping the resulting error list.
 */
using System.Threading;
using System.Windows.Forms;

using Courier.NET.engine;
using MelveLin.GUI;

namespace Courier.NET.standard_plugins.nalog
{
    /// <summary>
    /// Проверка XML-документа налоговых форматов (ФЛК) средством проверки форматов МНС программы;
    /// найденные ошибки отдаются через getErrorList.
    /// </summary>
    public class CheckNalogXmlDocPlugin : DefaultCheckDocPlugin
    {
        public override bool check()
        {
            return check(document.getFile());
        }

        public override bool check(byte[] content)
        {
            GenericArmGUI.showProgressForm("Проверка документа", -1);
            try
            {
                var parser = engine.getMNSFileParser();
                parser.checkXMLFile(document.filename, content, "", null);
                // The check ends asynchronously; this loop pumps UI messages every 50 ms so the
                // form stays responsive while waiting.
                while (!parser.CheckCompleted)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                errors = parser.Errors;
            }
            finally
            {
                // The progress form is hidden even if the parser throws.
                GenericArmGUI.hideProgressForm();
            }
            // A null or empty error list counts as passed.
            return errors == null || errors.Count == 0;
        }
    }
}
