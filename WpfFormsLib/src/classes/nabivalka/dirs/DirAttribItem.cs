/*
 * Plain data holder with a single settable title string.
 */
namespace WpfFormsLib.classes.nabivalka.dirs
{
    public class DirAttribItem
    {
        public string title { get; set; }
    }
}
