/*
 * Part of the WPF form editor panel: it declares the constants, shared fields and events the rest
 * of the partial class works with, and runs the startup sequence. onLoadForm stores the parent
 * window and paths, then binds the script and restriction lists to their list boxes. It loads
 * references, settings, recent files and, optionally, abonents from SQL, then templates and
 * processors. After that it builds the attribute and grid property panels and the IFake buttons,
 * opens a starting file and restores the saved position. setPics assigns embedded images to the
 * table and fake editing buttons.
 */
using CommonLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Input;
using WpfFormsEditor.classes;
using CommonWpfLib.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.fake;
using CommonLib.win;
using CommonWpfLib.utils.recent;
using CommonLib.util.recent;
using System.Windows.Threading;
using System.Xml.Schema;
using System.Diagnostics;
using System.Xml;
using System.Collections.ObjectModel;
using System.Reflection;
using CommonWpfLib.localization;
using CommonLib.interfaces;
using CommonLib.localization;
using CommonLib.SQL;
using CommonLib.plugins;
using CommonWpfLib.text;

namespace WpfFormsLib.classes.editor
{
	public partial class EditorPanel : UserControl, IEditorPanel
	{
		/// <summary>
		/// Created by loadSettings from settEditPath; its flags seed the run-at-start,
		/// calc-at-start and view checkboxes and the period combo.
		/// </summary>
		SetterEditor settEdit;
		/// <summary>
		/// Set by onLoadForm to edit.xml beside the executable, which happens before loadSettings
		/// reads it.
		/// </summary>
		string settEditPath;

		const int defRowsInTable = 1;
		const int defColsInTable = 2;
		/// <summary>
		/// Relative project path that dev-mode startup opens when the recent list returns no last
		/// path.
		/// </summary>
		string ndpiProj;

		const string STYLE_CENTER = "center";
		const string STYLE_CENTER_BOLD = "center-bold";
		const string STYLE_ITALIC_CENTER = "italic80center";
		const string STYLE_WIDE_FULL = "wide_full";
		const string STYLE_WIDE_FULL_TIP = "wide_full_tip1";
		const string STYLE_TIP = "tip1";
		const string STYLE_TEXT_BLOCK_DEFAULT = "def_textblock";
		const string STYLE_TEXT_BLOCK_LEFT_5 = "tb_l5";
		const string STYLE_OKVED = "okved";
		const string STYLE_TEXTBOX_DEFAULT = "def_textbox";
		const string STYLE_DATETIME_DEFAULT = "def_datetime";
		const string STYLE_COMBO_DEFAULT = "def_combo";
		const string STYLE_BOLD1 = "bold1";
		const string STYLE_BOLD2 = "bold2";
		const string STYLE_BOLD_14 = "bold14";


		const string ROOT_TAG = "root117";
		string resultClassName;
		const string RESULT_CLASSNAME_TAG = "resClass";
		const string RESULT_FULLCLASS_TAG = "classFull";
		const string LAST_PAGE = "lastPageIndex";
		const string XSLT_WAY_ATR = "xsltWay";
		const string TAG_TABLE_STYLE = "tableStyles";
		string resultFullClass;
		const string TEST_RS = "test_rs";

		List<WpfFormsLib.forms.FormProcGeneric> listProcessors;



		CommonLib.XSD.Parser parser1;

		public EditorPanel.CustomFormInfo cfi1 = null;

		const string A_INPUT_TYPE = "inputType";
		const string A_FORMAT = "format";
		const string A_DEF_VAL = "default";
		const string A_COL_TYPE = "type";
		const string A_SPEC_NAME = "fld";
		const string A_VLD_TYPE = "vldType";
		const string A_VLD = "vld";
		const string VLD_TYPE_2_RANGE_FROM_VLD = "2";
		const string IT_ЗапрещенаДляВВода0 = "0";
		const string IT_ОбязательнаДляВВода1 = "1";
		const string IT_НеОбязательнаДляВВода2 = "2";

		string shematronLastXsd;
		public const string STYLE_ALL = "STYLE_ALL";

		private bool isCalcAtStart = false;



		/// <summary>
		/// Raised with a writer so subscribers can append their own attributes; it stays null until
		/// something subscribes.
		/// </summary>
		public event Action<XmlTextWriter, int> WriteTabExtraAtrib = null;

		public event Action<XmlTextWriter> WriteRootExtraAtrib = null;


		string absCuPath = null;
		string infoPath = null;

		#region Конструкторы и загрузка


		void testXsd()
		{
		}

		/// <summary>
		/// Only InitializeComponent runs here; the panel's working setup happens in onLoadForm,
		/// which has to be called before the editor is used.
		/// </summary>
		public EditorPanel()
		{
			InitializeComponent();
		}


		RecentWpf recent = new RecentWpf();

