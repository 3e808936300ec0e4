/*
 * Configures document code 1167008 with cloning for MRI enabled, and adds a confirmation step
 * before that cloning. The stored content is parsed as XML, and when the first НПЮЛ element has a
 * non-empty КПП attribute, the user must accept a warning before base.performCloneForMRI runs.
 */
using System;
using System.Xml;
using Courier.NET.engine;
using Courier.NET.GUI;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using MelveLin.util;
using Courier.NET.DB;

namespace CourierPluginCustomForms.standard_plugins
{
    [CourierDocPlugin]
    public class DocPlugin1167008:UT229LetterDocPlugin534
    {


        protected override void init()
        {
            base.init();
            code = "1167008";
            isCloneForMRIEnabled = true;
        }

        protected override void performCloneForMRI()
        {
            XmlDocument document = new XmlDocument();
            document.Load(new System.IO.MemoryStream(base.document.getDocContent()));

            XmlNodeList npyulnodes = document.GetElementsByTagName("НПЮЛ");
            if (npyulnodes.Count > 0)
            {
                String kpp = XmlUtil.getAttrValue(npyulnodes[0], "КПП");
                if (!String.IsNullOrEmpty(kpp))
                {
                    // Declining the dialog returns before the base call, so no clone is made. With
                    // no НПЮЛ element or an empty КПП, no dialog is shown.
                    if (!CourierGUI.Instance.showWarningDlg(String.Format("Поле КПП Налогоплательщика {0} заполнено. Для корректной обработки Уведомления на стороне налоговых органов рекомендуется оставлять данное поле пустым.\r\nВсё равно продолжить?", kpp)))
                        return;
                }
            }

            base.performCloneForMRI();
        }

        protected override void fixDocContentXML(CourierDocument clone, XmlNode docnode, String taxcode)
        {
            // The base version is not called, so each clone only gets a TaxAgency header for its
            // tax code.
            clone.addXmlDocHeader(docnode, "TaxAgency", taxcode, true);
        }
   }
}
