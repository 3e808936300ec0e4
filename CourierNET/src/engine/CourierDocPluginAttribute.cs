using System;

namespace Courier.NET.engine
{
    /// <summary>
    /// Отмечает плагин документа ([CourierDocPlugin]); менеджер плагинов регистрирует его по типу, коду и версии документа.
    /// Наследуется: наследник плагина регистрируется под своими типом, кодом и версией.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class CourierDocPluginAttribute : Attribute { }

    /// <summary>
    /// То же, что [CourierDocPlugin] (другое имя атрибута в части плагинов).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class CourierPluginAttribute : CourierDocPluginAttribute { }
}
