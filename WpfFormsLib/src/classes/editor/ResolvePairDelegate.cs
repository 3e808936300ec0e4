/*
 * Takes a string and a CondiHelper and yields two objects and a sign string through out
 * parameters.
 */
namespace WpfFormsLib.classes.editor
{
    public delegate void ResolvePairDelegate(string s, out object o1, out object o2, out string sgn, CondiHelper co);
}
