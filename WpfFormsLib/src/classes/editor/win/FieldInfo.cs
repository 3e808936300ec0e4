/*
 * Holds seven independent string values, each exposed as a read-write property over its own
 * private backing field, with no logic linking one value to another.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonLib;
using MelveLin;
using CommonWpfLib;

namespace WpfFormsLib.classes.editor.win {
    /// <summary>
    /// Setters store whatever they receive, including null or empty strings, and getters return it
    /// unchanged; no defaults are assigned, so every property reads null until it is set.
    /// </summary>
    public class FieldInfo {
        private String tagAttribue;
        public String TagName {
            get { return this.tagAttribue; }
            set { this.tagAttribue = value; }
        }

        private String razdelAttribue;
        public String Razdel {
            get { return razdelAttribue; }
            set { razdelAttribue = value; }
        }

        private String formulaAttribue;
        public String Formula {
            get { return formulaAttribue; }
            set { formulaAttribue = value; }
        }

        private String checkAttribue;
        public String Check {
            get { return checkAttribue; }
            set { checkAttribue = value; }
        }

        private String condiReqAttribue;
        public String CondiReq {
            get { return condiReqAttribue; }
            set { condiReqAttribue = value; }
        }

        private String type1Attribue;
        public String Type1 {
            get { return type1Attribue; }
            set { type1Attribue = value; }
        }

        private String checkersAttribue;
        /// <summary>
        /// Checkers and Check are separate fields, so setting one leaves the other unchanged.
        /// </summary>
        public String Checkers {
            get { return checkersAttribue; }
            set { checkersAttribue = value; }
        }
    }
}
