using System;

namespace Courier.NET.engine
{
    /// <summary>
    /// Отмечает плагин документа ([CourierDocPlugin]); менеджер плагинов регистрирует его по типу, коду и версии документа.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class CourierDocPluginAttribute : Attribute { }

    /// <summary>
    /// То же, что [CourierDocPlugin] (другое имя атрибута в части плагинов).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class CourierPluginAttribute : CourierDocPluginAttribute { }
}
