using System;
using System.Net;

namespace MelveLin.network
{
    /// <summary>
    /// Ошибка, о которой сообщил портал: текст для пользователя, ответ портала как есть и заголовки ответа
    /// </summary>
    public class HttpPortalException : Exception
    {
        public string PortalResponse { get; private set; }
        public WebHeaderCollection Headers { get; private set; }

        public HttpPortalException(string message, string portalResponse, WebHeaderCollection headers) : base(message)
        {
            PortalResponse = portalResponse ?? "";
            Headers = headers;
        }
    }
}
