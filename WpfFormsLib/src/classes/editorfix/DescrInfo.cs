/*
 * Holds one string constant, ZERO_DATE, whose value is its own name.
 */
namespace WpfFormsLib.classes.editorfix
{
    public static class DescrInfo
    {
        public const string ZERO_DATE = "ZERO_DATE";
    }
}
