namespace csv_parser_lib.classes
{
    /// <summary>
    /// Одна колонка/сегмент, в нем только индекс а символ (на котором по идее разрезать)
    /// </summary>
    public class CutItem
    {
        /// <summary>
        /// This is the column index in the split row.
        /// </summary>
        public int index
        {
            get; set;
        }

        /// <summary>
        /// The segment at this index is split on this symbol.
        /// </summary>
        public char symbol
        {
            get; set;
        }

        public override string ToString()
        {
            return index + "; symb:" + symbol;
        }

    }
}
