namespace WpfFormsLib.classes.nabivalka.panelext
{
    /// <summary>
    /// Интерфейс для создания гарантированного соответствия декларации, от него зависит расчёт табличных частей
    /// </summary>
    public interface IContainer2018
    {
        /// <summary>
        /// Gives the PanelMul that table calculations use.
        /// </summary>
        PanelMul getPanelMul();
    }
}
