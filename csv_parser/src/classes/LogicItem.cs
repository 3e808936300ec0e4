/*
 * Pairs a break flag byte with a symbol; ToString gives "True" or "False" followed by the symbol,
 * such as "True;", and Profiler.save joins these with '|'.
 */
namespace csv_parser.classes
{
    public class LogicItem
    {
        public const char splitter = '|';
        
        private byte ao;

        private char ap;

        public byte breakSign
        { 
            get { return ao; }
            set { ao = value; } 
        }

        public char symbol
        {
            get { return ap; }
            set { ap = value; }
        }

        override public string ToString()
        {
            return ((breakSign != 0)).ToString()+symbol.ToString();
        }
    }
}
