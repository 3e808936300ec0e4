/*
 * Builds an HTML page that lists the child folders of the folder whose address is passed as the
 * parameter, and writes it to page.htm in the engine's temp folder. A template is read in code
 * page 1251. Its ###title### marker is filled with the folder's tree-node caption. Its
 * ###subfolders### marker is filled with one link per child node that maps to a known folder.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Courier.NET.engine;
using Courier.NET.GUI;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_actions
{
	[PluginAttribute]
	public class SubfoldersPagePlugin : IActionPlugin
	{
		protected static bool whatsNewPageShown = false;

		#region IActionPlugin Members

		public bool execute(GenericArmEngine engine, string parameter)
		{
			return execute(engine as CourierEngine, parameter);
		}

		public bool execute(CourierEngine engine, string parameter)
		{
			string folderAddress = parameter;

			GenericArmFolder folder = GenericArmEngine.Folders.getFolder(folderAddress);
			System.Windows.Forms.TreeNode rootNode = CourierGUI.Instance.findFolderNode(folderAddress);

			string filePath = "subtree_page.htm";
			string realFilePath = CourierEngine.Instance.getAbnTypeRelatedFileName(Application.StartupPath + "/html/" + filePath);
			// In simple mode, a template with the resolved file name prefixed by simple_ is used,
			// but only if that file exists; otherwise the resolved template stays.
			if(engine.IsSimpleMode && File.Exists(Application.StartupPath + "/html/simple_" + Path.GetFileName(realFilePath)))//если установлен флаг режима работы "простой архивариус"
			{
				realFilePath = Application.StartupPath + "/html/simple_" + Path.GetFileName(realFilePath);//в этом случае используем специальный файл с измененным содержимым
			}

			StreamReader pageHtmlStream = new StreamReader(realFilePath, Encoding.GetEncoding(1251));

			StringBuilder sb = new StringBuilder();

			StringBuilder page = new StringBuilder(pageHtmlStream.ReadToEnd());

			// With no tree node for the address, ###title### stays in the page and
			// ###subfolders### becomes an empty string.
			if(rootNode != null)
			{
				page.Replace("###title###", rootNode.Text);

				foreach(System.Windows.Forms.TreeNode childNode in rootNode.Nodes)
				{
					// Child nodes whose Tag is not a string, or whose id resolves to no folder,
					// get no link.
					string childFolderId = childNode.Tag as string;
					if(childFolderId != null)
					{
						GenericArmFolder childFolder = GenericArmEngine.Folders.getFolder(childFolderId);
						if(childFolder != null)
						{
							// Each link uses a cc_select_folder_ anchor with the child id and is
							// followed by two line breaks.
							sb.AppendLine("<a href=\"#cc_select_folder_" + childFolderId + "\">" + childNode.Text + "</a>");
							sb.AppendLine("<br/><br/>");
						}
					}
				}
			}

			page.Replace("###subfolders###", sb.ToString());

			string resPage = page.ToString();
			pageHtmlStream.Close();

			// The output file is overwritten on each call, using the same 1251 encoding as the
			// template.
			StreamWriter whatsNewPageWriter = new StreamWriter(
				GenericArmEngine.TempPath + "/page.htm", false, Encoding.GetEncoding(1251)
			);

			whatsNewPageWriter.Write(resPage);

			whatsNewPageWriter.Close();

			return true;
		}

		#endregion
	}
}
