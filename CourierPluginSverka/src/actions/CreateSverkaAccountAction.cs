/*
 * Creates a Sverka client abonent for the local organization or for an abonent given by numeric ID
 * and gives it a random 8-character password. It rebinds that organization's active users and
 * their signing certificates to the new account, then opens the abonent edit form. Parameter
 * "CURRENT" selects the local organization; a numeric string selects an abonent by ID and throws
 * if none exists. The subject identifier is "SV" plus the code, with nine zeros added for
 * 10-character codes and a "-" suffix in representative mode.
 */
using System;
using System.Collections.Generic;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.VisualComponents;

namespace CourierPluginSverka.actions
{
    /// <summary>
    /// Действие создания учетной записи клиента Сверки расчетов.
    /// </summary>
    [Plugin()]
    public class CreateSverkaAccountAction : IActionPlugin
    {


        public bool execute(GenericArmEngine engine, string parameter)
        {
            // The generic overload casts the engine to CourierEngine.
            return execute((CourierEngine)engine, parameter);
        }
        public bool execute(CourierEngine engine, string parameter)
        {
            int abnId;

            CourierAbonent abn = null;
            // контрагент, для которого создающийся клиент будет "представлять лицо"
            CourierAbonent forAbn = null;

            CourierAbonent account = new CourierAbonent();
            account.code = "";
            account.Name = "";
            account.email = "";
            account.subjectIdentifier = "SV";
            account.type = "СверкаКлиент";
            account.extendedInfo = "";

            string upAuthCode = "";

            if (parameter == "CURRENT")
            {
                forAbn = abn = engine.LocalOrganization;
            }
            else if (!String.IsNullOrEmpty(parameter) && int.TryParse(parameter, out abnId))
            {
                abn = CourierAbonent.get<CourierAbonent>("ABN_ID=@param1", abnId);

                if (abn == null)
                    throw new Exception("Абонент с ID " + abnId + " не найден в базе");
                
                // Representative mode applies when the chosen abonent is not the local
                // organization and has type ПредстЛицо; the local organization's code is recorded
                // and later appended to the identifier.
                if (abn.Id != engine.LocalOrganization.Id && abn.type == "ПредстЛицо")
                {
                    account.setExtInfoProperty("ИННУП", engine.LocalOrganization.code);
                    account.setExtInfoProperty("РежимУП", "true");
                    upAuthCode = engine.LocalOrganization.code;
                }
                // In the ID branch, users are always taken from the local organization, whatever
                // abonent was chosen.
                forAbn = engine.LocalOrganization;
            }


            account.code = account.CardId = abn.code;
            account.Name = abn.Name;
            // Code "1234567890" gives "SV1234567890000000000"; a 12-character code is used without
            // padding.
            account.subjectIdentifier = "SV" + account.code 
                + (account.code.Length==10 ? "000000000":"");

            if (!String.IsNullOrEmpty(upAuthCode))
                account.subjectIdentifier += "-" + upAuthCode;

            string password = TextUtils.generatePassword(8);
            account.setExtInfoProperty("Пароль", password);

            // The account is inserted before the user loop so account.Id exists when users are
            // rebound to it.
            account.insert();

            // Создадим обычные учетки, права которых смапим на организацию.
            if (forAbn != null)
            {
                List<CourierUser> curUsers = CourierUser.getAll<CourierUser>("USER_ABN_ID=@param1 AND USER_DELETED=0",
                    "USER_ID",
                    forAbn.Id);
                // все пользователи
                foreach (CourierUser u in curUsers)
                {
                    u.abnId = account.Id; // привязываем новые учетки к этому клиенту
                    // для каждого аккаунта свои сертификаты
                    List<CourierCert> certs = CourierCert.getAll<CourierCert>("CERT_USER_ID=@param1 AND CERT_END_DATE>getDate()",
                        "CERT_ID",
                        u.Id);
                    u.insert();
                    foreach (var c in certs)
                    {
                        // сертификат с неподходящими правами для этой операции
                        if ((c.SignRights & 3) == 0)
                            continue;
                        c.UserId = u.Id;
                        c.SignRights = 1;
                        c.insert();
                    }
                }
            }

            // откроем форму паспортных данных
            ICourierAbnBaseForm abnEditForm =
                CourierEngine.Instance.PluginsManager.getAbonentEditFormPlugin(account);

            abnEditForm.init(CourierEngine.Instance);
            // The result of the edit form is the result of the action.
            return abnEditForm.edit(account);
        }
    }
}
