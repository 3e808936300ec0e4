/*
 * A WPF window whose button reports acceptance back to the code that opened it.
 */
namespace ValmeVex.forms {
    
    
    /// <summary>
    /// WinIsManager
    /// </summary>
    public partial class WinIsManager : System.Windows.Window {
        
        /// <summary>
        /// WinIsManager
        /// </summary>
        public WinIsManager() {
            this.InitializeComponent();
        }
		
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Setting this closes a window opened by ShowDialog, which then returns true, and
            // throws if the window was opened by Show.
            DialogResult = true;            
        }
    }
}
