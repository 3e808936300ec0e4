/*
 * Subclasses the shared XSD Parser, overriding getNodeInfo to return XsdNodeInfoWpf objects; the
 * constructor string goes straight to the base.
 */
using CommonLib.XSD;

namespace CommonWpfLib.XSD
{
    public class ParserWpf:Parser
    {
        public ParserWpf(string s) : base(s) { }
        protected override XsdNodeInfo getNodeInfo(object o, string s)
        {
            return new XsdNodeInfoWpf(o, s);
        }
    }
}
