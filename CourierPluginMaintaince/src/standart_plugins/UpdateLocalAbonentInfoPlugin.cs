/*
 * Refreshes the local abonent's data from its web portal and offers the action only to abonents
 * that the portal serves. execute hands the work to updateLocalAbonentInfo(false) and returns its
 * result.
 */
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.util;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace CourierPluginMaintaince.standart_plugins
{
    //Плагин, вызывающий обновление данных локального абонента с веб-портала
     [MelveLin.engine.Plugin]
    public class UpdateLocalAbonentInfoPlugin : MelveLin.engine.IActionPluginExt
    {
        public bool execute(MelveLin.engine.GenericArmEngine engine, string parameter)
        {
            CourierEngine courierEngine = engine as CourierEngine;
            CourierAbonent org = courierEngine.LocalOrganization;
            return org.updateLocalAbonentInfo(false);
        }


        public bool isAvailableInCurrentMode()
        {
            CourierAbonent org = CourierEngine.Instance.LocalOrganization;

            string abnType = org.type;

            // если учётка НБО - обновлять данные только для учёток на нашем портале (по домену)
            if (abnType == "НП") {
                // For type НП, the email must end with the portal domain from settings, with both
                // sides lowercased; otherwise the plugin is hidden before the general check.
                string portalDomain = CourierEngine.Instance.getSetting("MailServer", "HttpPortalMailDomain", "gpk.nalog.ru").ToLower();
                if (!org.email.ToLower().EndsWith(portalDomain))
                        return false;
            }
            // The type must be a key of serverSideAbnTypes and a portal URL must be set.
            return CourierAbonent.serverSideAbnTypes.ContainsKey(abnType) && !String.IsNullOrEmpty(org.getWebPortalUrl());
        }
    }
}
