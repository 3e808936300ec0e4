/*
 * Static setup helpers: one fills a combo box with year strings, the other makes a window
 * non-resizable.
 */
using System;
using Courier.NET.VisualComponents;
using System.Windows.Forms;
using MelveLin.util;

namespace CourierPluginCustomForms.SR
{
    public class srUtil
    {
        public static void Fill2000(CourierComboBox cb, Boolean req, int min = 2000)
        {
                cb.Required = req;
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.IsExternalXMLAttr = true;
                cb.Items.Clear();
                // The upper bound is exclusive, so with the default min of 2000 the list holds
                // "2000" through "2049", 50 items in all. A min of 2050 or more leaves the list
                // empty.
                for (int i = min; i < 2050; i++ )
                {
                    cb.Items.Add(i.ToString());
                }            
        }

       public static void setFormValues(Form f)
       {
           f.MaximizeBox = false;
           f.FormBorderStyle = FormBorderStyle.FixedSingle;
       }

    }
}
