using System.Collections.Generic;
using System.Xml;
using Courier.NET.DB;

namespace Courier.NET.engine
{
    public partial class DefaultCreateDocPlugin
    {
        /// <summary>Параметры создания, переданные вызывающим (createDoc с параметрами).</summary>
        protected Dictionary<string, object> extraParams;

        /// <summary>Группа документа выбирается без вопроса пользователю (по умолчанию - нет).</summary>
        protected virtual bool isDocGroupAutoSelectable()
        {
            return false;
        }

        /// <summary>
        /// Группа пользователей для первичного документа. Групп пользователей в схеме БД нет
        /// (нет ни таблицы групп, ни группы у документа), поэтому выбирать не из чего: документ остается вне групп.
        /// </summary>
        protected virtual void selectGroupForPrimaryDocument(bool askUser, bool autoSelectable)
        {
        }

        /// <summary>
        /// Документ "на основании": содержимое узла документа-образца переносится в узел нового документа
        /// (атрибуты, которых в новом узле нет, и все дочерние элементы).
        /// </summary>
        protected virtual void copyDocNodeFromClone(CourierDocument docToClone, XmlNode documentNode)
        {
            XmlNode src = docToClone.getDocumentXmlNode();
            if (src == null) return;
            foreach (XmlAttribute a in src.Attributes)
                if (documentNode.Attributes[a.Name] == null)
                    ((XmlElement)documentNode).SetAttribute(a.Name, a.Value);
            foreach (XmlNode child in src.ChildNodes)
                documentNode.AppendChild(documentNode.OwnerDocument.ImportNode(child, true));
        }
    }
}