		StackPanel currStack = null;
		string fnIndices = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "indices.txt");

		/// <summary>
		/// Simulates a click on the view button with null sender and args; startup calls it only in
		/// dev mode, after a file opened and the run-at-start box is checked.
		/// </summary>
		void runAtStart()
		{
			view_Click(null, null);
		}

		bool isModeKodClick = false;
		bool isModeTextClick = false;


		RsHelper rsHelper = new RsHelper();

		/// <summary>
		/// These two lists become ItemsSource of their list boxes in onLoadForm, and their
		/// CollectionChanged handlers keep the count text blocks in step.
		/// </summary>
		ObservableCollection<JavaItem> listJava = new ObservableCollection<JavaItem>();
		ObservableCollection<JavaItem> listRestricts = new ObservableCollection<JavaItem>();

		/// <summary>
		/// Rewrites the count on every change kind, so a Clear shows 0.
		/// </summary>
		void listJava_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			tbJavaCount.Text = listJava.Count.ToString();
		}

		void listRestricts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			tbRestrictsCount.Text = listRestricts.Count.ToString();
		}

		ObservableCollection<JavaItem> listHints = new ObservableCollection<JavaItem>();

		/// <summary>
		/// Builds a binding for the Save command whose Executed handler routes to the same logic as
		/// the save button.
		/// </summary>
		private void addCommands()
		{
			System.Windows.Input.CommandBinding combin = new System.Windows.Input.CommandBinding(
				ApplicationCommands.Save
				);
			combin.Executed += combin_Executed;
		}

		/// <summary>
		/// Calls the save button handler with null sender and args.
		/// </summary>
		private void combin_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			btnSave_Click(null, null);
		}

		GridSplittered2 currGrid = null;

		List<Border> listSelectedBorders = new List<Border>();

		List<IFake> listSelectedFakes = new List<IFake>();

		public event Func<IEnumerable> OnGetTabItems = null;

		string lastLoaded = null;

		public event Action<XmlNode> LoadExtra = null;

		List<string> lastFiles = new List<string>();
		string lastFilesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "last_files.txt");

		string currFilename1 = null;


		string sNdpi = "ndpi.xml";

		/// <summary>
		/// Modified flag, written through setMody; startup resets it to false after building the
		/// panels so that loading does not count as an edit.
		/// </summary>
		private bool mody = false;


		List<string> listAllIds = new List<string>();


		public event Action<XmlTextWriter> WriteInfoExtra = null;


		List<TableStyle> listTableStyles = new List<TableStyle>();

		Encoding enc1251 = Encoding.UTF8;

		List<IFake> currentFakesInBuffer = null;

		string lastGridTbName = null;

		bool isChangingAtrValueByProgramm = false;







		/// <summary>
		/// Embedded XML with a root element holding flat values, nested panels and row lists; its
		/// prolog declares windows-1251.
		/// </summary>
		private string abnOld = @"<?xml version=""1.0"" encoding=""windows-1251""?>
<root>
<selhox>False</selhox>
<neselhox>True</neselhox>
<ip>False</ip>
<taxcode1>7</taxcode1>
<taxcode2>8</taxcode2>
<okopf>100</okopf>
<doc_udostov>40</doc_udostov>
<doc_podtver>41</doc_podtver>
<obosob>
    <row>
     <name>23</name>
     <inn>24</inn>
     <kpp>25</kpp>
     <ogrn>26</ogrn>
     <number>27</number>
    </row>
    <row>
     <name>28</name>
     <inn>29</inn>
     <kpp>30</kpp>
     <ogrn>31</ogrn>
     <number>32</number>
    </row>
   </obosob>
   <emplo>
    <row>
     <fio>12</fio>
     <dolg>13</dolg>
     <inn>14</inn>
    </row>
    <row>
     <fio>15</fio>
     <dolg>16</dolg>
     <inn>17</inn>
    </row>
    <row>
     <fio>Петров</fio>
     <dolg>технолог</dolg>
     <inn>772500002010</inn>
    </row>
   </emplo>

<panelUl1>
    <name>панда петров</name>
    <fam>1</fam>
    <ima>2</ima>
    <otch>3</otch>
    <inn>7725000900</inn>
    <kpp>772502002</kpp>
<ogrn>6</ogrn>
   </panelUl1>

<panel_predst>
    <name>33</name>
    <fam>34</fam>
    <ima>35</ima>
    <otch>36</otch>
<inn>37</inn>
<kpp>38</kpp>
<ogrn>39</ogrn>
   </panel_predst>
  </root>"
;

		/// <summary>
		/// A second embedded XML of the same shape, with empty row containers and extra code
		/// fields.
		/// </summary>
		private string abn2 = @"<?xml version=""1.0"" encoding=""windows-1251""?>
