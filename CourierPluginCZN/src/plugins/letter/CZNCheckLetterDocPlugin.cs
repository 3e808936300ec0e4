/*
 * Check plugin for CZN letters. init sets the shared letter docType and code, and both check
 * overloads return true for any input.
 */
using Courier.NET.engine;
using Courier.NET.DB;


namespace CourierPluginCZN.plugins.letter
{
    [CourierDocPlugin()]
    public class CZNCheckLetterDocPlugin : DefaultCheckDocPlugin
    {

        protected override void init()
        {
            docType = CZNDocPlugin.CZN_TYPE_PREFIX + "_письмо";
            code = "письмо";
        }

        public virtual bool check() { 
            return true;
        }

        public virtual bool check(byte[] content)
        {
            return true;
        }
    }
}
