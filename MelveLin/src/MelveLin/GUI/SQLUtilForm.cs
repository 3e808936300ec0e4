/*
 * Lets the user type a SQL statement, run it on the engine's database connection and see the
 * outcome. The button calls run. Text that starts with SELECT is read through a data reader into a
 * DataTable bound to the grid, and its row count is shown; any other text goes through a non-query
 * call that reports the number of affected rows. On an error the exception message replaces the
 * status text.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.util;

namespace MelveLin
{
    /// <summary>
    /// Выполнение SQL-запросов к БД АРМ (обслуживание): результат SELECT - в таблице, иначе число измененных строк.
    /// </summary>
    public class SQLUtilForm : Form
    {
        private GenericArmEngine engine;
        private TextBox sqlBox = new TextBox { Multiline = true, Dock = DockStyle.Top, Height = 100, ScrollBars = ScrollBars.Vertical };
        private DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
        private Button runButton = new Button { Text = "Выполнить", Dock = DockStyle.Top };
        private Label status = new Label { Dock = DockStyle.Bottom, Height = 20 };

        public SQLUtilForm(GenericArmEngine engine)
        {
            this.engine = engine;
            Text = "Запросы к базе данных";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(700, 500);
            // Dock order depends on the add order: the status label docks at the bottom, the text
            // box docks at the top with the button beneath it, and the grid fills the rest.
            Controls.Add(grid);
            Controls.Add(runButton);
            Controls.Add(sqlBox);
            Controls.Add(status);
            runButton.Click += (s, e) => run();
        }

        private void run()
        {
            try
            {
                DbCommand cmd = DBHelper.createCommand(sqlBox.Text, engine.getDBConnection());
                // Only a leading SELECT counts as a query, ignoring case and leading whitespace.
                if (sqlBox.Text.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
                {
                    DataTable t = new DataTable();
                    // The reader is disposed once the table is filled, and the grid stays bound to
                    // the in-memory copy.
                    using (DbDataReader r = cmd.ExecuteReader()) t.Load(r);
                    grid.DataSource = t;
                    status.Text = "Строк: " + t.Rows.Count;
                }
                else
                {
                    status.Text = "Изменено строк: " + cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // A failed statement leaves the grid showing the previous result and puts the
                // error text in the status line.
                status.Text = ex.Message;
            }
        }
    }
}
