/*
 * Two enums: a three-way calculation kind and a two-level error severity.
 */
namespace WpfFormsLib.classes.nabivalka.panelext
{
    public enum CalcType2018
    {
        calc,check,condi
    }

    public enum ErrorType
    {
        error,warn
    }

}
