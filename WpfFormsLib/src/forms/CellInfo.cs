/*
 * Plain holder pairing a SpecName with a Column name.
 */
namespace WpfFormsLib.forms
{
    public class CellInfo
    {
        public string SpecName { get; set; }
        public string Column { get; set; }
    }

}
