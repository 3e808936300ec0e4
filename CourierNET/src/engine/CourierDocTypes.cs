/*
 * Loads the document type descriptions from an XML file and indexes them by a key built from type,
 * code and version. readFromXML must run before getDocType, which only reads that index. Each
 * loaded type is kept both in the DocTypes list and in the index.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MelveLin.util;

namespace Courier.NET.engine
{
	/// <summary>
	/// Конфигурация типов документов
	/// _descriptions/DocTypes.xml
	/// </summary>
	public class CourierDocTypes
	{
		protected CourierEngine engine;

		/// <summary>
		/// Ссылка на объект движка (singleton)
		/// </summary>
		public CourierEngine Engine
		{
			get
			{
				return engine;
			}
		}

		public List<CourierDocType> DocTypes
		{
			get { return docTypes; }
			set { docTypes = value; }
		}

        protected List<CourierDocType> docTypes = new List<CourierDocType>();
        protected Dictionary<string, CourierDocType> docTypeMapByInternalMnemonics = new Dictionary<string, CourierDocType>();

        public CourierDocTypes(CourierEngine engine)
        {
			this.engine = engine;
        }

        /// <summary>
        /// Загрузить информацию о типах документов.
        /// </summary>
        /// <param name="xmlfile">Файл из которого будет производиться загрузка.</param>
        public void readFromXML(string xmlfile)
        {
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(xmlfile);
			string root = xmlDocument.DocumentElement.Name;
			if (!root.Equals("DocTypes"))
			{
				throw new Exception("Корневой тэг файла " + xmlfile + " должен быть <DocTypes>!");
			}
			// Every DocType element anywhere under the root is taken. Two with the same key make
			// the dictionary Add throw, and the types read before it stay loaded.
			XmlNodeList list = xmlDocument.GetElementsByTagName("DocType");
			foreach(XmlNode node in list)
			{
                CourierDocType docType = new CourierDocType(this);
                docType.loadFromXML(node);

                docTypes.Add(docType);

                docTypeMapByInternalMnemonics.Add(getInternalMnemonics(docType.docType, docType.code, docType.version), docType);
			}
        }

        public string getInternalMnemonics(string docType, string code, string version)
        {
            // The key always has the first ampersand, and the second only with a version. X, C, 1
            // gives X&C&1; X with no code or version gives X&; X with version 1 but no code gives
            // X&&1.
            string result = docType;
            if (!string.IsNullOrEmpty(code))
            {
                result += "&" + code;
            }
            else
            {
                result += "&";
            }
            if (!string.IsNullOrEmpty(version))
            {
                result += "&" + version;
            }
            return result;
        }

        /// <summary>
        /// Получить описание типа документа по типу, коду и версии
        /// </summary>
        /// <param name="docType"></param>
        /// <param name="code"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public CourierDocType getDocType(string docType, string code, string version)
        {
            // An unknown combination makes the dictionary indexer throw KeyNotFoundException
            // rather than return null.
            return docTypeMapByInternalMnemonics[getInternalMnemonics(docType, code, version)];
        }
     

    }
}
