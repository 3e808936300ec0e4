namespace WpfFormsLib.forms
{
    /// <summary>
    /// 列・行コードの情報
    /// </summary>
    public class ColAndRowCode
    {
        /// <summary>
        /// 列・行コード
        /// </summary>
        public string cell_data;
        /// <summary>
        /// 行コード
        /// </summary>
        public string row_code;
    }
}
