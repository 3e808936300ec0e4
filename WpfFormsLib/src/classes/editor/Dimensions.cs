using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor
{
    //Используется на панели Размерностей. Старый класс ?

    public enum Dimensions
    {
        /// <summary>
        /// Scalar, one dimension vertical or horizontal, or two dimensions.
        /// </summary>
        None, Scalar, Dim1Vert, Dim1Hor, Dim2
    }
}
