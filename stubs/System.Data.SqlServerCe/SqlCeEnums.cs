// Stand-in for System.Data.SqlServerCe (SQL Server Compact 4.0), which can't be had here: the option enums its callers pass.
namespace System.Data.SqlServerCe
{
    public enum VerifyOption { Default = 0, Enhanced = 1 }

    public enum RepairOption { DeleteCorruptedRows = 0, RecoverCorruptedRows = 1, RecoverAllPossibleRows = 2 }

    public enum CommitMode { Deferred = 0, Immediate = 1, Default = 0 }
}
