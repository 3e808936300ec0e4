using System;

namespace Courier.NET.engine
{
    /// <summary>
    /// Класс атрибут для помечивания описания типа абонента.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class CourierAbnFormAttribute : System.Attribute
    {
        /// <summary>
        /// A marker only: it carries no data and is inherited by subclasses.
        /// </summary>
        public CourierAbnFormAttribute()
        {
        }
    }
}
