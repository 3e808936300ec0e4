/*
 * Adds table export to the generic form: a PanelMulPfr is written row by row, and every other
 * element goes through the base serializer.
 */
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes;


namespace WpfFormsLib.forms
{
    /// <summary>
    /// Элемент типа header: 'name="titul"'
    /// панели: name+="pan1??, где ?? данные строки
    /// 
    /// R101
    /// 
    /// 
    /// </summary>
    public abstract class generic_pfr_tabler : FormProcGeneric
    {









        public override void processTags(System.Xml.XmlTextWriter w, UIElement ui)
        {

            if (ui is PanelMulPfr)
            {

                drawPfrTable(w, ui as PanelMulPfr);
                return;
            }
            base.processTags(w, ui);
        }

        /// <summary>
        /// The panel's Child is treated as a Grid. For each row in sorted order, an element named
        /// by the row's getWrap is opened, the row's elements are written with processOneElem, and
        /// the element is closed.
        /// </summary>
        private void drawPfrTable(System.Xml.XmlTextWriter w, PanelMulPfr pfr)
        {
            Grid g = pfr.Child as Grid;
            var map = CommonWpfLib.utils.CommonHelper.getMapOfRowsSorted(g);
            for (int i = 0; i < map.Count; i++)
            {
                RowPfr rowPfr = new RowPfr(map[i], pfr);

                string mainTag = rowPfr.getWrap();

                w.WriteStartElement(mainTag);
                var list = rowPfr.getList();
                foreach (var ui2 in list)
                {
                    this.processOneElem(w, ui2);
                }
                w.WriteEndElement();
            }

        }




















    }
}
