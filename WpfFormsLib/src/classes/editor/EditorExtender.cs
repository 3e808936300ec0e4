using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.fake.boxes;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// The designer's extra commands (the Extra menu and buttons).
    /// </summary>
    public static class EditorExtender
    {
        /// <summary>The file of the form being edited, as text.</summary>
        public static void openCode(EditorPanel2018 editor)
        {
            if (editor.currFilename == null) { engineLib.tell("Форма не сохранена в файл"); return; }
            CommonWpfLib.utils.CommonHelper.openInNotepad(editor.currFilename);
        }

        /// <summary>A page barcode on the current page.</summary>
        public static void setShtrihkod(EditorPanel2018 editor)
        {
            editor.insertBarcode();
        }

        /// <summary>Runs the editor's command whose method name is the control's Tag.</summary>
        public static void runViaTag(EditorPanel2018 editor, Control c)
        {
            string name = c.Tag as string;
            MethodInfo mi = name == null ? null : typeof(EditorPanel2018).GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (mi == null) { engineLib.tell("Не найдена команда: " + name); return; }
            mi.Invoke(editor, null);
        }

        /// <summary>The colour of the online-forms folder button follows the loaded extra settings.</summary>
        public static void updateMakersInfo(EditorPanel2018 editor)
        {
            editor.setColorForHtmlButton();
        }

        /// <summary>The checks (Check) of the fields of the form, one line per field.</summary>
        public static void showCheckersOnPage(EditorPanel2018 editor)
        {
            var lines = new List<string>();
            editor.processNodesAndElementsIncludeTemplates(u =>
            {
                var f = u as IFakeAttrib;
                if (f != null && !string.IsNullOrWhiteSpace(f.Check)) lines.Add(f.TagName + ": " + f.Check);
            });
            engineLib.tell(lines.Count == 0 ? "Проверок нет" : string.Join("\r\n", lines));
        }

        /// <summary>The reference file of the form's direction (ref\ref_fns.xml ... ref_rs.xml), as text.</summary>
        public static void operRefXml(EditorPanel2018 editor, int dir)
        {
            string[] names = { "ref_fns.xml", "ref_pfr.xml", "ref_rs.xml", "ref_fss.xml" };
            string fn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ref", names[dir]);
            if (!File.Exists(fn)) { engineLib.tell("Не найден файл справочника: " + fn); return; }
            CommonWpfLib.utils.CommonHelper.openInNotepad(fn);
        }

        /// <summary>
        /// The PFR album of formats (its references and checks) is a separate product file that is
        /// not part of this installation.
        /// </summary>
        public static void getPfrRef(EditorPanel2018 editor)
        {
            engineLib.tell("Альбом форматов ПФР не входит в поставку: справочники из него не загружаются");
        }

        public static void showPfrChecksFromAlbum(EditorPanel2018 editor)
        {
            engineLib.tell("Альбом форматов ПФР не входит в поставку: проверки из него не загружаются");
        }
    }
}
