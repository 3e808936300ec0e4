/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace WpfFormsLib.classes.procInfos
{
    public class FilterInfo
    {
        public FilterInfo() { }
    }
}
