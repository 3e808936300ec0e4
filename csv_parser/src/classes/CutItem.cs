/*
 * Pairs a zero-based field index with a separator character; Profiler's list constructor turns
 * each pair into one split rule.
 */
namespace csv_parser.classes
{
    public class CutItem
    {
        private int ak;

        private char al;

        public int index
        { 
            get { return ak; }
            set { ak = value; } 
        }

        public char symbol
        {
            get { return al; }
            set { al = value; }
        }

        override public string ToString()
        {
            return index.ToString()+"; symb:"+symbol.ToString();
        }
    }
}
