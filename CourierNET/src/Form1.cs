/*
 * Holds the controls and working state of the application's main window, a WinForms Form that also
 * implements IGenericArmMainForm. Containers (a ToolStripContainer, SplitContainers, TabControls,
 * Panels and GroupBoxes) frame the main menu, the toolbar with its split buttons and drop-down
 * items, the document and history lists, the folder and organization trees, an embedded WebBrowser
 * preview with its online toolbar, and the status strip. Public fields let code outside the class
 * reach controls such as DocList and PreviewArea directly, while private ones are reachable only
 * from inside Form1. The engine and gui references, the isEngineOK and selection flags, and
 * lastSelected keep state across method calls.
 */
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using MelveLin;
using MelveLin.engine.ExportedData;
using MelveLin.GUI;
using MelveLin.Preferences;
using Courier.NET.Debug;
using Courier.NET.VisualComponents;
using Courier.NET.engine;
using Courier.NET.Engine;
using RasTapi;
using Courier.NET.GUI;
using ReportingCloud.Viewer;
using MelveLin.engine;
using Courier.NET.Engine.Protocol;
using Courier.NET.Engine.Cryptography;
using BitMiracle.LibTiff.Classic;
using MelveLin.Utils;
using Courier.NET.Debug.scenarios;
using Courier.NET.forms;
using Courier.NET.VisualComponents.Builders;
namespace Courier.NET
{
	/// <summary>
	/// Главная форма приложения 
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form, MelveLin.GUI.IGenericArmMainForm
	{

		/// <summary>
		/// Typed as the IContainer interface, so any implementation can be stored here. The
		/// standard System.ComponentModel.Container disposes every component added to it when it is
		/// itself disposed. Like every reference field in this class without an initializer, it is
		/// null until something assigns it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// A ToolStripContainer surrounds a central content panel with four edge panels. ToolStrips
		/// placed in those edge panels can dock there and be dragged from one edge to another at
		/// run time.
		/// </summary>
		private ToolStripContainer toolStripContainer1;
		/// <summary>
		/// A TabPage is shown only after it has been added to a TabControl's TabPages collection.
		/// The numeric suffix says nothing about which TabControl owns the page or what its tab
		/// order is.
		/// </summary>
		private TabPage tabPage1;
		private TabPage tabPage2;
		private TabPage tabPage3;
		/// <summary>
		/// Each top-level ToolStripMenuItem becomes a heading in a MenuStrip, and its DropDownItems
		/// collection holds the entries listed beneath it. An item added to that collection is
		/// moved out of whatever collection held it before.
		/// </summary>
		private ToolStripMenuItem FileToolStripMenuItem;
		private ToolStripMenuItem EditToolStripMenuItem;
		private ToolStripMenuItem ViewToolStripMenuItem;
		private ToolStripMenuItem ServiceToolStripMenuItem;
		private ToolStripMenuItem HelpToolStripMenuItem;
		/// <summary>
		/// Основной тулбар
		/// </summary>
		public ToolStrip MainToolBar;
		/// <summary>
		/// Основное меню.
		/// </summary>
		public MenuStrip MainMenu;
		/// <summary>
		/// Основное дерево папок.
		/// </summary>
		public DoubleBufferedTreeView MainTreeView;
		/// <summary>
		/// Основной таббед контрол
		/// </summary>
		public TabControl MainTabControl;
		private ToolStripMenuItem SelectAllToolStripMenuItem;
		private ToolStripMenuItem SignToolStripMenuItem;
		private ToolStripMenuItem SignDocToolStripMenuItem;
		private ToolStripMenuItem CryptToolStripMenuItem;
		private ToolStripMenuItem CryptDocToolStripMenuItem;
		private ToolStripMenuItem AboutToolStripMenuItem;
		/// <summary>
		/// Toolbar button suffixes are shared across two types. toolStripButton1, 3, 5 through 9,
		/// 12, 16 and 17 are ToolStripSplitButtons, while 2, 4, 10, 11, 13, 14, 15 and 18 are plain
		/// ToolStripButtons. Check the declared type before wiring a handler.
		/// </summary>
		private ToolStripButton toolStripButton4;
		private ToolStripButton toolStripButton2;
		/// <summary>
		/// C# accepts Unicode letters in identifiers, so Cyrillic field names like this one compile
		/// as written. Renaming one means updating every reference to it within the class,
		/// including event wiring.
		/// </summary>
		private ToolStripMenuItem выходToolStripMenuItem;
		/// <summary>
		/// A ToolStripSplitButton has two click targets. Its button part raises ButtonClick, and
		/// its arrow part opens DropDownItems, where a pick raises DropDownItemClicked. Handle
		/// ButtonClick when only the main action is meant.
		/// </summary>
		private ToolStripSplitButton referenceSplitButton;
		/// <summary>
		/// Сплит-контрол внутри таббед контрола
		/// </summary>
		public SplitContainer splitContainer2;
		private ToolStripSplitButton toolStripSplitButton2;
		/// <summary>
		/// This item and подписатьВсеКорректныеToolStripMenuItem1 are separate objects from the
		/// similarly named fields without the suffix. A ToolStripItem can sit in only one owner's
		/// Items collection at a time, so showing the same command in two places needs two
		/// instances.
		/// </summary>
		private ToolStripMenuItem подписатьВсеToolStripMenuItem1;
		private ToolStripMenuItem подписатьВсеКорректныеToolStripMenuItem1;
		/// <summary>
		/// Declared as ToolStripSplitButton despite "DropDownButton" in its name, so it has a
		/// separate button part that raises ButtonClick. The same holds for
		/// toolStripDropDownButton3 and toolStripDropDownButton4.
		/// </summary>
		private ToolStripSplitButton toolStripDropDownButton2;
		private ToolStripMenuItem шифроватьВсеToolStripMenuItem;
		private ToolStripMenuItem тестСериализацииФормыToolStripMenuItem;
		/// <summary>
		/// Иконки документов.
		/// </summary>
		public ImageList DocImageList;
		private ToolStripMenuItem отозватьПодписиToolStripMenuItem;
		/// <summary>
		/// Область просмотра документов (IE controller)
		/// </summary>
		public GroupBox PreviewBox;
		private ToolStripMenuItem тестXsltToolStripMenuItem;
		/// <summary>
		/// Бокс фильтра.
		/// </summary>
		public GroupBox FilterBox;
		private ToolStripButton toolStripButton10;
		/// <summary>
		/// Список вложений.
		/// </summary>
		public ListView attachmentsList;
		private ToolStripMenuItem openItem;
		private ToolStripMenuItem saveItem;
		/// <summary>
		/// Контектстное меню вложений.
		/// </summary>
		public ContextMenuStrip attachmentsMenu;
		private ToolStripSplitButton toolStripDropDownButton3;
		private ToolStripMenuItem принятьToolStripMenuItem;
		private ToolStripMenuItem отправитьToolStripMenuItem;
		private PictureBox pictureBox1;
		/// <summary>
		/// Строка прогресса
		/// </summary>
		public ToolStripProgressBar ProgressBar;
		/// <summary>
		/// Строка состояния приложения
		/// </summary>
		public ToolStripStatusLabel StateLabel;
		/// <summary>
		/// A ToolStripSeparator draws a divider between neighbouring items and takes no command
		/// clicks. It is drawn as a vertical line inside a horizontal tool strip and as a
		/// horizontal line inside a drop-down list.
		/// </summary>
		private ToolStripSeparator toolStripSeparator1;
		/// <summary>
		/// Комбобокс для поиска по точному совпадению в списке металингвистических меток тегов.
		/// </summary>
		public ToolStripComboBox OnlineSearchBox;
		/// <summary>
		/// A ToolStripTextBox hosts an ordinary TextBox inside a tool strip. That TextBox can be
		/// reached through its TextBox property when events or members the wrapper lacks are
		/// needed.
		/// </summary>
		private ToolStripTextBox webSearchBox;
		private ToolStripSeparator toolStripSeparator2;
		/// <summary>
		/// Private, unlike the public PreviewBox and PreviewArea, so only members of Form1 can
		/// reach this panel. Code elsewhere that needs it must go through some member of this
		/// class.
		/// </summary>
		private Panel PreviewPanel;
		/// <summary>
		/// Браузер внутри панели предпросмотра
		/// </summary>
		public System.Windows.Forms.WebBrowser PreviewArea;
		/// <summary>
		/// Встроенный тулбар для online-режима работы 
		/// </summary>
		public ToolStrip OnlineToolBar;
		private ToolStripButton webSearchBtn;
		/// <summary>
		/// Лейбл ссылки текущего отображаемого ресурса
		/// </summary>
		public ToolStripLabel URLLabel;
		/// <summary>
		/// Элемент настройки - использовать маленькие иконки в тулбаре.
		/// </summary>
		public ToolStripMenuItem SmallIconsItem;
		/// <summary>
		/// Элемент настройки - показывать лейблы кнопок в тулбаре.
		/// </summary>
		public ToolStripMenuItem ShowLabelsItem;
		/// <summary>
		/// Элемент настройки - прятать неактивные кнопки.
		/// </summary>
		public ToolStripMenuItem hideInactiveButtonsItem;
		private ToolStripTextBox toolStripTextBox1;
		private ToolStripButton toolStripButton11;
		/// <summary>
		/// Plain Controls such as this panel and the button and text box that follow appear on
		/// screen only after being added to some parent's Controls collection. Their order in that
		/// collection decides their docking and z-order.
		/// </summary>
		private Panel panel3;
		private Button AddCommentBtn;
		private TextBox UserCommentBox;
		/// <summary>
		/// Строка статуса приложения
		/// </summary>
		public StatusStrip statusStrip1;
		/// <summary>
		/// Named like a menu item but typed as ToolStripSeparator. Every toolStripMenuItemN field
		/// in this class except toolStripMenuItem35 is a separator, so go by the type, not the
		/// name, to tell dividers from commands.
		/// </summary>
		private ToolStripSeparator toolStripMenuItem2;
		/// <summary>
		/// Элемент меню - гнездо для стандартной темы меню
		/// </summary>
		public ToolStripMenuItem StandardThemeToolStripMenuItem;
		/// <summary>
		/// Элемент меню - гнездо для металической темы меню
		/// </summary>
		public ToolStripMenuItem MetallicThemeToolStripMenuItem;
		/// <summary>
		/// Элемент меню - гнездо для azure-темы меню
		/// </summary>
		public ToolStripMenuItem AzureThemeToolStripMenuItem;
		/// <summary>
		/// Лейбл статусной панели - гнездо для информации о папке.
		/// </summary>
		public ToolStripStatusLabel folderLabel;
		private Panel panel2;
		/// <summary>
		/// A LinkLabel raises LinkClicked when its link area is pressed. That is the event to
		/// handle for link-style commands such as this pair of forward and back links.
		/// </summary>
		private LinkLabel fastSearchFwd;
		private LinkLabel fastSearchBack;
		private TextBox fastSearchEdit;
		/// <summary>
		/// Панель быстрого поиска - гнездо
		/// </summary>
		public GroupBox FastSearchPanel;
		/// <summary>
		/// Список документов
		/// </summary>
		public RennefenListView DocList;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem обновлениеПриложенияOnlineToolStripMenuItem;
		/// <summary>
		/// Элемент меню - гнездо для официальной темы меню
		/// </summary>
		public ToolStripMenuItem OfficialThemeToolStripMenuItem;
		/// <summary>
		/// Despite the "Box" suffix it shares with UserCommentBox, this is a CheckBox, not a
		/// TextBox. It exposes Checked and raises CheckedChanged rather than carrying any text
		/// input.
		/// </summary>
		private CheckBox WarningCommentBox;
		/// <summary>
		/// Правая панель предпросмотра
		/// </summary>
		public GroupBox CommentPanel;
		/// <summary>
		/// Панель ключевых заголовков предпросмотра.
		/// </summary>
		public ToolStrip previewHeadersPanel;
		/// <summary>
		/// A ToolStripButton with CheckOnClick set flips its Checked state on each click and raises
		/// CheckedChanged. Without that setting it raises only Click, so toggle behaviour must be
		/// handled by hand.
		/// </summary>
		private ToolStripButton PreviewDocBtn;
		private ToolStripButton ExtDocInfoBtn;
		private ToolStripButton AdvActionsBtn;
		/// <summary>
		/// ImageList со статусными оверлеями
		/// </summary>
		public ImageList DocStateList;
		/// <summary>
		/// Кнопка перемещения назад по веб-страницам
		/// </summary>
		public ToolStripButton WebBackBtn;
		/// <summary>
		/// Кнопка перемещения вперед по веб-страницам
		/// </summary>
		public ToolStripButton WebFwdBtn;
		/// <summary>
		/// Кнопка остановки обзора веб-страниц
		/// </summary>
		public ToolStripButton WebStopBtn;
		/// <summary>
		/// Кнопка обновления страницы в web-режиме
		/// </summary>
		public ToolStripButton WebRefreshBtn;
		private ToolStripMenuItem тестСтаройКриптографииToolStripMenuItem;
		private ToolStripSplitButton toolStripSplitButton1;
		private ToolStripMenuItem отозватьМоиПодписиToolStripMenuItem;
		private ToolStripButton toolStripButton13;
		private ToolStripSeparator toolStripMenuItem4;
		private ToolStripMenuItem обменятьсяФайламиToolStripMenuItem;
		private ToolStripButton toolStripButton14;
		/// <summary>
		///  Основной сплит-контрол приложения
		/// </summary>
		public SplitContainer splitContainer1;
		/// <summary>
		/// Панель предупреждений в основном окне
		/// </summary>
		public Panel WarningsPanel;
		private ToolStripMenuItem подписатьВсеToolStripMenuItem;
		private ToolStripMenuItem подписатьВсеКорректныеToolStripMenuItem;
		private ToolStripMenuItem зашифроватьToolStripMenuItem;
		private ToolStripMenuItem создатьToolStripMenuItem;
		private ToolStripMenuItem импортироватьToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem7;
		private ToolStripSeparator toolStripMenuItem6;
		private ToolStripMenuItem отозватьПодписиToolStripMenuItem1;
		private ToolStripMenuItem утилитыToolStripMenuItem;
		/// <summary>
		/// Another split button whose name lacks "Split". Its drop-down entries are reached through
		/// DropDownItems, and the items listed after it are only candidates for that list until
		/// they are added to it.
		/// </summary>
		private ToolStripSplitButton toolStripButton12;
		private ToolStripMenuItem установитьЗакачанныеОбновленияToolStripMenuItem;
		private ToolStripMenuItem удалитьВКорзинуToolStripMenuItem;
		private ToolStripMenuItem восстановитьИзКорзиныToolStripMenuItem;
		private ToolStripMenuItem удалитьИзКорзиныToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem8;
		private ToolStripMenuItem резервноеКопированиеToolStripMenuItem;
		private ToolStripMenuItem импортОбновленияToolStripMenuItem;
		/// <summary>
		/// Three more TabPages, not tied by their names to any particular TabControl. Since
		/// TreeTabControl and MainTabControl both exist, check which TabPages collection each page
		/// is added to before moving one.
		/// </summary>
		private TabPage tabPage4;
		private TabPage tabPage5;
		private TabPage tabPage6;
		/// <summary>
		/// Дерево организаций местной инстанции
		/// </summary>
		public TreeView LocalOrgTree;
		/// <summary>
		/// Дерево удаленных организаций
		/// </summary>
		public TreeView RemoteOrgTree;
		private ToolStripMenuItem обменСообщениямиПоВсемToolStripMenuItem;
		private ToolStripMenuItem установкаОбновленийToolStripMenuItem;
		/// <summary>
		/// Named saveBtn but typed as ToolStripSplitButton, so it raises ButtonClick for its main
		/// part and lists alternatives in DropDownItems.
		/// </summary>
		private ToolStripSplitButton saveBtn;
		private ToolStripMenuItem сохранитьСЭЦПToolStripMenuItem;
		private ToolStripMenuItem сохранитьСВложениямиToolStripMenuItem;
		private ToolStripMenuItem сохранитьСЭЦПИВложениямиToolStripMenuItem;
		/// <summary>
		/// A ContextMenuStrip pops up on right-click only over controls whose ContextMenuStrip
		/// property refers to it. It can also be shown explicitly by calling Show with a control
		/// and a point.
		/// </summary>
		private ContextMenuStrip DoclistPopupMenu;
		private ToolStripMenuItem просмотрToolStripMenuItem;
		private ToolStripMenuItem правкаToolStripMenuItem;
		private ToolStripMenuItem подписьToolStripMenuItem;
		private ToolStripMenuItem шифрованиеToolStripMenuItem;
		private ToolStripMenuItem переобработкаToolStripMenuItem;
		private ToolStripMenuItem пToolStripMenuItem;
		/// <summary>
		/// Лейбл панели предупреждений
		/// </summary>
		public LinkLabel WarningsLabel;
		private ToolStripSplitButton toolStripDropDownButton4;
		private ToolStripMenuItem запросНалогоплательщикаToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem письмоВОToolStripMenuItem;
		/// <summary>
		/// Split button whose name reads like a plain button. The items that follow it are distinct
		/// ToolStripMenuItem objects and have no effect until placed in some DropDownItems
		/// collection.
		/// </summary>
		private ToolStripSplitButton toolStripButton1;
		private ToolStripMenuItem импортНалоговойОтчетностиФорматаФНС2х3хToolStripMenuItem;
		private ToolStripMenuItem импортТекстовогоФайлаToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem импортФайловПФРToolStripMenuItem;
		private ToolStripMenuItem импортФайловПФРДекларацияToolStripMenuItem;
		private ToolStripSplitButton toolStripButton5;
		private ToolStripMenuItem утилитыToolStripMenuItem1;
		private ToolStripSeparator toolStripMenuItem10;
		private ToolStripMenuItem DoubleBufferItem;
		private ToolStripSeparator toolStripMenuItem11;
		private ToolStripSeparator toolStripMenuItem12;
		private ToolStripMenuItem archiveToolStripMenuItem;
		private ToolStripMenuItem RenderingToolStripMenuItem;
		private ToolStripSplitButton toolStripButton6;
		private ToolStripMenuItem помощьOnlineверсияToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem13;
		private ToolStripMenuItem оПрограммеToolStripMenuItem;
		private ToolStripMenuItem помощьToolStripMenuItem;
		private ToolStripMenuItem справкаOnlineверсияToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem14;
		private ToolStripMenuItem сохранитьToolStripMenuItem;
		/// <summary>
		/// Элемент настройки - показывать формат на всю ширину экрана.
		/// </summary>
		public ToolStripMenuItem FullPreviewItem;
		private ToolStripSplitButton toolStripButton7;
		private ToolStripMenuItem вВидеТекстаToolStripMenuItem;
		private ToolStripMenuItem открытьКакТекстToolStripMenuItem;
		/// <summary>
		/// ColumnHeaders define the columns of a ListView in Details view, with Text as the caption
		/// and Width in pixels. A ListViewItem's Text fills the first column, and SubItems[1], [2]
		/// and so on fill the next ones in order.
		/// </summary>
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		/// <summary>
		/// Кнопка "печать"
		/// </summary>
		public ToolStripButton TextPreviewBtn;
		private ToolStripMenuItem письмоНалогоплательщикаToolStripMenuItem;
		private ToolStripMenuItem тестNGENToolStripMenuItem;
		private ToolStripMenuItem nGENUninstallToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem15;
		private ToolStripMenuItem сверкаВерсийФайловСЭталоннымСпискомofflineToolStripMenuItem;
		private ToolStripButton toolStripButton15;
		/// <summary>
		/// Split button, again despite the plain-button name. The ToolStripMenuItem fields declared
		/// after it stay separate objects from the similarly named entries elsewhere, so changing a
		/// caption or handler in one place does not change the other.
		/// </summary>
		private ToolStripSplitButton toolStripButton3;
		private ToolStripMenuItem текущийСписокКакОтчетExcelToolStripMenuItem;
		private ToolStripMenuItem отчетыToolStripMenuItem;
		private ToolStripMenuItem страницаОтчетовToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem5;
		private ToolStripMenuItem fToolStripMenuItem;
		/// <summary>
		/// Лейбл с информацией об установленной версии фреймворка
		/// </summary>
		private ToolStripStatusLabel DotNetVersLabel;
		private ToolStripMenuItem repQueryGeneratorItem;
		private ToolStripSeparator toolStripSeparator4;
		private Label label2;
		private ToolStripMenuItem запуститьЭмуляциюCSCPToolStripMenuItem;
		private ToolStripMenuItem остановитьЭмуляциюCSCPToolStripMenuItem;
		private ToolStripMenuItem просмотрToolStripMenuItem1;
		private ToolStripMenuItem правкаToolStripMenuItem1;
		private ToolStripMenuItem проверкаToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem18;
		private ToolStripMenuItem почтаToolStripMenuItem;
		private ToolStripMenuItem обменятьсяСообщениямиToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem19;
		private ToolStripMenuItem отправитьСообщенияToolStripMenuItem;
		private ToolStripMenuItem получитьСообщенияToolStripMenuItem;
		private ToolStripMenuItem настройкиToolStripMenuItem;
		/// <summary>
		/// Separator used between groups of entries in a drop-down. Separators take no command
		/// clicks, so a Click handler attached to one has no effect on any command.
		/// </summary>
		private ToolStripSeparator toolStripMenuItem17;
		private ToolStripMenuItem приложитьФайлToolStripMenuItem;
		/// <summary>
		/// Сплит-панель предпросмотра и вложений в подвале
		/// </summary>
		public SplitContainer splitPreviewAttContainer;
		private ToolStripMenuItem переобработатьToolStripMenuItem;
		/// <summary>
		/// Список истории просмотра в web-режиме
		/// </summary>
		public RennefenListView HistoryList;
		/// <summary>
		/// The gap in the numbering (19, 20, 22) has no effect. Columns appear in the order they
		/// are added to a ListView's Columns collection, not in the order their names suggest.
		/// </summary>
		private ColumnHeader columnHeader19;
		private ColumnHeader columnHeader20;
		private ColumnHeader columnHeader22;
		private Label label1;
		/// <summary>
		/// Список связанных документов
		/// </summary>
		public ListView RelatedDocList;
		/// <summary>
		/// Six more column headers. When a ListView allows column reordering, a header's
		/// DisplayIndex can differ from its position in Columns, so after the user drags columns
		/// look them up by reference rather than by position.
		/// </summary>
		private ColumnHeader columnHeader7;
		private ColumnHeader columnHeader8;
		private ColumnHeader columnHeader9;
		private ColumnHeader columnHeader10;
		private ColumnHeader columnHeader11;
		private ColumnHeader columnHeader12;
		/// <summary>
		/// Лейбл с информацией о текущем состоянии RAS-соединения
		/// </summary>
		public ToolStripStatusLabel RASLabel;
		private ToolStripMenuItem консольMmcхранилищаСертификатовToolStripMenuItem;
		private ToolStripMenuItem панельНастроекCryptoProToolStripMenuItem;
		private ToolStripMenuItem криптографияToolStripMenuItem;
		private ToolStripMenuItem панельНастроекCryptoPRoToolStripMenuItem1;
		private ToolStripMenuItem хранилищаСертификатовToolStripMenuItem;
		private ToolStripMenuItem службыToolStripMenuItem1;
		private ToolStripMenuItem удаленныеСоединенияToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem20;
		private ToolStripMenuItem информацияОСистемеToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem21;
		private ToolStripSeparator toolStripMenuItem22;
		private ToolStripMenuItem сервисыКритичныеДляРаботыCryptoProToolStripMenuItem;
		private ToolStripMenuItem создатьДокументToolStripMenuItem;
		private ToolStripMenuItem импортироватьДокументToolStripMenuItem;
		private ToolStripMenuItem сохранитьДокументToolStripMenuItem;
		private ToolStripMenuItem открытьНаПросмотрToolStripMenuItem;
		private ToolStripMenuItem подписатьДокументToolStripMenuItem;
		private ToolStripMenuItem отозватьВсеПодписиПодДокументомToolStripMenuItem;
		private ToolStripMenuItem зашифроватьИПодготовитьКОтправкеToolStripMenuItem;
		private ToolStripMenuItem страницаОтчетовToolStripMenuItem1;
		private ToolStripMenuItem страницаНастроекToolStripMenuItem;
		private ToolStripMenuItem удаленноеСоединениедозвонToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem23;
		private ToolStripMenuItem панельНастроекCryptoProToolStripMenuItem2;
		private ToolStripMenuItem хранилищаСертификатовmmcToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem24;
		private ToolStripMenuItem информацияОСистемеToolStripMenuItem1;
		private ToolStripMenuItem проверкаИЗагрузкаОбновленийOnlineToolStripMenuItem;
		private ToolStripMenuItem помощьToolStripMenuItem1;
		private ToolStripSeparator toolStripMenuItem9;
		/// <summary>
		/// These ToolStripMenuItems have very similar names yet are separate fields, each holding
		/// its own item. Editing one field's caption, handler or visibility leaves the others
		/// unchanged.
		/// </summary>
		private ToolStripMenuItem сервисыКритичныеДляРаботыETokenновыйToolStripMenuItem;
		private ToolStripMenuItem сервисыКритичныеДляРаботыRuTokenToolStripMenuItem;
		private ToolStripMenuItem службыКритичныеДляКлючевыхНосителейToolStripMenuItem;
		private ToolStripMenuItem сервисыКритичныеДялETokenновыйToolStripMenuItem;
		private ToolStripMenuItem службыКритичныеДляETokenстарыйToolStripMenuItem;
		private ToolStripMenuItem сервисыКритичныеДляRuTokenToolStripMenuItem;
		private ToolStripMenuItem какУзнатьТипВашегоКлючевогоНосителяToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem25;
		private ToolStripMenuItem какОпределитьТипВашегоКлючевогоНосителяToolStripMenuItem;
		/// <summary>
		/// Пункт верхнего меню с утилитами для пользователя.
		/// </summary>
		public ToolStripMenuItem UtilsMenuItem;
		/// <summary>
		/// Another separator. Menu items and separators share one Items or DropDownItems
		/// collection, and their order in that collection is the order in which they are displayed.
		/// </summary>
		private ToolStripSeparator toolStripMenuItem26;
		private ToolStripMenuItem поискToolStripMenuItem;
		/// <summary>
		/// Панель закладок в панели дерева
		/// </summary>
		public TabControl TreeTabControl;
		private ToolStripMenuItem ReorderToolbar;
		private ToolStripMenuItem перегруппировкаКнопок2ToolStripMenuItem;
		private ToolStripButton toolStripButton18;
		private ToolStripMenuItem ddToolStripMenuItem;
		private ToolStripMenuItem ddToolStripMenuItem1;
		private ToolStripMenuItem текущийСписокКакОтчетHTMLToolStripMenuItem;
		private ToolStripMenuItem fToolStripMenuItem1;
		private Panel WizardPanel;
		private Button wizardBtn;
		private LinkLabel linkLabel1;
		private ToolStripSeparator toolStripMenuItem27;
		/// <summary>
		/// A ToolStripMenuItem with CheckOnClick set toggles Checked on each click. Without it,
		/// Checked changes only when code sets it, so check-style options must update it by hand.
		/// </summary>
		private ToolStripMenuItem StandardToolbarOrderItem;
		private ToolStripMenuItem отозватьПодписиToolStripMenuItem2;
		private ToolStripMenuItem удалениеToolStripMenuItem;
		private ToolStripMenuItem восстановлениеИзКорзиныToolStripMenuItem;
		/// <summary>
		/// A PictureBox shows its Image sized according to SizeMode. While Image is null, it draws
		/// only its background.
		/// </summary>
		private PictureBox WarningImg;
		private ToolStripMenuItem текущийЛогПриложенияToolStripMenuItem;
		/// <summary>
		/// Элемент меню - удалить документ.
		/// </summary>
		public ToolStripMenuItem deleteItem;
		private ToolStripSeparator toolStripMenuItem28;
		private ToolStripMenuItem сохранитьКонтейнерToolStripMenuItem;
		private ToolStripSplitButton toolStripButton16;
		private ToolStripMenuItem сменитьУчетнуюЗаписьToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem29;
		private ToolStripMenuItem мояОрганизацияToolStripMenuItem;
		private ToolStripMenuItem мастерСозданияУчетнойЗаписиИИмпортаДанныхToolStripMenuItem;
		private ToolStripMenuItem моиДанныепользовательToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem30;
		private ToolStripMenuItem организацииИПользователиToolStripMenuItem;
		private ToolStripMenuItem обменятьсяСообщениямиПоВсемУчетнымЗаписямToolStripMenuItem;
		private ToolStripMenuItem страницаОрганизацииToolStripMenuItem;
		/// <summary>
		/// Split button whose drop-down entries are the three menu items declared right after it,
		/// if they are added to its DropDownItems. Those entries are reached through
		/// DropDownItemClicked or their own Click events, not through ButtonClick.
		/// </summary>
		private ToolStripSplitButton DBInfoBtn;
		private ToolStripMenuItem информацияОПользователеБДToolStripMenuItem;
		private ToolStripMenuItem информацияОТипеИВерсииСервераБДToolStripMenuItem;
		private ToolStripMenuItem информацияОБазеДанныхToolStripMenuItem;
		private ToolStripMenuItem tempOrgHistoryToolStripMenuItem;
		private ToolStripMenuItem удалениеИзКорзиныневосстановимоеToolStripMenuItem;
		private ToolStripMenuItem fileExchangeToolStripMenuItem;
		private ToolStripMenuItem иМToolStripMenuItem;
		private ToolStripMenuItem сведенийЗЛToolStripMenuItem;
		private ToolStripMenuItem иСЗЛ20022009ггToolStripMenuItem;
		private ToolStripMenuItem иСЗЛ2001гToolStripMenuItem;
		private ToolStripMenuItem иСЗЛ19972000ггToolStripMenuItem;
		private ToolStripMenuItem дСВ1ToolStripMenuItem;
		private ToolStripMenuItem дСВ3ToolStripMenuItem;
		private ToolStripMenuItem рСВToolStripMenuItem;
		private ToolStripSplitButton toolStripButton17;
		private ToolStripMenuItem подтведитьРетроконверсиюToolStripMenuItem;
		private ToolStripMenuItem отвергнутьРетроконверсиюToolStripMenuItem;
		private ToolStripMenuItem отозватьМоиЭЦПToolStripMenuItem;
		/// <summary>
		/// Кнопка - ключевой носитель данных (CryptoPro)
		/// </summary>
		public ToolStripSplitButton CryptoProItem;
		private ToolStripMenuItem очиститьКэшПаролейToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem31;
		private ToolStripMenuItem signInfoToolStripMenuItem;
		private ToolStripMenuItem проверитьЭЦПИВыдатьСводнуюИнформациюToolStripMenuItem;
		/// <summary>
		/// Setting Visible to false on a ToolStripMenuItem hides the item and its whole drop-down
		/// list, so every entry beneath it becomes unreachable through the menu.
		/// </summary>
		private ToolStripMenuItem DebugMenuItem;
		private ToolStripMenuItem показатьXmlContentToolStripMenuItem;
		private ToolStripMenuItem показатьDocHeadersToolStripMenuItem;
		private ToolStripSplitButton toolStripButton9;
		private ToolStripMenuItem проверитьДокументToolStripMenuItem;
		private ToolStripMenuItem проверитьНБОПрограммойТестерToolStripMenuItem;
		private ToolStripMenuItem проверитьЭЦПToolStripMenuItem;
		private ToolStripMenuItem файлыЗапросовНаИОНToolStripMenuItem;
		private ToolStripMenuItem создатьНаОсновеклонироватьToolStripMenuItem1;
		private ToolStripSeparator toolStripMenuItem16;
		private ToolStripMenuItem создатьНаОсновеклонироватьToolStripMenuItem;
		private ToolStripMenuItem редактироватьОписаниеToolStripMenuItem;
		private ToolStripSplitButton toolStripButton8;
		private ToolStripMenuItem редактироватьОписаниеToolStripMenuItem1;
		private ToolStripMenuItem makeScreenshotMenuItem;
		private ToolStripMenuItem сделатьСнимокЭкранаДляСлужбыПоддержкиToolStripMenuItem;
		private ToolStripMenuItem openLogsToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem32;
		private ToolStripSeparator toolStripMenuItem33;
		private ToolStripMenuItem открытьКаталогЛоговИСкриншотовToolStripMenuItem;
		private ToolStripMenuItem fAQТипичныеПроблемыИИхРешениеToolStripMenuItem1;
		private ToolStripMenuItem fAQТипичныеПроблемыИИхРешениеToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem34;
		/// <summary>
		/// Список больших оверлеев иконок.
		/// </summary>
		public ImageList DocImageList32;
		/// <summary>
		/// Элемент меню - гнездо для кнопки режима готовый к отправке
		/// </summary>
		public ToolStripMenuItem simpleModeItem;
		/// <summary>
		/// Список больших иконок.
		/// </summary>
		public ImageList DocImageList24;
		/// <summary>
		/// A panel holding a link, a label and a picture. Hiding a Panel hides every control in its
		/// Controls collection along with it.
		/// </summary>
		private Panel simpleModePanel;
		private LinkLabel simpleModeLinkLabel;
		private Label simpleModeLabel;
		private PictureBox pictureBox2;
		private ToolStripMenuItem FSSMenuItem;
		private ToolStripMenuItem подготовитьКонтейнерToolStripMenuItem;
		private ToolStripMenuItem отправитьКонтейнерToolStripMenuItem;
		private ToolStripMenuItem посмотретьРезультатыToolStripMenuItem;
		private ToolStripMenuItem обработатьОтветToolStripMenuItem;
		private ToolStripMenuItem показатьЗначенияПолейБДToolStripMenuItem;
		private ToolStripMenuItem открытьПорталФССличныйКабинетToolStripMenuItem;
		private ToolStripMenuItem открытьПорталФССToolStripMenuItem;
		private ToolStripMenuItem создатьКопиюДляОтправкиВРосстатToolStripMenuItem;
		private ToolStripMenuItem создатьКопиюДляБухотчРосстатаToolStripMenuItem;
		private ToolStripMenuItem подписатьДополнительнойПодписьюToolStripMenuItem1;
		private ToolStripMenuItem подписатьДополнительнойПодписьюToolStripMenuItem;
		private ToolStripMenuItem письмоВРосстатToolStripMenuItem;
		private ToolStripMenuItem файлыСтатистическойОтчетностиРосстатToolStripMenuItem;
		private ToolStripMenuItem файлыФССФорма4ToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator5;
		/// <summary>
		/// A second ContextMenuStrip, separate from DoclistPopupMenu. Each control can refer to
		/// only one ContextMenuStrip through its ContextMenuStrip property.
		/// </summary>
		private ContextMenuStrip browserMenuStrip;
		/// <summary>
		/// Despite the toolStripMenuItemN naming used elsewhere for separators, this one is a real
		/// ToolStripMenuItem that can raise Click and carry a caption.
		/// </summary>
		private ToolStripMenuItem toolStripMenuItem35;
		private ToolStripMenuItem копироватьHTMLToolStripMenuItem;
		/// <summary>
		/// Элемент тулбара - FAQ
		/// </summary>
		public ToolStripButton FAQBtn;
		private ToolStripSeparator toolStripSeparator6;
		/// <summary>
		/// Элемент тулбара - главная страница
		/// </summary>
		public ToolStripButton HomeBtn;
		/// <summary>
		/// Элемент тулбара - форум
		/// </summary>
		public ToolStripButton ForumBtn;
		/// <summary>
		/// Элемент тулбара - открыть текущий документ во внешнем браузере
		/// </summary>
		public ToolStripButton openInExtBrowserBtn;
		/// <summary>
		/// Last separator field. Because separators are ordinary ToolStripItems, inserting or
		/// removing one shifts the indexes of every item after it in the same collection.
		/// </summary>
		private ToolStripSeparator toolStripSeparator7;

		/// <summary>
		/// Флаг, представляющий собой признак успешной инициализации приложения
		/// </summary>
		protected bool isEngineOK = false;
		/// <summary>
		/// Флаг, который отражает необходимость пропуска всех событий выбора документа в списке 
		/// </summary>
		protected bool ignoreDocSelectEvents = false;
		/// <summary>
		/// Ссылка на контроллер документов
		/// </summary>
		protected CourierEngine engine;
		/// <summary>
		/// Ссылка на gui-контроллер 
		/// </summary>
		public CourierGUI gui;

		/// <summary>
		/// Protected and typed by the interface, so subclasses can read it and any
		/// IGenericArmDocument implementation can be stored. It holds null until assigned, so
		/// readers must handle the case where no document has been recorded yet.
		/// </summary>
		protected IGenericArmDocument lastSelected;

		/// <summary>
		/// Флаг, который отражает факт достижения события выбора документа в списке 
		/// </summary>
		protected bool selectionEventsHappened = false;
		/// <summary>
		/// Private reference of type PfrFileExchange, null until assigned. Unlike the protected
		/// state fields above it, it is invisible to subclasses of Form1.
		/// </summary>
		private PfrFileExchange pfrExchange;
	}
}
