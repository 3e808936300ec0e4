namespace WpfFormsLib.forms
{
    /// <summary>
    /// Делегат на установку рестрикций. Нужен при определённых условиях.
    /// </summary>
    public delegate void SetRestrDelegate(System.Windows.Controls.TextBox t, CommonWpfLib.XSD.PanelCreateRestrict p, CommonWpfLib.XSD.XsdBaseTypes tp, string pattern, int max, string descr);
}
