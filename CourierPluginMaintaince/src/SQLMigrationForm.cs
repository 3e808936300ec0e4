/*
 * Copies the application's SQL CE database into a Microsoft SQL Server database from a WinForms
 * form. The start button optionally verifies the source and scans DOCS for bad references,
 * optionally creates the target database and runs a schema script, then copies the tables one by
 * one in a fixed order through transferTable. transferTable reads every source row and inserts it
 * with identity insert on; for DOCS rows it also copies file store contents into FILESTORE,
 * gzip-compressing files that isCompressionUseful selects. The fields mssql and connMSSQL are set
 * by the click handler and used by transferTable, so the target connection must be open before any
 * table is copied. At the end the handler can rename the sa user and add a DataBase node to the
 * settings.
 */
using System;
using System.Windows.Forms;
using MelveLin.engine;
using Courier.NET.engine;
using System.Data.Common;
using System.Collections.Generic;
using Courier.NET.DB;
using System.Xml;
using MelveLin.util;
using System.Linq;
using MelveLin.GUI;
using Courier.NET.GUI;
using System.IO;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Collections;

namespace CourierPluginMaintaince
{
    public partial class SQLMigrationForm : Form
    {
        /// <summary>
        /// Adapter for the target server; it is replaced at each connection step of button1_Click
        /// and is used by transferTable to build insert commands and parameters.
        /// </summary>
        private CourierMSSQLDBAdapter mssql;
        /// <summary>
        /// Connection to the target database that transferTable writes through; it must already be
        /// open when transferTable runs.
        /// </summary>
        private DbConnection connMSSQL;
        /// <summary>
        /// The comparison is strict: a 2047-byte file stays raw, while a 2048-byte file may be
        /// compressed.
        /// </summary>
        protected const int MIN_LENGTH_TO_COMPRESS = 2048; //не сжимать документы меньшей длины
        
        public SQLMigrationForm()
        {
            InitializeComponent();
            // Both options can be toggled only in developer mode; otherwise they stay unchecked,
            // so the integrity check always runs and file store errors always abort.
            SkipIntegrityCheckBox.Enabled = WarnForErrorsCheckBox.Enabled = GenericArmEngine.devMode;
        }

