/*
 * Thrown by Profiler.cutElements when a field splits into more than two parts.
 */
using System;

namespace csv_parser.classes
{
    public class ExceptionWrongDividers : Exception
    {
        public ExceptionWrongDividers(string s) : base(s)
        {
        }
    }
}
