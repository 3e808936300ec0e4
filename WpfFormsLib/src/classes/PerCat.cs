namespace WpfFormsLib.classes
{
    //Категории 
    //И применимые к ним периоды формирования справок о доходах

    public enum PerCat
    {
        /// <summary>
        /// Reporting period categories; none means no period.
        /// </summary>
        none,
        year,
        yearHalf,
        kvartal,
        month,
        decade,
        week,
    }
}
