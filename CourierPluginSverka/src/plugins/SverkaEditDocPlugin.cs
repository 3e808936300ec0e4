/*
 * Controls how "Сверка" documents and their attachments are displayed. A main file or attachment
 * whose name ends in ".xml", in any letter case, goes to the MNS file viewer. Any other file falls
 * back to the base plugin's viewer.
 */
using System;
using Courier.NET.engine;
using Courier.NET.DB;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using CourierPluginSverka.documents;
using MelveLin.GUI;
using MelveLin.mns;
using MelveLin.util;

namespace CourierPluginSverka.plugins
{
    [CourierDocPlugin]
    public class SverkaEditDocPlugin : DefaultEditDocPlugin
    {
        protected override void init()
        {
            docType = "Сверка";
        }

        public override void view()
        {
            // ToLower makes the extension check case-insensitive, so ".XML" also takes the viewer
            // path.
            if (document.filename.ToLower().EndsWith(".xml"))
            {
                ICourierFilestore fileStore = CourierEngine.Instance.getFileStore();
                byte[] content = null;
                try
                {
                    content = fileStore.readFile(document.Id, document.filename, false);
                    // A null result is turned into an exception, so one catch block handles both
                    // failure kinds: it shows the error and returns without opening a viewer.
                    if (content == null)
                        throw new Exception("Не удалось прочесть файл из хранилища (возможно, он отсутствует или поврежден)! Подробности приведены в логе.");
                }
                catch (Exception ex)
                {
                    GenericArmGUI.getInstance().showErrorMessage("Ошибка открытия файла", ex);
                    return;
                }
                MNSFileViewerUtil.viewFile(document.filename, content, true);
            }
            else
                base.view();
        }

        public override void viewAttachment(CourierAttachment attachment)
        {
            if (attachment.FileName.ToLower().EndsWith(".xml"))
            {
                // Attachments go through viewXMLMNSFile with their own bytes rather than through
                // the file store.
                MNSFileViewerUtil.viewXMLMNSFile(attachment.FileName, attachment.getFile(), true);
            }
            else
                base.viewAttachment(attachment);                        
        }
    }
}
