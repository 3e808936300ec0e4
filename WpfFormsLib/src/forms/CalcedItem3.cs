/*
 * Date-picker validation items that plug into the form's calculation pipeline through CalcedItem2.
 * init reads the picker's Check setting once and picks one of three modes: the date may not be
 * later than now, the date may not be earlier than a sibling picker in the same parent panel, or
 * the date is bounded by the field named in the RestrictorMin or RestrictorMax formula. check
 * later applies the chosen mode to the current selection. It returns a warning or error item, or
 * null when the value passes or is incomplete. updateResolve has nothing to wait for, so init must
 * run before check for the mode flags and the field map to be set.
 */
using WpfFormsLib.classes.nabivalka;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.forms;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka.panelext;
using CommonLib.forms;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// Adds nothing to CalcedItem2; it only forwards the constructor arguments.
    /// </summary>
    public class CalcedItem3 : CalcedItem2
    {
        public CalcedItem3(IEditableAtrib t1, FrameworkElement feRoot1, FormProcGeneric proc1, TabControl tab) : base(t1, feRoot1, proc1, tab)
        {
        }
    }

    public class CalcedItemDate : CalcedItem2
    {

        /// <summary>
        /// Check values that select the two fixed modes; the match in init is exact and
        /// case-sensitive.
        /// </summary>
        public const string LESSER_CURRENT = "LESSER_CURRENT";
        public const string BIG_BROTHER = "BigBrother";
        /// <summary>
        /// Mode flags set by init; when both stay false, check compares against the field found
        /// through the restrictor formula.
        /// </summary>
        bool lesser = false;
        bool bigBrother = false;

        public CalcedItemDate(IEditableAtrib t1, FrameworkElement feRoot1, FormProcGeneric proc1 , TabControl tabMain1):base(t1,feRoot1,proc1,tabMain1)
        {

        }


        public override ErrorItem init(CalcType ct)
        {
            // Kept outside the try so the catch can report which formula was being parsed; it
            // stays "---" if the failure comes before a restrictor is read.
            string lastFormula="---";
            try
            {
                if ((tb as WpfFormsLib.classes.DatePicker1).Check == LESSER_CURRENT)
                {
                    lesser = true;
                    return null;
                }

                if ((tb as WpfFormsLib.classes.DatePicker1).Check == BIG_BROTHER)
                {
                    bigBrother = true;
                    return null;
                }

                // RestrictorMin wins: RestrictorMax is only parsed when the minimum formula is
                // blank, and check keeps the same precedence.
                lastFormula = (tb as WpfFormsLib.classes.DatePicker1).RestrictorMin;
                if (!String.IsNullOrWhiteSpace(lastFormula))
                {
                    List<string> listFormulas = getTextBoxesStrings(lastFormula);
                    mapTextBoxes = getMapTextBoxes(listFormulas);
                }
                else
                {
                    lastFormula = (tb as WpfFormsLib.classes.DatePicker1).RestrictorMax;
                    if (!String.IsNullOrWhiteSpace(lastFormula))
                    {
                        List<string> listFormulas = getTextBoxesStrings(lastFormula);
                        mapTextBoxes = getMapTextBoxes(listFormulas);
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                ErrorItem err = getErrorItem(ex, lastFormula, ct);
                return err;
            }
        }

        public override WpfFormsLib.classes.nabivalka.ErrorItem updateResolve()
        {
            // Date items have no formula dependencies to wait for, so they count as resolved at
            // once.
            resolved = true;
            return null;
        }

        public override ErrorItem check()
        {
            DatePicker1 t1 = tb as DatePicker1;

            if (lesser)
            {
                if (!t1.SelectedDate.HasValue)
                    return null;

                // Compares against the current date and time, so a selection of today at midnight
                // passes.
                if (t1.SelectedDate.Value>DateTime.Now)
                {
                    ErrorItem ei = ErrorItem.createWarn(t1, "значение не должно быть больше текущей даты");
                    return ei;
                }
                return null;


            }
            else
                if (bigBrother)
                {
                    DatePicker1 dp = tb as DatePicker1;
                    if (!dp.SelectedDate.HasValue)
                        return null;
                    // The sibling is looked up at check time among the date pickers of the nearest
                    // enclosing PanelMul; exactly one must be found, otherwise an error rather
                    // than a warning is returned.
                    PanelMul pm = PanelMul.getFirstParentPanelMul(dp);
                    List<DatePicker1> list = pm.getDatePickers(dp);
                    if (list.Count==0)
                        return ErrorItem.create(dp,"Не найдено второго datePicker в родительской панели");
                    if (list.Count>1)
                        return ErrorItem.create(dp, "Найдено больше одного datePicker в родительской панели");
                    if (!list[0].SelectedDate.HasValue)
                        return null;
                    // Example: sibling on the 10th and this picker on the 5th of the same month
                    // gives an error; equal dates pass.
                    if (list[0].SelectedDate.Value > dp.SelectedDate.Value)
                    {
                        return ErrorItem.create(dp, "Дата не может быть меньше даты в элементе", list[0]);
                    }
                    return null;

                }
                else
                {
                    DatePicker1 t2 = null;
                    if (mapTextBoxes != null)
                    foreach (IEditableAtrib tb3 in mapTextBoxes.Values)
                    {
                        // Only the first entry of the map is used, even if the formula names
                        // several fields.
                        t2 = tb3 as DatePicker1;
                        break;
                    }


                    // t2 stays null when mapTextBoxes is empty or unset, and no error is then reported.
                    if (t2 == null || !t1.SelectedDate.HasValue || !t2.SelectedDate.HasValue)
                        return null;

                    DateTime d1 = t1.SelectedDate.Value;
                    DateTime d2 = t2.SelectedDate.Value;


                    ErrorItem err = null;
                    // Example with RestrictorMin set: this date on the 3rd and the referenced date
                    // on the 7th gives the warning; the 7th or later passes.
                    if (!String.IsNullOrWhiteSpace(t1.RestrictorMin))
                    {
                        if (d1 < d2)
                            err = ErrorItem.createWarn(t1, "должно содержать дату не меньшую, чем", t2);
                    }
                    else if (!String.IsNullOrWhiteSpace(t1.RestrictorMax))
                    {
                        if (d1 > d2)
                            err = ErrorItem.createWarn(t1, "должно содержать дату не большую, чем", t2);
                    }

                    return err;
                }
        }




    }
 



}
