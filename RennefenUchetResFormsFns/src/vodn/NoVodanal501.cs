/*
 * Sets form version "5.01" and file prefix "NO_VODANAL"; all other behaviour comes from
 * generic_nbo.
 */
using WpfFormsLib.forms;

namespace WpfFormsRes.forms.fns.vodn
{
    public class NoVodanal501 : generic_nbo
    {
        protected override string getVersForm()
        {
            return "5.01";
        }

        protected override string getFilePrefix()
        {
            return "NO_VODANAL";
        }
    }
}
