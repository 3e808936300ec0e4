namespace WpfFormsLib
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public partial class Dictionary1 : ResourceDictionary
    {
        /// <summary>
        /// The resources are filled in by the loader (engineLib.getResource loads the dictionary by its URI),
        /// so construction has nothing to set up.
        /// </summary>
        public Dictionary1()
        {
        }
    }
}
