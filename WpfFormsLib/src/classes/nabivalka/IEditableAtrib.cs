/*
 * Extends ITagableAttrib with extra-data access, value clearing and an emptiness test, a PanelMul
 * parent list that is set and read back, checker and condition strings, and Calced, Blocked,
 * ReplaceValue and TagNameCondi.
 */
using System.Collections.Generic;

namespace WpfFormsLib.classes.nabivalka
{
    public interface IEditableAtrib : ITagableAttrib
    {
        object getExtraData();
        void setExtraData(object o);
        void clearValue();
        bool IsEmpty { get; }

        void setParentsList(List<PanelMul> list);

        string listCheckers { get; set; }
        string listCheckersJS { get; set; }
        string listCondiJSOneLine { get; set; }

        List<PanelMul> getParentsList();

        bool Calced { get; set; }
        bool Blocked { get; set; }
        string ReplaceValue { get; set; }
        string TagNameCondi { get; set; }
    }
}
