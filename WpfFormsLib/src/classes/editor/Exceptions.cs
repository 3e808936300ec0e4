/*
 * Declares two exception types: one carries a message, the other only a parameterless constructor.
 */
using System;
using CommonLib;

namespace WpfFormsLib.classes.editor
{
    public class ExceptionDifMatrSizes : Exception
    {
        public ExceptionDifMatrSizes(string s):base(s) { }
    }

    public class ExceptionNotEnough : Exception
    {
        public ExceptionNotEnough() { }
    }
}
