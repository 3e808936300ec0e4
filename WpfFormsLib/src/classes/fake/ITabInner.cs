/*
 * Declares four boolean flags; ITagablePanel exposes the same four, directly or through IElement.
 */
namespace WpfFormsLib.classes.fake
{
    public interface ITabInner
    {
        bool IsExcludable { get; set; }

        bool IsClonable { get; set; }

        bool Excluded { get; set; }

        bool Required { get; set; }
    }
}
