#region Using directives

using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.updates;
using Courier.NET.Utils;
using CourierNETLib.Utils;
using System.IO;
using System.Text;
using System;
using System.Collections.Generic;

#endregion

namespace CourierPluginNalogPFR.standard_actions
{
    [PluginAttribute]
    public class GetAbonentsInfoPlugin : IActionPlugin
    {
        protected String filter = "";
        protected int newAbnId = 0;
        protected string currAbnType = "";
        bool strictFilter = false;
        protected String pagename = "abonents_info.htm";
        protected String oldBINPrefix;

        public bool execute(GenericArmEngine engine, string parameter)
        {
            // The cast yields null for any other engine type, and the overload below then
            // dereferences it, so this plugin works only under a CourierEngine.
            return this.execute(engine as CourierEngine, parameter);
        }

        public virtual bool execute(CourierEngine engine, string parameter)
        {
            // Password clearing needs no page rendering, so it returns before the engine lock and
            // the temp page write.
            if (parameter == "CLEAR_PWD_CACHE")
            {
                clearPwdCache();
                return true;
            }

            // Locks the engine so that two runs cannot interleave on the shared fields filter,
            // newAbnId, DocCntMap and nonEmptyHotFolders or on the shared temp page file.
            lock (engine)
            {
                var courierGUI = GenericArmGUI.getInstance() as CourierGUI;
                GenericArmGUI.showState("Получение информации об организациях");

                StringBuilder abonents_info = new StringBuilder();
                abonents_info.Length = 0;

                // Split never returns an empty array, so ar[0] always exists. For an empty
                // parameter it is "", and the parse below then fails quietly.
                String[] ar = parameter.Split(' ');
                newAbnId = 0;
                filter = "";

                // Both prefixes are seven characters long, so Substring(7) removes exactly the
                // prefix. A bare "SEARCH:" leaves the filter empty, so the full list is shown.
                if (parameter.StartsWith("SEARCH:") || parameter.StartsWith("FILTER:"))
                {
                    if (parameter.Length > 7)
                    {
                        filter = parameter.Substring(7).ToLowerInvariant();
                        // strictFilter is only set here, so a plain id parameter keeps the mode of
                        // the previous search. This is harmless while filter is empty, because
                        // extraFilter then ignores the mode.
                        strictFilter = parameter.StartsWith("FILTER:");
                    }
                }
                else
                if (ar.Length > 0)
                {
                    try
                    {
                        // A non-numeric first word leaves newAbnId at 0, so no row is marked as
                        // just created.
                        newAbnId = int.Parse(ar[0]);
                    }
                    catch { }
                }

                int cnt = 0;

                renderAbonentsList(engine, abonents_info, ref cnt, abn =>
                {
                    return true;
                }, true);

                // The "nothing found" message is shown only for a search. The filter is then reset
                // so the page's search box renders empty.
                if (cnt == 0 && !string.IsNullOrEmpty(filter))
                {
                    abonents_info.AppendLine($"<br/></br><h2 style='color:red'>Записей по условию поиска [{HTMLHelper.filterHTML(filter)}] не обнаружено</h2>");
                    filter = "";
                }



                String fileName = CourierEngine.Instance.getAbnTypeRelatedFileName("./html/" + pagename);

                StreamReader srp =
                    new StreamReader(fileName, Encoding.GetEncoding(1251));
                // The template is read as Windows-1251, and the page is written back in the same
                // encoding below, so Cyrillic text survives the round trip.
                StringBuilder htmlfile = new StringBuilder(CourierNETLib.Utils.AbnHtmlPageTweaker.tweakPage(srp.ReadToEnd(), engine.LocalOrganization));
                htmlfile.Replace("###filter###", HTMLHelper.filterHTML(filter));
                htmlfile.Replace("###username###", HTMLHelper.filterHTML("[" + engine.User.login + "]" + engine.User.name, false, false));

                   
                htmlfile.Replace("###abonents_info###", abonents_info.ToString());

                // This must run after the placeholder replacements above, because renderMyOrgs
                // fills ###my_abonents_info### inside the same builder. It renders without the
                // collapsible header, in a second pass over the same data.
                abonents_info = renderMyOrgs(engine, htmlfile);

                String str = htmlfile.ToString();

                srp.Close();
                StreamWriter sw =
                    new StreamWriter(GenericArmEngine.TempPath + "/page.htm", false, Encoding.GetEncoding(1251));
                sw.Write(str);
                sw.Close();
                GenericArmGUI.getInstance().openUrl(GenericArmEngine.TempPath + "/page.htm");

                return true;
            }
        }

