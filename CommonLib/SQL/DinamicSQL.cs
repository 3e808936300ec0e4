using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;

namespace CommonLib.SQL
{
    /// <summary>
    /// DinamicSQL с явно заданным видом базы и обслуживанием файла SQL CE.
    /// </summary>
    public class DinamicSQL : DinamicSQLGeneric
    {
        public DinamicSQL(string connStr, MyDBType dbType) : base(connStr, dbType)
        {
        }

        /// <summary>
        /// Файл формата SQL CE 3.5 (версия в байтах 16-19) переводится в 4.0; прочие не трогаются.
        /// </summary>
        public static void UpgradeTo40IfNecessary(string connStr, string sdfPath)
        {
            if (!File.Exists(sdfPath)) return;
            int ver;
            using (FileStream fs = new FileStream(sdfPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (fs.Length < 20) return;
                fs.Seek(16, SeekOrigin.Begin);
                ver = new BinaryReader(fs).ReadInt32();
            }
            if (ver == 3505053)
                new SqlCeEngine(connStr).Upgrade();
        }

        /// <summary>
        /// Новый пустой файл базы.
        /// </summary>
        public static void create(string connStr)
        {
            new SqlCeEngine(connStr).CreateDatabase();
        }

        public static bool verify(string connStr)
        {
            return new SqlCeEngine(connStr).Verify(VerifyOption.Enhanced);
        }

        /// <summary>
        /// Восстановление без потерь.
        /// </summary>
        public static void repair(string connStr)
        {
            new SqlCeEngine(connStr).Repair(null, RepairOption.RecoverAllPossibleRows);
        }

        /// <summary>
        /// Восстановление с возможной потерей испорченных строк.
        /// </summary>
        public static void repairExt(string connStr)
        {
            new SqlCeEngine(connStr).Repair(null, RepairOption.RecoverCorruptedRows);
        }
    }
}
