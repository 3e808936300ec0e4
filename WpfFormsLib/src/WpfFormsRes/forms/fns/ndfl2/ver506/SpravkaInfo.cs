/*
 * Value struct of recipient details read from a PanelLight tree. getSpravkaInfo finds the child
 * panel "ПолучДох" and reads Inn, InnInostr, DataRozhd, Status and Grazhd from its attributes. It
 * reads Fam, Ima and Otch from its "ФИО" child, and KodUd and SerNom from its "УдЛичнФЛ" child. If
 * "ПолучДох" is absent, every field stays null.
 */
using System.Windows.Controls;
using WpfFormsLib.classes.nabivalka.panelext;

namespace WpfFormsRes.forms.fns.ndfl2.ver506
{
	public struct SpravkaInfo
	{
		public string Fam { get; set; }
		public string Ima { get; set; }
		public string Otch { get; set; }
		public string Inn { get; set; }
		public string InnInostr { get; set; }
		public string Status { get; set; }
		public string Grazhd { get; set; }
		public string DataRozhd { get; set; }
		public string SerNom { get; set; }
		public string KodUd { get; set; }

		public static SpravkaInfo getSpravkaInfo(PanelLight spr)
		{
			PanelLight ch = spr.getPanelOwnByTagName("ПолучДох");
			SpravkaInfo si = new SpravkaInfo();
			if (ch != null)
			{
				// fio and u1 are used without null checks, so both children must exist whenever
				// "ПолучДох" does.
				PanelLight u1 = ch.getPanelOwnByTagName("УдЛичнФЛ");
				PanelLight fio = ch.getPanelOwnByTagName("ФИО");
				si.Inn = ch.getAtribValueByTagname("ИННФЛ");
				si.InnInostr = ch.getAtribValueByTagname("ИННИно");
				si.DataRozhd = ch.getAtribValueByTagname("ДатаРожд");
				si.Status = ch.getAtribValueByTagname("Статус");
				si.Grazhd = ch.getAtribValueByTagname("Гражд");
				si.Fam = fio.getAtribValueByTagname("Фамилия");
				si.Ima = fio.getAtribValueByTagname("Имя");
				si.Otch = fio.getAtribValueByTagname("Отчество");
				si.KodUd = u1.getAtribValueByTagname("КодУдЛичн");
				si.SerNom = u1.getAtribValueByTagname("СерНомДок");
			}
			return si;
		}
	}
}
