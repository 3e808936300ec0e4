/*
 * Contract for a form processor: first panel, calc and control passes each returning a list of
 * PanelError, navigation to an error, full info text, loading excluded pages from XML, digit
 * setup, and razdelAdd, razdelCopy, razdelDelete and razdelExclude.
 */
using System.Collections.Generic;
using System.Xml;

namespace WpfFormsLib.forms
{
    public interface IProc2018
    {
        classes.nabivalka.panelext.PanelLight getFirstPanel();
        List<classes.nabivalka.panelext.PanelError> calc();
        List<classes.nabivalka.panelext.PanelError> control();
        void navigateToError(classes.nabivalka.panelext.PanelError pe, string path1, int i);
        string getFullInfo();
        void loadExcludedPagesInfo2018(XmlDocument doc);
        void setFirstTextBoxesRefs2018();
        void setDigits(bool withLetters);
        void razdelAdd();
        void razdelCopy();
        void razdelDelete();
        void razdelExclude(bool pressed);
    }
}
