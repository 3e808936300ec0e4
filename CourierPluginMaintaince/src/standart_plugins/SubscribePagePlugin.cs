/*
 * Builds the subscription page from the subscribe.htm template and opens the result. addExtraInfo,
 * an override of the base hook, replaces the template's placeholders with the bot name, the
 * subscriber identifier, an hourly authorization code and its expiry time. The page is opened only
 * after the base execute reports success, and the plugin is offered only for three abonent types.
 */
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.util;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using CourierPluginStandard.standard_actions;
using MelveLin.engine;
using MelveLin.GUI;

namespace CourierPluginMaintaince.standart_plugins
{
    //Плагин, вызывающий генерацию страницы для подписки по уникальной ссылке
    [Plugin]
    internal class SubscribePagePlugin : ShowLocalPagePlugin
    {
        protected override string getPageName()
        {
            return "subscribe.htm";
        }


        public override bool execute(CourierEngine engine, string parameter)
        {
            bool result = base.execute(engine, parameter);
            if (result)
            {
                //Отображение временного файла с оглавлением
                GenericArmGUI.getInstance().openUrl(GenericArmEngine.TempPath + "/" + "page.htm");
            }
            return result;
        }


        protected override void addExtraInfo(StringBuilder sb)
        {
            CourierAbonent org = CourierEngine.Instance.LocalOrganization;

            //Добавление имени бота телеги
            string botName = org.getTelegramBot();
            sb.Replace("###botName###", botName);

            //Добавление идентификатора абонента
            sb.Replace("###abn###", org.subjectIdentifier);

            //Добавление кода авторизации
            string tillTime;
            // The code is the identifier, a space and six hex characters, for example "ABC
            // a1b2c3".
            string authorization = org.subjectIdentifier + " " + generateSecret(org, out tillTime);
            sb.Replace("###auth###", authorization);
            sb.Replace("###expireTime###", tillTime);
        }


        //Подсчет секретной строки для добавления в сообщение
        private string generateSecret(CourierAbonent abn, out string tillTime)
        {
            //Стандартная часть
            string plainSubStr = DateTime.UtcNow.ToString("yyyy-MM-dd HH");
            // The secret's time part is the current UTC hour, while the shown expiry is the last
            // second of the current local hour; for example, 14:20 local gives "dd.MM.yyyy
            // 14:59:59".
            tillTime = DateTime.Now.ToString("dd.MM.yyyy HH") + ":59:59";

            string fed = abn.code;

            // Hour, code, identifier and password are joined with no separators, so a change in
            // any of them gives a different code.
            string all = plainSubStr + fed + abn.subjectIdentifier + abn.getPassword();
            RennefenLogger.infoDevMode("Строка секрета сформирована");
            // Takes six characters, 16 to 21, of the lowercase 32-character MD5 hex string.
            string hash = CryptUtils.calcMD5(Encoding.ASCII.GetBytes(all)).ToLower().Substring(16, 6);
            return hash;
        }


        public override bool isAvailableInCurrentMode()
        {
            //Вызывается только для НП
            string abnType = CourierEngine.Instance.LocalOrganization.type;
            // Exact comparison with three type strings; any other type, including null, hides the
            // plugin.
            return abnType == "НП" || abnType == "Страхователь" || abnType == "Респондент";
        }
    }
}
