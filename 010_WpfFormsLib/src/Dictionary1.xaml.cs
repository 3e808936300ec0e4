namespace WpfFormsLib
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public partial class Dictionary1 : ResourceDictionary
    {
        /// <summary>
        /// The dictionary defines no resources, so construction has nothing to set up.
        /// </summary>
        public Dictionary1()
        {
        }
    }
}
