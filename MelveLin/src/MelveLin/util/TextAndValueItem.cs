namespace MelveLin.util
{
    /// <summary>
    /// Элемент списка (ComboBox/ListBox): показывает text, хранит value
    /// </summary>
    public class TextAndValueItem
    {
        public string text;
        public string value;

        public TextAndValueItem(string text, string value)
        {
            this.text = text;
            this.value = value;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
