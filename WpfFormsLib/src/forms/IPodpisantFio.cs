/*
 * Sets three name parts; resetAC is false when the caller omits it.
 */
namespace WpfFormsLib.forms
{
    public interface IPodpisantFio
    {
        void setPodpFio(string f, string i, string o, bool resetAC = false);
    }
}
