/*
 * Declares the state and control fields of the application's main window, a Windows Forms form
 * that implements IGenericArmMainForm. A first group of flags and references ties the window to a
 * CourierEngine and a CourierGUI. It also tracks the last selected document and whether a document
 * has finished loading, so selection handling can skip redundant redraws. A few more fields hold
 * tray icons and a blink counter with its limit. The rest are the menus, tool strips, lists,
 * trees, panels, preview browser, image lists and timers that make up the window. Many of these
 * fields are public, so code holding the form can read or replace them directly; C# interfaces
 * cannot declare instance fields, so none of them fulfils IGenericArmMainForm by itself.
 */
using System.Drawing;
using System.Threading;
using System.ServiceModel;
using System.Windows.Forms;
using Courier.NET.engine;
using Courier.NET.Debug;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using MelveLin.GUI;
using MelveLin.engine;


namespace Courier.NET {
	public partial class CourierNETMainForm : System.Windows.Forms.Form, IGenericArmMainForm {

		/// <summary>
		/// Starts as true, so the form treats the engine as usable until some code clears the flag;
		/// being protected, derived forms can read and set it too.
		/// </summary>
		protected bool isEngineOK = true;
        /// <summary>
        /// Defaults to false, so selection events are handled normally unless some code raises this
        /// flag for a stretch of changes and lowers it again afterwards.
        /// </summary>
        protected bool ignoreDocSelectEvents;        //игнорировать маниакальные попытки прорисовать форму
		/// <summary>
		/// Null until assigned, so any member that dereferences it has to run after the engine has
		/// been set; protected, so derived forms share the same reference.
		/// </summary>
		protected CourierEngine engine;              //боевой движок
        /// <summary>
        /// Public and false until set, so outside code can mark the document as loaded from its own
        /// handlers; nothing in this class limits who changes it.
        /// </summary>
        public bool isDocumentCompleted = false;    //документ загружен, может быть потребуется чего-то приаттачить к нему?
		/// <summary>
		/// Public field with no initializer: it stays null until assigned, and since it is a field
		/// rather than a read-only property, any caller holding the form can replace it.
		/// </summary>
		public CourierGUI gui;                       //установка GUI
		/// <summary>
		/// Typed as the IGenericArmDocument interface, so any document implementation can be
		/// remembered here; null means no document has been recorded yet.
		/// </summary>
		protected IGenericArmDocument lastSelected;  //последний документ в списке
		/// <summary>
		/// Defaults to false; being protected, a derived form that changes the selection sees and
		/// can raise the same flag.
		/// </summary>
		protected bool selectionEventsHappened;      //не случился ли вдруг переход на новый документ? если случился - форма может не заослужить
        /// <summary>
        /// Private, unlike the protected selection flags above, so derived forms cannot see it; it
        /// defaults to false.
        /// </summary>
        private bool selectedSomethingOther;         //выделился документ вне зоны видимости текущей папки (из папки с фильтром). warning-панель может не сработать красиво. тогда закроем
        //---------------------------------------------------------------------
		private PfrFileExchange pfrExchange;
		//---------------------------------------------------------------------
		#region Не самые важные переменные для усовершенствования основной формы -------------------------------
        //---------------------------------------------------------------------
		//Режим отображения плитки квитанций
		private bool oddIconTick = true;
		//Значки в трее
		private System.Drawing.Icon errorTrayIcon;
		/// <summary>
		/// Null until an icon is loaded into it; Icon wraps an unmanaged handle and implements
		/// IDisposable, so the code that loads it is responsible for disposing it.
		/// </summary>
		private System.Drawing.Icon mailTrayIcon;
		/// <summary>
		/// Third of the Icon fields next to the error and mail icons; like them it is null until
		/// assigned.
		/// </summary>
		private System.Drawing.Icon exchangeTrayIcon;
		//------------------------------------------------------

