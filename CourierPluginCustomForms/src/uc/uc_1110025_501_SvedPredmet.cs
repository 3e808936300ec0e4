/*
 * User control for the deal-subject section: a combo box chooses the subject type, and each tab of
 * the cloneable tab control holds an inner goods control whose component states follow that
 * choice. A selection change updates each tab holding such a control, and a newly added tab is
 * updated when it appears.
 */
using System;
using System.Windows.Forms;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.uc
{
    public partial class uc_1110025_501_SvedPredmet : CourierUserControl
    {
        public uc_1110025_501_SvedPredmet()
        {
            InitializeComponent();
        }

        private void dealTypeCB_SelectedIndexChanged( object sender, EventArgs e )
        {
            setInnerUcEnables();
        }

        private void setInnerUcEnables()
        {
            for ( int i = 0; i < courierCloneTabControl_SvedPredmet.TabPages.Count; i++ )
            {
                if ( courierCloneTabControl_SvedPredmet.TabPages[i].Controls.Count == 0 )
                    continue;
                uc_1110025_501_SvedTovar_Inside inner =
                    courierCloneTabControl_SvedPredmet.TabPages[i].Controls[0] as uc_1110025_501_SvedTovar_Inside;
                // True only when the first item is selected; no selection (-1) also gives false.
                if ( inner != null )
                    inner.setComponentsStates( dealTypeCB.SelectedIndex == 0 );
            }
        }

        private Control getControl( string name )
        {
            // Controls[name] returns null when no child has that name.
            return courierCloneTabControl_SvedPredmet.TabPages[ 0 ].Controls[ 0 ].Controls[ 0 ].Controls[ name ];
        }

        private void courierMultitabControls1_SvedPredmet_TabAdded( object sender, EventArgs e )
        {
            (courierCloneTabControl_SvedPredmet.TabPages[courierCloneTabControl_SvedPredmet.TabCount-1].Controls[ 0 ]
             as uc_1110025_501_SvedTovar_Inside).setComponentsStates( dealTypeCB.SelectedIndex == 0 );
        }
    }
}
