namespace WpfFormsLib.classes.fake
{
    /// <summary>
    /// Marks the buttons of a multi-panel (ButtonMulpan).
    /// </summary>
    public interface IMulpanelButton
    {
    }
}