        private bool isAutoMailCheckMenuOpening;
		/// <summary>
		/// Public and starting at 0, so code outside the form can read or reset it directly.
		/// </summary>
		public int flashCounter = 0;       // сколько уже мигали
		/// <summary>
		/// Limit paired with flashCounter: with both defaults the counter has 5 steps to go (5 - 0)
		/// before reaching it, and because both fields are public either one can be changed at run
		/// time.
		/// </summary>
		public int flashCntMax = 5;		// сколько раз будем мигать
		#endregion
		#region Визуал
        /// <summary>
        /// An IContainer lets the components registered with it be disposed together through its
        /// Dispose call; it is null until created.
        /// </summary>
        private System.ComponentModel.IContainer components;
		/// <summary>
		/// A ToolStripContainer provides docking panels around a central content area, where tool
		/// strips and menus can be placed.
		/// </summary>
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		/// <summary>
		/// These menu items are private, unlike MainMenu itself, so outside code cannot reach them
		/// through a field of the form.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem FileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ViewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ServiceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem HelpToolStripMenuItem;
        /// <summary>
        /// Public ToolStrip and MenuStrip fields: any code holding the form can add, remove or
        /// reorder their items.
        /// </summary>
        public System.Windows.Forms.ToolStrip MainToolBar;
        public System.Windows.Forms.MenuStrip MainMenu;
		/// <summary>
		/// Declared as DoubleBufferedTreeView, while LocalOrgTree and RemoteOrgTree below are plain
		/// TreeViews, so members specific to that type exist only on this tree.
		/// </summary>
		public DoubleBufferedTreeView MainTreeView;
        /// <summary>
        /// Public TabControl; a second one, TreeTabControl, is declared further down, and tab
        /// indices of one do not apply to the other.
        /// </summary>
        public System.Windows.Forms.TabControl MainTabControl;
		private System.Windows.Forms.ToolStripMenuItem SelectAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem AboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripMenuItem выходToolStripMenuItem;
		/// <summary>
		/// On a ToolStripSplitButton, clicking the main part runs its own default action and the
		/// arrow opens the drop-down, so each split button here carries a default command as well
		/// as a list.
		/// </summary>
		private System.Windows.Forms.ToolStripSplitButton referenceSplitButton;
        /// <summary>
        /// SplitterDistance on a SplitContainer must stay between Panel1MinSize and the container
        /// size minus Panel2MinSize; a value outside that range throws, which matters when
        /// restoring saved layouts into this public field or splitContainer1.
        /// </summary>
        public System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.ToolStripSplitButton toolStripSplitButton2;
		private System.Windows.Forms.ToolStripMenuItem подписатьВсеToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem подписатьВсеКорректныеToolStripMenuItem1;
        /// <summary>
        /// Named like a drop-down button but declared as ToolStripSplitButton, so it has a separate
        /// default click action besides its list; the same holds for toolStripDropDownButton3 and
        /// createDocDropDownButton4.
        /// </summary>
        private System.Windows.Forms.ToolStripSplitButton toolStripDropDownButton2;
		private System.Windows.Forms.ToolStripMenuItem шифроватьВсеToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem тестСериализацииФормыToolStripMenuItem;
		/// <summary>
		/// ImageList images are looked up by index or key, so reordering or renaming images in this
		/// public list shifts the icons of items that refer to them.
		/// </summary>
		public System.Windows.Forms.ImageList DocImageList;
		private System.Windows.Forms.ToolStripMenuItem отозватьПодписиToolStripMenuItem;
		public System.Windows.Forms.GroupBox PreviewBox;
		private System.Windows.Forms.ToolStripMenuItem тестXsltToolStripMenuItem;
		public System.Windows.Forms.GroupBox FilterBox;
        private System.Windows.Forms.ToolStripButton toolStripButton10;
        /// <summary>
        /// Public ListView, so any code holding the form can fill or clear its items.
        /// </summary>
        public System.Windows.Forms.ListView attachmentsList;
        /// <summary>
        /// openItem and saveItem are private, so only this class can enable, hide or handle them,
        /// while attachmentsMenu below is public.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem openItem;
        private System.Windows.Forms.ToolStripMenuItem saveItem;
        public System.Windows.Forms.ContextMenuStrip attachmentsMenu;
        private System.Windows.Forms.ToolStripSplitButton toolStripDropDownButton3;
        private System.Windows.Forms.ToolStripMenuItem принятьToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem отправитьToolStripMenuItem;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// A ToolStripProgressBar keeps Value between Minimum and Maximum (0 and 100 unless
        /// changed); setting Value outside that range throws ArgumentOutOfRangeException.
        /// </summary>
        public System.Windows.Forms.ToolStripProgressBar ProgressBar;
        /// <summary>
        /// Public status text; like other UI elements it should be changed on the UI thread, so
        /// updates from worker threads need to go through the form's Invoke.
        /// </summary>
        public System.Windows.Forms.ToolStripStatusLabel StateLabel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// A ToolStripComboBox in its default DropDown style lets the user both type and pick from
        /// a list, unlike webSearchBox below, which is a private ToolStripTextBox.
        /// </summary>
        public System.Windows.Forms.ToolStripComboBox OnlineSearchBox;
        private System.Windows.Forms.ToolStripTextBox webSearchBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		/// <summary>
		/// Панель, в которую помещается браузер
		/// </summary>
        private System.Windows.Forms.Panel PreviewPanel;
		/// <summary>
		/// Браузер для просмотра файлов и документов
		/// </summary>
        public System.Windows.Forms.WebBrowser PreviewArea;
        /// <summary>
        /// A public ToolStrip separate from MainToolBar, so its items can be shown or hidden as a
        /// group through its own Visible property.
        /// </summary>
        public System.Windows.Forms.ToolStrip OnlineToolBar;
        private System.Windows.Forms.ToolStripButton webSearchBtn;
        /// <summary>
        /// A ToolStripLabel is display-only and takes no keyboard input, so the address it shows
        /// can only be set from code.
        /// </summary>
        public System.Windows.Forms.ToolStripLabel URLLabel;
        /// <summary>
        /// Public menu items, so other code can read or change their Checked state directly.
        /// </summary>
        public System.Windows.Forms.ToolStripMenuItem SmallIconsItem;
        public System.Windows.Forms.ToolStripMenuItem ShowLabelsItem;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripButton toolStripButton11;
        /// <summary>
        /// Панель с кнопками добавления комментариев
        /// </summary>
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button AddCommentBtn;
        /// <summary>
        /// Поле ввода комментария к документу
        /// </summary>
        private System.Windows.Forms.TextBox UserCommentBox;
        /// <summary>
        /// Строка статуса внизу приложения
        /// </summary>
        public StatusStrip statusStrip1;
        /// <summary>
        /// Named like a menu item but declared as ToolStripSeparator, so it only draws a divider
        /// and raises no click; the same holds for the other toolStripMenuItemN fields typed as
        /// ToolStripSeparator below.
        /// </summary>
        private ToolStripSeparator toolStripMenuItem2;
		/// <summary>
		/// One of four public theme menu items, with Metallic, Azure and Official;
		/// ToolStripMenuItem has no built-in radio grouping, so keeping only one of them checked is
		/// up to the code that handles them.
		/// </summary>
		public System.Windows.Forms.ToolStripMenuItem StandardThemeToolStripMenuItem;
		public System.Windows.Forms.ToolStripMenuItem MetallicThemeToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem AzureThemeToolStripMenuItem;
        public System.Windows.Forms.ToolStripStatusLabel folderLabel;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// These are LinkLabels rather than buttons, so handlers for them hook LinkClicked.
        /// </summary>
        private System.Windows.Forms.LinkLabel fastSearchFwd;
        private System.Windows.Forms.LinkLabel fastSearchBack;
        /// <summary>
        /// Блок для текстового поиства по папке
        /// </summary>
        public System.Windows.Forms.GroupBox FastSearchPanel;
        private System.Windows.Forms.TextBox fastSearchEdit;
        /// <summary>
        /// Список отображения квитанций
        /// </summary>
        public RennefenListView DocList;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem обновлениеПриложенияOnlineToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem OfficialThemeToolStripMenuItem;
        /// <summary>
        /// Флаг отсутствующего комментария, если комментарий обязателен, но его нет, флаг становится красным
        /// </summary>
        private CheckBox WarningCommentBox;
        public GroupBox CommentPanel;
        /// <summary>
        /// Named a panel but declared as a ToolStrip, so it holds ToolStripItems rather than
        /// ordinary controls.
        /// </summary>
        public ToolStrip previewHeadersPanel;
        private ToolStripButton PreviewDocBtn;
        /// <summary>
        /// A second public image list besides DocImageList; indices into one do not carry over to
        /// the other.
        /// </summary>
        public ImageList DocStateList;
        /// <summary>
        /// Browser navigation buttons are public ToolStripButtons, so their Enabled state can be
        /// set from outside the form; WebBrowser exposes CanGoBack and CanGoForward, which report
        /// whether each direction is possible.
        /// </summary>
        public ToolStripButton WebBackBtn;
        public ToolStripButton WebFwdBtn;
        public ToolStripButton WebStopBtn;
        public ToolStripButton WebRefreshBtn;
        private System.Windows.Forms.ToolStripMenuItem тестСтаройКриптографииToolStripMenuItem;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButton1;
        private System.Windows.Forms.ToolStripMenuItem отозватьМоиПодписиToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton13;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem обменятьсяФайламиToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton14;
        /// <summary>
        /// Public SplitContainer, subject to the same SplitterDistance range rule as
        /// splitContainer2.
        /// </summary>
        public System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Панель с информацией о неудачной проверки подписи документа
        /// </summary>
        public Panel WarningsPanel;
        private ToolStripMenuItem создатьToolStripMenuItem;
        private ToolStripMenuItem импортироватьToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem утилитыToolStripMenuItem;
        /// <summary>
        /// Named as a button but declared as ToolStripSplitButton; the same is true of
        /// toolStripButton5, 6, 7, 3, 9, 8, 17 and 16.
        /// </summary>
        private ToolStripSplitButton toolStripButton12;
        private ToolStripMenuItem установитьЗакачанныеОбновленияToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem удалитьВКорзинуToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem восстановитьИзКорзиныToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem удалитьИзКорзиныToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem резервноеКопированиеToolStripMenuItem;
        private ToolStripMenuItem импортОбновленияToolStripMenuItem;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private TabPage tabPage6;
        /// <summary>
        /// Plain public TreeViews, so nodes can be added or cleared from outside; wrapping large
        /// changes in BeginUpdate and EndUpdate stops them repainting after each node.
        /// </summary>
        public TreeView LocalOrgTree;
        public TreeView RemoteOrgTree;
        private ToolStripMenuItem обменСообщениямиПоВсемToolStripMenuItem;
        private ToolStripMenuItem установкаОбновленийToolStripMenuItem;
        private ToolStripSplitButton saveBtn;
        private ToolStripMenuItem сохранитьСЭЦПToolStripMenuItem;
        private ToolStripMenuItem сохранитьСВложениямиToolStripMenuItem;
        private ToolStripMenuItem сохранитьСЭЦПИВложениямиToolStripMenuItem;
        /// <summary>
        /// A ContextMenuStrip opens on right-click only for a control whose ContextMenuStrip
        /// property refers to it; this one is private to the class.
        /// </summary>
        private ContextMenuStrip DoclistPopupMenu;
        private ToolStripMenuItem просмотрToolStripMenuItem;
        private ToolStripMenuItem правкаToolStripMenuItem;
        private ToolStripMenuItem подписьToolStripMenuItem;
        private ToolStripMenuItem шифрованиеToolStripMenuItem;
        private ToolStripMenuItem переобработкаToolStripMenuItem;
        private ToolStripMenuItem пToolStripMenuItem;
        /// <summary>
        /// Ссылка с количеством документов для дополнительной обработки
        /// </summary>
        public LinkLabel WarningsLabel;
        private ToolStripSplitButton createDocDropDownButton4;
        private ToolStripMenuItem запросНалогоплательщикаToolStripMenuItem;
        private ToolStripMenuItem письмоВОToolStripMenuItem;
        /// <summary>
        /// Despite the DropDown in its name this is also a ToolStripSplitButton.
        /// </summary>
        private ToolStripSplitButton ImportDocDropDownBtn;
        private ToolStripMenuItem импортНалоговойОтчетностиФорматаФНС2х3хToolStripMenuItem;
        private ToolStripMenuItem импортТекстовогоФайлаToolStripMenuItem;
        private ToolStripMenuItem импортФайловПФРToolStripMenuItem;
        private ToolStripMenuItem импортФайловПФРДекларацияToolStripMenuItem;
        private ToolStripSplitButton toolStripButton5;
        private ToolStripMenuItem утилитыToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem archiveToolStripMenuItem; 
        private ToolStripSplitButton toolStripButton6;
        private ToolStripMenuItem помощьOnlineверсияToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem оПрограммеToolStripMenuItem;
        private ToolStripMenuItem помощьToolStripMenuItem;
        private ToolStripMenuItem справкаOnlineверсияToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripMenuItem сохранитьToolStripMenuItem;
        private ToolStripSplitButton toolStripButton7;
        private ToolStripMenuItem вВидеТекстаToolStripMenuItem;
        private ToolStripMenuItem открытьКакТекстToolStripMenuItem;
        /// <summary>
        /// In a ListView the first column shows an item's Text and column n shows SubItems[n], so
        /// the order of these column headers decides which value appears under which heading.
        /// </summary>
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        /// <summary>
        /// Кнопка отображения квитанций в текстовом виде
        /// </summary>
        public ToolStripButton TextPreviewBtn;
        private ToolStripMenuItem письмоНалогоплательщикаToolStripMenuItem;
        private ToolStripMenuItem тестNGENToolStripMenuItem;
        private ToolStripMenuItem nGENUninstallToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripMenuItem сверкаВерсийФайловСЭталоннымСпискомofflineToolStripMenuItem;
        private ToolStripButton toolStripButton15;
        private ToolStripSplitButton toolStripButton3;
        private ToolStripMenuItem текущийСписокКакОтчетExcelToolStripMenuItem;
        private ToolStripMenuItem отчетыToolStripMenuItem;
        private ToolStripMenuItem страницаОтчетовToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem fToolStripMenuItem;
        private ToolStripStatusLabel DotNetVersLabel;
        private ToolStripMenuItem repQueryGeneratorItem;
        private Label label2;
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
        private ToolStripSeparator toolStripMenuItem17;
        private ToolStripMenuItem приложитьФайлToolStripMenuItem;
        /// <summary>
        /// Панель превью и вложенных файлое
        /// </summary>
        public SplitContainer splitPreviewAttContainer;
        /// <summary>
        /// настало время показать реальную историю переписки
        /// </summary>
        public RennefenListView HistoryList;
        /// <summary>
        /// История переписки колонка со статусом
        /// </summary>
        private ColumnHeader columnHeader19;
        /// <summary>
        /// История переписки колонка с типом сообщения
        /// </summary>
        private ColumnHeader columnHeader20;
        /// <summary>
        /// История переписки колонка с датой сообщения
        /// </summary>
        private ColumnHeader columnHeader22;
        private Label label1;
        /// <summary>
        /// Список связанных документов
        /// </summary>
        public ListView RelatedDocList;
        /// <summary>
        /// Тип документа
        /// </summary>
        private ColumnHeader columnHeader7;
        /// <summary>
        /// Вид документа
        /// </summary>
        private ColumnHeader columnHeader8;
        /// <summary>
        /// ID
        /// </summary>
        private ColumnHeader columnHeader9;
        /// <summary>
        /// Статус
        /// </summary>
        private ColumnHeader columnHeader10;
        /// <summary>
        /// Ответ
        /// </summary>
        private ColumnHeader columnHeader11;
        /// <summary>
        /// Дата создания
        /// </summary>
        private ColumnHeader columnHeader12;
        /// <summary>
        /// Состояние связи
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
        /// Second public TabControl besides MainTabControl; its SelectedIndex is -1 when no tab is
        /// selected.
        /// </summary>
        public System.Windows.Forms.TabControl TreeTabControl;
        private ToolStripMenuItem ddToolStripMenuItem;
        private ToolStripMenuItem ddToolStripMenuItem1;
        private ToolStripMenuItem текущийСписокКакОтчетHTMLToolStripMenuItem;
        private ToolStripMenuItem fToolStripMenuItem1;
        private Button wizardBtn;
        private LinkLabel linkLabel1;
        private ToolStripMenuItem отозватьПодписиToolStripMenuItem2;
        private ToolStripMenuItem удалениеToolStripMenuItem;
        private ToolStripMenuItem восстановлениеИзКорзиныToolStripMenuItem;
        /// <summary>
        /// Картинка Восклицательного знака
        /// </summary>
        private PictureBox WarningImg;
        /// <summary>
        /// Показывает сырой лог приложения в блокнота
        /// </summary>
        private ToolStripMenuItem текущийЛогПриложенияToolStripMenuItem;
        /// <summary>
        /// Public, unlike the other trash-related menu items, so outside code can enable, disable
        /// or hide it directly.
        /// </summary>
        public ToolStripMenuItem deleteItem;
        private ToolStripSeparator toolStripMenuItem28;
        private ToolStripMenuItem сохранитьКонтейнерToolStripMenuItem;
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
        /// Another ToolStripSplitButton, with a default action and a drop-down list.
        /// </summary>
        private ToolStripSplitButton DBInfoBtn;
        private ToolStripMenuItem информацияОПользователеБДToolStripMenuItem;
        private ToolStripMenuItem информацияОТипеИВерсииСервераБДToolStripMenuItem;
        /// <summary>
        /// Информация о БД,версии и пользователе
        /// </summary>
        private ToolStripMenuItem информацияОБазеДанныхToolStripMenuItem;
        private ToolStripMenuItem удалениеИзКорзиныневосстановимоеToolStripMenuItem;
        private ToolStripMenuItem fileExchangeToolStripMenuItem;
        private ToolStripMenuItem иСЗЛ20022009ггToolStripMenuItem;
        private ToolStripMenuItem иСЗЛ2001гToolStripMenuItem;
        private ToolStripMenuItem иСЗЛ19972000ггToolStripMenuItem;
        private ToolStripMenuItem дСВ1ToolStripMenuItem;
        private ToolStripMenuItem дСВ3ToolStripMenuItem;
        private ToolStripSplitButton toolStripButton17;
        private ToolStripMenuItem подтведитьРетроконверсиюToolStripMenuItem;
        private ToolStripMenuItem отвергнутьРетроконверсиюToolStripMenuItem;
        private ToolStripMenuItem отозватьМоиЭЦПToolStripMenuItem;
        public ToolStripSplitButton CryptoProItem;
        private ToolStripMenuItem очиститьКэшПаролейToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem31;
        private ToolStripMenuItem signInfoToolStripMenuItem;
        private ToolStripMenuItem проверитьЭЦПИВыдатьСводнуюИнформациюToolStripMenuItem;
        private ToolStripMenuItem DebugMenuItem;
        private ToolStripMenuItem показатьXmlContentToolStripMenuItem;
        private ToolStripMenuItem показатьDocHeadersToolStripMenuItem;
        private ToolStripSplitButton toolStripButton9;
        private ToolStripMenuItem проверитьДокументToolStripMenuItem;
        private ToolStripMenuItem проверитьНБОПрограммойТестерToolStripMenuItem;
        private ToolStripMenuItem проверитьЭЦПToolStripMenuItem;
        private ToolStripMenuItem файлыЗапросовНаИОНToolStripMenuItem;
        private ToolStripMenuItem создатьНаОсновеклонироватьToolStripMenuItem1;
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
        /// All images in one ImageList share its ImageSize, so icons of different sizes need
        /// separate lists such as this one and DocImageList24.
        /// </summary>
        public ImageList DocImageList32;
        /// <summary>
        /// Public menu item, while simpleModeLinkLabel and simpleModeLabel below are private and
        /// simpleModePanel further down is public again.
        /// </summary>
        public ToolStripMenuItem simpleModeItem;
        public ImageList DocImageList24;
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
        private ToolStripMenuItem подписатьДополнительнойПодписьюToolStripMenuItem1;
        private ToolStripMenuItem письмоВРосстатToolStripMenuItem;
        private ToolStripMenuItem файлыСтатистическойОтчетностиРосстатToolStripMenuItem;
        private ToolStripMenuItem файлыФССФорма4ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ContextMenuStrip browserMenuStrip;
        /// <summary>
        /// Despite the numbered name, this one is a real ToolStripMenuItem rather than a separator.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem35;
        public ToolStripButton FAQBtn;
        private ToolStripSeparator toolStripSeparator6;
        public ToolStripButton HomeBtn;
        public ToolStripButton ForumBtn;
        public ToolStripButton openInExtBrowserBtn;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem мойЛогинИПарольНаФорумеТехподдержкиToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem36;
        private ToolStripMenuItem использоватьСтандартноеВсплывающееМенюдляОпытныхПользователейToolStripMenuItem;
        public ToolStripStatusLabel newsloadLabel;
        /// <summary>
        /// Public Panel; hiding it through Visible hides its child controls too, without removing
        /// them.
        /// </summary>
        public Panel WizardPanel;
        private ToolStripMenuItem копироватьСтраницуЦеликомToolStripMenuItem;
        /// <summary>
        /// A NotifyIcon appears in the notification area only while its Icon is set and Visible is
        /// true, and it stays there until it is hidden or disposed.
        /// </summary>
        public NotifyIcon trayIcon;
        /// <summary>
        /// Written with the full namespace because System.Threading is also imported and has its
        /// own Timer class, so an unqualified Timer would be ambiguous and not compile; this Forms
        /// timer raises Tick on the UI thread, so its handler can touch controls directly.
        /// </summary>
        public System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Список возможных интервалов для автоматической проверки почты
        /// </summary>
        private ToolStripDropDownButton AutoMailCheckBtn;
        /// <summary>
        /// Отключить автопроверку почты
        /// </summary>
        private ToolStripMenuItem noAutoCheckItem;
        /// <summary>
        /// Автоматическая проверка почты с интервалом в 30 минут
        /// </summary>
        private ToolStripMenuItem autocheck30Item;
        /// <summary>
        /// Автоматическая проверка почты с интервалом в 15 минут
        /// </summary>
        private ToolStripMenuItem autocheck15Item;
        /// <summary>
        /// Автоматическая проверка почты с интервалом в 1 минуту
        /// </summary>
        private ToolStripMenuItem AutoCheck1Item;
        /// <summary>
        /// Выпадающее меню дополнительных команд
        /// </summary>
        private ToolStripMenuItem дополнительноToolStripMenuItem;
        /// <summary>
        /// Скрывать кнопки создания документов, когда открыта не исходящая папка
        /// </summary>
        public ToolStripMenuItem hideInactiveButtonsItem;
        /// <summary>
        /// Показывать панель просмотра файлов скомпанованных по вкладкам в классом стиле
        /// </summary>
        public ToolStripMenuItem FullPreviewItem;
        private ToolStripMenuItem RenderingToolStripMenuItem;
        /// <summary>
        /// Включает и отключает двойную буферизацию дерева директорий и списка документов
        /// </summary>
        private ToolStripMenuItem DoubleBufferItem;
        /// <summary>
        /// Another ToolStripSeparator with a menu-item name.
        /// </summary>
        private ToolStripSeparator toolStripMenuItem26;
        /// <summary>
        /// ReorderToolbar is a ToolStripMenuItem even though its name carries no Item suffix.
        /// </summary>
        private ToolStripMenuItem StandardToolbarOrderItem;
        private ToolStripMenuItem ReorderToolbar;
        private ToolStripMenuItem перегруппировкаКнопок2ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem27;
        private ToolStripMenuItem поискToolStripMenuItem;
        private ToolStripMenuItem tempOrgHistoryToolStripMenuItem;
        private ToolStripMenuItem SignDocToolStripMenuItem;
        private ToolStripMenuItem подписатьВсеToolStripMenuItem;
        private ToolStripMenuItem подписатьВсеКорректныеToolStripMenuItem;
        private ToolStripMenuItem подписатьДополнительнойПодписьюToolStripMenuItem;
        private ToolStripMenuItem CryptDocToolStripMenuItem;
        private ToolStripMenuItem зашифроватьToolStripMenuItem;
        private ToolStripMenuItem переобработатьToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem отозватьПодписиToolStripMenuItem1;
        private ToolStripMenuItem внешниеПриложенияОГНИНПЮЛИТдToolStripMenuItem;
        /// <summary>
        /// Public ToolStripSplitButton, so outside code can add entries to its drop-down or change
        /// its default action's state.
        /// </summary>
        public ToolStripSplitButton RunUtilsBtn;
        /// <summary>
        /// Public menu item, so other code can change its Enabled or Visible state directly.
        /// </summary>
        public ToolStripMenuItem EditToolStripMenuItem;
        private ToolStripMenuItem настройкиМоейОрганизацииToolStripMenuItem;
        /// <summary>
        /// Public Panel, reachable from outside like WizardPanel.
        /// </summary>
        public Panel simpleModePanel;
        /// <summary>
        /// каталог файлов заявлений ТаможенныйСоюз
        /// </summary>
        private ToolStripMenuItem файлыЗаявленийВТаможенныйСоюзToolStripMenuItem;
        /// <summary>
        /// Таймер, мигающий индикатором сообщения
        /// </summary>
        public System.Windows.Forms.Timer flashTimer;
        /// <summary>
        /// Автозапуск утилиты mailcheck.exe
        /// </summary>
        private ToolStripMenuItem AutorunMailcheckUtilItem;
        /// <summary>
        /// Another ToolStripSeparator with a menu-item name.
        /// </summary>
        private ToolStripSeparator toolStripMenuItem37;
        /// <summary>
        /// Файлы Уведомлений о выдаче БГ
        /// </summary>
        private ToolStripMenuItem файлыУведомленийОВыдачеБгToolStripMenuItem;
        private ToolStripMenuItem экспортироватьВБанкАналитикуToolStripMenuItem;
        private ToolStripMenuItem экспортироватьВБанкАналитикаToolStripMenuItem;
        private ToolStripMenuItem представлениеНПпоФЗ229ToolStripMenuItem;
        /// <summary>
        /// toolStripMenuItem1 and toolStripMenuItem3 are real ToolStripMenuItems, unlike the
        /// numbered fields typed as separators.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem запросВЕГРЮЛToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem сохранитьToolStripMenuItem1;
        private LinkLabel linkLabel2;
        /// <summary>
        /// Файлы Счетов фактур
        /// </summary>
        private ToolStripMenuItem файлыСчетовфактурToolStripMenuItem;
        /// <summary>
        /// Written with the System.Windows.Forms prefix, but since that namespace is imported this
        /// is the same type as the unqualified ToolStripMenuItem fields.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem миграцияНаMSSQLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem файлыКСФToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem неформализованныеДокументыВРамкахСФToolStripMenuItem;
        /// <summary>
        /// Показывает кнопку экспериментальных функций в приложении. 
        /// Позволяет тестировать непроверенные функции приложения.
        /// </summary>
        public ToolStripMenuItem ExperimentalMenuItem;
        private ToolStripMenuItem тестоваяФормаБазовогоДокументаToolStripMenuItem;
        private ToolStripMenuItem тест1110009503ToolStripMenuItem;
        private ToolStripMenuItem тест1111052501ToolStripMenuItem;
        /// <summary>
        /// A real menu item despite the numbered separator-like name.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem38;
        private ToolStripMenuItem уточнениеНаСчетФактуруToolStripMenuItem;
        private ToolStripMenuItem требованиеОбУточненииСчетаФактурыToolStripMenuItem;
        private ToolStripMenuItem создатьТребованиеОбУточненииСФToolStripMenuItem;
        private ToolStripMenuItem загрузитьУточнениеСФToolStripMenuItem;
        private ToolStripMenuItem запускСкриптаАвтоматизацииToolStripMenuItem;
        private ToolStripMenuItem просмотрПечатнойФормыToolStripMenuItem;
        /// <summary>
        /// Public ToolStripButton, so its Checked or Enabled state can be set from outside the
        /// form.
        /// </summary>
        public ToolStripButton FilterBtn;
        private ToolStripMenuItem создатьОписьСВложенияминаТребованиеИлиДекларациюToolStripMenuItem;
        private ToolStripMenuItem редактированиеПечатнойФормыXMLToolStripMenuItem;
        private ToolStripMenuItem отправитьПисьмоВСлужбуПоддержкиToolStripMenuItem;
        private ToolStripMenuItem запросНаСверкуСостоянияРасчетовToolStripMenuItem;
        private ToolStripMenuItem dcsdcToolStripMenuItem;
        private ToolStripMenuItem сПВ1ToolStripMenuItem;
        private ToolStripMenuItem аДВToolStripMenuItem;
        private ToolStripMenuItem зВУКToolStripMenuItem;
        private ToolStripMenuItem заявлениеОПереходеВНПФToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem16;
        private ToolStripMenuItem выдачаЦепочкиСертификатаToolStripMenuItem;
        public ToolStripMenuItem launchTeamViewerQSStripMenuItem;
        public ToolStripMenuItem launchTeamViewerQSToolStripMenuItem;
        private ToolStripMenuItem импортПачекРСВИИСРасчетПоСтраховымВзносамИИндивидуальныеСведенияToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem39;
        private ToolStripMenuItem макетПенсионныхДелToolStripMenuItem;
        private ToolStripMenuItem вернутьНаРедактированиеToolStripMenuItem;
        private ToolStripMenuItem праваПользователяToolStripMenuItem;
        private ToolStripMenuItem checkToolStripMenuItem;
        private ToolStripMenuItem клонироватьУчеткуПодГП3ToolStripMenuItem;
        private ToolStripMenuItem импортФайловJEToolStripMenuItem1;
        private ToolStripMenuItem xsltпреобразованиеToolStripMenuItem;
        private ToolStripMenuItem пометитьКакПрочитанноеToolStripMenuItem;
        private ToolStripMenuItem transferToGP3MenuItem;
        private ToolStripSeparator toolStripMenuItem40;
        private ToolStripMenuItem CreateISRequestItem;
        private ToolStripMenuItem сЗВКToolStripMenuItem;
        private ToolStripMenuItem импортПрочихРСВИСToolStripMenuItem;
        private ToolStripMenuItem импортироватьКорректировкуДляСФToolStripMenuItem;
        private ToolStripMenuItem тестПоточнойКриптографииToolStripMenuItem;
        private ToolStripMenuItem тестФильтруемогоSAXпарсераToolStripMenuItem;
        /// <summary>
        /// A real ToolStripMenuItem, like toolStripMenuItem38 and toolStripMenuItem42.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem41;
        private ToolStripMenuItem проверкаXMLПоXSDсхемеToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem openCryptoProCPL;
        private ToolStripMenuItem openVipNetCPL;
        private ToolStripMenuItem службыКритичныеДляETokenSACToolStripMenuItem;
        private ToolStripMenuItem checkKontrAgentsInFNS;
        private ToolStripMenuItem проверитьКонтрагентовДляНДСToolStripMenuItem;
        /// <summary>
        /// Public ToolStripButtons, so other code can show, hide or enable them directly.
        /// </summary>
        public ToolStripButton ExtDocInfoBtn;
        public ToolStripButton AdvActionsBtn;
        private ToolStripMenuItem отправитьКонтейнерНаНовыйСайтФССToolStripMenuItem;
        private ToolStripMenuItem показатьПоляОтправителяполучателяToolStripMenuItem;
        private ToolStripMenuItem реестрЛистковНетрудоспособностиToolStripMenuItem;
        /// <summary>
        /// The only separator field declared public, so outside code can hide it along with
        /// neighbouring items.
        /// </summary>
        public ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem CreateOPDOCNO_UTOCHNENIE_toolStripMenuItem;
        private ToolStripMenuItem создатьПриглашениеКСверкеToolStripMenuItem;
        private ToolStripMenuItem создатьПриглашениеКСверкеToolStripMenuItem1;
        private ToolStripMenuItem согласитьсяНаСверкуToolStripMenuItem;
        private ToolStripMenuItem DeclineSverkaItem;
        private ToolStripMenuItem SverkaItem;
        private ToolStripMenuItem CreateVypiskaItem;
        private ToolStripMenuItem MarkFZ229Answered;
        /// <summary>
        /// A real ToolStripMenuItem despite the numbered name.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem42;
        /// <summary>
        /// Plain ToolStripButtons with only a click action, unlike toolStripButton16 below.
        /// </summary>
        private ToolStripButton toolStripButton19;
        private ToolStripButton toolStripButton18;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton20;
        /// <summary>
        /// Public ToolStripSplitButton among plain buttons, so it has both a default action and a
        /// drop-down list.
        /// </summary>
        public ToolStripSplitButton toolStripButton16;
        private ToolStripMenuItem CompareBooksItem;
        private ToolStripMenuItem CompareBookAndExtractsItem;
        private ToolStripMenuItem SverkaMarkBookFinished;
        private ToolStripMenuItem sverkaBookReportItem;
        private ToolStripMenuItem импортСведенийПФРРСВС2015ГодаToolStripMenuItem;
        private ToolStripMenuItem форма4аToolStripMenuItem;
        private ToolStripMenuItem GenerateRegInfoXmlItem;
        private ToolStripMenuItem файлыРеестровToolStripMenuItem;
        private ToolStripMenuItem FindBookItem;
        private ToolStripMenuItem истребованныеДокументыПоОписиToolStripMenuItem;
        /// <summary>
        /// Without a Click handler, a ToolStripMenuItem does nothing when clicked except open any
        /// drop-down items it has.
        /// </summary>
        private ToolStripMenuItem CloneToRosstat;
        #endregion
	}

}
