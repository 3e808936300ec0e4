namespace WpfFormsLib.classes.abn
{
    /// <summary>
    /// Абонент поля НБО
    /// </summary>
    public class AbonentNbo : Abonent
    {
   
        /// <summary>
        /// Abonent for the NBO field.
        /// </summary>
        public AbonentNbo()
        {
        }


    }
}
