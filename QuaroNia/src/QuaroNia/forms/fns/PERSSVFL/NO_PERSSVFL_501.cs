/*
 * Maps person data between a hierarchical form panel and plain records. Reading takes the ИННФЛ
 * attribute and the surname, first name and patronymic attributes of the nested ФИО panel into a
 * SpravkaInfo. Writing puts an EmploItem's values back into those same tags. The base class calls
 * these overrides, and this class supplies the section tag and the hierarchy list.
 */
using System.Collections.Generic;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.forms;
using WpfFormsRes.forms.fns.ndfl2.ver506;

namespace QuaroNia.forms.fns.PERSSVFL
{
    public class NO_PERSSVFL_501 : proc2018_hierar_fl
    {
        protected override WpfFormsRes.forms.fns.ndfl2.ver506.SpravkaInfo getSpravkaInfo(WpfFormsLib.classes.nabivalka.panelext.PanelLight light)
        {
            WpfFormsLib.classes.nabivalka.panelext.PanelLight spr = light;
            SpravkaInfo si = new SpravkaInfo();
            // A null panel gives back an empty SpravkaInfo instead of stopping the caller.
            if (spr != null)
            {
                PanelLight fio = spr.getPanelOwnByTagName("ФИО");

                si.Inn = spr.getAtribValueByTagname("ИННФЛ");
                si.Fam = fio.getAtribValueByTagname("Фамилия");
                si.Ima = fio.getAtribValueByTagname("Имя");
                si.Otch = fio.getAtribValueByTagname("Отчество");
            }
            return si;
        }
        protected override string getTagNameOfSpravkaRazdel()
        {
            return ("ПерсСвФЛ");
        }
        protected override List<WpfFormsLib.classes.nabivalka.panelext.PanelHierar> getEnumeratedHierarhs()
        {
            // Needs hierarMain to have at least one child hierarchy; the list returned is the
            // children of that first child.
            return hierarMain.listChildHierarhs[0].listChildHierarhs;
        }
        protected override void setDataToSpravka(WpfFormsLib.classes.nabivalka.panelext.PanelLight spravka0, WpfFormsLib.classes.nabivalka.abn.EmploItem ei)
        {
            PanelLight fio = spravka0.getPanelOwnByTagName("ФИО");
            // Uses the same tags that getSpravkaInfo reads, so a written panel reads back into
            // equal values.
            spravka0.setAtrValueByTag("ИННФЛ", ei.Inn);
            fio.setAtrValueByTag("Фамилия", ei.Fam);
            fio.setAtrValueByTag("Имя", ei.Ima);
            fio.setAtrValueByTag("Отчество", ei.Otch);
        }
    }

}
