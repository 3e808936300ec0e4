#if CSV_PARSER_LIB
namespace csv_parser_lib.classes
#else
namespace csv_parser.classes
#endif
{
    /// <summary>
    /// Pairs a column position with its caption; ToString returns the caption so a list control
    /// shows the text.
    /// </summary>
    public class ColumnInfo
    {
        private int ai;
        private string aj;

        public int index
        { 
            get { return ai; }
            set { ai = value; } 
        }


        public string text
        { 
            get { return aj; }
            set { aj = value; } 
        }

        public ColumnInfo(int index1, string text1)
        {
            this.index = index1;
            this.text = text1;
        }

        override public string ToString()
        {
            return text;
        }
    }
}
