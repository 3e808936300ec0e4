using System.Xml;
using MelveLin.util;
using MelveLin.engine;
using MelveLin.GUI;

namespace Courier.NET.engine
{
    /// <summary>
    /// Плагин, отвечающий за формирование xml файлов нужного для транспортировки формата
    /// </summary>
    public class BasicFormatXMLGenerator : IFormatXMLGenerator
    {
        /// <summary>
        /// Returns a document with no root element; overriding classes build the transport format.
        /// </summary>
        public virtual XmlDocument generateXMLForTransport()
        {
            return new XmlDocument();
        }
    }
}
