/*
 * Attribute that keeps the ICheckPlugin passed to its constructor in a private field.
 */
using System;
using CommonLib.util.check;
using CommonWpfLib.utils.check;

namespace WpfFormsLib.classes.nabivalka.dirs
{
    public class DirAtrib2 : System.Attribute
    {
        ICheckPlugin pl;

        public DirAtrib2(ICheckPlugin pl1)
        {
            pl = pl1;
        }
    }
}