<root>
	<neselhox>True</neselhox>
	<selhox>False</selhox>
	<ip>False</ip>
	<up>True</up>
	<taxcode1>7725</taxcode1>
	<taxcode1name>9</taxcode1name>
	<taxcode2>7845</taxcode2>
	<taxcode2name>11</taxcode2name>
	<pfrcode>100</pfrcode>
	<pfrRegNom>200</pfrRegNom>
<fss_regnom>fss1</fss_regnom>
	<okopf>13</okopf>
	<okfs>14</okfs>
	<okogu>15</okogu>
	<okdp>16</okdp>
	<predst_ul>True</predst_ul>
	<predst_ip>False</predst_ip>
	<cb_predst>False</cb_predst>
	<doc_udostov>25</doc_udostov>
	<doc_podtver>26</doc_podtver>
	<emplo2 />
	<obosob2 />
	<panelUl1>
		<name>панды атакуют злобно</name>
		<fam>1</fam>
		<ima>2</ima>
		<otch>3</otch>
		<inn>7725000888</inn>
		<kpp>772501001</kpp>
		<ogrnip>6</ogrnip>
		<ogrn>7</ogrn>
	</panelUl1>
	<panel_predst>
		<name>17</name>
		<fam>18</fam>
		<ima>19</ima>
		<otch>20</otch>
		<inn>9999111555</inn>
		<kpp>999901001</kpp>
		<ogrnip>23</ogrnip>
		<ogrn>24</ogrn>
	</panel_predst>
</root>";

