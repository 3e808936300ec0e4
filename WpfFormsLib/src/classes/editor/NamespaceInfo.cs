namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// One namespace declaration as edited in PanelOneNamespace.
    /// </summary>
    public class NamespaceInfo
    {

		/** свойство, определяющее префикс, связанный с неймспэйсом */
		public string prefix { get; set; }

		/** значение неймспейса */
		public string value { get; set; }

		/** значение нацменьшинства, если определено*/
		public string trans { get; set; }

		public override string ToString()
		{
			return this.prefix + "; " + this.value;
		}
	}
}
