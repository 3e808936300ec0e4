// Stand-in for the mshtml interop assembly (the Internet Explorer HTML document COM interfaces of the
// WebBrowser control), which can't be had here: only the members the suite calls. The browser engine of
// this platform does not expose these interfaces, so a DomDocument cast to IHTMLDocument2 gives null.
namespace mshtml
{
    public interface IHTMLTxtRange
    {
        string htmlText { get; }
        string text { get; set; }
    }

    public interface IHTMLSelectionObject
    {
        object createRange();
    }

    public interface IHTMLDocument2
    {
        IHTMLSelectionObject selection { get; }
    }
}
