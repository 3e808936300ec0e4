/*
 * Default form processor with no behaviour of its own; everything comes from FormProcGeneric.
 */
using WpfFormsLib.classes.nabivalka;
using System.Windows;
using WpfFormsLib.classes;
using System.Windows.Controls;
using CommonLib;
using WpfFormsLib.forms;
using WpfFormsLib.classes.nabivalka.panelext;

namespace WpfFormsLib.forms
{
    public class FormProcDefault : FormProcGeneric
    {
        public FormProcDefault():base()
        { 
        
        }
    }
}
