namespace WpfFormsLib.classes.editor
{
    /** хранение пары сопоставленных элементов Xsd-документа и Xml Grid-документа*/
    public class PairXpath
    {
        /// <summary>
        /// The path of the matched element in the Grid document.
        /// </summary>
        public string GridPath { get; set; }

        public string XsdPath { get; set; }

        public NodeInfo NodeInfo1 { get; set; }
    }
}
