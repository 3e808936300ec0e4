/*
 * Attribute that marks a property as a directory field, carrying a panel title and an optional
 * plugin type.
 */
using System;
using CommonLib.util.check;
using CommonWpfLib.utils.check;

namespace WpfFormsLib.classes.nabivalka.dirs
{
    public class DirAttrib : System.Attribute
    {
        public DirAttrib(Type pl1, string title1)
        {
            this.pl = pl1;
            this.title = title1;
        }

        /// <summary>
        /// The title-only form leaves pl null, so DirGeneric.getPanels builds that property's panel
        /// without a plugin.
        /// </summary>
        public DirAttrib(string title1) : this(null, title1)
        {
            
        }

        public string title { get; set; }
        public Type pl { get; set; }
    }
}
