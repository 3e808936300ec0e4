/*
 * Exception that carries, besides its message, two extra strings: sarr from the first constructor
 * argument and a result directory path in resDir.
 */
using System;

namespace csv_parser.classes
{
    public class ExceptionExport : Exception
    {
        private string am;

        private string an;

        public ExceptionExport(string sErr, string s, string resultDir) : base(s)
        {
            sarr = sErr;
            resDir = resultDir;
        }

        public string resDir
        {
            get { return am; }
            set { am = value; }
        }

        public string sarr
        {
            get { return an; }
            set { an = value; }
        }
    }
}
