/*
 * Editor-side placeholder for a form attribute. It is a small Border whose border color and
 * background show the attribute's state, and it can build the real runtime control and save or
 * load itself as XML. getElement asks the subclass for a bare control through getElem. It copies
 * the common properties (those of IFakeAttrib and ITagableAttrib) onto that control by reflection,
 * then the subclass's extra properties, then applies text box and style settings and wraps
 * reference and barcode controls. writeXml and initFromXml use the same common-property list, and
 * writeInnerContent and loadInnerContent handle the extra attributes and the three checker lists
 * under matching element names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using System.Xml.Serialization;
using CommonLib.util;
using WpfFormsLib;
using WpfFormsLib.classes;
using WpfFormsLib.classes.fake;
using CommonLib;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.forms;

namespace WpfFormsEditor.classes
{
	public abstract class AttribFakeGeneric : Border, IFakeAttrib, IFake, IElement, ICheckAttrib
	{


		/// <summary>
		/// Created only when engineLib.isEditor is set; while it is null, getInactiveBrush1 returns
		/// the plain color brush instead.
		/// </summary>
		VisualBrush visBrush = null;
		TextBlock visBrushTextBlock;
		Grid visBrushGrid;
		Grid gridInnerWrapFlag;
		Rectangle rectInnerText;

		public const string BTN_REF_TAG = "btn1_ref";

		/// <summary>
		/// The three lists are filled from "checkers/checker", "checkers_js/checker" and "cr/j"
		/// nodes and written back under the same names; loading appends to them.
		/// </summary>
		public List<ITextBoxChecker> listCheckers = new List<ITextBoxChecker>();
		public List<ITextBoxChecker> listJSCheckers = new List<ITextBoxChecker>();
		public List<ITextBoxChecker> listJSCondi = new List<ITextBoxChecker>();


        public string Ht { get; set; } // height

        /// <summary>
        /// Wired in the constructor; on a double click it shows the sender's type name.
        /// </summary>
        void AttribFakeGeneric_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                MessageBox.Show("double1 " + sender.GetType().Name);
            }
        }

		public override string ToString()
		{
			return base.ToString() + " tag: " + TagName;
		}


        public string MyType
		{
			get
			{
				return this.GetType().Name;
			}
		}

	


		/// <summary>
		/// B is the alpha of the three state brushes below, and B1 is the channel value of the dark
		/// gray.
		/// </summary>
		const byte B = 128;
		const byte B1 = 20;
		public string Chain { get; set; }

		public bool PassExceptDB { get; set; }


		/// <summary>
		/// getElement splits this on ',' and looks up each piece as a property name. Pieces that
		/// carry '|' text match no property and are skipped, so in the base list only
		/// "TagNameCondi" gets copied.
		/// </summary>
		public virtual string getExtraPropsList()
		{
			// Для справочников не дает ставить автоматически возможность сбрасывать автокальк (т.е. не дает
			// поставить всем справочникам CanAC при запуске набивалки)
			// Через палочку значение которое будет заменено если
			return "IsAlwaysAC|Для справочников не дает ставить автоматически возможность сбрасывать автокальк (т.е. не дает поставить всем справочникам CanAC при запуске набивалки),ReplaceValue|Через палочку значение которое будет заменено и на какое если не в базу,TagNameCondi";
		}

		public string ReplaceValue { get; set; }


		public string TagNameCondi { get; set; }
	


		public bool IsAlwaysAC { get; set; }

		public string Z { get; set; }

		public bool IsInnerWrap { get; set; }

		public string CondiReq { get; set; }

		public string Check { get; set; }

		public string Formula { get; set; }

		/// <summary>
		/// Does nothing until createVisBrush has run; refreshes the state color, the caption and
		/// the two flag markers.
		/// </summary>
		void visBrushUpdate(Brush b, string s)
		{
			if (visBrushGrid == null || visBrushTextBlock == null) return;

			visBrushGrid.Background = b;
			visBrushTextBlock.Text = s;
			if (IsInnerWrap) gridInnerWrapFlag.Visibility = Visibility.Visible; else gridInnerWrapFlag.Visibility = Visibility.Hidden;
			if (IsInnerText) rectInnerText.Visibility = Visibility.Visible; else rectInnerText.Visibility = Visibility.Hidden;

			
		}


		/// <summary>
		/// Builds a 1000x1000 grid drawn unstretched from the top-left, so the small Border shows
		/// only its corner: the red wrap flag, the yellow text bar and the caption.
		/// </summary>
		public void createVisBrush()
		{
			visBrush = new VisualBrush();
			visBrush.Stretch = Stretch.None;
			visBrush.AlignmentX = AlignmentX.Left;
			visBrush.AlignmentY = AlignmentY.Top;

			visBrushGrid = new Grid();
			visBrushGrid.Width = 1000;
			visBrushGrid.Height = 1000;

			visBrushTextBlock = new TextBlock();

			WrapPanel wr = new WrapPanel();

		
		

			gridInnerWrapFlag = new Grid() { Width = 7, Height = 7, Background = Brushes.Red, Margin = new Thickness(2, 0, 2, 0), ToolTip = "IsInnerWrap=true", Visibility = Visibility.Hidden };
			rectInnerText = new Rectangle() { Fill = Brushes.Yellow, Width = 8, Height = 4, Margin = new Thickness(2, 0, 2, 0), Visibility = Visibility.Hidden };

			wr.Children.Add(gridInnerWrapFlag);
			wr.Children.Add(rectInnerText);
			wr.Children.Add(visBrushTextBlock);
			visBrushGrid.Children.Add(wr);

			visBrush.Visual = visBrushGrid;
		}

		/// <summary>
		/// Example: Id "5", TagName "sum", Formula set, Ref set gives "5/sum/F/-&gt;". With no Ref
		/// it gives "5/sum/F/". For a TextBoxFake with Descr "1", the result is wrapped as "( ...
		/// )".
		/// </summary>
		protected virtual string getTextovkaForFakeAtrib()
		{
			var s = string.Format("{0}/{1}", Id, TagName);
			if (!string.IsNullOrWhiteSpace(Formula)) s += "/F";
            var ref_ = "";
			if (!string.IsNullOrWhiteSpace(Ref)) ref_ = "->";

			s = s + "/" + ref_;
			if (this is TextBoxFake && Descr == "1")
			{
                s = "( " + s + " )";

            }



			return s;
		}

	
		/// <summary>
		/// A true argument selects yellow, and false selects the subclass's inactive brush. In the
		/// editor, the chosen color is painted into the VisualBrush together with the caption, and
		/// that VisualBrush is returned.
		/// </summary>
		Brush getInactiveBrush1(bool active)
		{
			

            Brush b;
			if (active) b = brSolidYellow; else b = getInactiveBrush();

			engineLib.brCount++;
			if (visBrush == null) return b;


			var s = getTextovkaForFakeAtrib();
			visBrushUpdate(b, s);
			return visBrush;


		}


		/// <summary>
		/// Subclasses return the bare runtime control, which must implement IElement and
		/// ITagableAttrib because getElement casts it to both.
		/// </summary>
		protected abstract FrameworkElement getElem(FormProcGeneric proc);

		public FrameworkElement getElement(FormProcGeneric proc)
		{
			var elem = getElem(proc);


            // ExchangeProps runs non-silent here, so it throws if the control lacks any common
            // property.
            var aaaAll =					getCommonPropsAsStrings();


			ExchangeProps(aaaAll, elem, this);

			if ((((IElement)elem)).Invisible) elem.Visibility = Visibility.Hidden;


			if (elem is TextBox)
			{
				var tb = elem as TextBox;

                    if (!string.IsNullOrWhiteSpace(ValueDefault))
                    {
                        tb.Text = ValueDefault;
                    }

				if (elem is WpfFormsLib.classes.TextBox1)
				{
					var tb1 = (TextBox1)elem;

				// Example: Ht "60" gives a fixed height of 60 with wrapping and a vertical
				// scrollbar. Text that is not an integer makes int.Parse throw.
				if (tb1.Ht != null)
				{
					var d = int.Parse(tb1.Ht);
					tb1.Height = d;
					tb1.TextWrapping = TextWrapping.Wrap;
					tb1.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

				}

				}


				// The up/down settings are applied here, which is why the extras loop below skips
				// IsUpDown and UpDownInc.
				if (this is TextBoxFake && ((TextBoxFake)this).IsUpDown	)
				{
					((TextBox1)(object)elem).setUpDownInc(((TextBoxFake)this).UpDownInc);
				}





			}

			
			var extrs = getExtraPropsList();
			if (!string.IsNullOrWhiteSpace(extrs))
			{
				var ss = extrs.Split(new[] { ',' });
				foreach (var s in ss)
				{
					if (s.Equals("IsUpDown") || s.Equals("UpDownInc"))
					{
						continue;
					}



						// A value is copied only when both this object and the control have a
						// property with exactly this name; otherwise the piece is skipped
						// silently.
						var pinfo1 = this.GetType().GetProperty(s);
					if (pinfo1 != null)
					{

						var pinfo2 = elem.GetType().GetProperty(s);
						if (pinfo2 != null)
						{
							var val = pinfo1.GetValue(this, null);
							pinfo2.SetValue(elem, val, null);
						}
					}
				}

			}
				

			// Barcodes get Pass set to true, overriding whatever value was copied above.
			if (elem is Barcode1)
			{
				((ITagableAttrib)elem).Pass = true;
			}



			// Named styles are applied only to controls that do not fill their cell.
			if (!((ITagableAttrib)elem).FullCell)
				FormProcGeneric.setStyleByName((ITagableAttrib)elem);


			FrameworkElement fe = elem;

			var fff = this.GetType();

			// This is an exact type comparison, so a class derived from RefBoxFake takes the final
			// branch.
			if (fff == typeof (RefBoxFake))
			{
				// The first column stretches with the control, and the second fits the "..."
				// button.
				Grid g1 = new Grid();
				g1.ColumnDefinitions.Add(new ColumnDefinition());
				g1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });

				if (FullCell)
				{
					setFullCellProps(fe);
				}


				g1.Children.Add(fe);


				fe.VerticalAlignment = VerticalAlignment.Center;


				Button b;
				// The proc decides whether the button is a ButtonRef.
				if (proc.isUseModernCloning()) b = new ButtonRef(); else b = new Button();
				b.Content = "...";
				b.Tag = BTN_REF_TAG;
				b.VerticalAlignment = VerticalAlignment.Center;
				b.Margin = new Thickness(0);
				b.HorizontalAlignment = HorizontalAlignment.Stretch;
				Grid.SetColumn(b, 1);
				g1.Children.Add(b);

				return g1;


			}



			
			else if (fff == typeof(BarcodeFake))
			{
				// The barcode sits between two 20px black squares inside a transparent 1px border;
				// FullCell is not applied in this branch.
				WrapPanel wrapp = new WrapPanel();
				var can = getCanvasForBlackSquare();
				wrapp.Children.Add(can);
				wrapp.Children.Add(fe);

				can = getCanvasForBlackSquare();
				wrapp.Children.Add(can);


				var b1 = new Border();
				b1.BorderBrush = Brushes.Transparent;
				b1.BorderThickness = new Thickness(1);
				b1.Child = wrapp;
				return b1;

			}
			
			
			else
			{

				if (FullCell)
				{
					setFullCellProps(fe);
				}

				// A TextBoxBuhOtch is replaced by the grid it builds.
				if (fe is TextBoxBuhOtch)
				{
					var g = ((TextBoxBuhOtch)fe).getBuhGrid();
					return g;


				}
				
				return fe;
			}
		}

		protected virtual bool isNeedExchangeProps()
		{
			return true;
		}

		public Brush getBrush()
		{
			return getInactiveBrush();
		}



		/// <summary>
		/// A NaN width lets the control size itself, so with Stretch it fills the cell; text boxes
		/// also lose their border.
		/// </summary>
		void setFullCellProps(FrameworkElement fe)
		{
			fe.HorizontalAlignment = HorizontalAlignment.Stretch;
			fe.Width = double.NaN;
			if (fe is TextBox)
			{
				((TextBox)fe).BorderBrush = Brushes.Transparent;
				((TextBox)fe).BorderThickness = new Thickness(0);
			}
		}






		public string CalcMember { get; set; }

		public string RowNodeName { get; set; }

		public string Descr { get; set; }

		public bool IsDup { get;set;}
		

		public string LblName { get; set; }
	

		public string regExpInfo { get; set; }


		public string RefErrDescr { get; set; }

		public string RefErrTxt { get; set; }

		public string Ref { get; set; }

		public bool Invisible { get; set; }

		public string RefErrKod { get; set; }

		public bool FullCell { get; set; }



		Canvas getCanvasForBlackSquare()
		{
			var d = 20;
			return new Canvas()
			{
				VerticalAlignment = VerticalAlignment.Top,
				Width = d,
				Height = d,
				Background = Brushes.Black
			};
		}

		bool ac;
		public bool AC
		{
			get
			{
				return ac;
			}
			set
			{
				// The border turns green when AC is set, even with the default tag name, and the
				// background is reset to the inactive state.
				ac = value;
				
				
				setBorderColor();

			
				Background = getInactiveBrush1(false);
			}
		}
		public string restr { get; set; }

		public bool IsInnerText
		{
			get; set;
		}
		public string ValueDefault { get; set; }
		public string pattern { get; set; }
		public string StyleName { get; set; }

		string tagName;
		const string TAG_NAME_ATR = "tagName";

		public string TagName
		{
			get
			{
				return tagName;
			}
			set
			{
				// The border stays red while the name equals DEFAULT_ATTR_NAME and AC is false.
				tagName = value;
				setBorderColor();
				
				setAdorner();
			}
		}

		public bool Pass { get; set; }
		public string RefText { get; set; }

		const string REQUIRED = "Required";
		public bool Required { get; set; }

		public string Id { get; set; }




		public static void writeAttribs(XmlTextWriter w, List<string> aaa, object o)
		{
			PropHelper.writeAttribs(w, aaa, o);
		}


		/// <summary>
		/// This list drives the XML attributes and ExchangeProps. A property added to either
		/// interface must therefore exist on this class and on each runtime control, or getElement
		/// throws.
		/// </summary>
		public static PropertyInfo[] getCommonProps()
		{
			var pis1 = PropHelper.GetAllPropsOfInterface(typeof(IFakeAttrib));
			var pis2 = PropHelper.GetAllPropsOfInterface(typeof(ITagableAttrib));
			var pis = pis1.Select(p1 => p1).Union(pis2.Select(p2 => p2)).ToArray();
			return pis;
		}
		public static List<string> getCommonPropsAsStrings()
		{
			var pis = getCommonProps();
			var aaa = pis.Select(p => p.Name).ToList();
			return aaa;
		}




		/// <summary>
		/// The element is named after the concrete type. Common properties are written as
		/// attributes before writeInnerContent, which adds its own attributes before any child
		/// elements.
		/// </summary>
		public void writeXml(XmlTextWriter w)
		{
			w.WriteStartElement(this.GetType().Name);
			var aaa = getCommonPropsAsStrings();

			writeAttribs(w, aaa, this);

			writeInnerContent(w);
			w.WriteEndElement();









		}

		/// <summary>
		/// A null formula leaves the checker's default formula in place.
		/// </summary>
		public static ITextBoxChecker getTextBoxChecker(string s)
		{
			TextBoxChecker t = new TextBoxChecker();

			if (s != null) t.formula = s;

			return t;


		}
		protected virtual void loadInnerContent(XmlNode n)
		{
			// "alw" is read with bool.Parse, matching the "True"/"False" text that
			// writeInnerContent writes.
			var a1 = n.Attributes["alw"];
			if (a1 != null)
			{
				IsAlwaysAC = bool.Parse(a1.Value);
			}

			a1 = n.Attributes["repl"];
			if (a1 != null)
			{
				ReplaceValue = a1.Value;
			}
			a1 = n.Attributes["TagNameCondi"];
			if (a1 != null)
			{
				TagNameCondi = a1.Value;
			}


			XmlNodeList xnodlst = n.SelectNodes("checkers/checker");

			if (xnodlst.Count > 0)
			{


				foreach (XmlNode xn1 in xnodlst)
				{

					// Each checker node must carry a formula attribute; without one, reading Value
					// fails.
					ITextBoxChecker t = getTextBoxChecker(xn1.Attributes["formula"].Value);

					listCheckers.Add(t);
				}
			}


			 xnodlst = n.SelectNodes("checkers_js/checker");

			if (xnodlst.Count > 0)
			{


				foreach (XmlNode xn1 in xnodlst)
				{

					ITextBoxChecker t = getTextBoxChecker(xn1.Attributes["formula"].Value);

					listJSCheckers.Add(t);
				}
			}

			xnodlst = n.SelectNodes("cr/j");

			if (xnodlst.Count > 0)
			{


				foreach (XmlNode xn1 in xnodlst)
				{

					ITextBoxChecker t = getTextBoxChecker(xn1.Attributes["formula"].Value);

					listJSCondi.Add(t);
				}
			}



		}
		/// <summary>
		/// Attributes are written before child elements because an XmlWriter cannot add attributes
		/// once a child element has started. Overrides that add children call this first.
		/// </summary>
		protected virtual void writeInnerContent(XmlTextWriter w)
		{
			w.WriteAttributeString("alw", IsAlwaysAC.ToString());

			w.WriteAttributeString("repl", ReplaceValue);
			w.WriteAttributeString("TagNameCondi", TagNameCondi);


			if (listCheckers.Count > 0)
			{


				w.WriteStartElement("checkers");



				foreach (ITextBoxChecker t in listCheckers)
				{

					w.WriteStartElement("checker");
					w.WriteAttributeString("formula", t.formula);
					w.WriteEndElement();
				}

				w.WriteEndElement();

			}
			if (listJSCheckers.Count > 0)
			{


				w.WriteStartElement("checkers_js");



				foreach (ITextBoxChecker t in listJSCheckers)
				{

					w.WriteStartElement("checker");
					w.WriteAttributeString("formula", t.formula);
					w.WriteEndElement();
				}

				w.WriteEndElement();

			}


			if (listJSCondi.Count > 0)
			{


				w.WriteStartElement("cr");



				foreach (ITextBoxChecker t in listJSCondi)
				{

					w.WriteStartElement("j");
					w.WriteAttributeString("formula", t.formula);
					w.WriteEndElement();
				}

				w.WriteEndElement();

			}

		}

		void writeUniformAtribs(XmlTextWriter w)
		{
			if (!string.IsNullOrWhiteSpace(Id)) w.WriteAttributeString("Id", Id);
			if (Required) w.WriteAttributeString(REQUIRED, Required.ToString());
			
			if (Pass) w.WriteAttributeString("Pass", Pass.ToString());
		}
		/// <summary>
		/// Returns how many properties were written. Example: for ["Id","Pass"] where the
		/// destination's Pass is read-only, the result is 1. A property missing on either side
		/// throws unless silent is true.
		/// </summary>
		public static int ExchangeProps(List<string> listPanelAtribs, object oDest, object oSrc, bool silent = false)
		{
			int kol = 0;
			foreach (var s in listPanelAtribs)
			{
				var pinfoSrc = oSrc.GetType().GetProperty(s);
				if (pinfoSrc == null)
				{
					if (silent) continue;
					throw new Exception(string.Format("У {0} не найдено свойство {1}", oSrc.GetType().Name, s));
				}
				if (pinfoSrc != null)
				{

					var pinfoDest = oDest.GetType().GetProperty(s);
					if (pinfoDest == null)
					{
						if (silent) continue;
						throw new Exception(string.Format("Свойство {0} есть в {1} но отсутствует в {2} (а должно быть и там и там)!", s, oSrc.GetType().Name, oDest.GetType().Name));
					}


					var val = pinfoSrc.GetValue(oSrc, null);

					if (pinfoDest.CanWrite)
						{ 
						pinfoDest.SetValue(oDest, val, null);
						kol++;
																							}
				}
			}

			return kol;

		}
		public static void initFrom(List<string> aaa, object o, XmlNode n)
		{
			PropHelper.initFrom(aaa, o, n);
		}

		/// <summary>
		/// After the loaded values are in place, light(false) repaints the background with the
		/// inactive state.
		/// </summary>
		public void initFromXml(XmlNode n)
		{

			var aaa = getCommonPropsAsStrings();


			initFrom(aaa, this, n);



			loadInnerContent(n);


			
			light(false);



		}

		public void setAdorner()
		{
		}

		/// <summary>
		/// Draws TagName at the top-left in 10pt Arial; the constructor expects the adorned element
		/// to be an AttribFakeGeneric.
		/// </summary>
		class Adorner1 : Adorner
		{
			string txt = "NULL";
			public Adorner1(UIElement u):base(u)
			{
				var att = u as AttribFakeGeneric;
				txt = att.TagName;
			}
			protected override void OnRender(DrawingContext dc)
			{
				var ft= new FormattedText(txt, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.Black);
				dc.DrawText(ft, new Point(0, 0));
			}
		}


		public const string DEFAULT_ATTR_NAME = "attr1";
		public AttribFakeGeneric()
		{
			// Field initializers, including the state brushes, run before this body, so the brush
			// code is ready when TagName is assigned below. The default name makes the border red.
			if (engineLib.isEditor) createVisBrush();


			BorderThickness = new Thickness(1);

			this.Width = 30;
            this.MinHeight = 15;
            this.Height = 15;
			this.VerticalAlignment = VerticalAlignment.Center;
			TagName = DEFAULT_ATTR_NAME;
			setBorderColor();
			this.MouseLeftButtonDown += AttribFakeGeneric_MouseLeftButtonDown;
		}
		
		SolidColorBrush brSolidGray = new SolidColorBrush(Color.FromArgb(B, 128, 128, 128));
		SolidColorBrush brSolidGrayDark = new SolidColorBrush(Color.FromArgb(B, B1, B1, B1));


		SolidColorBrush brSolidYellow = new SolidColorBrush(Color.FromArgb(B, 255, 255, 0));

		public bool CanAC { get; set; }



		protected virtual Brush getInactiveBrush()
		{
			// Attributes with AC set are shown in the darker gray.
			if (AC) return brSolidGrayDark; else
				return brSolidGray;
		}

		private Brush getBrush11()
		{

			LinearGradientBrush laGrBrush = new LinearGradientBrush();

			laGrBrush.StartPoint = new Point(0, 0);
			laGrBrush.EndPoint = new Point(1, 1);

			GradientStop grad0 = new GradientStop();
			grad0.Color = Colors.Blue;
			grad0.Offset = 0;

			laGrBrush.GradientStops.Add(grad0);

			GradientStop grad122 = new GradientStop();
			grad122.Color = Colors.Orange;
			grad122.Offset = 0.25;

			laGrBrush.GradientStops.Add(grad122);

			GradientStop grad1 = new GradientStop();
			grad1.Color = Colors.Yellow;
			grad1.Offset = 0.5;

			laGrBrush.GradientStops.Add(grad1);

			GradientStop grad2 = new GradientStop();
			grad2.Color = Colors.Green;
			grad2.Offset = 0.75;

			laGrBrush.GradientStops.Add(grad2);

			GradientStop grad3 = new GradientStop();
			grad3.Color = Colors.Red;
			grad3.Offset = 1;

			laGrBrush.GradientStops.Add(grad3);


			return laGrBrush;
		}


        /// <summary>
        /// True highlights the attribute in yellow; false restores the inactive brush.
        /// </summary>
        public void light(bool en)
		{
			Brush b;
			if (en)
			{
				b = getInactiveBrush1(en);
			}
			else
			{
				b = getInactiveBrush1(en);
			}



			Background = b;
        }

		void setBorderColor()
		{
			if (isGoodTagName(TagName) || AC)
			{
				BorderBrush = Brushes.Green;
			}
			else
			{
				BorderBrush = Brushes.Red;
			}

		}

		public static bool isGoodTagName(string s)
		{
			return s != DEFAULT_ATTR_NAME;
		}

		/// <summary>
		/// No XML declaration is written, because writeXml starts directly with the element.
		/// </summary>
		public string getSerialized()
		{
			MemoryStream m = new MemoryStream();
			var xtw = new XmlTextWriter(m, Encoding.UTF8);
			writeXml(xtw);
			xtw.Flush();
			xtw.Close();
			return Encoding.UTF8.GetString(m.ToArray());

		}
	}
}
