using System.Collections.Generic;
using System.Xml.Schema;
using CommonLib.XSD;

namespace CommonWpfLib.utils.check.fns
{
    /// <summary>
    /// ИНН (10 или 12 цифр с контрольным числом).
    /// </summary>
    public class TextBoxInn : TextBoxCheckGeneric
    {
        public TextBoxInn()
        {
            MaxLength = 12;
            setRestricts(new List<XmlSchemaFacet> { new XmlSchemaFacetInn() }, "string", null);
        }
    }

    /// <summary>
    /// Код налогового органа: четыре цифры.
    /// </summary>
    public class TextBoxTaxcode : TextBoxCheckGeneric
    {
        public TextBoxTaxcode()
        {
            MaxLength = 4;
            setRestricts(new List<XmlSchemaFacet> { new XmlSchemaPatternFacet { Value = "[0-9]{4}" } }, "string", "Код налогового органа - четыре цифры");
        }
    }
}
