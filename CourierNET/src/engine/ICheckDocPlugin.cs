using System;
using System.Collections.Generic;
using com.rennefen.mns.formatchecker.intf;
using Courier.NET.DB;

namespace Courier.NET.engine
{
    /// <summary>
    /// Format and logic checks for documents, with an error list and route check.
    /// </summary>
    public interface ICheckDocPlugin : IGenericDocPlugin
    {
        /// <summary>
        /// Checks the current document; details come from getErrorList afterwards.
        /// </summary>
        bool check();

        /// <summary>
        /// Проверяет форматно-логический контроль для простого массива байт, а не для документа, уже находящегося в базе
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        bool check(Byte[] content);

        /// <summary>
        /// Errors from the last check call.
        /// </summary>
        List<IMNSFormatError> getErrorList();

        // специально - именно для видимости в открытых плагинах
        bool checkRoute();

        /// <summary>
        /// Ссылка на вложение, которое не прошло контроль
        /// </summary>
        CourierAttachment incorrectAttachment { get; set; }

    }
}
