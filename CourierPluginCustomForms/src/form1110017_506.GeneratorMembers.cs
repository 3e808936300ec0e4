using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms
{
    /// <summary>
    /// The 5.06 customs application as far as its generator (Generator_ZVLRPOK in generators/PodUvFLGenerator.cs)
    /// reaches into it; the rest of this older version (form1110017_506.cs, no designer) stays out of the build.
    /// Abstract while only this part is built, so the plugin manager does not register it as a form.
    /// </summary>
    public abstract partial class form1110017_506 : CourierExtDocForm
    {
        public CourierCheckBox ifAccountantSignNeed;
    }
}
