namespace WpfFormsLib.classes.nabivalka.abn {
    /// <summary>
    /// Логика взаимодействия для WinNavigate2018.xaml
    /// </summary>
    public partial class WinNavigate2018 {
        /// <summary>
        /// Partial class; its other half is generated from the XAML markup.
        /// </summary>
        public WinNavigate2018() {
            // Builds the XAML-declared window tree; controls are null until this runs.
            InitializeComponent();
        }
    }
}
