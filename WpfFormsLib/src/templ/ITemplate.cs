namespace WpfFormsLib.templ
{
    /// <summary>
    /// Marks a template element of a form (TemplEngine).
    /// </summary>
    public interface ITemplate
    {
    }
}
