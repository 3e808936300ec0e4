/*
 * Settings dialog for a reconciliation-server abonent, built on EditAbonentForm. It fixes the
 * abonent type and adds a clickable portal link whose address is read from the SverkaParams
 * settings.
 */
using System;
using System.Windows.Forms;

using MelveLin.engine;
using Courier.NET.engine;
using MelveLin.util;
using CourierPluginSverka.plugins;
using Courier.NET.DB;
using Courier.NET;

namespace CourierPluginSverka
{
    /// <summary>
    /// Диалог редактирования настроек абонента сервера сверки
    /// </summary>
    public partial class SverkaServerForm : EditAbonentForm
    {
        string portalUrl = "";

        public SverkaServerForm()
        {
            // While plugins are loading, the constructor stops before InitializeComponent, so no
            // controls are created and the portal setting is not read.
            if (GenericPluginsManager.pluginsLoadingInProgress)
                return;

            InitializeComponent();
            portalUrl = CourierEngine.Instance.getSetting("SverkaParams", "SOEDHTTPPortalURL", "").Trim();
            // The prefix is 20 characters long, which matches the designer's link area starting at
            // 20, so only the URL part is clickable.
            PortalLinkLabel.Text = "Обмен через портал: " + portalUrl;
        }

        public override string AbnType
        {
            get { return "СверкаСервер"; }
            // Assignments are ignored, so the type is always СверкаСервер.
            set { }
        }

        private void PortalLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GenericArmEngine.viewInShell(portalUrl, false);
        }
    }
}
