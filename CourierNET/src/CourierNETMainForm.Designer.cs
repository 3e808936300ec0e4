using System;
using System.Drawing;
using System.Windows.Forms;
using MelveLin.GUI;

namespace Courier.NET
{
	#pragma warning disable CS8618
    public partial class CourierNETMainForm : System.Windows.Forms.Form, IGenericArmMainForm
    {
        private void InitializeComponent()
        {
                    this.components = new System.ComponentModel.Container();
                    this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
                    this.splitContainer1 = new System.Windows.Forms.SplitContainer();
                    this.panel2 = new System.Windows.Forms.Panel();
                    this.MainTreeView = new MelveLin.GUI.DoubleBufferedTreeView();
                    this.TreeTabControl = new System.Windows.Forms.TabControl();
                    this.tabPage4 = new System.Windows.Forms.TabPage();
                    this.tabPage5 = new System.Windows.Forms.TabPage();
                    this.LocalOrgTree = new System.Windows.Forms.TreeView();
                    this.DocImageList = new System.Windows.Forms.ImageList(this.components);
                    this.tabPage6 = new System.Windows.Forms.TabPage();
                    this.RemoteOrgTree = new System.Windows.Forms.TreeView();
                    this.simpleModePanel = new System.Windows.Forms.Panel();
                    this.pictureBox2 = new System.Windows.Forms.PictureBox();
                    this.simpleModeLinkLabel = new System.Windows.Forms.LinkLabel();
                    this.simpleModeLabel = new System.Windows.Forms.Label();
                    this.FastSearchPanel = new System.Windows.Forms.GroupBox();
                    this.linkLabel2 = new System.Windows.Forms.LinkLabel();
                    this.fastSearchFwd = new System.Windows.Forms.LinkLabel();
                    this.fastSearchBack = new System.Windows.Forms.LinkLabel();
                    this.fastSearchEdit = new System.Windows.Forms.TextBox();
                    this.WizardPanel = new System.Windows.Forms.Panel();
                    this.wizardBtn = new System.Windows.Forms.Button();
                    this.linkLabel1 = new System.Windows.Forms.LinkLabel();
                    this.splitContainer2 = new System.Windows.Forms.SplitContainer();
                    this.MainTabControl = new System.Windows.Forms.TabControl();
                    this.tabPage1 = new System.Windows.Forms.TabPage();
                    this.DocList = new Courier.NET.VisualComponents.RennefenListView();
                    this.DoclistPopupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
                    this.просмотрToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.правкаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.подписьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.checkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.шифрованиеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.проверитьЭЦПИВыдатьСводнуюИнформациюToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.экспортироватьВБанкАналитикуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.CloneToRosstat = new System.Windows.Forms.ToolStripMenuItem();
                    this.создатьТребованиеОбУточненииСФToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.загрузитьУточнениеСФToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.импортироватьКорректировкуДляСФToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.создатьОписьСВложенияминаТребованиеИлиДекларациюToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.CreateOPDOCNO_UTOCHNENIE_toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.MarkFZ229Answered = new System.Windows.Forms.ToolStripMenuItem();
                    this.создатьПриглашениеКСверкеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.согласитьсяНаСверкуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.DeclineSverkaItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.CreateVypiskaItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.SverkaItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.FindBookItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem42 = new System.Windows.Forms.ToolStripMenuItem();
                    this.CompareBooksItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.CompareBookAndExtractsItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.SverkaMarkBookFinished = new System.Windows.Forms.ToolStripMenuItem();
                    this.sverkaBookReportItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
                    this.создатьНаОсновеклонироватьToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.отозватьПодписиToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
                    this.подписатьДополнительнойПодписьюToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.отозватьМоиЭЦПToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.удалениеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.удалениеИзКорзиныневосстановимоеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.восстановлениеИзКорзиныToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.переобработкаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.пToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.пометитьКакПрочитанноеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
                    this.archiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.DebugMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.показатьXmlContentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.показатьDocHeadersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.показатьЗначенияПолейБДToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.показатьПоляОтправителяполучателяToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
                    this.сохранитьToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.CreateISRequestItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem41 = new System.Windows.Forms.ToolStripMenuItem();
                    this.DocStateList = new System.Windows.Forms.ImageList(this.components);
                    this.tabPage2 = new System.Windows.Forms.TabPage();
                    this.RelatedDocList = new System.Windows.Forms.ListView();
                    this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
                    this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
                    this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
                    this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
                    this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
                    this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
                    this.label2 = new System.Windows.Forms.Label();
                    this.tabPage3 = new System.Windows.Forms.TabPage();
                    this.panel3 = new System.Windows.Forms.Panel();
                    this.HistoryList = new Courier.NET.VisualComponents.RennefenListView();
                    this.columnHeader19 = new System.Windows.Forms.ColumnHeader();
                    this.columnHeader20 = new System.Windows.Forms.ColumnHeader();
                    this.columnHeader22 = new System.Windows.Forms.ColumnHeader();
                    this.label1 = new System.Windows.Forms.Label();
                    this.CommentPanel = new System.Windows.Forms.GroupBox();
                    this.WarningCommentBox = new System.Windows.Forms.CheckBox();
                    this.AddCommentBtn = new System.Windows.Forms.Button();
                    this.UserCommentBox = new System.Windows.Forms.TextBox();
                    this.FilterBox = new System.Windows.Forms.GroupBox();
                    this.PreviewBox = new System.Windows.Forms.GroupBox();
                    this.splitPreviewAttContainer = new System.Windows.Forms.SplitContainer();
                    this.PreviewArea = new System.Windows.Forms.WebBrowser();
                    this.attachmentsList = new System.Windows.Forms.ListView();
                    this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
                    this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
                    this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
                    this.attachmentsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
                    this.openItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.открытьКакТекстToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.saveItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.deleteItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.PreviewPanel = new System.Windows.Forms.Panel();
                    this.OnlineToolBar = new System.Windows.Forms.ToolStrip();
                    this.HomeBtn = new System.Windows.Forms.ToolStripButton();
                    this.FAQBtn = new System.Windows.Forms.ToolStripButton();
                    this.ForumBtn = new System.Windows.Forms.ToolStripButton();
                    this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
                    this.WebBackBtn = new System.Windows.Forms.ToolStripButton();
                    this.WebFwdBtn = new System.Windows.Forms.ToolStripButton();
                    this.WebStopBtn = new System.Windows.Forms.ToolStripButton();
                    this.WebRefreshBtn = new System.Windows.Forms.ToolStripButton();
                    this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
                    this.openInExtBrowserBtn = new System.Windows.Forms.ToolStripButton();
                    this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
                    this.webSearchBtn = new System.Windows.Forms.ToolStripButton();
                    this.webSearchBox = new System.Windows.Forms.ToolStripTextBox();
                    this.URLLabel = new System.Windows.Forms.ToolStripLabel();
                    this.OnlineSearchBox = new System.Windows.Forms.ToolStripComboBox();
                    this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
                    this.previewHeadersPanel = new System.Windows.Forms.ToolStrip();
                    this.PreviewDocBtn = new System.Windows.Forms.ToolStripButton();
                    this.TextPreviewBtn = new System.Windows.Forms.ToolStripButton();
                    this.ExtDocInfoBtn = new System.Windows.Forms.ToolStripButton();
                    this.AdvActionsBtn = new System.Windows.Forms.ToolStripButton();
                    this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
                    this.WarningsPanel = new System.Windows.Forms.Panel();
                    this.WarningsLabel = new System.Windows.Forms.LinkLabel();
                    this.WarningImg = new System.Windows.Forms.PictureBox();
                    this.MainToolBar = new System.Windows.Forms.ToolStrip();
                    this.createDocDropDownButton4 = new System.Windows.Forms.ToolStripSplitButton();
                    this.создатьДокументToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.запросНалогоплательщикаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.письмоНалогоплательщикаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.запросВЕГРЮЛToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
                    this.письмоВОToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.макетПенсионныхДелToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.запросНаСверкуСостоянияРасчетовToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.dcsdcToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.письмоВРосстатToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.создатьНаОсновеклонироватьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.требованиеОбУточненииСчетаФактурыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.создатьПриглашениеКСверкеToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.ImportDocDropDownBtn = new System.Windows.Forms.ToolStripSplitButton();
                    this.импортироватьДокументToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.импортНалоговойОтчетностиФорматаФНС2х3хToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.импортТекстовогоФайлаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.файлыЗапросовНаИОНToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.файлыЗаявленийВТаможенныйСоюзToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.файлыУведомленийОВыдачеБгToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.истребованныеДокументыПоОписиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.представлениеНПпоФЗ229ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.файлыРеестровToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.импортСведенийПФРРСВС2015ГодаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.импортПачекРСВИИСРасчетПоСтраховымВзносамИИндивидуальныеСведенияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.импортПрочихРСВИСToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.импортФайловПФРToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сПВ1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сЗВКToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem40 = new System.Windows.Forms.ToolStripSeparator();
                    this.иСЗЛ20022009ггToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.иСЗЛ2001гToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.иСЗЛ19972000ггToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
                    this.дСВ1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.дСВ3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.аДВToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem39 = new System.Windows.Forms.ToolStripSeparator();
                    this.зВУКToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.заявлениеОПереходеВНПФToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.файлыСтатистическойОтчетностиРосстатToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.файлыФССФорма4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.форма4аToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.реестрЛистковНетрудоспособностиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.файлыСчетовфактурToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.файлыКСФToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.неформализованныеДокументыВРамкахСФToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.уточнениеНаСчетФактуруToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.saveBtn = new System.Windows.Forms.ToolStripSplitButton();
                    this.сохранитьДокументToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сохранитьСЭЦПToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сохранитьСВложениямиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сохранитьСЭЦПИВложениямиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripSeparator();
                    this.сохранитьКонтейнерToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripButton7 = new System.Windows.Forms.ToolStripSplitButton();
                    this.открытьНаПросмотрToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.вВидеТекстаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem31 = new System.Windows.Forms.ToolStripSeparator();
                    this.signInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripButton17 = new System.Windows.Forms.ToolStripSplitButton();
                    this.подтведитьРетроконверсиюToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.отвергнутьРетроконверсиюToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripButton9 = new System.Windows.Forms.ToolStripSplitButton();
                    this.проверитьДокументToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.проверитьНБОПрограммойТестерToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.проверитьЭЦПToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.проверитьКонтрагентовДляНДСToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripButton8 = new System.Windows.Forms.ToolStripSplitButton();
                    this.редактироватьОписаниеToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripButton10 = new System.Windows.Forms.ToolStripButton();
                    this.toolStripSplitButton2 = new System.Windows.Forms.ToolStripSplitButton();
                    this.подписатьДокументToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.подписатьВсеToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.подписатьВсеКорректныеToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
                    this.отозватьВсеПодписиПодДокументомToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.отозватьМоиПодписиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripSplitButton();
                    this.зашифроватьИПодготовитьКОтправкеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.шифроватьВсеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.отозватьПодписиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripButton14 = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButton15 = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButton13 = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButton19 = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButton18 = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButton20 = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
                    this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
                    this.toolStripDropDownButton3 = new System.Windows.Forms.ToolStripSplitButton();
                    this.обменятьсяФайламиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.обменСообщениямиПоВсемToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.открытьПорталФССличныйКабинетToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
                    this.отправитьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.принятьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.FilterBtn = new System.Windows.Forms.ToolStripButton();
                    this.RunUtilsBtn = new System.Windows.Forms.ToolStripSplitButton();
                    this.referenceSplitButton = new System.Windows.Forms.ToolStripSplitButton();
                    this.toolStripButton3 = new System.Windows.Forms.ToolStripSplitButton();
                    this.страницаОтчетовToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.текущийСписокКакОтчетExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.ddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.ddToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripButton5 = new System.Windows.Forms.ToolStripSplitButton();
                    this.страницаНастроекToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.настройкиМоейОрганизацииToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.утилитыToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.удаленноеСоединениедозвонToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripSeparator();
                    this.панельНастроекCryptoProToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
                    this.хранилищаСертификатовmmcToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripSeparator();
                    this.информацияОСистемеToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripButton12 = new System.Windows.Forms.ToolStripSplitButton();
                    this.проверкаИЗагрузкаОбновленийOnlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.установитьЗакачанныеОбновленияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.резервноеКопированиеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.импортОбновленияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripButton6 = new System.Windows.Forms.ToolStripSplitButton();
                    this.помощьToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.помощьOnlineверсияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.fAQТипичныеПроблемыИИхРешениеToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem32 = new System.Windows.Forms.ToolStripSeparator();
                    this.сделатьСнимокЭкранаДляСлужбыПоддержкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.launchTeamViewerQSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.openLogsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
                    this.оПрограммеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
                    this.toolStripButton16 = new System.Windows.Forms.ToolStripSplitButton();
                    this.страницаОрганизацииToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сменитьУчетнуюЗаписьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.очиститьКэшПаролейToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.мастерСозданияУчетнойЗаписиИИмпортаДанныхToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripSeparator();
                    this.мояОрганизацияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.моиДанныепользовательToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem30 = new System.Windows.Forms.ToolStripSeparator();
                    this.организацииИПользователиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripButton11 = new System.Windows.Forms.ToolStripButton();
                    this.statusStrip1 = new System.Windows.Forms.StatusStrip();
                    this.folderLabel = new System.Windows.Forms.ToolStripStatusLabel();
                    this.newsloadLabel = new System.Windows.Forms.ToolStripStatusLabel();
                    this.ProgressBar = new System.Windows.Forms.ToolStripProgressBar();
                    this.StateLabel = new System.Windows.Forms.ToolStripStatusLabel();
                    this.AutoMailCheckBtn = new System.Windows.Forms.ToolStripDropDownButton();
                    this.AutorunMailcheckUtilItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem37 = new System.Windows.Forms.ToolStripSeparator();
                    this.AutoCheck1Item = new System.Windows.Forms.ToolStripMenuItem();
                    this.autocheck15Item = new System.Windows.Forms.ToolStripMenuItem();
                    this.autocheck30Item = new System.Windows.Forms.ToolStripMenuItem();
                    this.noAutoCheckItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.CryptoProItem = new System.Windows.Forms.ToolStripSplitButton();
                    this.openCryptoProCPL = new System.Windows.Forms.ToolStripMenuItem();
                    this.openVipNetCPL = new System.Windows.Forms.ToolStripMenuItem();
                    this.панельНастроекCryptoProToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
                    this.службыКритичныеДляКлючевыхНосителейToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.какУзнатьТипВашегоКлючевогоНосителяToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripSeparator();
                    this.службыКритичныеДляETokenSACToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сервисыКритичныеДялETokenновыйToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.службыКритичныеДляETokenстарыйToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сервисыКритичныеДляRuTokenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripSeparator();
                    this.консольMmcхранилищаСертификатовToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.DBInfoBtn = new System.Windows.Forms.ToolStripSplitButton();
                    this.информацияОТипеИВерсииСервераБДToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.информацияОБазеДанныхToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.информацияОПользователеБДToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.RASLabel = new System.Windows.Forms.ToolStripStatusLabel();
                    this.DotNetVersLabel = new System.Windows.Forms.ToolStripStatusLabel();
                    this.MainMenu = new System.Windows.Forms.MenuStrip();
                    this.FileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.создатьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.импортироватьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сохранитьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.приложитьФайлToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
                    this.выходToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.экспортироватьВБанкАналитикаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.EditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.просмотрToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.правкаToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.проверкаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.редактироватьОписаниеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();
                    this.SignDocToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.подписатьВсеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.подписатьВсеКорректныеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.подписатьДополнительнойПодписьюToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.CryptDocToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.зашифроватьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.переобработатьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.вернутьНаРедактированиеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
                    this.отозватьПодписиToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.удалитьВКорзинуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.восстановитьИзКорзиныToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.удалитьИзКорзиныToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
                    this.SelectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.почтаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.обменятьсяСообщениямиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.обменятьсяСообщениямиПоВсемУчетнымЗаписямToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.fileExchangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.открытьПорталФССToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripSeparator();
                    this.отправитьСообщенияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.получитьСообщенияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.отчетыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.страницаОтчетовToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.repQueryGeneratorItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
                    this.fToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.текущийСписокКакОтчетHTMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.fToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.ViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.SmallIconsItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.ShowLabelsItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
                    this.StandardThemeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.MetallicThemeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.AzureThemeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.OfficialThemeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem34 = new System.Windows.Forms.ToolStripSeparator();
                    this.simpleModeItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.дополнительноToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.hideInactiveButtonsItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.FullPreviewItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.RenderingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.DoubleBufferItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripSeparator();
                    this.StandardToolbarOrderItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.ReorderToolbar = new System.Windows.Forms.ToolStripMenuItem();
                    this.перегруппировкаКнопок2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripSeparator();
                    this.поискToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.tempOrgHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.ServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.настройкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.утилитыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.внешниеПриложенияОГНИНПЮЛИТдToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripSeparator();
                    this.криптографияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.панельНастроекCryptoPRoToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.хранилищаСертификатовToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
                    this.сервисыКритичныеДляРаботыCryptoProToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сервисыКритичныеДляРаботыETokenновыйToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сервисыКритичныеДляРаботыRuTokenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.службыToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.удаленныеСоединенияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripSeparator();
                    this.обновлениеПриложенияOnlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.установкаОбновленийToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
                    this.информацияОСистемеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.сверкаВерсийФайловСЭталоннымСпискомofflineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripSeparator();
                    this.текущийЛогПриложенияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.FSSMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.подготовитьКонтейнерToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.отправитьКонтейнерToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.посмотретьРезультатыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.обработатьОтветToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.отправитьКонтейнерНаНовыйСайтФССToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.миграцияНаMSSQLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.ExperimentalMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.тестоваяФормаБазовогоДокументаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.тест1110009503ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.тест1111052501ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem38 = new System.Windows.Forms.ToolStripMenuItem();
                    this.запускСкриптаАвтоматизацииToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.просмотрПечатнойФормыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.редактированиеПечатнойФормыXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.выдачаЦепочкиСертификатаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.клонироватьУчеткуПодГП3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.xsltпреобразованиеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.тестПоточнойКриптографииToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.тестФильтруемогоSAXпарсераToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.проверкаXMLПоXSDсхемеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.checkKontrAgentsInFNS = new System.Windows.Forms.ToolStripMenuItem();
                    this.GenerateRegInfoXmlItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.праваПользователяToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.импортФайловJEToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
                    this.transferToGP3MenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.HelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.помощьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.справкаOnlineверсияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.fAQТипичныеПроблемыИИхРешениеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.какОпределитьТипВашегоКлючевогоНосителяToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.мойЛогинИПарольНаФорумеТехподдержкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem33 = new System.Windows.Forms.ToolStripSeparator();
                    this.makeScreenshotMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.отправитьПисьмоВСлужбуПоддержкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.launchTeamViewerQSStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.открытьКаталогЛоговИСкриншотовToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
                    this.AboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.тестСериализацииФормыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.тестXsltToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.тестСтаройКриптографииToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.тестNGENToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.nGENUninstallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.DocImageList32 = new System.Windows.Forms.ImageList(this.components);
                    this.DocImageList24 = new System.Windows.Forms.ImageList(this.components);
                    this.browserMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
                    this.toolStripMenuItem35 = new System.Windows.Forms.ToolStripMenuItem();
                    this.копироватьСтраницуЦеликомToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripMenuItem36 = new System.Windows.Forms.ToolStripSeparator();
                    this.использоватьСтандартноеВсплывающееМенюдляОпытныхПользователейToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
                    this.timer1 = new System.Windows.Forms.Timer(this.components);
                    this.flashTimer = new System.Windows.Forms.Timer(this.components);
                    this.toolStripContainer1.ContentPanel.SuspendLayout();
                    this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
                    this.toolStripContainer1.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
                    this.splitContainer1.Panel1.SuspendLayout();
                    this.splitContainer1.Panel2.SuspendLayout();
                    this.splitContainer1.SuspendLayout();
                    this.panel2.SuspendLayout();
                    this.TreeTabControl.SuspendLayout();
                    this.tabPage5.SuspendLayout();
                    this.tabPage6.SuspendLayout();
                    this.simpleModePanel.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
                    this.FastSearchPanel.SuspendLayout();
                    this.WizardPanel.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
                    this.splitContainer2.Panel1.SuspendLayout();
                    this.splitContainer2.Panel2.SuspendLayout();
                    this.splitContainer2.SuspendLayout();
                    this.MainTabControl.SuspendLayout();
                    this.tabPage1.SuspendLayout();
                    this.DoclistPopupMenu.SuspendLayout();
                    this.tabPage2.SuspendLayout();
                    this.tabPage3.SuspendLayout();
                    this.panel3.SuspendLayout();
                    this.CommentPanel.SuspendLayout();
                    this.PreviewBox.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.splitPreviewAttContainer)).BeginInit();
                    this.splitPreviewAttContainer.Panel1.SuspendLayout();
                    this.splitPreviewAttContainer.Panel2.SuspendLayout();
                    this.splitPreviewAttContainer.SuspendLayout();
                    this.attachmentsMenu.SuspendLayout();
                    this.OnlineToolBar.SuspendLayout();
                    this.previewHeadersPanel.SuspendLayout();
                    this.WarningsPanel.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.WarningImg)).BeginInit();
                    this.MainToolBar.SuspendLayout();
                    this.statusStrip1.SuspendLayout();
                    this.MainMenu.SuspendLayout();
                    this.browserMenuStrip.SuspendLayout();
                    this.SuspendLayout();
                    // 
                    // toolStripContainer1
                    // 
                    // 
                    // toolStripContainer1.ContentPanel
                    // 
                    this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
                    this.toolStripContainer1.ContentPanel.Controls.Add(this.WarningsPanel);
                    this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1052, 486);
                    this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.toolStripContainer1.Location = new System.Drawing.Point(0, 24);
                    this.toolStripContainer1.Name = "toolStripContainer1";
                    this.toolStripContainer1.Size = new System.Drawing.Size(1052, 554);
                    this.toolStripContainer1.TabIndex = 3;
                    this.toolStripContainer1.Text = "toolStripContainer1";
                    // 
                    // toolStripContainer1.TopToolStripPanel
                    // 
                    this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.MainToolBar);
                    // 
                    // splitContainer1
                    // 
                    this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.splitContainer1.Location = new System.Drawing.Point(0, 35);
                    this.splitContainer1.Name = "splitContainer1";
                    // 
                    // splitContainer1.Panel1
                    // 
                    this.splitContainer1.Panel1.Controls.Add(this.panel2);
                    this.splitContainer1.Panel1.Controls.Add(this.FastSearchPanel);
                    this.splitContainer1.Panel1.Controls.Add(this.WizardPanel);
                    // 
                    // splitContainer1.Panel2
                    // 
                    this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
                    this.splitContainer1.Size = new System.Drawing.Size(1052, 451);
                    this.splitContainer1.SplitterDistance = 285;
                    this.splitContainer1.TabIndex = 0;
                    // 
                    // panel2
                    // 
                    this.panel2.Controls.Add(this.MainTreeView);
                    this.panel2.Controls.Add(this.TreeTabControl);
                    this.panel2.Controls.Add(this.simpleModePanel);
                    this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.panel2.Location = new System.Drawing.Point(0, 0);
                    this.panel2.Name = "panel2";
                    this.panel2.Size = new System.Drawing.Size(285, 303);
                    this.panel2.TabIndex = 2;
                    // 
                    // MainTreeView
                    // 
                    this.MainTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.MainTreeView.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                    this.MainTreeView.HideSelection = false;
                    this.MainTreeView.Location = new System.Drawing.Point(0, 41);
                    this.MainTreeView.Name = "MainTreeView";
                    this.MainTreeView.ShowNodeToolTips = true;
                    this.MainTreeView.Size = new System.Drawing.Size(285, 203);
                    this.MainTreeView.TabIndex = 0;
                    this.MainTreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.MainTreeView_DrawNode);
                    this.MainTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.MainTreeView_BeforeSelect);
                    this.MainTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.MainTreeView_AfterSelect);
                    this.MainTreeView.Enter += new System.EventHandler(this.MainTreeView_Enter);
                    // 
                    // TreeTabControl
                    // 
                    this.TreeTabControl.Controls.Add(this.tabPage4);
                    this.TreeTabControl.Controls.Add(this.tabPage5);
                    this.TreeTabControl.Controls.Add(this.tabPage6);
                    this.TreeTabControl.Dock = System.Windows.Forms.DockStyle.Bottom;
                    this.TreeTabControl.Location = new System.Drawing.Point(0, 244);
                    this.TreeTabControl.Name = "TreeTabControl";
                    this.TreeTabControl.SelectedIndex = 0;
                    this.TreeTabControl.Size = new System.Drawing.Size(285, 59);
                    this.TreeTabControl.TabIndex = 1;
                    this.TreeTabControl.Visible = false;
                    // 
                    // tabPage4
                    // 
                    this.tabPage4.Location = new System.Drawing.Point(4, 22);
                    this.tabPage4.Name = "tabPage4";
                    this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
                    this.tabPage4.Size = new System.Drawing.Size(277, 33);
                    this.tabPage4.TabIndex = 0;
                    this.tabPage4.Text = "Папки";
                    this.tabPage4.UseVisualStyleBackColor = true;
                    // 
                    // tabPage5
                    // 
                    this.tabPage5.Controls.Add(this.LocalOrgTree);
                    this.tabPage5.Location = new System.Drawing.Point(4, 22);
                    this.tabPage5.Name = "tabPage5";
                    this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
                    this.tabPage5.Size = new System.Drawing.Size(277, 33);
                    this.tabPage5.TabIndex = 1;
                    this.tabPage5.Text = "Организации";
                    this.tabPage5.UseVisualStyleBackColor = true;
                    // 
                    // LocalOrgTree
                    // 
                    this.LocalOrgTree.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.LocalOrgTree.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
                    this.LocalOrgTree.HideSelection = false;
                    this.LocalOrgTree.ImageIndex = 0;
                    this.LocalOrgTree.ImageList = this.DocImageList;
                    this.LocalOrgTree.Location = new System.Drawing.Point(3, 3);
                    this.LocalOrgTree.Name = "LocalOrgTree";
                    this.LocalOrgTree.SelectedImageIndex = 0;
                    this.LocalOrgTree.Size = new System.Drawing.Size(271, 27);
                    this.LocalOrgTree.TabIndex = 0;
                    this.LocalOrgTree.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.MainTreeView_DrawNode);
                    this.LocalOrgTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.MainTreeView_AfterSelect);
                    // 
                    // DocImageList
                    // 
                    this.DocImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                    this.DocImageList.ImageSize = new System.Drawing.Size(16, 16);
                    this.DocImageList.TransparentColor = System.Drawing.Color.Transparent;
                    // 
                    // tabPage6
                    // 
                    this.tabPage6.Controls.Add(this.RemoteOrgTree);
                    this.tabPage6.Location = new System.Drawing.Point(4, 22);
                    this.tabPage6.Name = "tabPage6";
                    this.tabPage6.Size = new System.Drawing.Size(277, 33);
                    this.tabPage6.TabIndex = 2;
                    this.tabPage6.Text = "Контрагенты";
                    this.tabPage6.UseVisualStyleBackColor = true;
                    // 
                    // RemoteOrgTree
                    // 
                    this.RemoteOrgTree.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.RemoteOrgTree.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
                    this.RemoteOrgTree.HideSelection = false;
                    this.RemoteOrgTree.ImageIndex = 0;
                    this.RemoteOrgTree.ImageList = this.DocImageList;
                    this.RemoteOrgTree.Location = new System.Drawing.Point(0, 0);
                    this.RemoteOrgTree.Name = "RemoteOrgTree";
                    this.RemoteOrgTree.SelectedImageIndex = 0;
                    this.RemoteOrgTree.Size = new System.Drawing.Size(277, 33);
                    this.RemoteOrgTree.TabIndex = 0;
                    this.RemoteOrgTree.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.MainTreeView_DrawNode);
                    this.RemoteOrgTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.MainTreeView_AfterSelect);
                    // 
                    // simpleModePanel
                    // 
                    this.simpleModePanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                    this.simpleModePanel.Controls.Add(this.pictureBox2);
                    this.simpleModePanel.Controls.Add(this.simpleModeLinkLabel);
                    this.simpleModePanel.Controls.Add(this.simpleModeLabel);
                    this.simpleModePanel.Dock = System.Windows.Forms.DockStyle.Top;
                    this.simpleModePanel.Location = new System.Drawing.Point(0, 0);
                    this.simpleModePanel.Name = "simpleModePanel";
                    this.simpleModePanel.Size = new System.Drawing.Size(285, 41);
                    this.simpleModePanel.TabIndex = 2;
                    // 
                    // pictureBox2
                    // 
                    this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
                    this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Left;
                    this.pictureBox2.Location = new System.Drawing.Point(0, 0);
                    this.pictureBox2.Name = "pictureBox2";
                    this.pictureBox2.Size = new System.Drawing.Size(40, 41);
                    this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                    this.pictureBox2.TabIndex = 3;
                    this.pictureBox2.TabStop = false;
                    // 
                    // simpleModeLinkLabel
                    // 
                    this.simpleModeLinkLabel.AutoSize = true;
                    this.simpleModeLinkLabel.BackColor = System.Drawing.Color.Transparent;
                    this.simpleModeLinkLabel.Location = new System.Drawing.Point(46, 18);
                    this.simpleModeLinkLabel.Name = "simpleModeLinkLabel";
                    this.simpleModeLinkLabel.Size = new System.Drawing.Size(165, 13);
                    this.simpleModeLinkLabel.TabIndex = 1;
                    this.simpleModeLinkLabel.TabStop = true;
                    this.simpleModeLinkLabel.Text = "Переключиться в облегченный";
                    this.simpleModeLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.simpleModeLinkLabel_LinkClicked);
                    // 
                    // simpleModeLabel
                    // 
                    this.simpleModeLabel.AutoSize = true;
                    this.simpleModeLabel.BackColor = System.Drawing.Color.Transparent;
                    this.simpleModeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                    this.simpleModeLabel.Location = new System.Drawing.Point(46, 3);
                    this.simpleModeLabel.Name = "simpleModeLabel";
                    this.simpleModeLabel.Size = new System.Drawing.Size(146, 15);
                    this.simpleModeLabel.TabIndex = 0;
                    this.simpleModeLabel.Text = "Стандартный режим";
                    // 
                    // FastSearchPanel
                    // 
                    this.FastSearchPanel.Controls.Add(this.linkLabel2);
                    this.FastSearchPanel.Controls.Add(this.fastSearchFwd);
                    this.FastSearchPanel.Controls.Add(this.fastSearchBack);
                    this.FastSearchPanel.Controls.Add(this.fastSearchEdit);
                    this.FastSearchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
                    this.FastSearchPanel.Location = new System.Drawing.Point(0, 303);
                    this.FastSearchPanel.Name = "FastSearchPanel";
                    this.FastSearchPanel.Size = new System.Drawing.Size(285, 62);
                    this.FastSearchPanel.TabIndex = 1;
                    this.FastSearchPanel.TabStop = false;
                    this.FastSearchPanel.Text = "Быстрый поиск в списке";
                    // 
                    // linkLabel2
                    // 
                    this.linkLabel2.AutoSize = true;
                    this.linkLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                    this.linkLabel2.Location = new System.Drawing.Point(6, 42);
                    this.linkLabel2.Name = "linkLabel2";
                    this.linkLabel2.Size = new System.Drawing.Size(235, 13);
                    this.linkLabel2.TabIndex = 3;
                    this.linkLabel2.TabStop = true;
                    this.linkLabel2.Text = "Эксперт-фильтр (расширенный поиск)";
                    this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
                    // 
                    // fastSearchFwd
                    // 
                    this.fastSearchFwd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                    this.fastSearchFwd.AutoSize = true;
                    this.fastSearchFwd.Location = new System.Drawing.Point(235, 22);
                    this.fastSearchFwd.Name = "fastSearchFwd";
                    this.fastSearchFwd.Size = new System.Drawing.Size(44, 13);
                    this.fastSearchFwd.TabIndex = 2;
                    this.fastSearchFwd.TabStop = true;
                    this.fastSearchFwd.Text = "След>>";
                    this.fastSearchFwd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.fastSearchFwd_LinkClicked);
                    // 
                    // fastSearchBack
                    // 
                    this.fastSearchBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                    this.fastSearchBack.AutoSize = true;
                    this.fastSearchBack.Location = new System.Drawing.Point(184, 22);
                    this.fastSearchBack.Name = "fastSearchBack";
                    this.fastSearchBack.Size = new System.Drawing.Size(45, 13);
                    this.fastSearchBack.TabIndex = 1;
                    this.fastSearchBack.TabStop = true;
                    this.fastSearchBack.Text = "<<Пред";
                    this.fastSearchBack.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.fastSearchBack_LinkClicked);
                    // 
                    // fastSearchEdit
                    // 
                    this.fastSearchEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                    | System.Windows.Forms.AnchorStyles.Left) 
                    | System.Windows.Forms.AnchorStyles.Right)));
                    this.fastSearchEdit.Location = new System.Drawing.Point(6, 19);
                    this.fastSearchEdit.Name = "fastSearchEdit";
                    this.fastSearchEdit.Size = new System.Drawing.Size(172, 20);
                    this.fastSearchEdit.TabIndex = 0;
                    this.fastSearchEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fastSearchEdit_KeyDown);
                    // 
                    // WizardPanel
                    // 
                    this.WizardPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                    this.WizardPanel.Controls.Add(this.wizardBtn);
                    this.WizardPanel.Controls.Add(this.linkLabel1);
                    this.WizardPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
                    this.WizardPanel.Location = new System.Drawing.Point(0, 365);
                    this.WizardPanel.Margin = new System.Windows.Forms.Padding(1);
                    this.WizardPanel.Name = "WizardPanel";
                    this.WizardPanel.Size = new System.Drawing.Size(285, 86);
                    this.WizardPanel.TabIndex = 4;
                    // 
                    // wizardBtn
                    // 
                    this.wizardBtn.BackColor = System.Drawing.Color.Transparent;
                    this.wizardBtn.Location = new System.Drawing.Point(3, 6);
                    this.wizardBtn.Name = "wizardBtn";
                    this.wizardBtn.Size = new System.Drawing.Size(75, 75);
                    this.wizardBtn.TabIndex = 2;
                    this.wizardBtn.UseVisualStyleBackColor = false;
                    this.wizardBtn.Click += new System.EventHandler(this.wizardBtn_Click);
                    // 
                    // linkLabel1
                    // 
                    this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                    | System.Windows.Forms.AnchorStyles.Left) 
                    | System.Windows.Forms.AnchorStyles.Right)));
                    this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
                    this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
                    this.linkLabel1.Location = new System.Drawing.Point(84, 7);
                    this.linkLabel1.Name = "linkLabel1";
                    this.linkLabel1.Size = new System.Drawing.Size(194, 70);
                    this.linkLabel1.TabIndex = 1;
                    this.linkLabel1.TabStop = true;
                    this.linkLabel1.Text = "Используйте \"Помощника\" для упрощения процедуры подготовки и отправки выбранного" +
    " документа ";
                    this.linkLabel1.Click += new System.EventHandler(this.wizardBtn_Click);
                    // 
                    // splitContainer2
                    // 
                    this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.splitContainer2.Location = new System.Drawing.Point(0, 0);
                    this.splitContainer2.Name = "splitContainer2";
                    this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
                    // 
                    // splitContainer2.Panel1
                    // 
                    this.splitContainer2.Panel1.Controls.Add(this.MainTabControl);
                    this.splitContainer2.Panel1.Controls.Add(this.FilterBox);
                    this.splitContainer2.Panel1MinSize = 100;
                    // 
                    // splitContainer2.Panel2
                    // 
                    this.splitContainer2.Panel2.Controls.Add(this.PreviewBox);
                    this.splitContainer2.Panel2MinSize = 150;
                    this.splitContainer2.Size = new System.Drawing.Size(763, 451);
                    this.splitContainer2.SplitterDistance = 166;
                    this.splitContainer2.TabIndex = 0;
                    // 
                    // MainTabControl
                    // 
                    this.MainTabControl.Controls.Add(this.tabPage1);
                    this.MainTabControl.Controls.Add(this.tabPage2);
                    this.MainTabControl.Controls.Add(this.tabPage3);
                    this.MainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.MainTabControl.Location = new System.Drawing.Point(0, 47);
                    this.MainTabControl.Name = "MainTabControl";
                    this.MainTabControl.SelectedIndex = 0;
                    this.MainTabControl.Size = new System.Drawing.Size(763, 119);
                    this.MainTabControl.TabIndex = 7;
                    this.MainTabControl.SelectedIndexChanged += new System.EventHandler(this.MainTabControl_SelectedIndexChanged);
                    this.MainTabControl.DoubleClick += new System.EventHandler(this.DocList_DoubleClick);
                    // 
                    // tabPage1
                    // 
                    this.tabPage1.Controls.Add(this.DocList);
                    this.tabPage1.Location = new System.Drawing.Point(4, 22);
                    this.tabPage1.Name = "tabPage1";
                    this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
                    this.tabPage1.Size = new System.Drawing.Size(755, 93);
                    this.tabPage1.TabIndex = 0;
                    this.tabPage1.Text = "Документы";
                    this.tabPage1.UseVisualStyleBackColor = true;
                    // 
                    // DocList
                    // 
                    this.DocList.Activation = System.Windows.Forms.ItemActivation.OneClick;
                    this.DocList.AllowColumnReorder = true;
                    this.DocList.ContextMenuStrip = this.DoclistPopupMenu;
                    this.DocList.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.DocList.EvenBackColor = System.Drawing.Color.White;
                    this.DocList.FullRowSelect = true;
                    this.DocList.HideSelection = false;
                    this.DocList.Location = new System.Drawing.Point(3, 3);
                    this.DocList.Name = "DocList";
                    this.DocList.OddBackColor = System.Drawing.Color.Gainsboro;
                    this.DocList.OwnerDraw = true;
                    this.DocList.SelectedItemColor1 = System.Drawing.Color.Gold;
                    this.DocList.SelectedItemColor2 = System.Drawing.Color.Yellow;
                    this.DocList.ShowItemToolTips = true;
                    this.DocList.Size = new System.Drawing.Size(749, 87);
                    this.DocList.SmallImageList = this.DocImageList;
                    this.DocList.StateImageList = this.DocStateList;
                    this.DocList.TabIndex = 0;
                    this.DocList.UseCompatibleStateImageBehavior = false;
                    this.DocList.View = System.Windows.Forms.View.Details;
                    this.DocList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.DocList_ColumnClick);
                    this.DocList.ColumnReordered += new System.Windows.Forms.ColumnReorderedEventHandler(this.DocList_ColumnReordered);
                    this.DocList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.DocList_ItemSelectionChanged);
        InitializeDocListAndPreview();
        InitializeToolBar();
        InitializeMainMenu();
        InitializeHelpMenuAndLayout();
        }
    }
}