        /// <summary>
        /// Splits a script into statements and runs them in order on an already open connection,
        /// echoing each one to the log. Lines are trimmed and blank lines dropped. A line ending
        /// with ";" closes a statement together with the lines gathered before it. A line reading
        /// "GO" in any case closes the gathered batch and is not itself sent. Anything left at the
        /// end becomes a last statement. Example: "CREATE TABLE A (", "X INT", ");" becomes one
        /// command of three lines.
        /// </summary>
        private void runUpdateScript(string sql, DbConnection conn)
        {
            // One command object is reused for every query; only its text changes.
            DbCommand cmd = conn.CreateCommand();
            List<string> queries = new List<string>();
            string tmp = "";
            
            foreach (string part in sql.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string q = part.Trim();
                if (q.EndsWith(";"))
                {
                    // The closing line is added after a line break, so a single-line statement
                    // starts with an empty line.
                    queries.Add(tmp + "\r\n" + q);
                    tmp = "";
                }
                else if (q.ToUpper() == "GO")
                {
                    // Several GO lines in a row, or a GO right after a ";" line, produce no empty
                    // command.
                    if (tmp != "")
                        queries.Add(tmp);
                    tmp = "";
                }
                else
                    tmp += q + "\r\n";
            }
            if (tmp != "")
                queries.Add(tmp);

            foreach (string query in queries)
            {
                cmd.CommandText = query;
                logBox.AppendText(query + "\r\n");
                // A failing statement throws out of this method and stops the rest of the script,
                // while the earlier statements stay executed.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs the migration in stages: source checks, optional database creation, optional schema
        /// script, then data copy and settings. A failure in a creation stage shows an error and
        /// returns before any data is copied; a failure during the copy is reported once by the
        /// last catch.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // When true, DOCS constraints are disabled while DOCS is copied.
            bool foundTableReferenceErrors = false;
            if (!SkipIntegrityCheckBox.Checked)
            {
                CourierGUI.Instance.showMessage("Сейчас будет произведена верификация исходной базы данных SQL CE, это может занять некоторое время");

                try
                {
                    // The engine's connection is closed before verification. The finally block
                    // calls getDBConnection again whether verification passes, fails or throws.
                    CourierEngine.Instance.getDBConnection().Close();
                    if (!SQLCEDBUtils.verifyDB(false))
                    {
                        CourierGUI.Instance.showErrorMessage("Исходная база данных содержит ошибки, которые не были исправлены. Миграция такой базы, скорее всего, приведет к неработоспособной структуре данных.\r\nПерейдите на страницу утилит работы с SQL CE и произведите проверку и восстановление базы, прежде чем начинать миграцию!");
                        return;
                    }
                }
                finally
                {
                    CourierEngine.Instance.getDBConnection();
                }

                GenericArmGUI.showProgressForm("Проверка связей в таблице DOCS...", -1);
                // Looks for DOCS rows whose relation columns point to a later DOC_ID or to an ID
                // missing from DOCS. Rows are copied in DOC_ID order, so such rows could not be
                // inserted while constraints are enforced.
                List<Dictionary<string, object>> inconsistentKeys2 = DBHelper.executeQuery(@"SELECT DOC_ID, DOC_REL_DOC_ID, DOC_ORIG_REL_DOC_ID, DOC_FILENAME FROM DOCS 
                    WHERE DOC_REL_DOC_ID>DOC_ID OR DOC_ORIG_REL_DOC_ID>DOC_ID
                OR NOT DOC_REL_DOC_ID IN (SELECT DOC_ID FROM DOCS)
                OR NOT DOC_ORIG_REL_DOC_ID IN (SELECT DOC_ID FROM DOCS)", new object[] {});
                GenericArmGUI.hideProgressForm();
                foundTableReferenceErrors = false;
                if (inconsistentKeys2.Count > 0)
                {
                    CourierGUI.Instance.showWarningMessage("В исходной базе данных имеются записи о документах с перекрестными ссылками (такого быть не должно).\r\nСписок проблемных строк будет занесен в лог.\r\nАРМ попытается провести миграцию, но это может привести к ошибкам - если они возникнут, обратитесь в Службу Поддержки, и Вам помогут перенести Ваши данные, исправив исходные связи.");
                    foundTableReferenceErrors = true;
                    ComitaLogger.warn("===========список проблемных строк в таблице DOCS (кросс-ссылки)==============");
                    foreach (Dictionary<string, object> row in inconsistentKeys2)
                        ComitaLogger.warn(string.Format("DOC_ID={0}, DOC_REL_DOC_ID={1}, DOC_ORIG_REL_DOC_ID={2},DOC_FILENAME ={3}", row["DOC_ID"], row["DOC_REL_DOC_ID"], row["DOC_ORIG_REL_DOC_ID"], row["DOC_FILENAME"]));
                }
            }
            else
            {
                // Skipping the check is treated as if broken references were found, so constraints
                // are always disabled around DOCS in that case.
                foundTableReferenceErrors = true;
            }


            DBHelper.raiseExceptionOnErrors = true;
            // The catalog is later appended as "Initial Catalog=...;", so the text must end with a
            // separator. For example, "Data Source=x" becomes "Data Source=x;".
            if (!connStringBox.Text.EndsWith(";"))
                connStringBox.Text += ";";
            try
            {
                if (CreateDBBox.Checked)
                {
                    // This first connection has no catalog because the target database does not
                    // exist yet.
                    mssql = new CourierMSSQLDBAdapter(connStringBox.Text, tbLogin.Text.Trim(), PasswordBox.Text.Trim());
                    connMSSQL = mssql.getDBConnection();
                    connMSSQL.Open();

                    logBox.AppendText("Создаем БД " + DBNameEdit.Text + "...\r\n");
                    DbCommand cmd = connMSSQL.CreateCommand();
                    // Closing brackets are doubled so the name stays one bracketed identifier; for
                    // example, "a]b" becomes [a]]b].
                    cmd.CommandText = "CREATE DATABASE [" + DBNameEdit.Text.Replace("]", "]]") + "] COLLATE Cyrillic_General_CI_AS";
                    cmd.ExecuteNonQuery();
                    logBox.AppendText("База данных создана\r\n");
                    logBox.AppendText("Исполняем скрипт инициализации структуры...\r\n");
                    connMSSQL.Close();
                }
            }
            catch (Exception ex)
            {
                GenericArmGUI.getInstance().showErrorMessage("Ошибка создания базы данных, миграция произведена не будет!\r\nПомните, что выставлять флажок нужно лишь в случае, если база АРМ отсутствует на сервере.", ex);
                return;
            }

            try
            {
                if (CreateDBBox.Checked)
                {
                    // Reconnects with the new database as Initial Catalog so the schema script
                    // creates its objects inside it.
                    mssql = new CourierMSSQLDBAdapter(connStringBox.Text + "Initial Catalog=" + DBNameEdit.Text + ";", tbLogin.Text.Trim(), PasswordBox.Text.Trim());
                    connMSSQL = mssql.getDBConnection();
                    connMSSQL.Open();
                    logBox.AppendText("Исполняем скрипт инициализации структуры...\r\n");

                    // The script is read from the sql folder next to the executable. If the file
                    // is missing, this throws and the migration stops before any data is copied.
                    runUpdateScript(File.ReadAllText(System.Windows.Forms.Application.StartupPath + @"\sql\CreateCourierSQLServerDBFull.sql"), connMSSQL);

                    logBox.AppendText("Структура данных инициализирована!\r\n");
                    connMSSQL.Close();
                }
            }
            catch (Exception ex)
            {
                GenericArmGUI.getInstance().showErrorMessage("Ошибка создания базы данных, миграция произведена не будет!\r\nПомните, что выставлять флажок нужно лишь в случае, если база АРМ отсутствует на сервере.", ex);
                return;
            }

            try
            {
                // This connection stays open through all the transferTable calls below.
                mssql = new CourierMSSQLDBAdapter(connStringBox.Text + "Initial Catalog=" + DBNameEdit.Text + ";", tbLogin.Text.Trim(), PasswordBox.Text.Trim());
                connMSSQL = mssql.getDBConnection();
                connMSSQL.Open();

                // Tables are copied one at a time in this order. An exception from any table skips
                // the remaining ones, leaving the earlier tables already copied.
                transferTable("REFERENCE", "REF_ID");
                transferTable("DOC_TYPES", "DT_ID");
                transferTable("ABONENTS", "ABN_PARENT_ABN_ID, ABN_ID");
                transferTable("USER_ROLES", "ROLE_ID");
                transferTable("USERS", "USER_ID");
                transferTable("CERTIFICATES", "CERT_ID");

                if (foundTableReferenceErrors)
                {
                    // Disabling the DOCS constraints lets rows with cross references be inserted.
                    // The WITH CHECK CHECK statement after the copy re-enables them and validates
                    // the existing rows, so any reference still broken fails there and ends the
                    // migration.
                    using (DbCommand cmd3 = mssql.createCommand(connMSSQL, "ALTER TABLE DOCS NOCHECK CONSTRAINT ALL"))
                    {
                        cmd3.ExecuteNonQuery();
                    }
                }
                transferTable("DOCS", "DOC_ID");
                if (foundTableReferenceErrors)
                {
                    using (DbCommand cmd2 = mssql.createCommand(connMSSQL, "ALTER TABLE DOCS WITH CHECK CHECK CONSTRAINT ALL"))
                    {
                        cmd2.ExecuteNonQuery();
                    }
                }

                transferTable("DOC_CONTENT", "DC_ID");
                transferTable("DOC_HEADERS", "HEADER_ID");
                transferTable("DOC_HISTORY", "DH_ID");
                transferTable("DOC_ATTACHMENTS", "ATT_ID");
                transferTable("DOC_SIGNATURES", "DS_ID");
                
                // Applies only to a non-sa login. The migrated user row with login sa is renamed
                // to the entered login.
                if (!tbLogin.Text.Equals("sa", StringComparison.OrdinalIgnoreCase))
                {
                    if (CourierGUI.Instance.showWarningDlg("Вы указали логин Администратора, не совпадающий с именем Администратора АРМ по умолчани (sa).\r\nСконфигурировать базу так, чтобы логин Администратора был " + tbLogin.Text + "?"))
                    {
                        DbCommand comm = mssql.createCommand(connMSSQL, "UPDATE USERS SET USER_LOGIN=@param1, USER_NAME=@param2 WHERE USER_LOGIN='sa'");
                        mssql.addParameter(comm, "param1", tbLogin.Text);
                        mssql.addParameter(comm, "param2", "Администратор " + tbLogin.Text);
                        comm.ExecuteNonQuery();
                    }
                }

                connMSSQL.Close();
                // The new DataBase element is inserted as the first child of the settings root, so
                // it comes before any existing entries.
                if (GenericArmGUI.getInstance().showConfirmDlg("Добавить в настройки строку соединения с базой MSSQL?\r\n(Новая строка будет добавлена самой первой, для возврата к предыдущим настройкам или изменения свойств соединения, отредактируйте порядок или содержание тэгов DataBase)"))
                {
                    XmlDocument doc = CourierEngine.Instance.getSettingsXmlDoc();
                    
                    XmlElement newDbNode = doc.CreateElement("DataBase");
                    doc.DocumentElement.InsertBefore(newDbNode, doc.DocumentElement.ChildNodes[0]);
                    string connString = connStringBox.Text.Trim();
                    // Example: "Data Source=srv;" with the name "Courier6" gives "Data
                    // Source=srv;Initial Catalog=Courier6;".
                    connString += (connString.EndsWith(";") ? "" : ";") + "Initial Catalog=" + DBNameEdit.Text + ";";
                    XmlUtil.setAttrValue(newDbNode, "ConnectionString", connString);
                    XmlUtil.setAttrValue(newDbNode, "DBProvider", "SQL");

                    CourierEngine.Instance.saveSettings();
                }
                GenericArmGUI.getInstance().showMessage("Миграция закончена.");
            }
            catch (Exception ex)
            {
                GenericArmGUI.getInstance().showErrorMessage("Ошибка миграции", ex);
            }
        }

        /// <summary>
        /// Copies one table into the same-named target table, reading rows in the order given by
        /// the ORDER BY text in order. It builds a single parameterised INSERT from the reader's
        /// column names, wrapped in SET IDENTITY_INSERT ON and OFF so the source ID values are
        /// kept. Any failure is logged and rethrown with the table name.
        /// </summary>
        private void transferTable(string tableName, string order)
        {
            // Holds the first column's value of the current row when that value is an int; error
            // messages report it.
            int row_id = 0;
            try
            {
                logBox.AppendText("Переносим таблицу " + tableName + "...\r\n");
                System.Windows.Forms.Application.DoEvents();
                CourierEngine engine = CourierEngine.Instance;
                DbConnection conn = engine.getDBConnection();

                // The row count sets the progress bar maximum before any rows are read.
                int cnt = DBHelper.executeScalar<int>("select count(*) from " + tableName);

                DbCommand cmd = DBHelper.createCommand("SELECT * FROM " + tableName + " order by " + order, conn);
                DbDataReader rd = cmd.ExecuteReader();
                ArrayList cols = new ArrayList();
                string sCols = "";
                string sParams = "";
                int count = 0;
                for (int i = 0; i < rd.FieldCount; i++)
                {
                    cols.Add(rd.GetName(i));
                    sCols += rd.GetName(i) + ",";
                    sParams += "@" + rd.GetName(i) + ",";
                }
                // For columns A and B of table T the command becomes "SET IDENTITY_INSERT T
                // ON;INSERT INTO T (A,B) VALUES (@A,@B);SET IDENTITY_INSERT T OFF". Substring
                // removes the trailing commas.
                string q = "SET IDENTITY_INSERT " + tableName + " ON;INSERT INTO " + tableName + " (" + sCols.Substring(0, sCols.Length - 1) + ") VALUES (" + sParams.Substring(0, sParams.Length - 1) + ");SET IDENTITY_INSERT " + tableName + " OFF";
                DbCommand ins = mssql.createCommand(connMSSQL, q);
                
                pb1.Minimum = 0;
                pb1.Value = 0;
                pb1.Maximum = cnt;

                // This scratch document is used only to test-parse the XML columns; its content is
                // overwritten for each value.
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("root");
                doc.AppendChild(root);
                while (rd.Read())
                {
                    // Parameters are rebuilt from scratch for every row.
                    ins.Parameters.Clear();
                    foreach (string col in cols)
                    {
                        string colName = col.ToUpper();
                        if (colName.Equals("ABN_PARENT_ABN_ID"))
                        {
                            // Every ABN_PARENT_ABN_ID is written as NULL, whatever the source
                            // value.
                            mssql.addParameter(ins, col, System.DBNull.Value);
                        }
                        else if ((colName.Equals("DC_XML") || colName.Equals("ABN_EXT_INFO")) && rd[col] is string)
                        {
                            string x = rd[col] as string;
                            // Everything up to and including the first "?>" is dropped; for
                            // example, "<?xml version=\"1.0\"?><a/>" becomes "<a/>".
                            int idx = x.IndexOf("?>");
                            if (idx > 0)
                                x = x.Substring(idx + 2);

                            try
                            {
                                // Assigning InnerXml parses the text; a parse failure goes to the
                                // catch below.
                                root.InnerXml = x;
                                mssql.addParameter(ins, col, x);
                            }
                            catch (Exception ee1)
                            {
                                //bad idea: feed MSSQL with possibly broken XML
                                mssql.addParameter(ins, col, System.DBNull.Value);
                                // The ID column is derived from the column's prefix: DC_XML gives
                                // DC_ID, and ABN_EXT_INFO gives ABN_ID.
                                string[] prefix = colName.Split(@"_".ToArray());
                                logBox.AppendText("Не удалось разобрать XML для ID=" + rd[prefix[0] + "_ID"]?.ToString() + ": " + ee1.Message);
                            }
                        }
                        else
                        {
                            mssql.addParameter(ins, col, rd[col]);
                            try
                            {
                                // Only the first column is recorded, and only when it casts to
                                // int; the empty catch ignores other types.
                                if (col.Equals(rd.GetName(0), StringComparison.OrdinalIgnoreCase))
                                    row_id = (int)rd[col];
                            }
                            catch { }
                        }
                    }
                    try
                    {
                        ins.ExecuteNonQuery();
                    }
                    catch (Exception ee)
                    {
                        // A failed row can be skipped only in developer mode and only for
                        // DOC_CONTENT, and only if the user agrees. Otherwise the failure aborts
                        // the table.
                        if (GenericArmEngine.devMode && tableName.Equals("DOC_CONTENT", StringComparison.OrdinalIgnoreCase))
                        {
                            if (CourierGUI.Instance.showWarningDlgYesNo("Не удается перенести строку таблицы DOC_CONTENT:\r\nID=" + row_id.ToString() + ": " + ee.Message + "\r\nИгнорировать и продолжить?"))
                                continue;
                        }
                        throw new Exception("Ошибка переноса строки данных", ee);
                    }
                    // For each copied document, every file the file store lists for its DOC_ID is
                    // inserted into FILESTORE.
                    if (tableName.ToUpper().Equals("DOCS"))
                    {
                        int docId = int.Parse(rd["DOC_ID"].ToString());
                        List<string> filenamesFromSQL = engine.Filestore.getAssociatedFilenames(docId);
                        for (int i = 0; i < filenamesFromSQL.Count; i++)
                        {
                            try
                            {
                                DbCommand cmd2 = mssql.createCommand(connMSSQL, "INSERT INTO FILESTORE (FILE_FILENAME, FILE_DOC_ID, FILE_CONTENT, FILE_COMPRESSED) VALUES (@filename, @docId, @content, @compressed)");
                                byte[] content = engine.Filestore.readFile(docId, filenamesFromSQL[i], true);
                                // The flag is stored in FILE_COMPRESSED alongside the content,
                                // which is gzip data when it is true.
                                bool compressed = isCompressionUseful(filenamesFromSQL[i], content.Length);
                                if (compressed)
                                {
                                    content = compress(content);
                                }
                                mssql.addParameter(cmd2, "filename", filenamesFromSQL[i]);
                                mssql.addParameter(cmd2, "docId", docId);
                                mssql.addParameter(cmd2, "content", content);
                                mssql.addParameter(cmd2, "compressed", compressed);
                                cmd2.ExecuteNonQuery();
                            }
                            catch (Exception)
                            {
                                // A file is skipped only if WarnForErrorsCheckBox is checked and
                                // the user answers yes. Otherwise the error is rethrown and the
                                // outer catch aborts the table.
                                if (WarnForErrorsCheckBox.Checked && CourierGUI.Instance.showWarningDlgYesNo(string.Format(@"Не удалось перенести содержимое файлового хранилища для документа {0} {1}, файл {2}.
Игнорировать и продолжить?", docId, rd["DOC_FILENAME"]?.ToString(), filenamesFromSQL[i])))
                                    continue;

                                throw;
                            }
                        }
                    }
                    count++;
                    // The guard keeps Value below Maximum; when more rows are read than were
                    // counted, Value simply stops advancing.
                    if (count < pb1.Maximum)
                        pb1.Value = count;
                    // DoEvents pumps window messages so the log and progress bar repaint while the
                    // copy runs on the UI thread.
                    System.Windows.Forms.Application.DoEvents();

                    
                }
                rd.Close();
                logBox.AppendText("Перенесено " + count.ToString() + " записей\r\n");
                pb1.Value = 0;
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception ex)
            {
                // Every failure is wrapped with the table name and the last recorded row ID,
                // logged, and rethrown so button1_Click stops the migration.
                string msg = "Ошибка переноса таблицы " + tableName + " строка ID=" + row_id.ToString() + ": " + ex.Message;
                logBox.AppendText(msg);
                throw new Exception(msg, ex);
            }
        }

        /// <summary>
        /// Returns false below MIN_LENGTH_TO_COMPRESS. Otherwise it returns true unless the
        /// lower-cased name ends with ".zip" or contains ".sign" or ".sgn" anywhere. Example: a
        /// 5000-byte "scan.pdf" gives true, and "doc.sgn.xml" gives false.
        /// </summary>
        protected bool isCompressionUseful(string filename, int length)
        {
            if (length < MIN_LENGTH_TO_COMPRESS)
                return false;
            else
            {
                string fn = filename.ToLower();
                return !(fn.EndsWith(".zip") || fn.IndexOf(".sign") >= 0 || fn.IndexOf(".sgn") >= 0);
            }
        }

        protected byte[] compress(byte[] content)
        {
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true so the MemoryStream stays usable after the gzip stream closes.
            // Close writes the final gzip data, so ToArray must come after it.
            GZipStream st = new GZipStream(ms, CompressionMode.Compress, true);
            st.Write(content, 0, content.Length);
            st.Close();
            return ms.ToArray();
        }

        private void FAQLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Appends "?sql_migration.htm" to the HelpURL setting of OnlineService and opens the
            // result in the shell.
            GenericArmEngine.viewInShell(GenericArmEngine.Instance.getSetting("OnlineService", "HelpURL") + "?sql_migration.htm");
        }
        
    }
}
