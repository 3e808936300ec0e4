using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using MelveLin.util;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.GUI;

namespace Courier.NET.Utils
{
    /// <summary>
    /// На случай если у абонентов будут совпадать id полей, все связи с таблицей карт будут убиты,
    /// и по возможности будут переставлены на ABN_CODE.
    /// Однако если потребуется связывание по другим полям - файл updateAbnId.txt ,
    /// который нужно положить рядом с эжкой,
    /// сообщит куда именно нужно обновить поле.
    /// При первой возможности все связи будут уставлены, и файл будет удален.
    /// </summary>
    public class AbnCardIdUpdater
    {
        /// <summary>
        /// Runs only when updateAbnId.txt sits beside the executable. The file maps subscriber
        /// codes to card ids and is deleted once they are applied.
        /// </summary>
        public static void update()
        {
            String updateFile = Application.StartupPath + @"/updateAbnId.txt";
            if (!File.Exists(updateFile))
                return;

            GenericArmGUI.showProgressForm("Обновление связей регистрационных карт...", -1);

            List<CourierAbonent> abnList = CourierEngine.Instance.getLocalAbonents();
            // Codes of the local subscribers. File entries for codes outside this set are ignored.
            HashSet<String> abnCodes = new HashSet<string>();
            foreach (CourierAbonent abn in abnList)
                if (!abnCodes.Contains(abn.code))
                    abnCodes.Add(abn.code);

            // Any failure hides the progress form and shows a message. The file stays in place, so
            // the update is tried again on the next start.
            try
            {
                Dictionary<String, String> updates = SimplePropertiesReader.readProperties(updateFile);
                //уставновка случая по-умолчанию
                DBHelper.execute(@"UPDATE ABONENTS SET ABN_CARD_ID=ABN_CODE WHERE ABN_TYPE IN ('НП', 'СверкаКлиент', 'АлкоКлиент')");
                //частный случай - кастомизация
                foreach (String abnCode in updates.Keys)
                    if (abnCodes.Contains(abnCode))
                    {
                        String cardID = updates[abnCode];
                        DBHelper.execute("UPDATE ABONENTS SET ABN_CARD_ID=@param1 WHERE ABN_CODE=@param2", cardID, abnCode);
                    }
                // Deleting the file only after all updates succeed keeps a failed run repeatable.
                File.Delete(updateFile);

                CourierEngine.Instance.LocalOrganization.refresh();
                GenericArmGUI.hideProgressForm();
            }
            catch (Exception e)
            {
                GenericArmGUI.hideProgressForm();
                MessageBox.Show("Ошибка обновления полей для связи карт абонента (updateAbnId.txt):\r\n" + e.Message + "Вам будет предложено, при необходимости, внести эти данные вручную.");
            }
        }
    }
}
