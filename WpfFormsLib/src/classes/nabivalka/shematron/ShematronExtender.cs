/*
 * An empty object that ShematronItem.compile registers as an XSLT extension object.
 */
namespace WpfFormsLib.classes.nabivalka.shematron
{
    class ShematronExtender
    {
        public ShematronExtender()
        {
        }
    }
}