        private void clearPwdCache()
        {
            CourierEngine.Instance.clearCachedUserPasswords();
            Courier.NET.DBLoginForm.clearPasswordInSettings();
            UpdatesLoader.clearProxyPwd();
            ((GenericArmGUI)CourierGUI.Instance).showMessage("Кэш паролей очищен!");
        }

        protected virtual StringBuilder renderMyOrgs(CourierEngine engine, StringBuilder sb1)
        {
            StringBuilder my_abonents_info = new StringBuilder();
            int cnt = 0;

            renderAbonentsList(engine, my_abonents_info, ref cnt, abn =>
            {
                // A row counts as "my organization" when its name matches the current one
                // case-insensitively, or when it has a non-empty card id equal to the current one.
                return (abn["ABN_NAME"] as string).Equals(engine.LocalOrganization.Name, StringComparison.OrdinalIgnoreCase) ||
                (!string.IsNullOrEmpty(abn["ABN_CARD_ID"] as string) && (abn["ABN_CARD_ID"] as string).Equals(engine.LocalOrganization.CardId));
            }, false);


            sb1.Replace("###my_abonents_info###", my_abonents_info.ToString());
            return my_abonents_info;
        }

        private HashSet<string> gp3Accs = new HashSet<string>();
        private HashSet<string> newBINAccs = new HashSet<string>();

        // DocCntMap имеет ключом folderName#abonentId
        private Dictionary<string, int> DocCntMap = new Dictionary<string, int>();


        /// <summary>
        /// An identifier counts as archived only if it starts with the old BIN prefix and its
        /// new-prefix counterpart exists among the active taxpayer accounts.
        /// </summary>
        public bool isArchiveBIN(string subjectIdentifier)
        {
            if (subjectIdentifier == null) return false;
            var value = subjectIdentifier.ToUpper();
            return value.ToUpper().StartsWith(oldBINPrefix) && newBINAccs.Contains(BINMigrationHelper.getNewBINSubjIdentifier(value));
        }

        private HashSet<string> nonEmptyHotFolders = new HashSet<string>();

