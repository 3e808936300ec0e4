/*
 * Refreshes every active account linked to the local organization's card from the portal, showing
 * progress and then a summary. Accounts are loaded from the database and converted to their
 * specialized type. They pass the same filters as the single-account plugin and are updated one at
 * a time. An exception on one account is logged and the loop continues.
 */
using Courier.NET.DB;
using MelveLin.util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using Courier.NET.engine;
using MelveLin.GUI;
using Courier.NET.GUI;

namespace CourierPluginMaintaince.standart_plugins
{
    //Плагин, вызывающий обновление данных локальной организации со всех учетных записей на портале
    [MelveLin.engine.Plugin]
    public class UpdateLocalOrganizationInfoPlugin : MelveLin.engine.IActionPlugin
    {
        public bool execute(MelveLin.engine.GenericArmEngine engine, string parameter)
        {
            // Read once before the loop and lowercased, so each НП account's email can be compared
            // without case differences.
            string portalDomain = CourierEngine.Instance.getSetting("MailServer", "HttpPortalMailDomain", "gpk.nalog.ru").ToLower();
            CourierEngine courierEngine = engine as CourierEngine;
            CourierAbonent org = courierEngine.LocalOrganization;
            // Selects accounts whose card matches org.CardId through @param1 and that are neither
            // deleted nor blocked.
            List<CourierAbonent> abns = AGenericDBRecord.getAll<CourierAbonent>("ABN_CARD_ID=@param1 AND ABN_DELETED=0 AND ABN_BLOCKED=0", "ABN_ID", org.CardId);
            StringBuilder updateAbnNames = new StringBuilder();
            int countUpdAbn = 0;
            GenericArmGUI.showProgressForm("Обновление учетных данных", 0);
            for (int i = 0; i < abns.Count; i++)
            {
                // The filters below check the specialized account from createSpecialAbonent, not
                // the raw record.
                CourierAbonent currentAbn = CourierAbonent.createSpecialAbonent(abns[i]);
                if (!CourierAbonent.serverSideAbnTypes.ContainsKey(currentAbn.type) || String.IsNullOrEmpty(currentAbn.getWebPortalUrl()))
                    continue;
                if (currentAbn.type == "НП" && !currentAbn.email.ToLower().EndsWith(portalDomain)) {
                    RennefenLogger.infoDevMode("Пропускаем учетку НБО, не привязанную к порталу: " + currentAbn.email);
                    continue;
                }
                try
                {
                    // The percentage counts skipped accounts too: with 8 accounts, i=3 shows
                    // 100*3/8 = 37 after integer division; an empty list never enters the loop, so
                    // there is no division by zero.
                    GenericArmGUI.showProgressForm("Обновление учетных данных", 100 * i / abns.Count);
                    string abnName = "[" + currentAbn.type + "][" + currentAbn.code + "]" + currentAbn.Name;
                    GenericArmGUI.showSubProgress(abnName);
                    bool updateResult = currentAbn.updateLocalAbonentInfo(true);
                    if (updateResult)
                        updateAbnNames.AppendLine(abnName);
                    // Incremented whenever updateLocalAbonentInfo returns without throwing,
                    // including a false result, while only true adds the name, so the total can
                    // exceed the listed names.
                    countUpdAbn++;
                }
                catch (Exception e)
                {
                    RennefenLogger.error("Ошибка обновления учетной записи", e);
                }
            }
            GenericArmGUI.hideProgressForm();
            // Reached when no account passed the filters or every update threw; a warning replaces
            // the list and the method returns false.
            if (countUpdAbn == 0)
                Courier.NET.GUI.CourierGUI.Instance.showWarningMessage("Не обновлено ни одной учетной записи");
            else
                Courier.NET.GUI.CourierGUI.Instance.showMessage(string.Format("Обновлены следующие связанные учетные записи:\r\n{0}(всего {1})", updateAbnNames.ToString(), countUpdAbn));
            return countUpdAbn > 0 ;
        }
    }
}
