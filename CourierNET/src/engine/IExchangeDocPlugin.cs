using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Courier.NET.DB;

namespace Courier.NET.engine
{
    public interface IExchangeDocPlugin : IGenericDocPlugin
    {
        // получить сертификаты получателей указанного исходящего документа, если документ зашифрован
        X509Certificate2Collection getRecipientCerts(Byte[] content);

        // получить сертификаты получателей по атрибутам абонентов
        X509Certificate2Collection calcRecipientCerts(Boolean addSenderCerts);

        // подготовить документ к отправке
        // rcptCerts - если документ шифруется - сертификаты получателя
        Boolean prepareToSend(X509Certificate2Collection rcptCerts);

        // подготовить документ к подписи
        Boolean prepareToSign();

        // Вызывается для обработки входящего сообщения (его вложения)
        Boolean processIncoming(Byte[] content);

        // Вызывается в стандартной отправке документа, возвращает тему сообщения
        String generateMsgSubject();

        // Вызывается в стандартной отправке документа, возвращает список заголовков для отправляемого сообщения
        List<String> generateHeaders();

        // Вызывается в стандартной отправке документа, возвращает имя вложения
        String generateAttachmentName(CourierDocument doc);

        // Получить сообщение об ошибке для входящего сообщения для данного типа документа, если сообщение пришло некорректным
        String getErrorMessageForIncoming();

        // Получить заметку (информативное сообщение после обработки вложения)
        String getNoticeAfterExchange();

        // Вызывается после отправки документа
        void afterDocumentSent();
    }
}
