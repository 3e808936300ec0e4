using System;

namespace Courier.NET.engine
{
    /// <summary>
    /// Класс атрибут для помечивания описания типа документа.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class CourierDocFormAttribute : System.Attribute
    {
        public CourierDocFormAttribute()
        {
        }

        /// <summary>
        /// Форма - часть другой формы (parentForm): docType - ее место в той форме (раздел, строки).
        /// </summary>
        public CourierDocFormAttribute(Type parentForm, string docType)
        {
            ParentForm = parentForm;
            DocType = docType;
        }

        public Type ParentForm { get; private set; }
        public string DocType { get; private set; }
    }
}
