/*
 * Attribute that attaches a settable name string to the target it marks.
 */
using System;

namespace WpfFormsLib.classes.interfaces.loaders
{
    public class LoaderAtrAttribute : Attribute
    {
        public LoaderAtrAttribute(String s)
        {
            Name = s;
        }

        public string Name { get; set; }
    }

}
