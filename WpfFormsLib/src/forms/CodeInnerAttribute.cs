/*
 * Attribute that carries one name string, set through its constructor.
 */
using System;

namespace WpfFormsLib.forms {
    public class CodeInnerAttribute : Attribute {
        public string name;
        public CodeInnerAttribute(string name1) {
            name = name1;
        }
    }
}
