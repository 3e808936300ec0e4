/*
 * Wraps a single string given at construction and exposes no members.
 */
namespace WpfFormsLib.classes.nabivalka.shematron
{
    public class ShematronLink
    {
        string s;
        public ShematronLink(string s1)
        {
            this.s = s1;
        }
    }
}
