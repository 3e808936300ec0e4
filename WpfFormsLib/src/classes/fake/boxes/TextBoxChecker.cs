/*
 * Serializable holder for a formula string; ToString adds it to the default type name.
 */
using System;
using System.Windows.Controls;
using WpfFormsEditor.classes;
using WpfFormsLib.forms;
using System.Windows;

namespace WpfFormsLib.classes.fake.boxes {
    [Serializable]
    public class TextBoxChecker : ITextBoxChecker {
        public TextBoxChecker() : base() {
        }

        public string formula { get; set; }
        
        public override string ToString() {
            return base.ToString() + ", frml=" + formula;
        }
    }
}
