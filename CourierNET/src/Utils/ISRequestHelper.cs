/*
 * Builds an HTML information request that lists the given documents in state "SENT" and shows it
 * to the user for review. For each sent document, createIs appends a paragraph with the file name,
 * an optional document GUID, an optional transport container name and the send date. It
 * substitutes the paragraphs and a sender line into a template, writes the result to a temporary
 * file and opens that file in a modal viewer. A message first gives the support e-mail and phone
 * read from settings.
 */
using Courier.NET.DB;
using Courier.NET.engine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.GUI;

namespace Courier.NET.Utils
{
    internal class ISRequestHelper
    {
        /// <summary>
        /// Relative to Application.StartupPath; the final path is resolved through
        /// getAbnTypeRelatedFileName before reading.
        /// </summary>
        private static string BASE_DOCUMENT = "/html/ISRequest.htm";
        /// <summary>
        /// Static initializers run once, on the class's first use, so a setting changed later in
        /// the session is not picked up here.
        /// </summary>
        private static string emailForMessage =
            CourierEngine.Instance.getSetting("SupportIS", "Email", "");

        private static string phoneForMessage =
            CourierEngine.Instance.getSetting("SupportIS", "Phone", "");

        public static void createIs(List<IGenericArmDocument> documents)
        {
            var from = "От " + CourierEngine.Instance.LocalOrganization.Name +
                       " | " + CourierEngine.Instance.LocalOrganization.code;
            var docsSb = new StringBuilder();
            for (var i = 0; i < documents.Count; i++)
            {
                // Only an exact "SENT" state is listed; if nothing matches, the docs placeholder
                // is replaced with an empty string.
                if (documents[i].state != "SENT")
                    continue;
                var fileName = documents[i].filename;
                // The direct casts require DOC_GUID to hold a string and DOC_TRANSFER_DATE a
                // DateTime; any other value type makes the cast throw and aborts the whole
                // request.
                var docGuid =
                    (string)
                        documents[i].dbFields["DOC_GUID"];
                var sentDate =
                    ((DateTime)documents[i].dbFields["DOC_TRANSFER_DATE"]).ToShortDateString();
                // Assumes every SENT entry is a CourierDocument; any other implementation throws
                // InvalidCastException here.
                var containerName =
                    getContainerName((CourierDocument) documents[i]);

                docsSb.Append("<p>");
                docsSb.Append("<span>Имя файла: " + fileName + "</span>");
                docsSb.Append(
                    "<ul style=\"border-bottom: 1px solid #000000;\">");
                // The GUID and container lines are dropped when blank, while the file name and
                // date lines are always written.
                if (!string.IsNullOrWhiteSpace(docGuid))
                    docsSb.Append("<li>Ид-р ДО: " + docGuid + "</li>");
                if (!string.IsNullOrWhiteSpace(containerName))
                    docsSb.Append("<li>Имя транспортного контейнера: " +
                                  containerName + "</li>");
                docsSb.Append("<li>Дата отправки: " + sentDate + "</li>");
                docsSb.Append("</ul>");
                docsSb.Append("</p>");
            }

            var docs = docsSb.ToString();

            var fileAbnTypeRelated =
                CourierEngine.Instance.getAbnTypeRelatedFileName(
                    Application.StartupPath + BASE_DOCUMENT);
            // The template is read as code page 1251 and written back with the same encoding, so
            // its Cyrillic text keeps the same bytes.
            var htmlStreamReader = new StreamReader(fileAbnTypeRelated,
                Encoding.GetEncoding(1251));
            var sb = new StringBuilder(htmlStreamReader.ReadToEnd());
            // StringBuilder.Replace substitutes every occurrence of each placeholder, not just the
            // first.
            sb.Replace("###from###", from);
            sb.Replace("###docs###", docs);

            htmlStreamReader.Close();

            // append is false, so each call overwrites the same temporary file that the viewer
            // then loads.
            var sw = new StreamWriter(Application.StartupPath + "/tmp/IsRequestTmp.htm", false,
                Encoding.GetEncoding(1251));
            sw.Write(sb);
            sw.Close();

            using (var viewDoc = new ViewDocForm())
            {
                viewDoc.Text = "Просмотр документа Информационная справка";
                GenericArmGUI.navigate(viewDoc.WebBrowser,
                    "file://" + Application.StartupPath + "/tmp/IsRequestTmp.htm");
                // The message is shown before ShowDialog, so the user reads the instructions
                // before the document appears; the using block disposes the form after it closes.
                CourierEngine.Instance.getGUI().showMessage(
                    "Файл Информационной справки подготовлен!\r\n" +
                    "Пожалуйста, ознакомьтесь с ним, подпишите и поставьте печать организации.\r\n" +
                    "Отправьте подготовленный Запрос на эл. адрес " + emailForMessage + " или по факсу " + phoneForMessage +
                    ".");
                viewDoc.ShowDialog();
            }
        }

        /// <summary>
        /// For an organization of type "Страхователь" the name is built as code_subject_GUID.zip.
        /// For example, code "123", recipient code "1234567890" and GUID "abc" give
        /// "123_1234567_abc.zip". Any other type reads the MailAttachmentName header from the
        /// document XML.
        /// </summary>
        private static string getContainerName(CourierDocument document)
        {
            return
                CourierEngine.Instance.LocalOrganization.type == "Страхователь"
                    ? CourierEngine.Instance.LocalOrganization.code +
                      "_" +
                      getSubjectIdentifier(
                          document.getRecipient()) +
                      "_" +
                      document.GUID +
                      ".zip"
                    : document.getXmlDocHeader(document.getDocumentXmlNode(),
                        "MailAttachmentName");
        }

        private static string getSubjectIdentifier(CourierAbonent abn)
        {
            // "УДЦ" recipients, matched case-insensitively, use subjectIdentifier as is; all
            // others use the first seven characters of their code, and a shorter code throws.
            if (abn.type.Equals("УДЦ", StringComparison.OrdinalIgnoreCase))
            {
                return abn.subjectIdentifier;
            }
            else
            {
                if (abn.code.Length < 7)
                    throw new Exception("Код участка " + abn.Name + " [" + abn.code + "] имеет длину менее 7 символов!");

                return abn.code.Substring(0, 7);
            }
        }
    }
}
