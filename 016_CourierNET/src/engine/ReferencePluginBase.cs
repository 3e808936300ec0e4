using System.Windows.Forms;
using Courier.NET.DB;

namespace Courier.NET.engine
{
    public abstract class ReferencePluginBase : IReferencePlugin
    {
        protected ReferenceForm form;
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
        public abstract bool customCheckEntry(CourierRefEntry entry, out string errorMessage);
        public abstract void highlightItem(ListViewItem item, CourierRefEntry entry);
        public virtual ReferenceEntryForm createReferenceEntryForm()
        {
            // Null means no custom entry form is provided by this plugin.
            return null;
        }
    }
}
