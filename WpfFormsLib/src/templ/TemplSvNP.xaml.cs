/*
 * Code-behind that fills the control's name text boxes from an Abonent, choosing which fields by
 * isUl.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WpfFormsLib.classes;


namespace WpfFormsLib.templ {
    /// <summary>
    /// Логика взаимодействия для UcSvNP.xaml
    /// </summary>
    public partial class UcSvNP : UserControl {

        public UcSvNP() {
            InitializeComponent();
        }

        public void setData(Abonent a) {
            // Only one group is written; the other group's boxes keep whatever text they already
            // had.
            if (a.isUl()) {
                naimOrg.Text = a.NaimOrg;
            } else {
                fam.Text = a.Fam;
                ima.Text = a.Ima;
                otch.Text = a.Otch;
            }
        }
    }
}
