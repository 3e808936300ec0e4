/*
 * Holds editor settings as auto-properties on top of SettHelper, which is built from the string
 * passed to the constructor.
 */
using CommonLib.util;

namespace WpfFormsEditor.classes
{
	public class SetterEditor : SettHelper
	{
		/// <summary>
		/// timerPeriod is the only property with an initializer and is kept as the string "1000".
		/// The others start at their type defaults: false, 0 or null.
		/// </summary>
		public string timerPeriod { get; set; } = "1000";
		public SetterEditor(string s):base(s)
		{
		}
		public bool IsRunAtStart
		{
			get;
			set;
		}
		public bool IsAtOnce
		{
			get;
			set;
		}
		public bool IsCalcAtStart
		{
			get;
			set;
		}
		public bool IsNboView
		{
			get;
			set;
		}
		public int PerCatIndex
		{
			get;
			set;
		}
		public double win_width
		{
			get;
			set;
		}
		public double col1
		{
			get;
			set;
		}
		public double col2
		{
			get;
			set;
		}
		public string FilenameViewLoad
		{
			get;
			set;
		}
		public bool IsLoadOnView
		{
			get;
			set;
		}
		public string HierarPath
		{
			get;set;
		}
		public string CurRosstat
		{
			get;set;
		}
		public int scroll
		{
			get;set;
		}
		public string rsFormsFilter
		{
			get;
			set;
		}
		public string rsFormsLastUploaded
		{
			get;
			set;
		}
	}
}
