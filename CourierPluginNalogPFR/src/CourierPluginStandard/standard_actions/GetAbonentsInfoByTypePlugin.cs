/*
 * Reuses the inherited abonent-list action with two settings fixed before base.execute runs: the
 * abonent type becomes the local organization's own type and the page comes from
 * abonents_info_abntype.htm.
 */
using Courier.NET.engine;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using MelveLin.util;
using CourierNETLib.Utils;
using MelveLin.engine;
using System.Security.Cryptography.X509Certificates;
using MelveLin.DB;
using Courier.NET.DB;
using Courier.NET.GUI;

namespace CourierPluginStandard.standard_actions {
    /// <summary>
    /// Плагин получения списка организаций заданного типа.
    /// Использует особую версию страницы для задачи такого типа.
    /// </summary>
    [PluginAttribute]
    public class GetAbonentsInfoByTypePlugin : CourierPluginNalogPFR.standard_actions.GetAbonentsInfoPlugin
    {
        public override bool execute(CourierEngine engine, string parameter)

        {
            currAbnType = CourierEngine.Instance.LocalOrganization.type;
            pagename = "abonents_info_abntype.htm";
            return base.execute(engine, parameter);
        }

        /// <summary>
        /// Returns the builder unchanged, so nothing is added to the page for the user's own
        /// organizations.
        /// </summary>
        protected override StringBuilder renderMyOrgs(CourierEngine engine, StringBuilder sb1)
        {
            return sb1;
        }
    }


}
