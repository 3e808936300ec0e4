/*
 * Pairs a byte flag with a character; ToString prints the flag as a boolean followed by the
 * character, and splitter is the separator used to join several such strings.
 */
namespace csv_parser_lib.classes
{
    /// <summary>
    /// Там всего 2 элемента - символ и сваппер (да/нет)
    /// </summary>
    public class LogicItem
    {
        public const char splitter = '|';
        public LogicItem()
        {
        }
        public LogicItem(byte bb, char symb)
        {
            breakSign = bb;
            symbol = symb;
        }

        public byte breakSign
        {
            get; set;
        }

        public char symbol
        {
            get; set;
        }

        public override string ToString()
        {
            // Any nonzero breakSign prints True, so (0, 'x') gives "Falsex" and (3, ';') gives
            // "True;".
            return (breakSign != 0).ToString() + symbol;
        }
    }
}
