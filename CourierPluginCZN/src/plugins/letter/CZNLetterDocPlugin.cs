/*
 * Base plugin for CZN free-form letters. It allows attachments, types every attached file as
 * приложениеПисьма, and always advertises a Reply action. Reply is enabled only for incoming
 * letters whose state and extended state contain no ERROR. It passes this document to the
 * create-letter plugin as the original and, when wizard mode is on, runs the document wizard on
 * the new letter.
 */
using System;
using System.Collections.Generic;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.engine;
using System.Windows.Forms;
using Courier.NET.GUI;
using MelveLin.GUI;
using MelveLin.util;
using CourierPluginCZN.util;

namespace CourierPluginCZN.plugins.letter
{
    /// <summary>
    /// Плагин для неформализованных документов.
    /// </summary>
    [CourierDocPlugin]
    public class CZNLetterDocPlugin : CZNDocPlugin
    {

        /// <summary>
        /// Инициализирует общие параметры плагина.
        /// </summary>
        protected override void init()
        {
            base.init();

			this.docType = CZN_TYPE_PREFIX + @"_письмо";
            this.code = @"письмо";
			isFormatCheckApplicable = false;
        }

		#region DocPluginActions

		protected override bool isAttachAvailable()
		{
			return true;
		}

		protected override string getAttacmentDocType(string file)
		{
			return @"приложениеПисьма";
		}


        public override bool isActionEnabled(string actionName)
        {
            // State and extState are concatenated and upper-cased, so a document whose extState is
            // "error" still counts as being in an error state.
            bool isErrorState = (document.state + document.extState).ToUpper().Contains("ERROR");
            if ("REPLY".Equals(actionName))
                return !isErrorState && document.isIncoming;
            return base.isActionEnabled(actionName);
        }

        /// <summary>
        /// Создание ответного документа
        /// </summary>
        /// <returns></returns>
        protected override int? performReplyAction()
        {
            ICreateDocPlugin cpl = this.engine.PluginsManager.getCreateDocPlugin(this.docType, this.code, "");
            (cpl as DefaultCreateDocPlugin).originalDocument = this.document;
            int? id = cpl.createDoc(docType, code, "");

            //запустим визард создания документа
            if (id.HasValue && engine.getSetting("GUI", "WizardMode", "true").Equals("true", StringComparison.OrdinalIgnoreCase) &&
                cpl.getDocument() != null)
            {
                CourierDocWizard wizard = new CourierDocWizard((CourierDocument)cpl.getDocument());
                if (wizard.Run())
                {    
                    this.engine.getGUI().MainFoldersTree.refreshHotCount();
                    this.engine.getGUI().refreshDocList1();
                }
            }
            return id;
        }

        public override bool isActionAdvertised(string actionName)
        {
            if ("REPLY".Equals(actionName))
                return true;

            return base.isActionAdvertised(actionName);
        }

        #endregion

        #region service plugin-related methods
        public override List<string> getPluginAliasTypes()
        {
            List<string> ss = new List<string>();
            ss.Add(this.docType + "_IN");

            return ss;
        }
        #endregion

    }
}
