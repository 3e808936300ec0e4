/*
 * Plain pair of a wrong value and the value expected in its place.
 */
namespace WpfFormsLib.classes.nabivalka
{
    public class ImportCheckItem
    {
        public string wrong{get;set;}
        public string expected { get; set; }

        public ImportCheckItem(string w, string e)
        {
            wrong = w;
            expected = e;
        }
    }
}
