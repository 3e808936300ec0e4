namespace WpfFormsLib.classes.nabivalka.panelext
{
    /// <summary>
    /// Holds the attribute a formula refers to while the formula is opened (CalcedUni).
    /// </summary>
    public class AtribHolder
    {
        public PanelAtrib Atrib { get; set; }
    }
}
