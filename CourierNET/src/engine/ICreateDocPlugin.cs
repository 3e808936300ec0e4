using Courier.NET.DB;
using System;
using System.Collections.Generic;

namespace Courier.NET.engine
{
    /// <summary>
    /// Creates documents; the nullable result allows no id when creation does not happen.
    /// </summary>
    public interface ICreateDocPlugin : IGenericDocPlugin
    {
        Int32? createDoc();

        Int32? createDoc(String doctype, String code, String version);

        /// <summary>
        /// docToClone gives an existing document to copy into the new one.
        /// </summary>
        Int32? createDoc(String doctype, String code, String version, CourierDocument docToClone);

        /// <summary>
        /// The same, with extra parameters handed on to the plugin (StandardCreateDocAction).
        /// </summary>
        Int32? createDoc(String doctype, String code, String version, CourierDocument docToClone, Dictionary<string, object> extraParams);

        /// <summary>
        /// Получает список доступных для данного типа документов абонентов
        /// </summary>
        List<CourierAbonent> getAvailableRecipients();

        /// <summary>
        /// Whether this document type may be created for the given abonent.
        /// </summary>
        bool isAvailableForAbonent(CourierAbonent abn);
    }
}