bool isHasRootTab = false;

		int x = 0;
		CommonLib.XSD.forms.XsdTreeForm f = null;
		Dictionary<string, List<string>> mapRefs = new Dictionary<string, List<string>>();
		XmlDocument docRefs = new XmlDocument();
		Dictionary<string, XmlSchemaAttribute> mapAtribs = null;
		string xsltWay = null;
		int lastXsltIndex = -1;
		int currSearchIndex = 0;
		string lastBarkode = "";
		Dictionary<string, NodeInfo> mapNodes = null;
		WpfFormsEditor.compo.WinEditFormula winFormula = null;

		/// <summary>
		/// Position file beside the executable, read back when restorePos_Click runs at the end of
		/// startup.
		/// </summary>
		string posName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pos.txt");
		int fi = -1;
		List<FrameworkElement> findList = new List<FrameworkElement>();
		XmlNode nodeShematronTagsExt = null;
		string shematronRootPref = "Файл/Документ";
		Dictionary<string, List<WpfFormsLib.classes.editor.shematron.ShematronItemEdit>> mapShema = null;

		/// <summary>
		/// Convenience overload that passes rsCustomConverting as false, so the settings helper is
		/// always created.
		/// </summary>
		public void onLoadForm(string absCuPath1, string infoPath1, bool useSql, Window w)
		{
			onLoadForm(absCuPath1, infoPath1, useSql, w, false);

		}

		Window wParent = null;

		/// <summary>
		/// Main startup. It tolerates partial failure: settings and abonent errors are reported and
		/// skipped, and any other error stops the remaining steps and is shown through tell.
		/// </summary>
		public void onLoadForm(string absCuPath1, string infoPath1, bool useSql, Window w, bool rsCustomConverting)
		{
			// Stores the parent window and both paths before any other step runs.
			wParent = w;

			absCuPath = absCuPath1;
			infoPath = infoPath1;

			try
			{
				log("=== запуск редактора ===", false);
				// Handlers are attached before the lists are bound, so every later add or remove
				// updates the counts.
				listJava.CollectionChanged += listJava_CollectionChanged;
				listRestricts.CollectionChanged += listRestricts_CollectionChanged;

				testXsd();

				listBoxJava.ItemsSource = listJava;
				listBoxRestricts.ItemsSource = listRestricts;

				panelXslt.Visibility = Visibility.Hidden;

				addCommands();
				engineLib.isEditor = true;

				string absoluteCuPath = getAbsoluteCuPath();
				// References load only when the resolved path is not blank or whitespace.
				if (!string.IsNullOrWhiteSpace(absoluteCuPath))
					engineLib.loadXmlRefs(absoluteCuPath);

				if (Environment.Is64BitProcess)
				{
					// In a 64-bit process native DLLs are resolved from the x64 subfolder of the
					// base directory.
					FileUtils.SetDllDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "x64"));
				}

				Dictionary<string, string> mapx = WpfFormsLib.classes.procInfos.ProcInfoRosstat.mapWarn;

				panelClickInfo.Visibility = Visibility.Hidden;
				tbClickError.Visibility = Visibility.Visible;

				string resultDir = getRsResultDir();
				var clArgs = new List<string>(Environment.GetCommandLineArgs());
				// Dev mode needs a second argument and the literal "dev" among them: "app.exe dev"
				// gives true, while "app.exe" alone gives false.
				engineLib.IsDevMode = clArgs.Count > 1 && clArgs.Contains("dev");

				recent.load();
				// The recent list is loaded first, then bound to the File menu with open1 as the
				// open action, then the menu is rebuilt.
				recent.setBaseMenu(mnuFile, open1);
				recent.refreshMenu();



				ndpiProj = @"..\..\..\ValmeVex\bin\Debug\doc\ndfl_6.wpfforms";


				// Failures in settings, the settings helper or abonent loading go to runEx, and
				// startup continues with templates.
				try
				{
					settEditPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "edit.xml");

					loadSettings();

					string engPath = getAbsoluteCuPath();
					engPath = Path.Combine(engPath, "settings.xml");
					// The settings helper is replaced only when not in custom RS conversion mode.
					if (!rsCustomConverting) engineLib.settHelper = new SettHelper2(engPath);





					// загрузка абонентов
					string absoluteCuPath1 = getAbsoluteCuPath();

					if (useSql)
					{
						DinamicSQL sql = engineLib.getSql(absoluteCuPath1);
						string conn = sql.getConnStr();

						engineLib.loadAbonentsToCombo(sql, cbAbonents, false);

						// The first abonent is selected only when at least one was loaded.
						if (cbAbonents.Items.Count > 0) cbAbonents.SelectedIndex = 0;
					}

				}
				catch (Exception ex)
				{
					engineLib.runEx(ex);
				}

				loadTemplates();


				loadPocessors();

				test();

				// The node and attribute panels start disabled.
				panelNode.IsEnabled = panelAtrib.IsEnabled = false;

				createPanelsForAttributeProps();

				// Passing true for handledEventsToo lets Window_MouseDown see mouse downs that
				// child controls already marked handled.
				tab1.AddHandler(FrameworkElement.MouseDownEvent, new MouseButtonEventHandler(Window_MouseDown), true);

				processStackGridProps();

				// IFake types are registered before createIFakeButtons runs.
				WpfFormsLib.classes.fake.engineEdit.loadTypes(typeof(IFake));

				createIFakeButtons();


				setMody(false);


				if (engineLib.IsDevMode)
				{
					currFilename = recent.getLastPath;


					if (null == currFilename)
					{
						currFilename = ndpiProj;
					}


					if (File.Exists(currFilename))
					{
						open1(currFilename);
						// Comparing with true treats an unset nullable check state as unchecked.
						if (true == cbRunAtStart.IsChecked) runAtStart();
					}
				}
				else
				{
					String[] args = Environment.GetCommandLineArgs();
					if (args.Length > 1)
					{
						// Outside dev mode, only the first argument is opened, and only if the
						// file exists and ends in .cu in any case, so "Form.CU" is accepted.
						if (File.Exists(args[1]) && args[1].ToLower().EndsWith(".cu"))
						{
							open1(args[1]);
						}
					}

				}

				// Position is restored after any file has been opened.
				restorePos_Click(null, null);

				log("=== редактор запущен ===", false);
			}
			catch (Exception ex0)
			{
				tell(ex0.ToString());
			}



		}



		/// <summary>
		/// Replaces settEdit with a fresh instance, loads it from settEditPath, and copies the
		/// stored values into the checkboxes and the period combo index.
		/// </summary>
		void loadSettings()
		{

			settEdit = new SetterEditor(settEditPath);

			settEdit.load();

			this.cbRunAtStart.IsChecked = settEdit.IsRunAtStart;

			this.cbCalcAtStart.IsChecked = settEdit.IsCalcAtStart;

			this.cbNboView.IsChecked = settEdit.IsNboView;

			cbPeriodCat.SelectedIndex = settEdit.PerCatIndex;



		}




		#endregion

		/// <summary>
		/// Reads the assembly's resource names once and passes the list to every setPic call;
		/// several buttons share an image, such as the two paste buttons.
		/// </summary>
		private void setPics()
		{

			List<string> list0 = WpfFormsLib.classes.editor.EditorPanel.GetResourceNames(this.GetType().Assembly);

			setPic(btnKillCol, "btnKillCol", list0);
			setPic(btnKillRow, "delrow", list0);
			setPic(btnCopyFakes, "copy10", list0);
			setPic(btnCopyStyle, "copy10", list0);
			setPic(btnRowDown, "rowDown", list0);
			setPic(btnRowUp, "rowUp", list0);
			setPic(btnDelFake, "delete10", list0);
			setPic(btnSpanDown, "spandown", list0);
			setPic(btnSpanRight, "spanright", list0);
			setPic(btnTablePaste, "pst", list0);
			setPic(btnFakePaste, "pst", list0);
			setPic(btnFakeCut, "cut10", list0);
		}


		private const string STYLE_BTN_ADDR = "btnAdr";

		private const string BLOCK = "block";
		private const string ROOT = "root";



	}



}
