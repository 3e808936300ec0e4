/*
 * Base class for register XML nodes. Subclasses supply the tag and the write logic, and use the
 * two helpers for required or optional attributes.
 */
using System;
using System.Xml;

namespace csv_parser_lib.reestr
{
    public abstract class Uploader
    {
        protected abstract string getTag();

        public virtual void write(XmlTextWriter w) {

        }

        protected void runAtribRequired(XmlTextWriter w, string nm, string val) {
            // A null value becomes an empty string, so a required attribute is always present.
            if(val == null) val = "";
            w.WriteAttributeString(nm, val);
        }

        protected void runAtrib(XmlTextWriter w, string nm, string val) {
            // Blank values leave the attribute out entirely.
            if(String.IsNullOrWhiteSpace(val)) return;
            w.WriteAttributeString(nm, val);
        }
    }
}
