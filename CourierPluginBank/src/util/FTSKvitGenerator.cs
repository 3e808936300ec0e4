/*
 * Builds an XML receipt for a file. The receipt has a KVIT root with schema namespace attributes,
 * the local organization identifier, and the file name, size and result under tags built from
 * tagSuffix. It adds an optional one-record error block, the current date and time, and the
 * operator's name and phone. The engine singleton supplies the organization, the user and the
 * settings.
 */
using System;
using System.Xml;
using MelveLin.util;
using Courier.NET.engine;

namespace CourierPluginBank.util
{
    public static class FTSKvitGenerator
    {
        public static XmlDocument generateKvit(String tagSuffix, String filename, int fileSize, String errCode, String errMsg)
        {
            CourierEngine engine = CourierEngine.Instance;
            XmlDocument doc = new XmlDocument();
            XmlElement xkvit = XmlUtil.AppendNode(doc, "KVIT", null);

            XmlUtil.setAttrValue(xkvit, "xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance"); 
            XmlUtil.setAttrValue(xkvit, "xmlns:xsd", "http://www.w3.org/2001/XMLSchema"); 

            XmlUtil.AppendNode(xkvit, "REGN", engine.LocalOrganization.subjectIdentifier);

            XmlUtil.AppendNode(xkvit, tagSuffix, filename);
            XmlUtil.AppendNode(xkvit, "SIZE_"+tagSuffix, "" + fileSize);

            // Success means errMsg is exactly the empty string, so a null errMsg counts as
            // failure, and errCode is written only on failure.
            bool isOk = "".Equals(errMsg);
            XmlUtil.AppendNode(xkvit, "REZ_" + tagSuffix, isOk ? "0" : "1");
            if(!isOk)
            {
                // The error block is ERRORS_ES when tagSuffix is "ARH" and ERRORS_ED for any other
                // suffix.
                XmlElement xErrRecords = XmlUtil.AppendNode(xkvit, "ERRORS_" + ("ARH".Equals(tagSuffix)?"ES":"ED"), null);
                XmlUtil.setAttrValue(xErrRecords,"nRec","1");
                XmlElement xErrRecord = XmlUtil.AppendNode(xErrRecords, "ERR_REC", null);
                XmlUtil.setAttrValue(xErrRecord, "RecId", "1");
                XmlUtil.AppendNode(xErrRecord, "KOD_ERR", errCode);
                XmlUtil.AppendNode(xErrRecord, "NAM_ERR", errMsg);
            }

            // A culture whose date separator is a dot turns the "/" in the format into dots,
            // giving dd.MM.yyyy; the Replace restores dd/MM/yyyy.
            XmlUtil.AppendNode(xkvit, "DATE_KVIT", DateTime.Now.ToString("dd/MM/yyyy").Replace(".","/"));
            XmlUtil.AppendNode(xkvit, "TIME_KVIT", DateTime.Now.ToString("HH:mm:ss"));
            XmlUtil.AppendNode(xkvit, "OPER", engine.User.name);
            string phone = string.IsNullOrEmpty(engine.User.phone) ? engine.getSetting("FTS", "OperPhoneNumber", "+70000000000") : engine.User.phone;
            XmlUtil.AppendNode(xkvit, "TEL_OPER", phone);

            return doc;
        }
    }
}
