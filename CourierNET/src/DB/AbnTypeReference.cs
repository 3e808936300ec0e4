using System.Collections.Generic;
using Courier.NET.engine;

namespace Courier.NET.DB
{
    /// <summary>
    /// Описание типа абонента по справочнику ABN_TYPE: название поля кода и дополнительные поля
    /// (колонки "Поле Кода", "Доп. поле", "XPath доп. поля" - те же, что читает AbonentsForm).
    /// Для типа без записи в справочнике: "Код" и одно пустое доп. поле.
    /// </summary>
    public class AbnTypeReference
    {
        public class ExtraColumn
        {
            public string colName = "";
            public string colXPath = "";
        }

        public string abnType;
        public string codeFieldName = "Код";
        public List<ExtraColumn> extraColumns = new List<ExtraColumn>();

        public AbnTypeReference(string abnType)
        {
            this.abnType = abnType;
            ExtraColumn extra = new ExtraColumn();
            CourierRefEntry entry = CourierEngine.Instance.Reference.get(abnType, CourierReference.ABN_TYPE_CATEGORY_NAME);
            if (entry != null)
            {
                string code = entry.getColumnValue("Поле Кода");
                if (!string.IsNullOrEmpty(code))
                    codeFieldName = code;
                extra.colName = entry.getColumnValue("Доп. поле");
                extra.colXPath = entry.getColumnValue("XPath доп. поля");
            }
            extraColumns.Add(extra);
        }
    }
}
