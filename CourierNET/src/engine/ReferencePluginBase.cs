using System.Collections.Generic;
using System.Windows.Forms;
using Courier.NET.DB;
using MelveLin.GUI;

namespace Courier.NET.engine
{
    public abstract class ReferencePluginBase : IReferencePlugin
    {
        protected ReferenceForm form;
        /// <summary>Кнопки плагина на панели инструментов окна справочника (заполняются в init).</summary>
        protected internal List<ReferenceToolbarButton> CustomButtons = new List<ReferenceToolbarButton>();
        public virtual void init( ReferenceForm form )
        {
            this.form = form;
        }
        /// <summary>
        /// By default every entry is shown; subclasses override to filter items.
        /// </summary>
        public virtual bool isItemNeeded(ListViewItem item, CourierRefEntry entry)
        {
            return true;
        }
        /// <summary>
        /// By default every entry passes the check.
        /// </summary>
        public virtual bool customCheckEntry(CourierRefEntry entry, out string errorMessage)
        {
            errorMessage = "";
            return true;
        }
        /// <summary>
        /// By default items are shown as they are.
        /// </summary>
        public virtual void highlightItem(ListViewItem item, CourierRefEntry entry)
        {
        }
        public virtual ReferenceEntryForm createReferenceEntryForm()
        {
            // Null means no custom entry form is provided by this plugin.
            return null;
        }
    }
}
