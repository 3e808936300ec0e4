/*
 * Two plugins for the "СФ" document type that open stored files for viewing or editing.
 * EditSFDocPlugin reads .xml files as bytes from the file store into the MNS XML viewer and hands
 * any other file to the shell; it refuses text view for non-XML names. EditSFOtherDocPlugin,
 * registered with code UNFORMALIZEDDOC, opens the file through openFile. After the user confirms,
 * it writes the edited temporary copy back to the store and then deletes it.
 */
using System;
using Courier.NET.engine;
using MelveLin.GUI;
using MelveLin.mns;
using MelveLin.util;
using Courier.NET.DB;
using System.IO;

namespace CourierPluginSF.standard_plugins.sf {
	[Courier.NET.engine.CourierDocPluginAttribute()]
	public class EditSFDocPlugin : DefaultEditDocPlugin
	{		
		// -------------------------------------------
		// Инициализация плагина
		// -------------------------------------------
		protected override void init()
		{
			docType = "СФ";
			// code не задаем, чтобы плагин не был стандартным
		}
        public override void viewDocAsText()
        {
            string filenamel = document.filename.ToLower();
            // Any name that doesn't end in .xml takes the warning path and falls back to view(),
            // which opens it through the shell.
            if (!filenamel.EndsWith(".xml") || filenamel.EndsWith(".txt"))
            {
                engine.getGUI().showWarningMessage("Данный файл имеет двоичный формат и не может быть открыт в виде текста!");
                view();
            }
            else
                base.viewDocAsText();
        }

        public override void view()
        {
			if (document.filename.ToLower().EndsWith(".xml"))
            {
				// это одиночный XML-файл - можем прочесть прямо из хранилища.
				ICourierFilestore fs = CourierEngine.Instance.getFileStore();
				byte[] nshdfile = null;
				try
				{
					nshdfile = fs.readFile(document.Id,document.filename,false);
                    // A null read is turned into an exception, so both kinds of failure reach the
                    // same error dialog and the method returns without opening a viewer.
                    if (nshdfile == null)
                        throw new Exception("Не удалось прочесть файл из хранилища (возможно, он отсутствует или поврежден)! Подробности приведены в логе.");
				}
				catch (Exception e)
				{
					GenericArmGUI.getInstance().showErrorMessage("Ошибка открытия файла", e);
					return;
				}
				MNSFileViewerUtil.viewXMLMNSFile(document.filename, nshdfile, true);
            }
            else
            {
                CourierEngine.viewInShell(document);
            }
        }
    }

	[Courier.NET.engine.CourierDocPluginAttribute()]
    public class EditSFOtherDocPlugin : DefaultEditDocPlugin
    {
		// -------------------------------------------
		// Инициализация плагина
		// -------------------------------------------
		protected override void init()
		{
			docType = "СФ";
			code= "UNFORMALIZEDDOC";
		}

        /// <summary>
        /// Метод, отвечающий за редактирование документа
        /// </summary>
        public override bool edit()
        {            
            // Удалим file, чтобы не было проблем:
            tmpname = null;
            openFile(getExtension());
            if (tmpname != null)
            {
                if (engine.getGUI().showConfirmDlg("Сохранить внесенные в документ изменения?"))
                {
                    // есть tmpname, значит был открыт файл. Если модифицировался -
                    // записываем модифицированные данные
                    byte[] bArr = File.ReadAllBytes(tmpname);
                    ICourierFilestore fs = CourierEngine.Instance.getFileStore();
					fs.writeFile(document.Id, document.filename, bArr);
                }
            }
            // The temporary copy is deleted whether or not the changes were saved, and edit
            // returns false in every case.
            if (tmpname != null)
                File.Delete(tmpname);
            return false;
        }

        public override void view()
        {
            // дальше - обычное открытие файла
            openFile(getExtension());
        }

    }
}
