/*
 * Declares an empty class implementing IRefCorrector, with no members of its own.
 */
using CommonLib;
using WpfFormsLib.classes;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.refplugins
{
    public class RefCorrectorClassif : IRefCorrector
    {

    }
}
