using System.Xml;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.interfaces.loaders
{
    //Интерфейс пока только может конвертировать один xml в другой (по правилам нашей формы конвертировать одну в другую)

    public interface IFormLoader
    {
        /// <summary>
        /// Returns a new document converted from the imported one by this form's rules.
        /// </summary>
        XmlDocument convert(XmlDocument docImporting, proc2018_hierar proc);
    }
}
