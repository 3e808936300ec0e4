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
    }
}