        private void renderAbonentsList(CourierEngine engine, StringBuilder sb, ref int cnt, Func<Dictionary<string, object>, bool> filterFunc, bool addCollpasibleHeader)
        {
            String gp3Domain = engine.getSetting("GP3", "DomainName", "gpk.nalog.ru").ToLower();
            // The collapsible grouping, including the "archived" section, is used only when the
            // page is not restricted to one abonent type.
            addCollpasibleHeader &= (currAbnType == "");
            oldBINPrefix = BINMigrationHelper.OldPrefix;

            if (BINMigrationHelper.isBINMode())
            {
                // Collects the upper-cased subject identifiers of active, non-deleted taxpayer
                // accounts on the new prefix. The set only grows between runs.
                var newBINAccounts = CourierAbonent.getAll<CourierAbonent>("ABN_IDENTIFIER LIKE @param1 AND ABN_TYPE='НП' AND ABN_DELETED=0 AND ABN_BLOCKED=0", "ABN_ID", BINMigrationHelper.NewPrefix + "%");

                foreach (var newBINabn in newBINAccounts)
                {
                    var subjId = newBINabn.subjectIdentifier.ToUpper();
                    if (!newBINAccs.Contains(subjId))
                        newBINAccs.Add(subjId);
                }
            }



            // This placeholder replaces an empty prefix, because StartsWith("") is true for every
            // identifier and would mark every account as archived.
            if (string.IsNullOrEmpty(oldBINPrefix)) oldBINPrefix = "ZYX";

            if (currAbnType == "" || currAbnType == "НП") // отчетность в НО через ГП-3
                cnt += fillAbonentsList(sb, "НП", "Налогоплательщики (отчетность в НО через ГП-3)", "ИНН", abn => (abn["ABN_EMAIL"] as string).ToLower().EndsWith(gp3Domain) && !isArchiveBIN(abn["ABN_IDENTIFIER"] as string) && filterFunc.Invoke(abn), addCollpasibleHeader);

            // This is the complement of the taxpayer filter above, so every taxpayer appears in
            // exactly one of the two sections.
            if (addCollpasibleHeader)
                cnt += fillAbonentsList(sb, "НП", "Налогоплательщики (архивные)", "ИНН", abn => ((abn["ABN_EMAIL"] as string).ToLower().EndsWith(gp3Domain) == false || isArchiveBIN(abn["ABN_IDENTIFIER"] as string)) && filterFunc.Invoke(abn), addCollpasibleHeader);


            if (currAbnType == "" || currAbnType == "Респондент") // отчетность в Росстат
                cnt += fillAbonentsList(sb, "Респондент", "Респонденты (отчетность в Росстат)", "ОКПО", abn => filterFunc.Invoke(abn), addCollpasibleHeader);

            if (currAbnType == "" || currAbnType == "Страхователь") // отчетность в ПФР
                cnt += fillAbonentsList(sb, "Страхователь", "Страхователи (отчетность в СФР, ранее ПФР)", "Рег.Номер", abn => filterFunc.Invoke(abn), addCollpasibleHeader);

            if (currAbnType == "" || currAbnType == "КлиентФСС")
                cnt += fillAbonentsList(sb, "КлиентФСС", "Страхователи (отчетность в СФР, ранее ФСС)", "Рег.номер", abn => filterFunc.Invoke(abn), addCollpasibleHeader);

            if (currAbnType == "" || currAbnType == "КлиентСФ")
                cnt += fillAbonentsList(sb, "КлиентСФ", "Абоненты СЭД \"Счета-Фактуры\"", "ИНН", abn => filterFunc.Invoke(abn), addCollpasibleHeader);

            if (currAbnType == "" || currAbnType == "Нотариат")
                cnt += fillAbonentsList(sb, "Нотариат", "Нотариусы", "ИНН", abn => filterFunc.Invoke(abn), addCollpasibleHeader);

            if (currAbnType == "" || currAbnType == "СверкаКлиент")
                cnt += fillAbonentsList(sb, "СверкаКлиент", "Клиенты Сверки Платежей (между контрагентами)", "ИНН", abn => filterFunc.Invoke(abn), addCollpasibleHeader);

            if (currAbnType == "" || currAbnType == "АлкоКлиент")
                cnt += fillAbonentsList(sb, "АлкоКлиент", "Алкодекларанты (отчетность в ФСРАР)", "ИНН", abn => filterFunc.Invoke(abn), addCollpasibleHeader);

            if (currAbnType == "" || currAbnType == "ФТСКлиент")
                cnt += fillAbonentsList(sb, "ФТСКлиент", "ФТС (отчетность банков в ФТС)", "Рег.номер", abn => filterFunc.Invoke(abn), addCollpasibleHeader);

            // These two categories are listed only when their abonent type is available locally.
            if (CourierAbonent.isAbnTypeLocal("КлиентЦЗН"))
                if (currAbnType == "" || currAbnType == "КлиентЦЗН")cnt += fillAbonentsList(sb, "КлиентЦЗН", "Клиенты ЦЗН (отчетность в центры занятости населения)", "ИНН", abn => filterFunc.Invoke(abn), addCollpasibleHeader);

            if (CourierAbonent.isAbnTypeLocal("ЦЗН"))
                if (currAbnType == "" || currAbnType == "ЦЗН")cnt += fillAbonentsList(sb, "ЦЗН", "Приемные места ЦЗН (отчетность в центры занятости населения)", "Рег.номер", abn => filterFunc.Invoke(abn), addCollpasibleHeader);
        }


