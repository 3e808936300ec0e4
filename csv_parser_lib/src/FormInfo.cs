/*
 * Holds one record's values as public mutable fields with no logic of its own, so any code holding
 * an instance reads and writes them directly.
 */
namespace csv_parser_lib
{
    public class FormInfo
    {
        public int lineFirstIndex;
        public int lineLastIndex;
        public string taxcode1;
        public string taxcode2;
        public string inn;
        public string kpp;
        public string nomcorr;
        public string year;
        public string naimorg;
        public string podpfam;
        public string podpima;
        public string podpotch;
        public string period;
        public string filetreb;
        public string prizn;
        public string org;
        public string doc;

        public string inn2;
        public string kpp2;
        /// <summary>
        /// A plain flag that defaults to false; this class does not link it to inn2 or kpp2.
        /// </summary>
        public bool useInn2;
    }
}
