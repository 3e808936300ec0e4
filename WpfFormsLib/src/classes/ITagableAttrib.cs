/*
 * Joins IElement with ICheckAttrib and adds text access, a string-returning check and
 * highlighting.
 */
namespace WpfFormsLib.classes
{
    public interface ITagableAttrib : IElement, ICheckAttrib
    {
        void setText(string s);
        string getText();

        string check();

        void light(bool en);
    }
}
