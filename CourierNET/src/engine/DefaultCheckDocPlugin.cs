/*
 * Fallback format-check plugin: both check overloads show a message that no check exists for this
 * document and report success, and checkRoute also always succeeds.
 */
using Courier.NET.DB;
using System.Collections.Generic;
using com.rennefen.mns.formatchecker.intf;
using System.Windows.Forms;

namespace Courier.NET.engine
{
    public class DefaultCheckDocPlugin : GenericDocPlugin, ICheckDocPlugin
    {
        public CourierAttachment incorrectAttachment { get; set; }

        protected List<IMNSFormatError> errors;

        public virtual bool check() {
            MessageBox.Show("Для данного документа проверка не предусмотрена!");

            return true;
        }

        public virtual bool check(byte[] content) {
            MessageBox.Show("Для данного документа проверка не предусмотрена!");

            return true;
        }

        /// <summary>
        /// Nothing in this class assigns errors, so this returns null unless a subclass fills the
        /// list.
        /// </summary>
        public virtual List<IMNSFormatError> getErrorList() {
            return errors;
        }

        public virtual bool checkRoute() {
            return true;
        }
    }
}
