/*
 * Small form enums: calculation kind, code kind, conditional-requirement type (sharp or js) and
 * left/right side.
 */
namespace WpfFormsLib.forms
{
    public enum CalcType
    {
        CALC, CHECK, CONDIREQ
    }

    public enum CodeType
    {
        normal, inner, external, js
    }

    public enum CondiReqType
    {
        sharp, js
    }

    public enum LeftRight
    {
        left, right
    }
}
