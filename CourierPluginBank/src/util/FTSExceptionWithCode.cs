/*
 * Exception that carries a string error code next to its message; the code is set only by the
 * constructor.
 */
using System;

namespace CourierPluginBank.util
{
    public class FTSExceptionWithCode : Exception
    {
        public String ErrorCode;
        public FTSExceptionWithCode(string msg, String errCode) : base(msg)
        {
            this.ErrorCode = errCode;
        }
    }
}
