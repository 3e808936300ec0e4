using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;

using MelveLin.GUI;
using MelveLin.engine;
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.GUI;
using CourierPluginStandard.standard_actions;

namespace Courier.NET.standard_actions
{
#if DO_NOT_USE_COURIERCORELIB || DO_NOT_USE_COURIERPLUGINSSTANDARD
#else
    [global::MelveLin.engine.Plugin]
#endif
    public class StandardCreateDocAction : ShowLocalPagePlugin
    {
        #region Оверрайдим вывод заготовки страницы выбора шаблона

        protected override string getPageName()
        {
            return "createdocument.htm";
        }

        protected override void addExtraInfo(StringBuilder sb)
        {
            string val = CourierEngine.Instance.getBoolSetting("GUI", "FixJQueryBugs", false) ? "show" : "none";
            sb.Replace("###collapse###", val);
        }
        #endregion

        /// <summary>
        /// Выполняет основное действие по созданию документа
        /// </summary>
        /// <param name="engine">Ссылка на объект Engine конкретной программы</param>
        /// <param name="parameter">динамический параметр, типа строка</param>
        /// <returns>При пустом параметре показывает страницу выбора шаблона и возвращает false,
        /// иначе возвращает результат создания документа</returns>
        public override bool execute(CourierEngine engine, string parameter)
        {
            #region Для поддержки отложенного ответа о лицензии (т.е. вызванного из кнопки параметрами), используем вот эту процедуру
            // поскольку activate() мы переопределили на другой тип разбора параметров,
            // но возникла ситуация, что разработчики написали плагины,
            // в которых сделали Execute(), внутри которого вызывают активэйт
            if (string.IsNullOrEmpty(parameter))
            {
                base.execute(engine, parameter);
                engine.getGUI().openUrl(getTmpPageFileName());
                return false;
            }
            #endregion

            string[] caps = parameter.Split(' ');
            string doctype = "";
            string doccode = "";
            string docversion = "";
            //пары имя-значение, для которых не предусмотрены слоты в интерфейсе плагина
            Dictionary<string, object> extraParams = new Dictionary<string, object>();

            try
            {
                doctype = caps[0];
                if (caps.Length > 1) doccode = caps[1];
                if (caps.Length > 2) docversion = caps[2];

                for (int i = 3; i < caps.Length; ++i)
                {
                    extraParams.Add(caps[i], caps[i]);
                }
            }
            catch (Exception )
            {
            }
            return createDocument(engine, doctype, doccode, docversion, engine.PluginsManager.getCreateDocPlugin(doctype, doccode, docversion), null, null, extraParams);
        }

        public bool createDocument(CourierEngine engine, string doctype, string code, string version, CourierDocument docToClone, CourierDocument originalDocument = null)
        {
            return createDocument(engine, doctype, code, version, engine.PluginsManager.getCreateDocPlugin(doctype, code, version), docToClone, originalDocument);
        }

        public bool createDocument(CourierEngine engine, string doctype, string code, string version, ICreateDocPlugin plugin, CourierDocument docToClone, CourierDocument originalDocument = null, Dictionary<string,object> extraParams = null)
        {
            if (!checkLicenseIfNeeded())
            {
                CourierGUI.Instance.showWarningMessage("Данное действие недоступно по причине отсутствия или просроченности лицензии.");
                return false;
            }

            if (plugin == null) plugin = engine.PluginsManager.getCreateDocPlugin(doctype, code, version);

            if (originalDocument != null && plugin is DefaultCreateDocPlugin) (plugin as DefaultCreateDocPlugin).originalDocument = originalDocument;
            
            CourierAbonent abonent = engine.LocalOrganization;
            if (!plugin.isAvailableForAbonent(abonent))
            {
                engine.getGUI().showWarningMessage("Создание данного типа (" + doctype + " " + code + " " + version + ") документов недоступно для выбранной организации-отправителя " + abonent.type + " " + abonent.code + " " + abonent.Name);
                return false;
            }
            
            // создаем документ - документ сам покажет окно с документом,
            // поэтому тут показывать ничего не нужно

            int? createDocResult = null;

            try
            {
                createDocResult = plugin.createDoc(doctype, code, version, docToClone, extraParams);
                if (createDocResult == null)
                {
                    //для случаев, когда плагин сам показывает формы и что-то ищет и нужно отменить создание документа
                    //возвращаем null
                    return false;
                }
            }
            catch (Exception exc)
            {
                CourierDocument doc = ((IGenericDocPlugin)plugin).getDocument() as CourierDocument;
                if (doc != null)
                {
                    doc.deleteWithDependencies();
                }

                CourierGUI.Instance.showErrorMessage("Ошибка создания документа", exc);
                return false;
            }

            CourierDocument d = ((IGenericDocPlugin)plugin).getDocument() as CourierDocument;
            if (d == null)
            {
                //один из плагинов (который притворяется, что создает документ ФЛК, в то время как на самом деле показывает форму и синхронизирует
                return false;
            }

            var docPlugin = engine.PluginsManager.getDocPlugin(d);
            bool isOutgoing = docPlugin.isActionEnabled("SIGN") || docPlugin.isActionEnabled("CRYPT");          

            if (isOutgoing && engine.getSetting("GUI", "WizardMode", "true").Equals("true", StringComparison.OrdinalIgnoreCase) && ((IGenericDocPlugin)plugin).getDocument() != null)
            {
                var status = ((IGenericDocPlugin)plugin).getDocument().state;
                if (status != "CHECKED")
                {
                    CourierGUI.Instance.showWarningMessage("Поскольку документ не прошел проверку ФЛК, Помощник не будет запущен.\r\nОткройте документ на редактирование и устраните ошибки, а затем запустите Помощника вручную!");
                }
                else
                {
                    CourierDocWizard wizard = new CourierDocWizard((CourierDocument)((IGenericDocPlugin)plugin).getDocument());
                    wizard.Run();
                }
            }
            else
            {
                CourierGUI gui = engine.getGUI();
                var folder = getDefaultGoToFolder(d.state);
                gui.selectGUIFolder(folder, null);
            }

            return true;
        }



        protected virtual string getDefaultGoToFolder(string state)
        {
            var result = "DRAFT";
            switch (state)
            {
                case "SIGNED":
                    result = "SIGNED";
                    break;
                case "CRYPTED":
                    result = "CRYPTED";
                    break;
            }

            return result;
        }

        public override bool isAvailableInCurrentMode()
        {
            return checkLicenseIfNeeded();
        }

        public static bool checkLicenseIfNeeded()
        {
            CourierEngine engine = CourierEngine.Instance;

            if (!engine.checkCurrentLicense())
                return false;

            try
            {
                // данный плагин надо отключить, если активен АлкоКлиент
                return (engine.LocalOrganization.type != "АлкоКлиент");

            }
            catch
            {
                return true;
            }
        }
    }
}
