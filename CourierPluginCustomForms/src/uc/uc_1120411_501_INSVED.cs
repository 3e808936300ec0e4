/*
 * Defines a user control whose constructor only builds the designer-laid input fields, each mapped
 * to an external XML attribute.
 */
using System.Windows.Forms;

using Courier.NET;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.uc
{
    public partial class uc_1120411_501_INSVED : CourierUserControl
    {
        #region Constructor

        public uc_1120411_501_INSVED()
        {
            InitializeComponent();
        }

        #endregion
    }
}
