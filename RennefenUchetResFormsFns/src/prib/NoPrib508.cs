/*
 * Supplies the shared form base with a fixed version and file prefix, and hands tag writing for
 * multi-panel elements to the panel itself.
 */
using System.Windows;
using System.Xml;
using CommonLib;
using WpfFormsLib;
using WpfFormsLib.forms;

namespace WpfFormsRes.forms.fns.prib
{
  public class NoPrib508 : generic_nbo
    {
        protected override string getVersForm()
        {
          return "5.08";
        }

        protected override string getFilePrefix()
        {
          return "PRIB_8";
        }

        public override void processTags(XmlTextWriter w, UIElement ui)
      {
        PanelMul panel = ui as PanelMul;
        // Any element that is not a PanelMul gets the base handling; a PanelMul writes its own
        // tags using this form and sbResLog.
        if (panel == null)
          base.processTags(w, ui);
        else
                panel.procTags(w, this, sbResLog, "");
      }
    }
}
