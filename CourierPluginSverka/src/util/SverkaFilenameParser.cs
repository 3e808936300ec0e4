/*
 * Specializes Filename534Parser for reconciliation files by supplying SVERKA as the prefix. The
 * string constructor parses immediately.
 */
using MelveLin.transport;

namespace CourierPluginSverka.util
{
    public class SverkaFilenameParser : Filename534Parser
    {
        public SverkaFilenameParser()
        {
        }

        public SverkaFilenameParser(string filename)
        {
            this.parse(filename);
        }

        protected override string getPrefix()
        {
            return SverkaConsts.ATT_NAME_PREFIX;
        }
    }
}
