/*
 * Builds the rows of a document list. getDocuments runs a query on the given connection, turns
 * each result row into a CourierDocument through getDocument, and pairs it with the row data for
 * display. Column formatter plugins are resolved through the engine's plugin manager. Loading is
 * done under a lock on the engine instance, so concurrent loads through this method run one after
 * another.
 */
using System;
using System.Collections.Generic;
using MelveLin.util;
using MelveLin.engine;
using Courier.NET.GUI;
using MelveLin.GUI;
using Courier.NET.DB;
using System.Data.Common;

namespace Courier.NET.engine
{
    [Serializable]
    public class CourierDocListView : GenericArmDocListView
    {
        public CourierDocListView(GenericArmDocListViews listViews) : base()
        {
            this.listViews = listViews;
        }

        public override IColumnPlugin getColumnFormatterPlugin(string plugin)
        {
            return CourierEngine.Instance.PluginsManager.getColumnFormatterPlugin(plugin);
        }

        /// <summary>
        /// Each call makes a new document bound to conn, and read fills it from the reader's
        /// current row, so the reader must already be positioned by Read.
        /// </summary>
        public CourierDocument getDocument(DbConnection conn, DbDataReader reader, string[] columnNames)
        {
            CourierDocument document = new CourierDocument(conn, CourierEngine.Instance);
            document.read(reader, columnNames);
            return document;
        }


        /// <summary>
        ///  Выполнить запрос и загрузить документы
        /// </summary>
        public override List<CourierListRow> getDocuments(DbConnection conn, string query, Dictionary<string, object> parameters)
        {
            GenericArmGUI gui = GenericArmGUI.getInstance();
            List<CourierListRow> rows = new List<CourierListRow>();
            init();
            // The lock is on the shared engine object, so any other code locking that object waits
            // until this query and its reading are finished.
            lock (CourierEngine.Instance) // не? нашалили -> отдыхай!
            {

                DbCommand command = DBHelper.createCommand(query, conn);
                // Null parameters mean the query runs with no bound values.
                if (parameters != null)
                {
                    foreach (string name in parameters.Keys)
                    {
                        DBHelper.addWithValue(command, name, parameters[name]);
                    }

                }
                try
                {

                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        string[] columnNames = null;
                        int ind = 0;
                        while (reader.Read())
                        {
                            // Column names are taken once, from the first row, and reused for
                            // every later row; an empty result never reads them.
                            if (columnNames == null)
                            {
                                columnNames = AGenericDBRecord.getColumnNames(reader);
                            }
                            CourierDocument document = getDocument(conn, reader, columnNames);
                            rows.Add(new CourierListRow(document, getRowData(document)));
                            ind++;
                            // Progress is shown on every 50th row only, for example at 50, 100 and
                            // 150; a list of 49 rows shows none.
                            if ((ind % 50) == 0)
                            {
                                // только через каждые 50, иначе "окна шмыгают"
                                GenericArmGUI.showState("Загрузка списка документов " + ind);
                            }
                        }
                        reader.Close();
                    }

                }

                catch (Exception e)
                {
                    // Errors are not rethrown: the message is shown, the folder, query and
                    // parameters are logged, and the rows read before the failure are still
                    // returned.
                    CourierEngine.Instance.getGUI().showErrorMessage("Ошибка получения списка документов", e);
                    RennefenLogger.info("Текущая папка: " + gui.currentFolder.name);
                    RennefenLogger.info("Исполнявшийся запрос: " + query);
                    if (parameters != null)
                    {
                        RennefenLogger.info("Передаваемые параметры:");
                        foreach (string name in parameters.Keys)
                        {
                            RennefenLogger.info(name + "=" + parameters[name]);
                        }
                    }
                }
            }
            return rows;
        }
    }

}
