/*
 * Extends a document generator so that, after the base class builds the file and signer XML
 * elements, extra attributes are added to them. The file element gets the correction number and
 * correction file id when set, and the signer element gets a code derived from the abonent's code
 * length, the form's combo selection and an OGRN value.
 */
using System;
using System.Xml;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using MelveLin.util;
using CourierPluginCustomForms.generators;
using System.Windows.Forms;

namespace CourierPluginCustomForms.BS
{
    class UTgen1 : Generator_OPDOCNO_ATTACH
    {
        #region contructor
        public UTgen1(CourierExtDocForm form, CourierDocument document) : base(form, document) { }

        #endregion

        #region get/set for user`s fields

        public string corrNumber
        {
            get;
            set;
        }

        public string idfileCorr
        {
            get;
            set;
        }
        
        public string tel
        {
            get;
            set;
        }

        #endregion
        public override string GenerateIdFile(CourierExtDocForm form)
        {
            return base.GenerateIdFile(form);
        }

        #region генератор тэга Файл

        /// <summary>
        /// The base node is built first, then each correction value is added only when it is not
        /// null, empty or whitespace.
        /// </summary>
        protected override XmlNode generateFileNode(CourierExtDocForm form, XmlDocument xml)
        {

            XmlNode root = base.generateFileNode(form, xml);

            if (!string.IsNullOrWhiteSpace(this.corrNumber)) 
                XmlUtil.setAttrValueIfNull(root, "НомКорр", corrNumber);

            if (!string.IsNullOrWhiteSpace(this.idfileCorr))
                XmlUtil.setAttrValueIfNull(root, "ИдФайлКорр", idfileCorr);

            return root;
        }

        #endregion

        #region генератор тэга подписанта
        protected override System.Xml.XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode root = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);

            bool hasAddWarrant = CourierAbonentNP.isAddOwnWarrantNeeded(CourierEngine.Instance.LocalOrganization, podpisAbnEntry);
            // Any combo entry past the first, or a needed own warrant, counts as a selection.
            bool isNpSelected = ((form.npComboBox).SelectedIndex > 0 || hasAddWarrant);

            string prPodp;
            CourierAbonent npAbonent = Utils.getNpAbonent(form);
            String n = npAbonent.getExtProperty("ExtInfo/OGRN").Trim();
            Boolean nv = !string.IsNullOrWhiteSpace(n);
            // A 10-character code yields "5" or "6" by selection alone; otherwise the selection
            // and a non-blank OGRN pick among "1" to "4", e.g. selected with an OGRN gives "4".
            if (npAbonent.code.Length == 10)
            {
                prPodp = (isNpSelected ? "6" : "5");
            }
            else
            {
                if (isNpSelected)
                    prPodp = (nv ? "4" : "2");
                else
                    prPodp = (nv ? "3" : "1");
            }

            XmlUtil.setAttrValueIfNull(root, "ПрПодп", prPodp);

            return root;
        }
        #endregion

    }
}