        private int fillAbonentsList(StringBuilder sb, string abnType, string readableAbnType, string abnCodeFieldName, Func<Dictionary<string, object>, bool> filterFunc, bool addCollpasibleHeader)
        {
            var localOrgs = Courier.NET.ChooseOrgLoginForm.getLocalOrganizationsList(CourierEngine.Instance.User.login, abnType);
            int cnt = 0;

            // Returns 0 for an empty category or one with no match, so no empty header or table is
            // emitted for it.
            if (localOrgs.Count == 0) return 0;

            bool atLeastOneMatch = false;

            foreach (var held in localOrgs)
            {
                if (filterFunc(held) && extraFilter(held))
                {
                    atLeastOneMatch = true;
                    break;
                }
            }

            if (!atLeastOneMatch)
            {
                return 0;
            }


            String div_id = TextUtils.getGUIDNoDashes();

            if (!string.IsNullOrWhiteSpace(readableAbnType))
                if (addCollpasibleHeader == true)
                {
                    string style = CourierEngine.Instance.getBoolSetting("GUI", "FixJQueryBugs", false) ?  "show" : "none";
                    sb.AppendLine($"<span href=# id='auto2' style='cursor:pointer;width:98%;background-image:url(../images/bluegradient_vm.png);border-radius:3 3;border:1px solid #ccddff' class='main' onclick=\"collapseDiv(this, '{div_id}')\">{readableAbnType}<image src=\"../images/16x16/downarrow.png\" style=\"cursor:pointer;border:none\" alt=\"Нажмите, чтобы свернуть или развернуть блок\"/>\r\n                    </span><br/><div id='{div_id}' style='display:{(string.IsNullOrEmpty(this.filter) ? style : "show")};'>");
                }
                else
                {
                    sb.AppendLine("<table><tr><td><img src=\"../images/64x64/AbnType_" + abnType + ".png\" width=64 height=64/></td><td width='100%'>");
                    sb.AppendLine("<!-- div class='small'>" + readableAbnType + "</div --><div>");
                }

            sb.AppendLine("<table style='border:1px solid gray;width:98%;border-collapse: collapse;'>");

            if (addCollpasibleHeader || currAbnType != "")
                sb.AppendLine("<th>" + abnCodeFieldName + "</th>" + "<th style='text-align:left'>Наименование</th>");
            else
                sb.AppendLine("<th>" + abnCodeFieldName + "</th>" + "<th style='text-align:left'>Категория</th>");


            if (string.IsNullOrWhiteSpace(abnType))
            {
                sb.AppendLine("<th>Тип</th>");
            }

            // The folder set and the unread counts depend on the category, so they are reloaded
            // here for each section.
            CourierFolders folders = CourierFoldersUtil.getCourierFolders(abnType == null ? "НП" : abnType);
            DocCntMap = CourierFoldersUtil.calcHotCountInfoForAll(folders);
            nonEmptyHotFolders = new HashSet<string>();

            List<Dictionary<string, object>> filteredOrgs = new List<Dictionary<string, object>>(); 
            foreach (var held in localOrgs)
            {
                if (filterFunc(held) && extraFilter(held))
                {
                    filteredOrgs.Add(held);
                }
            }

            foreach (var folder in folders.Folders)
            {
                if (!string.IsNullOrEmpty(folder.sqlQueryHotCount))
                {
                    int abnCnt =0;
                    // The loop stops at the first organization that has an entry for this folder,
                    // so abnCnt only tells whether the column is non-empty. It is not a total.
                    foreach (var abn in filteredOrgs)
                    {
                        int docCnt;
                        if (DocCntMap.TryGetValue($"{folder.name}#{abn["ABN_ID"]?.ToString()}", out docCnt))
                        {
                            abnCnt += docCnt;
                            break;
                        }
                    }
                    // Only non-empty hot folders get a column. addHotCountInfo2 checks the same
                    // set, so each row's cells stay aligned with these headers.
                    if (abnCnt != 0)
                    {
                        if (!nonEmptyHotFolders.Contains(folder.name))
                            nonEmptyHotFolders.Add(folder.name);

                        sb.AppendLine("<th><img src=\"..\\images\\16x16\\" + folder.iconName + "\" alt='" + folder.title + "'/></th>");
                    }
                }
            }
            foreach (var abn in filteredOrgs)
            {

                // Rows alternate between two cell styles by index. The current organization is
                // overridden to "cell2" inside addAbnRow.
                addAbnRow(sb, abn, folders, (cnt % 2 == 0) ? "cell" : "cell1", (addCollpasibleHeader || currAbnType != "") ? "" : readableAbnType);
                cnt++;
                // The progress value is relative to this category's size. cnt counts only the
                // filtered rows, so the value stays at or below 100.
                GenericArmGUI.showState("Получение информации об организациях", 100 * cnt / localOrgs.Count);
            }

            sb.AppendLine("</table>");
            if (!string.IsNullOrWhiteSpace(readableAbnType))
                sb.AppendLine("</div>");

            if (addCollpasibleHeader == false) sb.AppendLine("</td></tr></table>");


            return cnt;
        }

