namespace WpfFormsLib.classes.fake
{
    /// <summary>
    /// A designer placeholder field with its check and formula settings: what AttribFakeGeneric and
    /// TextBlockFake share. Its properties (with ITagableAttrib's) are the ones a fake saves as XML attributes.
    /// </summary>
    public interface IFakeAttrib : IFake, ICheckAttrib
    {
    }
}
