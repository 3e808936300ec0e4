namespace WpfFormsLib.classes.refplugins
{
    /// <summary>
    /// Marks a reference corrector (RefCorrectorClassif).
    /// </summary>
    public interface IRefCorrector
    {
    }
}
