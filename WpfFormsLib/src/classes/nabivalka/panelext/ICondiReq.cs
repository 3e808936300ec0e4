using System.Collections.Generic;

namespace WpfFormsLib.classes.nabivalka.panelext
{
    //Атрибуты, связанные с требованиями и принуждениями : свойства формул Требование необходимости заполнить и Формула необходимости принуждения заполнить
    
    public interface ICondiReq
    {

        /// <summary>
        /// Requirement and enforcement formulas for a field and the panel it belongs to.
        /// </summary>
        string TagName { get; set; }

        string CondiReq { get; set; }

        string Check { get; set; }

        bool Required { get; set; }

        PanelLight Parent { get; set; }

        string FormulaOpenCR { get; set; }

        List<WpfFormsLib.classes.fake.boxes.ITextBoxChecker> listCondiJS { get; set; }

        List<WpfFormsLib.classes.fake.boxes.ITextBoxChecker> listCheckersJS { get; set; }
    }
}
