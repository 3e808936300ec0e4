/*
 * Tests DinamicSQL against a SQL Server Compact file that each test creates in the temp folder.
 * One test inserts rows through @parN parameters and reads them back; the other upgrades, verifies
 * and repairs the file and checks that the data survives.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using CommonLib.SQL;
using Xunit;

namespace CommonLib.Tests
{
    public class DatabaseTests
    {
        static string newDb()
        {
            // The GUID name keeps tests from sharing a database; nothing here deletes the file
            // afterwards.
            string fn = Path.Combine(Path.GetTempPath(), "commonlib-" + Guid.NewGuid().ToString("N") + ".sdf");
            string cs = "Max Database Size=400; Data Source=" + fn;
            new SqlCeEngine(cs).CreateDatabase();
            return cs;
        }

        [Fact]
        public void InsertsWithParametersAndReadsRowsBack()
        {
            string cs = newDb();
            var sql = new DinamicSQL(cs, MyDBType.SQL_CE);
            sql.ExecuteNonQuery("create table abonent (abn_id int IDENTITY(1,1) primary key, abn_name nvarchar(200), abn_inn nvarchar(12), abn_deleted datetime, abn_ext ntext)");
            // Arguments bind in order to @par1, @par2 and @par3. The 1 expected back is the count
            // of rows affected, and the null argument must be stored as a database NULL, which the
            // ABN_EXT check below confirms.
            Assert.Equal(1, sql.ExecuteNonQuery("insert into abonent (abn_name, abn_inn, abn_deleted, abn_ext) values(@par1, @par2, NULL, @par3)", "ООО Ромашка", "7707083893", null));
            // Identity gives the IDENTITY value of the last insert: 1, then 2, as abn_id counts up
            // from 1.
            Assert.Equal(1, Convert.ToInt32(sql.Identity));
            sql.ExecuteNonQuery("insert into abonent (abn_name, abn_inn, abn_deleted) values(@par1, @par2, getdate())", "ИП Петров", "500100732259");
            Assert.Equal(2, Convert.ToInt32(sql.Identity));

            var rows = sql.ExecuteQuery("select * from [abonent] order by abn_id");
            Assert.Equal(2, rows.Count);
            // Column keys come back in upper case although the table was created in lower case.
            // NULL columns come back as null, not DBNull, or Assert.Null would fail.
            Assert.Equal("ООО Ромашка", rows[0]["ABN_NAME"]);
            Assert.Equal(1, (int)rows[0]["ABN_ID"]);
            Assert.Null(rows[0]["ABN_EXT"]);
            Assert.Null((DateTime?)rows[0]["ABN_DELETED"]);
            Assert.NotNull((DateTime?)rows[1]["ABN_DELETED"]);
            Assert.False(sql.IsMSSQL);
        }

        [Fact]
        public void ChecksAndUpgradesTheFileInPlace()
        {
            string cs = newDb();
            // Takes the file path back out of the connection string built by newDb, as the text
            // after "Data Source=".
            string fn = cs.Substring(cs.IndexOf("Data Source=") + "Data Source=".Length);
            var sql = new DinamicSQL(cs, MyDBType.SQL_CE);
            sql.ExecuteNonQuery("create table ver (ver_value nvarchar(20))");
            sql.ExecuteNonQuery("insert into ver (ver_value) values (@par1)", "1");
            DinamicSQL.UpgradeTo40IfNecessary(cs, fn);
            Assert.True(DinamicSQL.verify(cs));
            DinamicSQL.repair(cs);
            Assert.Equal("1", sql.ExecuteQuery("select ver_value from ver")[0]["VER_VALUE"]);
        }
    }
}
