/*
 * Shows one title string in one of two text blocks, horizontal or vertical. The Horizon flag is
 * read only when Title is set, so changing Horizon later does not move a title already shown until
 * Title is assigned again.
 */
using System.Windows;
using WpfFormsLib;
using System.Windows.Controls;

namespace ValmeVex.compo
{
    /// <summary>
    /// Interaction logic for PanelOrganize.xaml
    /// </summary>
    public partial class PanelOrganize : UserControl
    {
        private string title;
        public PanelOrganize()
        {
            InitializeComponent();
            // Horizon has to be set before Title, because the Title setter reads it to choose
            // tbHor or tbVer.
            Horizon = true;
            Title = "title";
        }

        private bool ag;

        public bool Horizon
        {
            set
            {
                ag=value;
            }
            get
            {
                return ag;
            }
        }

        public string Title
        {
            set
            {
                title = value;
                // Only the chosen block receives the text and becomes visible. The other block is
                // collapsed and keeps whatever text it had before.
                if (Horizon)
                {
                    tbHor.Text = title;
                    tbHor.Visibility=Visibility.Visible;
                    tbVer.Visibility=Visibility.Collapsed;
                }
                else
                {
                    tbVer.Text = title;
                    tbVer.Visibility=Visibility.Visible;
                    tbHor.Visibility=Visibility.Collapsed;
                }
            }
            get
            {
                return title;
            }
        }
    }
}
