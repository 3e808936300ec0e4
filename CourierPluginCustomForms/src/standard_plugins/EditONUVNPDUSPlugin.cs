/*
 * Edit plugin registered through CourierDocPlugin that reuses the base FNS
 * document-with-attachments editor. In init, after the base defaults are applied, it sets only the
 * document type, the form code and the format version.
 */
using System.Collections.Generic;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using Courier.NET.standard_actions;
using System.Windows.Forms;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;

namespace CourierPluginCustomForms.standard_plugins
{
    [CourierDocPlugin]
    public class EditONUVNPDUSPlugin : EditFNSDocWithAttachesPlugin
    {
       public CourierDocument TrebDocument;

       protected override void init()
       {
          base.init();
          docType = "UT229";
          code = "1125045";
          version = "5.01";
       }

       public List<MemoryFile> beforeFrmAtts = new List<MemoryFile>();
    }
}