        private bool extraFilter(Dictionary<string, object> abn)
        {
            if (!String.IsNullOrEmpty(filter))
            {
                if (!strictFilter)
                {
                    // A loose search matches a substring of the lower-cased name joined by a tab
                    // to the code, so one term can hit either field.
                    string str = ((string)abn["ABN_NAME"]).ToLowerInvariant() + "\t" + ((string)abn["ABN_CODE"]);
                    if (!str.Contains(filter))
                        return false;
                }
                else if (!filter.Equals((string) abn["ABN_CODE"]) &&
                         !filter.Equals(((string) abn["ABN_NAME"]).ToLowerInvariant())) return false;
            }

            return true;
        }

        private void addAbnRow(StringBuilder sb, Dictionary<string, object> abn, CourierFolders folders, String cellStyle, string mainColumnValue = "")
        {
            String login = (string)abn["USER_LOGIN"];
            int abnId = (int)abn["ABN_ID"];
            String abnName = HTMLHelper.filterHTML((string)abn["ABN_NAME"]);
            String abnType = (string)abn["ABN_TYPE"];
            string abnTypeValue = abnType;

            if (abn.ContainsKey("REF_VALUE"))
                abnTypeValue = (string)abn["REF_VALUE"];

            String abnCode = (string)abn["ABN_CODE"];

            bool isArch = false;
            if (abnType == "НП")
            {
                if (GP3MigratorHelper.isNewGP3Account((string)abn["ABN_EMAIL"]))
                {
                    // изменения, связанные с миграцией ГП-3
                    abnName += " [ГП-3]";
                    if (!gp3Accs.Contains(abnCode))
                        gp3Accs.Add(abnCode);


                    // Only accounts on the new GP-3 server are checked against the old-BIN prefix.
                    isArch = BINMigrationHelper.isOldBINAccount((string)abn["ABN_IDENTIFIER"]);
                    if (isArch)
                        abnName += " [СТАРЫЙ СЕРВЕР БИН]";
                }
                else
                {
                    abnName += " [Регион: " + CourierAbonent.getExtProperty(abn, "ExtInfo/Address/RegionCode") + "]";
                    // A non-GP-3 taxpayer is marked archived only if a GP-3 account with the same
                    // code was already rendered. The outcome therefore depends on the order in
                    // which rows are rendered, and on earlier runs because gp3Accs is never
                    // cleared.
                    isArch = gp3Accs.Contains(abnCode);
                    if (isArch) abnName = "[АРХИВ] " + abnName;
                }
            }


            sb.AppendLine("<tr>");

            // The row for the organization that is currently selected gets its own style, and
            // drops the hover ids so that it does not highlight.
            bool thisIsCurrent = (abnId == CourierEngine.Instance.LocalOrganization.Id);

            if (thisIsCurrent)
                cellStyle = "cell2";

            String arch_style = isArch ? "color:gray" : "";
            String div_id_actions = TextUtils.getGUIDNoDashes();
            String div_id_navigate = TextUtils.getGUIDNoDashes();
            string actionsStyle = " id=\"t" + div_id_actions + "\" style=\"vertical-align: middle;text-align:left;cursor:hand;width:100%;" + arch_style + "\" class=\"mainmenu\" onmouseover=\"t" + div_id_actions + ".className='highlight';\" onmouseout=\"t" + div_id_actions + ".className='mainmenu';\"";
            string navStyle = " id=\"t" + div_id_navigate + "\" style=\"vertical-align: middle;text-align:center;width:120px;cursor:hand;" + arch_style + "\" class=\"mainmenu\" onmouseover=\"t" + div_id_navigate + ".className='highlight';\" onmouseout=\"t" + div_id_navigate + ".className='mainmenu';\"";

            string arrow = "";
            if (thisIsCurrent)
            {
                actionsStyle = $" style='color:black;text-align:left;' class='mainmenu'";
                navStyle = $" style='color:black;text-align:center;' class='mainmenu'";
                arrow = "<img src='../images/16x16/agt_forward.png'/ border='0'>";
            }

            // The "#cc_switch_user_<login>_<id>" anchor is the link the client uses to switch to
            // that organization.
            sb.AppendLine(
                    "<td class=" + cellStyle + " style='text-align:center;width:120px;" + arch_style + "'><a href='#cc_switch_user_" + login + "_" + abnId +
                    "' style='text-decoration:none'>" +
                    "<div" + navStyle + ">" + HTMLHelper.filterHTML(abnCode) +
                    "</div></a></td>");

            if (!string.IsNullOrEmpty(mainColumnValue))
                abnName = mainColumnValue;

            sb.AppendLine(
                    "<td class=" + cellStyle + " style='text-align:center'><a href='#cc_switch_user_" + login + "_" + abnId +
                    "' style='text-decoration:none'>" +
                    "<div" + actionsStyle + ">" + arrow + abnName +
                    "</div></a></td>");



            addHotCountInfo2(sb, abnId, folders, cellStyle);

            sb.AppendLine("</tr>");

        }




