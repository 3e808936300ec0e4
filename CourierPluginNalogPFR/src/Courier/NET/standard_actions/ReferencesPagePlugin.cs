/*
 * Builds the references start page by reading an HTML template from the application's html folder,
 * preferring a variant named after the local organization type. It replaces a placeholder with one
 * link per reference category, writes the result to a temp file and opens that file in the GUI.
 */
using MelveLin.engine;
using Courier.NET.engine;
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace Courier.NET.standard_actions
{
	/// <summary>
	/// Страничка со справочниками для работы
	/// Меню "Пуск" - > "Справочники"
	/// </summary>	
	[PluginAttribute]
	public class ReferencesPagePlugin : IActionPlugin
	{
        private CourierEngine engine;

        public bool execute(GenericArmEngine engine, string parameter)
        {
            return execute(engine as CourierEngine, parameter);
        }

        /// <summary>
        /// The engine passed in is not used; showReferencesPage takes CourierEngine.Instance
        /// instead.
        /// </summary>
        public bool execute(CourierEngine engine, string parameter)
        {
            showReferencesPage();
            return true;
        }

		private void showReferencesPage() 
		{
            this.engine = CourierEngine.Instance;
            string pageFileName = Application.StartupPath + "/html/references.htm";
            // For example, with organization type T the file references_T.htm is used when it
            // exists, and references.htm otherwise.
            if (File.Exists(pageFileName.Replace(".htm", "_" + engine.LocalOrganization.type + ".htm")))
            {
                pageFileName = pageFileName.Replace(".htm", "_" + engine.LocalOrganization.type + ".htm");
            }

            // The template is read, and the page later written, in code page 1251, so both ends
            // use the same Cyrillic encoding.
            StreamReader sr = new StreamReader(pageFileName, Encoding.GetEncoding(1251));

            StringBuilder formBuilder = new StringBuilder();

            StringBuilder pageBuilder = new StringBuilder(sr.ReadToEnd());

            foreach (CourierReferenceCategory cat in engine.ReferenceCategories.Categories)
            {
                // The href puts the category name after "#cc_action_REFERENCE " with a space
                // between them, and the visible text is the category title.
                formBuilder.AppendLine("<a href=\"#cc_action_REFERENCE " + cat.Name + "\">" + cat.Title + "</a>");
				formBuilder.AppendLine("<br/><br/>");
            }
            pageBuilder.Replace("###references###", formBuilder.ToString());

            string s = pageBuilder.ToString();

            sr.Close();

            // append is false, so every call overwrites the same page.htm in the temp folder.
            StreamWriter sw = new StreamWriter(GenericArmEngine.TempPath + "/page.htm", false, Encoding.GetEncoding(1251));
            sw.Write(s);
            sw.Close();

            engine.getGUI().openUrl(GenericArmEngine.TempPath + "/page.htm");
		}

	}
}
