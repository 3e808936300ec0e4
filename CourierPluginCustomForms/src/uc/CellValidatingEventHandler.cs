/*
 * Declares a delegate with the same shape as the DataGridView cell-validating event.
 */
using System;
using System.Windows.Forms;

namespace CourierPluginCustomForms.uc
{
    public delegate void CellValidatingEventHandler(Object sender, DataGridViewCellValidatingEventArgs e);
}