        private void addAbnItem(StringBuilder sb, Dictionary<string, object> abn)
        {
            String login = (string)abn["USER_LOGIN"];
            int abnId = (int)abn["ABN_ID"];
            String abnName = HTMLHelper.filterHTML((string)abn["ABN_NAME"]);
            String abnType = (string)abn["ABN_TYPE"];
            String abnCode = (string)abn["ABN_CODE"];
            if (abnType == "Респондент")
            {
                abnCode = (string)abn["ABN_IDENTIFIER"];
            }
            if (abnType == "НП")
            {

                CourierAbonent npAbonent =
                    CourierAbonent.get<CourierAbonent>("ABN_ID=@param1", abn["ABN_ID"]);

                abnName += " [Регион: " + npAbonent.getExtProperty("ExtInfo/Address/RegionCode") + "]";
            }

            string email = (string)abn["ABN_EMAIL"];
            String str = "<table id=\"t" + abnId + "\" style=\"vertical-align: middle;cursor:hand\" width=\"100%\" "
                         +
                         "class=\"mainmenu\" onclick=\"navigate('#cc_switch_user_" + login + "_" + abnId +
                         "')\" onmouseover=\"t" + abnId + ".className='mainmenuHighlight';\" onmouseout=\"t" + abnId +
                         ".className='mainmenu';\">";

            String warn = abnType == "НП" ? "&nbsp;&nbsp;&lt;" + email + "&gt;" : "";

            String imgType = "";

            bool isCurrent = abnId == CourierEngine.Instance.LocalOrganization.Id;
            bool makeOrgTitleBold = false;

            if (isCurrent)
            {
                imgType = "<img src='../images/32x32/agt_forward.png'/>";
                warn += " - выбрана!";
                makeOrgTitleBold = true;
            }

            if (newAbnId == abnId)
            {
                imgType = "<img src='../images/32x32/add_user.png'/>";
                warn += " - создана или обновлена!";
                makeOrgTitleBold = true;
            }

            sb.AppendLine(str + "<tr><td>");
            sb.AppendLine("<p class=title " + (makeOrgTitleBold ? "style=\"color=#FF8800\"" : "") + ">" + imgType +
                          abnCode + "&nbsp;" + abnName + warn + "</p>");

            CourierFolders folders = CourierFoldersUtil.getCourierFolders(abnType);
            addHotCountInfo(sb, abnId, folders);

            sb.AppendLine("</td></tr></table>");
        }



