/*
 * A tab header that shows a caption in tb1 and marks an excluded tab with a maroon ellipse. For
 * root or block tabs it also colors the caption and shows part of the tab's Tag in tb2.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Логика взаимодействия для PanelEditTabHeader.xaml
    /// </summary>
    public partial class PanelEditTabHeader : UserControl
    {
        public PanelEditTabHeader()
        {
            InitializeComponent();
        }


        public string Text
        {
            get
            {
                return tb1.Text;
            }
            set
            {
                tb1.Text = value;
            }
        }

		public static PanelEditTabHeader createTabHeader(string s)
		{
			PanelEditTabHeader p1 = new PanelEditTabHeader();
			p1.Text = s;
			return p1;
		}

		private bool excl;
		public bool Excluded {
			get
			{
				return excl;
			}
			set
			{
				excl = value;
				ellipse1.Fill = excl ? Brushes.Maroon : Brushes.Transparent;
			}
		}

		/// <summary>
		/// Requires ti.Tag to be a string with at least one underscore. tb2 gets the second
		/// segment, so a Tag of "a_B_c" shows "B".
		/// </summary>
		public void setBlock(bool b, System.Windows.Controls.TabItem ti)
		{
			
			IsBlock = b;
			if (b)
			{
				string s1 = ti.Tag as string;
				string[] ss = s1.Split('_');
				tb2.Text = ss[1];
			}
		}

		public void setRoot(bool b, System.Windows.Controls.TabItem ti)
		{			
			IsRoot = b;
			if (b)
			{
				string s1 = ti.Tag as string;
				string[] ss = s1.Split('_');
				tb2.Text = ss[1];
			}
		}

		
		private bool root;
		/// <summary>
		/// IsRoot and IsBlock both set tb1.Foreground, so whichever setter runs last decides the
		/// color, and clearing either one turns it black.
		/// </summary>
		private bool IsRoot
		{
			get
			{
				return root;
			}
			set
			{
				root = value;
				if (root) tb1.Foreground = Brushes.Red;
				else tb1.Foreground = Brushes.Black;
			}
		}

		private bool blo = false;
		private bool IsBlock
		{
			get
			{
				return blo;
			}
			set
			{
				blo = value;
				if (blo) tb1.Foreground = Brushes.Blue;
				else tb1.Foreground = Brushes.Black;
			}
		}
		
    }
}
