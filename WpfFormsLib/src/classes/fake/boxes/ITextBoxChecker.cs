namespace WpfFormsLib.classes.fake.boxes
{
    //Что-то, что умеет себя прочекать. Например,TextBoxWithAC.

    public interface ITextBoxChecker
    {
        /// <summary>
        /// Formula the box checks itself against.
        /// </summary>
        string formula { get; set; }
    }
}
