/*
 * Validates a document's bytes against an XSD schema taken from the XDesc folder and shows the
 * schema errors unless silent mode is on. The caller passes the file name and content to the
 * constructor, may set isSilentMode, and then calls check.
 */
using Courier.NET.GUI;
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Security.Cryptography;

using MelveLin.util;
using MelveLin.engine;
using MelveLin.GUI;


namespace CourierPluginMaintaince.standard_plugins
{
    ///<summary>
    /// Плагин для проверки ФЛК
    ///</summary>
	public class ERKCheckPlugin
	{
	
		private String filename;
		private byte[] docContent;

        
        private String xsdName = "regcard.xsd";
        /// <summary>
        /// When true, no message boxes are shown, and check only returns the result.
        /// </summary>
        public Boolean isSilentMode = false;

		public ERKCheckPlugin(String fname, byte[] data)
		{
			filename = fname; 
			docContent = data;
		}
		
		
		public bool check()
		{
			bool result = true;


            // An empty schema name makes the document pass without validation.
            if (!String.IsNullOrEmpty(xsdName))
            {
                result = checkXsd(filename, docContent);
            }
            else
    			if ( ! isSilentMode ) CourierGUI.Instance.showMessage("Для данного документа отсутствует схема для проверки, поэтому он считается прошедшим ФЛК по умолчанию.");

            return result;
		}


        #region Парсинг и разбор файлов

        protected bool checkXsd(String filename, byte[] content)
        {
            List<String> errors = XmlUtil.xsdCheck(new MemoryStream(content), "XDesc/" + xsdName);

            // A null or empty error list both count as a pass.
            bool result = errors == null || errors.Count == 0;

            if (!result && !isSilentMode)
            {
                StringBuilder sb = new StringBuilder();
                foreach (String s in errors)
                    sb.AppendLine(s);

                // All errors are joined one per line into a single warning message.
                CourierGUI.Instance.showWarningMessage("Документ не прошел проверку по схеме:\r\n" + sb.ToString());
            }

            return result;
        }

        #endregion

    }//end of class ERKCheckPlugin
}
