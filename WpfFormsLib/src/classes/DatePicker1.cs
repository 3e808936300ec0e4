/*
 * Extends the WPF DatePicker so a form engine can read and write its date as text, validate it and
 * highlight it. Text goes in through setText or setCustomValue, which parse it into SelectedDate.
 * Text comes out through getText, which formats SelectedDate or returns ValueInsteadEmpty when no
 * date is set. check reports a missing required date, and light changes the background. A focus
 * handler calls TextBox1.runShowJsCheckers. The remaining members are plain settable properties
 * that hold form attributes and carry no logic here.
 */
using System.Collections.Generic;
using System.Windows;
using System;
using System.Windows.Controls;
using WpfFormsLib.classes.nabivalka;

namespace WpfFormsLib.classes
{
	public class DatePicker1 : DatePicker, IEditableAtrib, ITagableAttrib, IElement, ICheckAttrib
    {
        

        /// <summary>
        /// IsInnerText starts false. The focus handler is attached here with +=, and attached again
        /// by the Loaded handler.
        /// </summary>
        public DatePicker1()
        {
            IsInnerText = false;
            GotFocus += DatePicker1_GotFocus;
            Loaded += DatePicker1_Loaded;
        }

        private void DatePicker1_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true for handledEventsToo makes the handler run even when an element inside
            // the control has already marked GotFocus as handled.
            AddHandler(UIElement.GotFocusEvent, new RoutedEventHandler(DatePicker1_GotFocus), true);
        }

        private void DatePicker1_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox1.runShowJsCheckers(sender);
        }

        public string listCondiJSOneLine { get; set; }
        public string Ht { get; set; }
        public object getExtraData()
        {
            return null;
        }

        public void setExtraData(object o)
        {
            
        }

        public bool PassExceptDB { get; set; }

        public string TagNameCondi { get; set; }

        public string ReplaceValue { get; set; }

        public string Chain { get; set; }

        public string Format { get; set; }

        public string listCheckers { get; set; }

        public string listCheckersJS { get; set; }

        public string Z { get; set; }

        public string CondiReq { get; set; }

        public bool IsInnerWrap { get; set; }

        /// <summary>
        /// Calced always reads true and Blocked mirrors the disabled state; both setters ignore the
        /// assigned value.
        /// </summary>
        public bool Calced { get { return true; } set { } }
        public bool Blocked { get { return !IsEnabled; } set { } }

        public string RestrictorMin { get; set; }
        public string RestrictorMax { get; set; }


        public string Check { get; set; }


        /// <summary>
        /// Uses the same parsing as setCustomValue, so text that cannot be read clears the date
        /// rather than keeping the old one.
        /// </summary>
        public void setText(string s)
        {
            setCustomValue(s);
        }

        public bool IsEmpty
        {
            get { bool b=(!SelectedDate.HasValue); return b; }

        }

        public List<PanelMul> getParentsList()//возвращает список родительских элементов
        {
            return listParents;
        }
        public void setParentsList(List<PanelMul> list1)//устанавливает список родительских элементов
        {
            listParents = list1;
        }

        public void clearValue()
        {
            SelectedDate = null;
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

        }

        public string Formula { get; set; }

        public string CalcMember {get;set;}

        public string RowNodeName {get;set;}

        public bool IsDup { get; set; }

        public bool FullCell {get;set;}

        public string Ref { get; set; }
        public string RefErrTxt {get;set;}

        public string Id1 { get; set; }

        public string RefErrDescr {get;set;}

        public string regExpInfo {get;set;}

        public string RefErrKod {get;set;}

        public string ValueDefault {get;set;}

        public bool Invisible {get;set;}

        public string RefText {get;set;}

        public string LblName {get;set;}
        public string restr { get; set; }

        public string Descr {get;set;}

        public string StyleName {get;set;}

        private bool ac = false;

        public bool AC {
            get {
                return ac;
            }
            set {
                ac = value;
            }
        }

        /// <summary>
        /// Stays null until setParentsList is called, so getParentsList can return null.
        /// </summary>
        private List<PanelMul> listParents=null;

        public bool CanAC {
            get;
            set;
        }

        public void light(bool en)
        {
            if (en) Background = engineLib.brushPink;
            else Background = engineLib.brushWindow;
        }

        /// <summary>
        /// Returns an error text, or null when the value is acceptable; only the Required rule is
        /// checked here.
        /// </summary>
        public string check()
        {
            if (Required)
            {
                string s = getText();
                // A required field with no date fails this check, whatever ValueInsteadEmpty
                // holds.
                if (!SelectedDate.HasValue || string.IsNullOrWhiteSpace(s)) return "обязательное поле";
            }
            return null;
        }



        public string pattern {get;set;}
        public bool Pass {get;set;}
        public bool Required {get;set;}
        public string formatDate {get;set;}
        private string emp = "";

        public string ValueInsteadEmpty { get { return emp; } set { emp=value; } }

        /// <summary>
        /// With no date this returns ValueInsteadEmpty, which is an empty string by default.
        /// Otherwise the date is formatted with formatDate, or with dd.MM.yyyy when formatDate is
        /// blank, so 5 March 2022 gives 05.03.2022.
        /// </summary>
        public string getText()
        {
            if (!SelectedDate.HasValue) return emp;
            DateTime d = SelectedDate.Value;
            string s;
            if (string.IsNullOrWhiteSpace(formatDate))
            {
                s = d.ToString("dd.MM.yyyy");
            }
            else
            {
                s = d.ToString(formatDate);
            }
            return s;
		}

		public string Id {get;set;}
		public bool IsInnerText {get;set;}
		public string TagName {get;set;}
        /// <summary>
        /// Checks only the shape: three parts split on '.', a day and a month of at most two
        /// characters each, and a year of exactly four. Digits are not checked, so "ab.c.2022"
        /// passes here and fails later in int.Parse.
        /// </summary>
        private bool isDotedDate(string s)//д.б. формат дд.мм.гггг
        {
            string[] aa = s.Split('.');
            if (aa.Length != 3) return false;
            if (aa[0].Length > 2 || aa[1].Length > 2 || aa[2].Length != 4) return false;
            return true;
        }
        public void setCustomValue(string val)
        {
            
            // When the culture's short date pattern is exactly yyyy-MM-dd, a dotted text is read
            // by hand as day, month, year, whatever the culture would make of it. For example,
            // "5.3.2022" gives 5 March 2022.
            if (System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Equals("yyyy-MM-dd") && isDotedDate(val))
            {
                string[] aa = val.Split('.');
                
                // A non-numeric part (FormatException) or an impossible date such as 31.02.2022
                // (ArgumentOutOfRangeException) clears the date instead of letting the exception
                // escape.
                try{
                DateTime d = new DateTime(int.Parse(aa[2]), int.Parse(aa[1]), int.Parse(aa[0]));
                SelectedDate = d;
                        }catch (Exception){
                SelectedDate = null;
                }

            }
            else
            {
                DateTime d;

                // Any other text is parsed with the current culture. Text that does not parse,
                // including null or empty text, clears the date.
                if (DateTime.TryParse(val, out d))
                {
                    SelectedDate = d;
                }
                else
                {
                    SelectedDate = null;
                }
            }
        }
    }
}
