/* IFake - фейковые элементы управления - не настоящие вообще. В них вообще нет никакого состояния. Просто наброски на будущее. Это то, что будет наполняться в панель "Ресурсов" */

using System.Windows;
using WpfFormsLib.forms;
using System.Xml;
using System.Xml.Serialization;

namespace WpfFormsLib.classes.fake
{
    /// <summary>
    /// Fake elements have highlight, XML read and write, and serialization, and build their real
    /// element for a given form proc.
    /// </summary>
    public interface IFake : IElement
    {
        void light(bool en = true);
        void initFromXml(XmlNode n);
        void writeXml(XmlTextWriter w);
        FrameworkElement getElement(FormProcGeneric proc);
        string getSerialized();
    }
}