        protected void addHotCountInfo1(StringBuilder sb, int abnId, CourierFolders folders, String cellStyle)
        {
            foreach (GenericArmFolder folder in folders.Folders)
            {
                if (!string.IsNullOrEmpty(folder.sqlQueryHotCount))
                {
                    String sql = folder.sqlQueryHotCount
                                 + " AND (DOC_SENDER_ABN_ID=@param1 OR DOC_RECIPIENT_ABN_ID=@param1)";
                    int cnt = DBHelper.executeScalar<int>(sql, abnId);
                    String abnCnt = cnt <= 0 ? "" : (cnt).ToString();
                    sb.AppendLine("<td class=" + cellStyle + " style='text-align:center;width:30px'>" + abnCnt + "</td> ");
                }
            }
        }

        /// <summary>
        /// Reads counts from DocCntMap that were precomputed for the current category. It must run
        /// after fillAbonentsList has set DocCntMap and nonEmptyHotFolders.
        /// </summary>
        protected void addHotCountInfo2(StringBuilder sb, int abnId, CourierFolders folders, String cellStyle)
        {
            foreach (GenericArmFolder folder in folders.Folders)
            {
                if (!string.IsNullOrEmpty(folder.sqlQueryHotCount) && nonEmptyHotFolders.Contains(folder.name))
                {
                    int cnt = 0;
                    DocCntMap.TryGetValue($"{folder.name}#{abnId.ToString()}", out cnt);
                    String abnCnt = cnt <= 0 ? "" : (cnt).ToString();
                    sb.AppendLine("<td class=" + cellStyle + " style='text-align:center;width:30px'>" + abnCnt + "</td> ");
                }
            }
        }

        /// <summary>
        /// Runs one database query per hot folder for this organization and shows only the positive
        /// counts.
        /// </summary>
        protected void addHotCountInfo(StringBuilder sb, int abnId, CourierFolders folders)
        {
            foreach (GenericArmFolder folder in folders.Folders)
            {
                if (!string.IsNullOrEmpty(folder.sqlQueryHotCount))
                {
                    String sql = folder.sqlQueryHotCount
                                 + " AND (DOC_SENDER_ABN_ID=@param1 OR DOC_RECIPIENT_ABN_ID=@param1)";
                    int cnt = DBHelper.executeScalar<int>(sql, abnId);
                    if (cnt > 0)
                    {
                        sb.AppendLine("<img src=\"..\\images\\16x16\\" + folder.iconName + "\"/><font class=small>" +
                                      folder.title + ":" + cnt + "</font> ");
                    }
                }
            }
        }
    }
}
