using System.Collections.Generic;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// 列の情報
    /// </summary>
    public class ColInfo
    {
        /// <summary>
        /// 列名
        /// </summary>
        public string name;
        /// <summary>
        /// 対象列に関する列・行コード
        /// </summary>
        public List<string> cells;
    }
}
