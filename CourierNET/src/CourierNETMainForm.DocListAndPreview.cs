/*
 * Sets up the main form's document-list context menu, the related-messages and journal tabs, the
 * preview group with its embedded browser and attachment list, the warning strip, and the first
 * part of the main toolbar. InitializeDocListAndPreview only assigns properties, fills item
 * collections and subscribes handlers. It creates no controls, so every field it touches must
 * already hold an instance when it runs. Many menu items get a string Tag and no Click handler,
 * while debug, browser and toolbar items are wired to Click directly. How docked controls end up
 * laid out depends on the order they are added to their parent, as the numbers traced below show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml; 

using MelveLin;

using MelveLin.GUI;




namespace Courier.NET
{


    
    public partial class CourierNETMainForm : System.Windows.Forms.Form, IGenericArmMainForm
    {
        /// <summary>
        /// Call this after every control field it touches has been constructed, and call it only
        /// once per form instance. It subscribes handlers with +=, so a second call would attach
        /// each handler again, and every click, key or navigation event would then run its handler
        /// twice. It also adds items to collections with AddRange, so a repeat call would insert
        /// the same item objects again.
        /// </summary>
        private void InitializeDocListAndPreview()
        {
			// Loads images embedded in the form's resources by key for the online toolbar buttons
			// below. Each key given to GetObject must match a resource entry.
			// ResourceManager.GetObject returns null for a key it does not find, so a mistyped key
			// leaves that button without an image instead of raising an error.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CourierNETMainForm));
			// DocList and RelatedDocList share the DoubleClick, KeyDown and MouseDown handlers, as
			// the RelatedDocList wiring further down shows. Each list has its own KeyUp and
			// MouseUp handler. A change to a shared handler therefore affects both lists, and it
			// has to cope with either list as the sender.
			this.DocList.DoubleClick += new System.EventHandler(this.DocList_DoubleClick);
			this.DocList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DocList_KeyDown);
			this.DocList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DocList_KeyUp);
			this.DocList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DocList_MouseDown);
			this.DocList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DocList_MouseUp);
			// Fills the document context menu in display order: an item's position in this array
			// is its position on screen. Items are added before their properties are set. This
			// works because each entry is an already existing object, and the assignments that
			// follow still reach it. The two entries sized 6 pixels high further down,
			// toolStripMenuItem11 and toolStripMenuItem12, split the menu into three visual
			// groups.
			this.DoclistPopupMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.просмотрToolStripMenuItem,
            this.правкаToolStripMenuItem,
            this.подписьToolStripMenuItem,
            this.checkToolStripMenuItem,
            this.шифрованиеToolStripMenuItem,
            this.проверитьЭЦПИВыдатьСводнуюИнформациюToolStripMenuItem,
            this.экспортироватьВБанкАналитикуToolStripMenuItem,
			this.CloneToRosstat,
            this.создатьТребованиеОбУточненииСФToolStripMenuItem,
            this.загрузитьУточнениеСФToolStripMenuItem,
            this.импортироватьКорректировкуДляСФToolStripMenuItem,
            this.создатьОписьСВложенияминаТребованиеИлиДекларациюToolStripMenuItem,
            this.CreateOPDOCNO_UTOCHNENIE_toolStripMenuItem,
			this.MarkFZ229Answered,
            this.создатьПриглашениеКСверкеToolStripMenuItem,
            this.согласитьсяНаСверкуToolStripMenuItem,
			this.DeclineSverkaItem,
			this.CreateVypiskaItem,
			this.SverkaItem,
			this.FindBookItem,
			this.toolStripMenuItem42,
			this.CompareBooksItem,
			this.CompareBookAndExtractsItem,
			this.SverkaMarkBookFinished,
			this.sverkaBookReportItem,
            this.toolStripMenuItem11,
            this.создатьНаОсновеклонироватьToolStripMenuItem1,
            this.отозватьПодписиToolStripMenuItem2,
            this.подписатьДополнительнойПодписьюToolStripMenuItem1,
            this.отозватьМоиЭЦПToolStripMenuItem,
            this.удалениеToolStripMenuItem,
            this.удалениеИзКорзиныневосстановимоеToolStripMenuItem,
            this.восстановлениеИзКорзиныToolStripMenuItem,
            this.переобработкаToolStripMenuItem,
            this.пToolStripMenuItem,
            this.пометитьКакПрочитанноеToolStripMenuItem,
            this.toolStripMenuItem12,
            this.archiveToolStripMenuItem,
            this.DebugMenuItem,
			this.CreateISRequestItem,
            this.toolStripMenuItem41});
			this.DoclistPopupMenu.Name = "DoclistPopupMenu";
			this.DoclistPopupMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			// This is the size recorded at design time. A ContextMenuStrip sizes itself to its
			// visible items when it is shown, so the real height follows from the 22-pixel items
			// and 6-pixel separators. Hiding an item, as done for one entry below, shortens the
			// menu.
			this.DoclistPopupMenu.Size = new System.Drawing.Size(335, 874);
			// Opening uses a CancelEventHandler, so DoclistPopupMenu_Opening can set e.Cancel to
			// stop the menu from appearing. It is raised every time the strip is about to open,
			// whichever control the strip is attached to, and that includes RelatedDocList below.
			this.DoclistPopupMenu.Opening += new System.ComponentModel.CancelEventHandler(this.DoclistPopupMenu_Opening);
			this.просмотрToolStripMenuItem.Name = "просмотрToolStripMenuItem";
			this.просмотрToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			// From here to the first separator, every item gets an upper-case command word in Tag
			// and no Click handler in this method. Apart from its caption, the Tag string is the
			// only per-item data set here. Renaming a Tag changes what any comparison against that
			// string will find.
			this.просмотрToolStripMenuItem.Tag = "VIEW";
			this.просмотрToolStripMenuItem.Text = "Просмотр";
			this.правкаToolStripMenuItem.Name = "правкаToolStripMenuItem";
			this.правкаToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.правкаToolStripMenuItem.Tag = "EDIT";
			this.правкаToolStripMenuItem.Text = "Правка";
			this.подписьToolStripMenuItem.Name = "подписьToolStripMenuItem";
			this.подписьToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.подписьToolStripMenuItem.Tag = "SIGN";
			this.подписьToolStripMenuItem.Text = "Подпись";
			this.checkToolStripMenuItem.Name = "checkToolStripMenuItem";
			this.checkToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.checkToolStripMenuItem.Tag = "CHECK";
			this.checkToolStripMenuItem.Text = "Проверить документ";
			this.шифрованиеToolStripMenuItem.Name = "шифрованиеToolStripMenuItem";
			this.шифрованиеToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.шифрованиеToolStripMenuItem.Tag = "CRYPT";
			this.шифрованиеToolStripMenuItem.Text = "Шифрование";
			this.проверитьЭЦПИВыдатьСводнуюИнформациюToolStripMenuItem.Name = "проверитьЭЦПИВыдатьСводнуюИнформациюToolStripMenuItem";
			this.проверитьЭЦПИВыдатьСводнуюИнформациюToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.проверитьЭЦПИВыдатьСводнуюИнформациюToolStripMenuItem.Tag = "CHECK_SIGNATURES";
			// The caption asks to verify the electronic signatures and produce summary
			// information, as a separate action from the plain CHECK item above. The Tag wording
			// keeps the two apart.
			this.проверитьЭЦПИВыдатьСводнуюИнформациюToolStripMenuItem.Text = "Проверить ЭП и выдать сводную информацию";
			this.экспортироватьВБанкАналитикуToolStripMenuItem.Name = "экспортироватьВБанкАналитикуToolStripMenuItem";
			this.экспортироватьВБанкАналитикуToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.экспортироватьВБанкАналитикуToolStripMenuItem.Tag = "EXPORT_BANK_ANALITIKA";
			// The quotes inside the caption are escaped C# quotes, so the menu shows a quoted
			// module name. Tag values stay plain ASCII identifiers even where the caption contains
			// punctuation.
			this.экспортироватьВБанкАналитикуToolStripMenuItem.Text = "Экспортировать в \"Банк-Аналитику\"";
			this.CloneToRosstat.Name = "CloneToRosstat";
			this.CloneToRosstat.Size = new System.Drawing.Size(334, 22);
			this.CloneToRosstat.Tag = "COPY_FOR_ROSSTAT";
			this.CloneToRosstat.Text = "Импортировать в модуль \"Росстат\"";
			this.создатьТребованиеОбУточненииСФToolStripMenuItem.Name = "создатьТребованиеОбУточненииСФToolStripMenuItem";
			this.создатьТребованиеОбУточненииСФToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			// SF_REQUEST_REPEAT is assigned again to an item in the Create drop-down of the main
			// toolbar. Any search across both menus that matches on Tag alone will find two items
			// for this value.
			this.создатьТребованиеОбУточненииСФToolStripMenuItem.Tag = "SF_REQUEST_REPEAT";
			this.создатьТребованиеОбУточненииСФToolStripMenuItem.Text = "Создать требование об уточнении СФ";
			this.загрузитьУточнениеСФToolStripMenuItem.Name = "загрузитьУточнениеСФToolStripMenuItem";
			this.загрузитьУточнениеСФToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.загрузитьУточнениеСФToolStripMenuItem.Tag = "SF_REPEATREPET";
			this.загрузитьУточнениеСФToolStripMenuItem.Text = "Импортировать уточнение СФ";
			this.импортироватьКорректировкуДляСФToolStripMenuItem.Name = "импортироватьКорректировкуДляСФToolStripMenuItem";
			this.импортироватьКорректировкуДляСФToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.импортироватьКорректировкуДляСФToolStripMenuItem.Tag = "SF_IMPORTKORR";
			this.импортироватьКорректировкуДляСФToolStripMenuItem.Text = "Импортировать корректировку для СФ";
			this.создатьОписьСВложенияминаТребованиеИлиДекларациюToolStripMenuItem.Name = "создатьОписьСВложенияминаТребованиеИлиДекларациюToolStripMenuItem";
			this.создатьОписьСВложенияминаТребованиеИлиДекларациюToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.создатьОписьСВложенияминаТребованиеИлиДекларациюToolStripMenuItem.Tag = "CREATE_OPDOCNO";
			this.создатьОписьСВложенияминаТребованиеИлиДекларациюToolStripMenuItem.Text = "Создать опись с вложениями";
			// This item starts disabled, and nothing in this method enables it. Its Tag is two
			// words separated by a space. The first word equals the whole Tag of the item just
			// above. Code comparing whole Tags sees two different values, while code that splits
			// on the space would see a shared first word.
			this.CreateOPDOCNO_UTOCHNENIE_toolStripMenuItem.Enabled = false;
			this.CreateOPDOCNO_UTOCHNENIE_toolStripMenuItem.Name = "CreateOPDOCNO_UTOCHNENIE_toolStripMenuItem";
			this.CreateOPDOCNO_UTOCHNENIE_toolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.CreateOPDOCNO_UTOCHNENIE_toolStripMenuItem.Tag = "CREATE_OPDOCNO UTOCHNENIE";
			this.CreateOPDOCNO_UTOCHNENIE_toolStripMenuItem.Text = "Создать опись с пояснениями к НДС";
			this.MarkFZ229Answered.Name = "MarkFZ229Answered";
			this.MarkFZ229Answered.Size = new System.Drawing.Size(334, 22);
			// The caption marks a requirement as answered. The Tag is the only place the number in
			// the item's name also appears, as a suffix rather than a prefix.
			this.MarkFZ229Answered.Tag = "MARK_ANSWERED_FZ229";
			this.MarkFZ229Answered.Text = "Пометить требование как отвеченное";
			this.создатьПриглашениеКСверкеToolStripMenuItem.Name = "создатьПриглашениеКСверкеToolStripMenuItem";
			this.создатьПриглашениеКСверкеToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			// CREATE_INVITE_TO_SVERKA is also the Tag of an item in the toolbar's Create
			// drop-down, so the same command string is reachable from two menus. Matching on Tag
			// alone cannot tell which menu a click came from.
			this.создатьПриглашениеКСверкеToolStripMenuItem.Tag = "CREATE_INVITE_TO_SVERKA";
			this.создатьПриглашениеКСверкеToolStripMenuItem.Text = "Создать приглашение к сверке";
			this.согласитьсяНаСверкуToolStripMenuItem.Name = "согласитьсяНаСверкуToolStripMenuItem";
			this.согласитьсяНаСверкуToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			// The items from here through sverkaBookReportItem all have Tags starting with SVERKA_
			// or belonging to that group. They sit together as one block between the invitation
			// entries and the first separator, so their order here is their order on screen.
			this.согласитьсяНаСверкуToolStripMenuItem.Tag = "SVERKA_ACCEPT_INVITATION";
			this.согласитьсяНаСверкуToolStripMenuItem.Text = "Принять приглашение";
			this.DeclineSverkaItem.Name = "DeclineSverkaItem";
			this.DeclineSverkaItem.Size = new System.Drawing.Size(334, 22);
			this.DeclineSverkaItem.Tag = "SVERKA_DECLINE_INVITATION";
			this.DeclineSverkaItem.Text = "Отказаться от приглашения";
			this.CreateVypiskaItem.Name = "CreateVypiskaItem";
			this.CreateVypiskaItem.Size = new System.Drawing.Size(334, 22);
			this.CreateVypiskaItem.Tag = "CREATE_VYPISKA";
			this.CreateVypiskaItem.Text = "Создать выписку для сверки";
			this.SverkaItem.Name = "SverkaItem";
			this.SverkaItem.Size = new System.Drawing.Size(334, 22);
			this.SverkaItem.Tag = "SVERKA_PROCESS";
			this.SverkaItem.Text = "Произвести сверку";
			this.FindBookItem.Name = "FindBookItem";
			this.FindBookItem.Size = new System.Drawing.Size(334, 22);
			this.FindBookItem.Tag = "SVERKA_FIND_BOOK";
			this.FindBookItem.Text = "Найти Книгу";
			this.toolStripMenuItem42.Name = "toolStripMenuItem42";
			this.toolStripMenuItem42.Size = new System.Drawing.Size(334, 22);
			// This is the only item in the block whose field name is a bare number. Its Tag,
			// SVERKA_COMPARE_EXTRACTS, is what distinguishes it from CompareBooksItem and
			// CompareBookAndExtractsItem, which have similar captions.
			this.toolStripMenuItem42.Tag = "SVERKA_COMPARE_EXTRACTS";
			this.toolStripMenuItem42.Text = "Сверить с другой выпиской";
			this.CompareBooksItem.Name = "CompareBooksItem";
			this.CompareBooksItem.Size = new System.Drawing.Size(334, 22);
			this.CompareBooksItem.Tag = "SVERKA_COMPARE_BOOKS";
			this.CompareBooksItem.Text = "Сравнить с другими книгами";
			this.CompareBookAndExtractsItem.Name = "CompareBookAndExtractsItem";
			this.CompareBookAndExtractsItem.Size = new System.Drawing.Size(334, 22);
			this.CompareBookAndExtractsItem.Tag = "SVERKA_COMPARE_BOOK_WITH_EXTRACTS";
			this.CompareBookAndExtractsItem.Text = "Сверить с выписками";
			// A tooltip is set on this entry and on the next two. The long tooltip on
			// SverkaMarkBookFinished is written as two string literals joined with +. The compiler
			// folds these into one constant, so the split has no run-time cost.
			this.CompareBookAndExtractsItem.ToolTipText = "Сверить выписки, относящиеся к указанному кварталу, с данной книгой";
			this.SverkaMarkBookFinished.Name = "SverkaMarkBookFinished";
			this.SverkaMarkBookFinished.Size = new System.Drawing.Size(334, 22);
			this.SverkaMarkBookFinished.Tag = "SVERKA_BOOK_FINISH";
			// The caption says to mark the book as cancelled. The tooltip says to mark it as fully
			// processed and to cancel the linked unfinished exchanges. Both texts are shown to the
			// user for the same Tag, SVERKA_BOOK_FINISH.
			this.SverkaMarkBookFinished.Text = "Пометить книгу как отмененную";
			this.SverkaMarkBookFinished.ToolTipText = "Пометить книгу как полностью обработанную, а все, связанные с ней незаконченные д" +
				"окументообороты, отменить.";
			this.sverkaBookReportItem.Name = "sverkaBookReportItem";
			this.sverkaBookReportItem.Size = new System.Drawing.Size(334, 22);
			this.sverkaBookReportItem.Tag = "SVERKA_BOOK_REPORT";
			this.sverkaBookReportItem.Text = "Создать отчет по книге";
			this.sverkaBookReportItem.ToolTipText = "Создать отчет о статусе сверок, сформированных по данной книге";
			this.toolStripMenuItem11.Name = "toolStripMenuItem11";
			// This is a separator, 6 pixels high and 331 wide, against 334 for normal items. It
			// ends the document-specific block and starts the clone, signature and deletion group.
			this.toolStripMenuItem11.Size = new System.Drawing.Size(331, 6);
			this.создатьНаОсновеклонироватьToolStripMenuItem1.Name = "создатьНаОсновеклонироватьToolStripMenuItem1";
			this.создатьНаОсновеклонироватьToolStripMenuItem1.Size = new System.Drawing.Size(334, 22);
			// CREATE_CLONE also appears on an item in the main toolbar's Create drop-down. The two
			// items are different objects carrying equal Tag strings.
			this.создатьНаОсновеклонироватьToolStripMenuItem1.Tag = "CREATE_CLONE";
			this.создатьНаОсновеклонироватьToolStripMenuItem1.Text = "Создать на основе (клонировать)";
			this.отозватьПодписиToolStripMenuItem2.Name = "отозватьПодписиToolStripMenuItem2";
			this.отозватьПодписиToolStripMenuItem2.Size = new System.Drawing.Size(334, 22);
			// The Tag UNSIGN goes with a caption about returning the document for editing. The
			// caption describes the user's view, and the Tag describes the command word.
			this.отозватьПодписиToolStripMenuItem2.Tag = "UNSIGN";
			this.отозватьПодписиToolStripMenuItem2.Text = "Вернуть на редактирование";
			this.подписатьДополнительнойПодписьюToolStripMenuItem1.Name = "подписатьДополнительнойПодписьюToolStripMenuItem1";
			this.подписатьДополнительнойПодписьюToolStripMenuItem1.Size = new System.Drawing.Size(334, 22);
			this.подписатьДополнительнойПодписьюToolStripMenuItem1.Tag = "SIGN_EXTRA";
			this.подписатьДополнительнойПодписьюToolStripMenuItem1.Text = "Подписать дополнительной подписью";
			this.отозватьМоиЭЦПToolStripMenuItem.Name = "отозватьМоиЭЦПToolStripMenuItem";
			this.отозватьМоиЭЦПToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			// This item is hidden from the start, gets no Click handler here and carries no
			// command word. Because Visible is false it takes no space in the menu, so the entries
			// on either side of it close up.
			this.отозватьМоиЭЦПToolStripMenuItem.Tag = "";
			this.отозватьМоиЭЦПToolStripMenuItem.Text = "Отозвать мои ЭП";
			this.отозватьМоиЭЦПToolStripMenuItem.Visible = false;
			this.удалениеToolStripMenuItem.Name = "удалениеToolStripMenuItem";
			this.удалениеToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			// The three items from here cover the recycle bin, as their captions say: DELETE moves
			// a document to the bin (recoverable), PURGE removes it from the bin (not
			// recoverable), and UNDELETE restores it. The same DELETE string is also the Tag of
			// deleteItem in the attachments menu.
			this.удалениеToolStripMenuItem.Tag = "DELETE";
			this.удалениеToolStripMenuItem.Text = "Удаление в корзину (восстановимое)";
			this.удалениеИзКорзиныневосстановимоеToolStripMenuItem.Name = "удалениеИзКорзиныневосстановимоеToolStripMenuItem";
			this.удалениеИзКорзиныневосстановимоеToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.удалениеИзКорзиныневосстановимоеToolStripMenuItem.Tag = "PURGE";
			this.удалениеИзКорзиныневосстановимоеToolStripMenuItem.Text = "Удаление из корзины (невосстановимое)";
			this.восстановлениеИзКорзиныToolStripMenuItem.Name = "восстановлениеИзКорзиныToolStripMenuItem";
			this.восстановлениеИзКорзиныToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.восстановлениеИзКорзиныToolStripMenuItem.Tag = "UNDELETE";
			this.восстановлениеИзКорзиныToolStripMenuItem.Text = "Восстановление из корзины";
			this.переобработкаToolStripMenuItem.Name = "переобработкаToolStripMenuItem";
			this.переобработкаToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			// PROCESS_AGAIN and SEND_AGAIN are neighbouring, separately tagged items, and both
			// captions mean "repeat". Keep the Tags distinct if the captions are edited.
			this.переобработкаToolStripMenuItem.Tag = "PROCESS_AGAIN";
			this.переобработкаToolStripMenuItem.Text = "Переобработка";
			this.пToolStripMenuItem.Name = "пToolStripMenuItem";
			this.пToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.пToolStripMenuItem.Tag = "SEND_AGAIN";
			this.пToolStripMenuItem.Text = "Повторная отправка";
			this.пометитьКакПрочитанноеToolStripMenuItem.Name = "пометитьКакПрочитанноеToolStripMenuItem";
			this.пометитьКакПрочитанноеToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			this.пометитьКакПрочитанноеToolStripMenuItem.Tag = "MARK_READ";
			this.пометитьКакПрочитанноеToolStripMenuItem.Text = "Пометить как прочитанное";
			this.toolStripMenuItem12.Name = "toolStripMenuItem12";
			// The second separator sets the archive toggle and the debug submenu apart from the
			// everyday commands above it.
			this.toolStripMenuItem12.Size = new System.Drawing.Size(331, 6);
			this.archiveToolStripMenuItem.Name = "archiveToolStripMenuItem";
			this.archiveToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
			// One item toggles both ways, into and out of the archive. The single Tag ARCHIVEDOC
			// covers both directions.
			this.archiveToolStripMenuItem.Tag = "ARCHIVEDOC";
			this.archiveToolStripMenuItem.Text = "В архив/из архива";
			// DebugMenuItem is a submenu, and the parent itself gets no Tag. Unlike the main menu
			// entries, its first four children are wired straight to Click handlers and have no
			// Tag. They act through their handlers, not through a command word.
			this.DebugMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.показатьXmlContentToolStripMenuItem,
            this.показатьDocHeadersToolStripMenuItem,
            this.показатьЗначенияПолейБДToolStripMenuItem,
            this.показатьПоляОтправителяполучателяToolStripMenuItem,
            this.toolStripMenuItem10,
            this.сохранитьToolStripMenuItem1});
			this.DebugMenuItem.Name = "DebugMenuItem";
			this.DebugMenuItem.Size = new System.Drawing.Size(334, 22);
			// This parent has no Click handler. Choosing it only opens its drop-down of debug
			// actions.
			this.DebugMenuItem.Text = "Отладочный функционал";
			this.показатьXmlContentToolStripMenuItem.Name = "показатьXmlContentToolStripMenuItem";
			this.показатьXmlContentToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
			this.показатьXmlContentToolStripMenuItem.Text = "Показать Xml-Content";
			this.показатьXmlContentToolStripMenuItem.Click += new System.EventHandler(this.показатьXmlContentToolStripMenuItem_Click);
			this.показатьDocHeadersToolStripMenuItem.Name = "показатьDocHeadersToolStripMenuItem";
			this.показатьDocHeadersToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
			this.показатьDocHeadersToolStripMenuItem.Text = "Показать Doc Headers";
			this.показатьDocHeadersToolStripMenuItem.Click += new System.EventHandler(this.показатьDocHeadersToolStripMenuItem_Click);
			this.показатьЗначенияПолейБДToolStripMenuItem.Name = "показатьЗначенияПолейБДToolStripMenuItem";
			this.показатьЗначенияПолейБДToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
			this.показатьЗначенияПолейБДToolStripMenuItem.Text = "Показать поля БД и плагины";
			this.показатьЗначенияПолейБДToolStripMenuItem.Click += new System.EventHandler(this.показатьЗначенияПолейБДToolStripMenuItem_Click);
			this.показатьПоляОтправителяполучателяToolStripMenuItem.Name = "показатьПоляОтправителяполучателяToolStripMenuItem";
			this.показатьПоляОтправителяполучателяToolStripMenuItem.Size = new System.Drawing.Size(295, 22);
			this.показатьПоляОтправителяполучателяToolStripMenuItem.Text = "Показать поля отправителя-получателя";
			this.показатьПоляОтправителяполучателяToolStripMenuItem.Click += new System.EventHandler(this.показатьПоляОтправителяполучателяToolStripMenuItem_Click);
			this.toolStripMenuItem10.Name = "toolStripMenuItem10";
			// This separator in the submenu is 292 wide, against 295 for the submenu's items. It
			// sets the save action apart from the four display actions.
			this.toolStripMenuItem10.Size = new System.Drawing.Size(292, 6);
			this.сохранитьToolStripMenuItem1.Name = "сохранитьToolStripMenuItem1";
			this.сохранитьToolStripMenuItem1.Size = new System.Drawing.Size(295, 22);
			// This child is the only one in the debug submenu that has both a Tag and a direct
			// Click handler. Its Tag, SAVE_INCOMING_CONTAINER, exists next to the handler
			// sovranitToolStripMenuItem1_Click.
			this.сохранитьToolStripMenuItem1.Tag = "SAVE_INCOMING_CONTAINER";
			this.сохранитьToolStripMenuItem1.Text = "Сохранить входящий контейнер на диск";
			this.сохранитьToolStripMenuItem1.Click += new System.EventHandler(this.сохранитьToolStripMenuItem1_Click);
			// CreateISRequestItem sits at the top level of the context menu, but it works like the
			// debug children: it has a direct Click handler and no Tag.
			this.CreateISRequestItem.Name = "CreateISRequestItem";
			this.CreateISRequestItem.Size = new System.Drawing.Size(334, 22);
			this.CreateISRequestItem.Text = "Создать запрос на Информационную Справку";
			this.CreateISRequestItem.Click += new System.EventHandler(this.CreateISRequestItem_Click);
			this.toolStripMenuItem41.Name = "toolStripMenuItem41";
			this.toolStripMenuItem41.Size = new System.Drawing.Size(334, 22);
			// ATTACH is the last entry in the menu, after the debug submenu and the
			// information-request item. It is tag-only and has no handler here.
			this.toolStripMenuItem41.Tag = "ATTACH";
			this.toolStripMenuItem41.Text = "Вложить";
			// DocStateList supplies the state icons for RelatedDocList and HistoryList. Depth32Bit
			// keeps the alpha channel, so icon edges blend into the row background. Every image in
			// the list is held at 16x16.
			this.DocStateList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.DocStateList.ImageSize = new System.Drawing.Size(16, 16);
			this.DocStateList.TransparentColor = System.Drawing.Color.Transparent;
			// Docking is applied in reverse order of addition, so label2, added second, is docked
			// first at the bottom, and RelatedDocList fills the rest. With the page 93 high and
			// padding of 3, the inner height is 87. label2 takes 13 at y=77, and the list gets y=3
			// to 77, a height of 74. This matches the sizes recorded below.
			this.tabPage2.Controls.Add(this.RelatedDocList);
			this.tabPage2.Controls.Add(this.label2);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(755, 93);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Связанные сообщения";
			this.tabPage2.UseVisualStyleBackColor = true;
			this.RelatedDocList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeader10,
            this.columnHeader11,
            this.columnHeader12});
			// RelatedDocList shows the same DoclistPopupMenu instance. Any Enabled, Visible or
			// Text change made to an item stays in place when the menu next opens over another
			// control, until something changes it again.
			this.RelatedDocList.ContextMenuStrip = this.DoclistPopupMenu;
			this.RelatedDocList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.RelatedDocList.FullRowSelect = true;
			// With HideSelection false, the selected row stays highlighted after focus moves to
			// another control. MultiSelect false means at most one related message is selected at
			// a time.
			this.RelatedDocList.HideSelection = false;
			this.RelatedDocList.Location = new System.Drawing.Point(3, 3);
			this.RelatedDocList.MultiSelect = false;
			this.RelatedDocList.Name = "RelatedDocList";
			this.RelatedDocList.ShowItemToolTips = true;
			this.RelatedDocList.Size = new System.Drawing.Size(749, 74);
			// Both image lists are shared with HistoryList and, for small icons, with
			// attachmentsList. Changing the images or their order in DocImageList or DocStateList
			// changes the icons in all of these lists together.
			this.RelatedDocList.SmallImageList = this.DocImageList;
			this.RelatedDocList.StateImageList = this.DocStateList;
			this.RelatedDocList.TabIndex = 7;
			this.RelatedDocList.UseCompatibleStateImageBehavior = false;
			this.RelatedDocList.View = System.Windows.Forms.View.Details;
			// ItemSelectionChanged is raised once per item whose state changes. Moving a single
			// selection from row A to row B raises it twice: first for A with IsSelected false,
			// then for B with IsSelected true. The handler must check e.IsSelected to act only on
			// the new row.
			this.RelatedDocList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.RelatedDocList_ItemSelectionChanged);
			this.RelatedDocList.DoubleClick += new System.EventHandler(this.DocList_DoubleClick);
			this.RelatedDocList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DocList_KeyDown);
			// This KeyUp handler and the MouseUp handler below are specific to RelatedDocList,
			// while DoubleClick, KeyDown and MouseDown reuse the DocList handlers.
			this.RelatedDocList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.RelatedDocList_KeyUp);
			this.RelatedDocList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DocList_MouseDown);
			this.RelatedDocList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RelatedDocList_MouseUp);
			// The six columns, in AddRange order, are file name, created, signed, sent, confirmed
			// and description. columnHeader8 gets no Width here, so it keeps the ColumnHeader
			// default of 60 pixels.
			this.columnHeader7.Text = "Имя файла";
			this.columnHeader7.Width = 123;
			this.columnHeader8.Text = "Создан";
			this.columnHeader9.Text = "Подписан";
			this.columnHeader9.Width = 71;
			this.columnHeader10.Text = "Отправлен";
			this.columnHeader10.Width = 80;
			this.columnHeader11.Text = "Подтвержден";
			this.columnHeader11.Width = 81;
			this.columnHeader12.Text = "Описание";
			this.columnHeader12.Width = 80;
			this.label2.Dock = System.Windows.Forms.DockStyle.Bottom;
			// The hint labels use a small 6.75-point font so that they take only 13 to 14 pixels
			// of height under their lists.
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label2.Location = new System.Drawing.Point(3, 77);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(749, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Двойной щелчок по записи открывает на просмотр связанное сообщение";
			this.tabPage3.Controls.Add(this.panel3);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage3.Size = new System.Drawing.Size(755, 93);
			this.tabPage3.TabIndex = 4;
			this.tabPage3.Text = "Журнал";
			this.tabPage3.UseVisualStyleBackColor = true;
			// panel3 follows the same reverse-order docking rule. CommentPanel, added last, is
			// docked first at the bottom: height 49 at y=38. label1 stacks above it: height 14 at
			// y=24. HistoryList fills what remains, from 0 to 24. Adding up 24 + 14 + 49 gives the
			// panel's 87.
			this.panel3.Controls.Add(this.HistoryList);
			this.panel3.Controls.Add(this.label1);
			this.panel3.Controls.Add(this.CommentPanel);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(3, 3);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(749, 87);
			this.panel3.TabIndex = 4;
			// The journal has three columns: date, user and comment. columnHeader19 gets no Width,
			// so it keeps the default of 60 pixels.
			this.HistoryList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader19,
            this.columnHeader20,
            this.columnHeader22});
			this.HistoryList.Dock = System.Windows.Forms.DockStyle.Fill;
			// EvenBackColor, OddBackColor and the two SelectedItemColor values are properties of
			// HistoryList's own list type, not of the standard ListView. Rows alternate between
			// Gainsboro and white, and the selected row uses gold and yellow.
			this.HistoryList.EvenBackColor = System.Drawing.Color.Gainsboro;
			this.HistoryList.FullRowSelect = true;
			this.HistoryList.HideSelection = false;
			this.HistoryList.Location = new System.Drawing.Point(0, 0);
			this.HistoryList.MultiSelect = false;
			this.HistoryList.Name = "HistoryList";
			this.HistoryList.OddBackColor = System.Drawing.Color.White;
			// With OwnerDraw true, a ListView leaves painting of items, subitems and headers to
			// its DrawItem, DrawSubItem and DrawColumnHeader handling instead of the native
			// control. The colors set above are only seen through that drawing.
			this.HistoryList.OwnerDraw = true;
			this.HistoryList.SelectedItemColor1 = System.Drawing.Color.Gold;
			this.HistoryList.SelectedItemColor2 = System.Drawing.Color.Yellow;
			this.HistoryList.ShowItemToolTips = true;
			this.HistoryList.Size = new System.Drawing.Size(749, 24);
			this.HistoryList.SmallImageList = this.DocImageList;
			this.HistoryList.StateImageList = this.DocStateList;
			this.HistoryList.TabIndex = 7;
			this.HistoryList.UseCompatibleStateImageBehavior = false;
			this.HistoryList.View = System.Windows.Forms.View.Details;
			// HistoryList gets only a DoubleClick handler and no ContextMenuStrip. The document
			// context menu does not open over the journal.
			this.HistoryList.DoubleClick += new System.EventHandler(this.HistoryList_DoubleClick);
			this.columnHeader19.Text = "Дата";
			this.columnHeader20.Text = "Пользователь";
			this.columnHeader20.Width = 94;
			this.columnHeader22.Text = "Комментарий";
			this.columnHeader22.Width = 258;
			this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.Location = new System.Drawing.Point(0, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(749, 14);
			this.label1.TabIndex = 6;
			// The hint promises two behaviours on double-click: underlined entries open the linked
			// message, and the rest show their comment text. The text here and
			// HistoryList_DoubleClick have to stay in agreement.
			this.label1.Text = "Двойной щелчок по подчеркнутой записи открывает на просмотр связанное сообщение," +
				" по остальным - текст комментария";
			// CommentPanel, a group box docked at the bottom of the journal, holds the note
			// editor: text box, important flag and add button. Its TabStop is false, so focus
			// moves into its children rather than stopping on the box itself.
			this.CommentPanel.Controls.Add(this.WarningCommentBox);
			this.CommentPanel.Controls.Add(this.AddCommentBtn);
			this.CommentPanel.Controls.Add(this.UserCommentBox);
			this.CommentPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CommentPanel.Location = new System.Drawing.Point(0, 38);
			this.CommentPanel.Name = "CommentPanel";
			this.CommentPanel.Size = new System.Drawing.Size(749, 49);
			this.CommentPanel.TabIndex = 4;
			this.CommentPanel.TabStop = false;
			this.CommentPanel.Text = "Добавление заметки";
			// With the checkbox and button anchored Top|Right and the text box anchored
			// Top|Left|Right, extra width goes to the text box. At width 749 the box spans 6 to
			// 594, the checkbox starts at 600, and the button occupies 668 to 743. Widening the
			// panel by 100 moves the button to 768 and the checkbox to 700, and grows the box to
			// 688.
			this.WarningCommentBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.WarningCommentBox.AutoSize = true;
			this.WarningCommentBox.Location = new System.Drawing.Point(600, 21);
			this.WarningCommentBox.Name = "WarningCommentBox";
			this.WarningCommentBox.Size = new System.Drawing.Size(59, 17);
			this.WarningCommentBox.TabIndex = 2;
			this.WarningCommentBox.Text = "Важно";
			this.WarningCommentBox.UseVisualStyleBackColor = true;
			this.AddCommentBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.AddCommentBtn.Location = new System.Drawing.Point(668, 17);
			this.AddCommentBtn.Name = "AddCommentBtn";
			this.AddCommentBtn.Size = new System.Drawing.Size(75, 23);
			this.AddCommentBtn.TabIndex = 1;
			this.AddCommentBtn.Text = "Добавить";
			this.AddCommentBtn.UseVisualStyleBackColor = true;
			// The handler name ends in _Click_1. Any rename has to keep this subscription and the
			// method name in step, or the button will no longer react.
			this.AddCommentBtn.Click += new System.EventHandler(this.AddCommentBtn_Click_1);
			this.UserCommentBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.UserCommentBox.Location = new System.Drawing.Point(6, 19);
			this.UserCommentBox.Name = "UserCommentBox";
			this.UserCommentBox.Size = new System.Drawing.Size(588, 20);
			this.UserCommentBox.TabIndex = 0;
			// AutoSizeMode takes effect only when AutoSize is true, which this method does not
			// set. The filter group box therefore keeps its 47-pixel height, docked at the top. No
			// child controls are added to it here.
			this.FilterBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.FilterBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.FilterBox.Location = new System.Drawing.Point(0, 0);
			this.FilterBox.Name = "FilterBox";
			this.FilterBox.Size = new System.Drawing.Size(763, 47);
			this.FilterBox.TabIndex = 6;
			this.FilterBox.TabStop = false;
			this.FilterBox.Text = "Быстрый фильтр";
			// Reverse-order docking again: previewHeadersPanel, added last, docks first at the top
			// from y=16 (height 25, to 41). OnlineToolBar goes below it from 41 (height 27, to
			// 68). The two Fill controls then share 68 to 278 inside the 281-high group, with 3
			// pixels of border on each side of the 757 width.
			this.PreviewBox.Controls.Add(this.splitPreviewAttContainer);
			this.PreviewBox.Controls.Add(this.PreviewPanel);
			this.PreviewBox.Controls.Add(this.OnlineToolBar);
			this.PreviewBox.Controls.Add(this.previewHeadersPanel);
			this.PreviewBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PreviewBox.Location = new System.Drawing.Point(0, 0);
			this.PreviewBox.Name = "PreviewBox";
			this.PreviewBox.Size = new System.Drawing.Size(763, 281);
			this.PreviewBox.TabIndex = 0;
			this.PreviewBox.TabStop = false;
			// With Orientation.Horizontal, the splitter runs horizontally, so Panel1 sits above
			// Panel2. SplitterDistance 105 gives the browser 105 pixels. With the default 4-pixel
			// splitter, the attachment list gets 210 - 105 - 4 = 101, which matches the sizes set
			// on PreviewArea and attachmentsList.
			this.splitPreviewAttContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitPreviewAttContainer.Location = new System.Drawing.Point(3, 68);
			this.splitPreviewAttContainer.Name = "splitPreviewAttContainer";
			this.splitPreviewAttContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitPreviewAttContainer.Panel1.Controls.Add(this.PreviewArea);
			// These minimum sizes limit how far the splitter can be dragged. With a height of 210,
			// SplitterDistance can range from 60 to 210 - 4 - 50 = 156. A smaller container makes
			// it impossible to satisfy both minimums.
			this.splitPreviewAttContainer.Panel1MinSize = 60;
			this.splitPreviewAttContainer.Panel2.Controls.Add(this.attachmentsList);
			this.splitPreviewAttContainer.Panel2MinSize = 50;
			this.splitPreviewAttContainer.Size = new System.Drawing.Size(757, 210);
			this.splitPreviewAttContainer.SplitterDistance = 105;
			this.splitPreviewAttContainer.TabIndex = 6;
			this.PreviewArea.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PreviewArea.Location = new System.Drawing.Point(0, 0);
			this.PreviewArea.MinimumSize = new System.Drawing.Size(20, 20);
			this.PreviewArea.Name = "PreviewArea";
			// ScriptErrorsSuppressed true stops the embedded browser from showing its own
			// script-error dialogs for pages loaded into the preview. The errors are not reported
			// to the user.
			this.PreviewArea.ScriptErrorsSuppressed = true;
			this.PreviewArea.Size = new System.Drawing.Size(757, 105);
			this.PreviewArea.TabIndex = 1;
			this.PreviewArea.Url = new System.Uri("", System.UriKind.Relative);
			// For each navigation, WebBrowser raises Navigating first, where e.Cancel can stop it,
			// then Navigated once the target is reached, with ProgressChanged during the download,
			// and DocumentCompleted when the page has loaded. A page with frames can raise
			// DocumentCompleted more than once.
			this.PreviewArea.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.PreviewArea_DocumentCompleted);
			this.PreviewArea.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.PreviewArea_Navigated);
			this.PreviewArea.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.PreviewArea_Navigating);
			this.PreviewArea.ProgressChanged += new System.Windows.Forms.WebBrowserProgressChangedEventHandler(this.PreviewArea_ProgressChanged);
			// PreviewKeyDown is raised before the browser handles a key. A handler can set
			// IsInputKey to decide whether keys such as arrows or Tab go to the page or to form
			// navigation.
			this.PreviewArea.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.PreviewArea_PreviewKeyDown);
			// attachmentsList gets no mouse or keyboard handlers here. Its only interaction wired
			// in this method is the attachmentsMenu context menu. MultiSelect false keeps each
			// menu command working on at most one attachment.
			this.attachmentsList.Alignment = System.Windows.Forms.ListViewAlignment.Left;
			this.attachmentsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			// attachmentsMenu belongs to this list only, unlike DoclistPopupMenu, which is shared
			// between the document lists.
			this.attachmentsList.ContextMenuStrip = this.attachmentsMenu;
			this.attachmentsList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.attachmentsList.FullRowSelect = true;
			this.attachmentsList.LabelWrap = false;
			this.attachmentsList.Location = new System.Drawing.Point(0, 0);
			this.attachmentsList.MultiSelect = false;
			this.attachmentsList.Name = "attachmentsList";
			this.attachmentsList.ShowGroups = false;
			this.attachmentsList.Size = new System.Drawing.Size(757, 101);
			this.attachmentsList.SmallImageList = this.DocImageList;
			this.attachmentsList.TabIndex = 2;
			this.attachmentsList.UseCompatibleStateImageBehavior = false;
			this.attachmentsList.View = System.Windows.Forms.View.Details;
			this.columnHeader1.Text = "Имя файла";
			this.columnHeader1.Width = 189;
			this.columnHeader2.Text = "Описание";
			this.columnHeader2.Width = 326;
			this.columnHeader3.Text = "Размер";
			// The attachment menu has four tag-only entries: OPEN, OPEN TEXT, SAVE and DELETE.
			// None gets a Click handler here. DELETE here is a different object from the context
			// menu's DELETE item, but it carries the same Tag string.
			this.attachmentsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openItem,
            this.открытьКакТекстToolStripMenuItem,
            this.saveItem,
            this.deleteItem});
			this.attachmentsMenu.Name = "attachmentsMenu";
			this.attachmentsMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.attachmentsMenu.Size = new System.Drawing.Size(174, 92);
			// As with the document menu, attachmentsMenu_Opening can set e.Cancel to suppress the
			// menu. It is raised each time before the menu shows, including when no attachment row
			// is selected.
			this.attachmentsMenu.Opening += new System.ComponentModel.CancelEventHandler(this.attachmentsMenu_Opening);
			// openItem alone gets a bold Tahoma font, which marks it visually as the default
			// action among the four attachment commands.
			this.openItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.openItem.Name = "openItem";
			this.openItem.Size = new System.Drawing.Size(173, 22);
			this.openItem.Tag = "OPEN";
			this.openItem.Text = "Открыть";
			this.открытьКакТекстToolStripMenuItem.Name = "открытьКакТекстToolStripMenuItem";
			this.открытьКакТекстToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			// This Tag contains a space. It equals OPEN followed by a second word, so a comparison
			// of whole strings keeps it distinct from openItem's Tag.
			this.открытьКакТекстToolStripMenuItem.Tag = "OPEN TEXT";
			this.открытьКакТекстToolStripMenuItem.Text = "Открыть как текст";
			this.saveItem.Name = "saveItem";
			this.saveItem.Size = new System.Drawing.Size(173, 22);
			this.saveItem.Tag = "SAVE";
			this.saveItem.Text = "Сохранить как...";
			this.deleteItem.Name = "deleteItem";
			this.deleteItem.Size = new System.Drawing.Size(173, 22);
			this.deleteItem.Tag = "DELETE";
			this.deleteItem.Text = "Удалить";
			// PreviewPanel is docked Fill with the same bounds as splitPreviewAttContainer, so the
			// two overlap completely. Because the split container was added to PreviewBox first,
			// it sits ahead in z-order and covers PreviewPanel whenever both are visible.
			this.PreviewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PreviewPanel.Location = new System.Drawing.Point(3, 68);
			this.PreviewPanel.Name = "PreviewPanel";
			this.PreviewPanel.Size = new System.Drawing.Size(757, 210);
			this.PreviewPanel.TabIndex = 4;
			this.OnlineToolBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.OnlineToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			// The toolbar's order on screen depends on Alignment. Left-aligned items run left to
			// right in array order. Right-aligned items are placed from the right edge inward in
			// array order, so webSearchBtn ends up rightmost, then webSearchBox, OnlineSearchBox
			// and toolStripSeparator2. URLLabel stays left-aligned after openInExtBrowserBtn.
			this.OnlineToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HomeBtn,
            this.FAQBtn,
            this.ForumBtn,
            this.toolStripSeparator6,
            this.WebBackBtn,
            this.WebFwdBtn,
            this.WebStopBtn,
            this.WebRefreshBtn,
            this.toolStripSeparator7,
            this.openInExtBrowserBtn,
            this.toolStripSeparator1,
            this.webSearchBtn,
            this.webSearchBox,
            this.URLLabel,
            this.OnlineSearchBox,
            this.toolStripSeparator2});
			this.OnlineToolBar.Location = new System.Drawing.Point(3, 41);
			this.OnlineToolBar.Name = "OnlineToolBar";
			this.OnlineToolBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.OnlineToolBar.Size = new System.Drawing.Size(757, 27);
			this.OnlineToolBar.TabIndex = 3;
			this.HomeBtn.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			// The cast to Image is applied to whatever GetObject returns. A null result passes the
			// cast, and the button then shows only its text.
			this.HomeBtn.Image = ((System.Drawing.Image)(resources.GetObject("HomeBtn.Image")));
			this.HomeBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.HomeBtn.Name = "HomeBtn";
			// With Overflow.Never, the item is never moved into the strip's overflow drop-down. If
			// the toolbar becomes too narrow, the item is simply not shown. Most buttons here use
			// this setting, so narrowing the preview can hide them.
			this.HomeBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.HomeBtn.Size = new System.Drawing.Size(161, 24);
			this.HomeBtn.Text = "Главная страница АРМ";
			this.HomeBtn.ToolTipText = "Главная страница (папка Документы) - навигация по всем основным функциям АРМ";
			this.HomeBtn.Click += new System.EventHandler(this.HomeBtn_Click);
			this.FAQBtn.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FAQBtn.Image = ((System.Drawing.Image)(resources.GetObject("FAQBtn.Image")));
			this.FAQBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.FAQBtn.Name = "FAQBtn";
			this.FAQBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.FAQBtn.Size = new System.Drawing.Size(96, 24);
			this.FAQBtn.Text = "Онлайн-FAQ";
			this.FAQBtn.ToolTipText = "Список самых часто задаваемых вопросов и решение типичных проблем";
			this.FAQBtn.Click += new System.EventHandler(this.FAQBtn_Click);
			// ForumBtn starts disabled but still has ForumBtn_Click attached. The handler only
			// runs once something enables the button.
			this.ForumBtn.Enabled = false;
			this.ForumBtn.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.ForumBtn.Image = ((System.Drawing.Image)(resources.GetObject("ForumBtn.Image")));
			this.ForumBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ForumBtn.Name = "ForumBtn";
			this.ForumBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.ForumBtn.Size = new System.Drawing.Size(159, 24);
			this.ForumBtn.Text = "Форум техподдержки";
			this.ForumBtn.ToolTipText = "Получите ответы на свои вопросы от сотрудников техподдержки или других, более опы" +
				"тных пользователей. Поделитесь своими предложениями по улучшению продукта!";
			this.ForumBtn.Click += new System.EventHandler(this.ForumBtn_Click);
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 27);
			// The back and forward buttons start disabled. Their Text values are placeholders that
			// are never drawn, because DisplayStyle is Image. The user sees only the icon and the
			// ToolTipText on hover.
			this.WebBackBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.WebBackBtn.Enabled = false;
			this.WebBackBtn.Image = ((System.Drawing.Image)(resources.GetObject("WebBackBtn.Image")));
			// ImageScaling None draws the image at its own pixel size instead of scaling it to the
			// strip's ImageScalingSize. The back, forward and stop buttons use this, while the
			// refresh and external-browser buttons keep the default scaling.
			this.WebBackBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.WebBackBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.WebBackBtn.Name = "WebBackBtn";
			this.WebBackBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.WebBackBtn.Size = new System.Drawing.Size(23, 24);
			this.WebBackBtn.Text = "toolStripButton11";
			this.WebBackBtn.ToolTipText = "Назад";
			this.WebBackBtn.Click += new System.EventHandler(this.WebBackBtn_Click);
			this.WebFwdBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.WebFwdBtn.Enabled = false;
			this.WebFwdBtn.Image = ((System.Drawing.Image)(resources.GetObject("WebFwdBtn.Image")));
			this.WebFwdBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.WebFwdBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.WebFwdBtn.Name = "WebFwdBtn";
			this.WebFwdBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.WebFwdBtn.Size = new System.Drawing.Size(23, 24);
			this.WebFwdBtn.Text = "toolStripButton12";
			this.WebFwdBtn.ToolTipText = "Вперед";
			this.WebFwdBtn.Click += new System.EventHandler(this.WebFwdBtn_Click);
			this.WebStopBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.WebStopBtn.Image = ((System.Drawing.Image)(resources.GetObject("WebStopBtn.Image")));
			this.WebStopBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.WebStopBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.WebStopBtn.Name = "WebStopBtn";
			this.WebStopBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.WebStopBtn.Size = new System.Drawing.Size(23, 24);
			this.WebStopBtn.Text = "toolStripButton13";
			this.WebStopBtn.ToolTipText = "Стоп";
			this.WebStopBtn.Click += new System.EventHandler(this.WebStopBtn_Click);
			this.WebRefreshBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.WebRefreshBtn.Image = ((System.Drawing.Image)(resources.GetObject("WebRefreshBtn.Image")));
			this.WebRefreshBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.WebRefreshBtn.Name = "WebRefreshBtn";
			this.WebRefreshBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.WebRefreshBtn.Size = new System.Drawing.Size(23, 24);
			this.WebRefreshBtn.Text = "toolStripButton14";
			this.WebRefreshBtn.ToolTipText = "Обновить";
			this.WebRefreshBtn.Click += new System.EventHandler(this.WebRefreshBtn_Click);
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 27);
			this.openInExtBrowserBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openInExtBrowserBtn.Image = ((System.Drawing.Image)(resources.GetObject("openInExtBrowserBtn.Image")));
			this.openInExtBrowserBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.openInExtBrowserBtn.Name = "openInExtBrowserBtn";
			this.openInExtBrowserBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.openInExtBrowserBtn.Size = new System.Drawing.Size(23, 24);
			// As with the navigation buttons, this Text is not drawn because DisplayStyle is
			// Image, and the hover text comes from ToolTipText. Two buttons carry the same hidden
			// Text value, so code that looks buttons up by Text cannot tell them apart.
			this.openInExtBrowserBtn.Text = "toolStripButton14";
			this.openInExtBrowserBtn.ToolTipText = "Открыть страницу во внешнем браузере (отдельным окном)";
			this.openInExtBrowserBtn.Click += new System.EventHandler(this.openInExtBrowserBtn_Click);
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
			this.webSearchBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.webSearchBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.webSearchBtn.Image = ((System.Drawing.Image)(resources.GetObject("webSearchBtn.Image")));
			this.webSearchBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.webSearchBtn.Name = "webSearchBtn";
			this.webSearchBtn.Size = new System.Drawing.Size(23, 24);
			// webSearchBtn has an icon and a Click handler but no ToolTipText or Text. On hover it
			// shows no tooltip, or at most an empty one.
			this.webSearchBtn.Click += new System.EventHandler(this.webSearchBtn_Click);
			this.webSearchBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.webSearchBox.ForeColor = System.Drawing.Color.Gray;
			this.webSearchBox.Name = "webSearchBox";
			this.webSearchBox.Size = new System.Drawing.Size(100, 27);
			// The gray prompt is the box's real Text, not a separate watermark. Until the
			// Enter/Leave handlers or the user change it, reading webSearchBox.Text returns the
			// prompt itself. Search code must not treat it as a query.
			this.webSearchBox.Text = "Поиск...";
			this.webSearchBox.Enter += new System.EventHandler(this.webSearchBox_Enter);
			this.webSearchBox.Leave += new System.EventHandler(this.webSearchBox_Leave);
			// Three handlers share this box: Enter and Leave run as focus arrives and leaves, and
			// KeyUp runs after each key is released. KeyUp therefore sees the text after the key
			// has been applied.
			this.webSearchBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.webSearchBox_KeyUp);
			// With AutoToolTip true and no ToolTipText, the label shows its own Text as its
			// tooltip. Whatever text is later placed in URLLabel, such as a long address, can be
			// read on hover even when it is clipped.
			this.URLLabel.AutoToolTip = true;
			this.URLLabel.BackColor = System.Drawing.Color.Gainsboro;
			this.URLLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.URLLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.URLLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.URLLabel.Name = "URLLabel";
			this.URLLabel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.URLLabel.Size = new System.Drawing.Size(32, 24);
			this.URLLabel.Text = "URL:";
			this.URLLabel.DoubleClick += new System.EventHandler(this.URLLabel_DoubleClick);
			this.OnlineSearchBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			// DropDownList lets the user pick only from existing entries, with no typing. No items
			// or handlers are added to OnlineSearchBox in this method, so the list starts empty.
			this.OnlineSearchBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.OnlineSearchBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.OnlineSearchBox.Name = "OnlineSearchBox";
			this.OnlineSearchBox.Size = new System.Drawing.Size(100, 23);
			this.toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// previewHeadersPanel holds the four preview-mode buttons. Each is wired straight to
			// its own Click handler and has no Tag, unlike the context menu items.
			this.previewHeadersPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.previewHeadersPanel.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.previewHeadersPanel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PreviewDocBtn,
            this.TextPreviewBtn,
            this.ExtDocInfoBtn,
            this.AdvActionsBtn,
            this.toolStripSeparator5});
			this.previewHeadersPanel.Location = new System.Drawing.Point(3, 16);
			this.previewHeadersPanel.Name = "previewHeadersPanel";
			this.previewHeadersPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.previewHeadersPanel.Size = new System.Drawing.Size(757, 25);
			this.previewHeadersPanel.TabIndex = 5;
			this.PreviewDocBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.PreviewDocBtn.Name = "PreviewDocBtn";
			this.PreviewDocBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.PreviewDocBtn.Size = new System.Drawing.Size(94, 22);
			this.PreviewDocBtn.Text = "Предпросмотр";
			this.PreviewDocBtn.ToolTipText = "Предпросмотр документа (краткая информация)";
			this.PreviewDocBtn.Click += new System.EventHandler(this.PreviewDocBtn_Click);
			this.TextPreviewBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.TextPreviewBtn.Name = "TextPreviewBtn";
			this.TextPreviewBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.TextPreviewBtn.Size = new System.Drawing.Size(83, 22);
			this.TextPreviewBtn.Text = "В виде текста";
			this.TextPreviewBtn.ToolTipText = "Текстовое либо XML-содержимое документа там, где это применимо";
			// The handler name TextPreviewBtnClicked_Click does not follow the button's field
			// name. Search for the handler by this exact name when tracing the button.
			this.TextPreviewBtn.Click += new System.EventHandler(this.TextPreviewBtnClicked_Click);
			this.ExtDocInfoBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ExtDocInfoBtn.Name = "ExtDocInfoBtn";
			this.ExtDocInfoBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.ExtDocInfoBtn.Size = new System.Drawing.Size(60, 22);
			this.ExtDocInfoBtn.Text = "Подписи";
			this.ExtDocInfoBtn.ToolTipText = "Информация об ЭП под основным и порожденными документами и вложениями";
			this.ExtDocInfoBtn.Click += new System.EventHandler(this.ExtDocInfoBtn_Click);
			this.AdvActionsBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.AdvActionsBtn.Name = "AdvActionsBtn";
			this.AdvActionsBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.AdvActionsBtn.Size = new System.Drawing.Size(120, 22);
			this.AdvActionsBtn.Text = "Типичные действия";
			this.AdvActionsBtn.ToolTipText = "Наиболее типичные действия над выбранным документом в его текущем статусе";
			this.AdvActionsBtn.Click += new System.EventHandler(this.AdvActionsBtn_Click);
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// The warning strip starts hidden and is docked at the top across the full 1052 width.
			// WarningImg, added second, docks first on the left at 40 pixels, and WarningsLabel
			// fills the remaining 1012, starting at x=40.
			this.WarningsPanel.BackColor = System.Drawing.Color.Wheat;
			this.WarningsPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.WarningsPanel.Controls.Add(this.WarningsLabel);
			this.WarningsPanel.Controls.Add(this.WarningImg);
			this.WarningsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.WarningsPanel.Location = new System.Drawing.Point(0, 0);
			this.WarningsPanel.Name = "WarningsPanel";
			this.WarningsPanel.Size = new System.Drawing.Size(1052, 35);
			this.WarningsPanel.TabIndex = 1;
			this.WarningsPanel.Visible = false;
			this.WarningsLabel.BackColor = System.Drawing.Color.Transparent;
			this.WarningsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			// A LinkArea of start 0 and length 0 makes no part of the text clickable. LinkClicked
			// cannot fire until LinkArea or the Links collection is changed to cover some text.
			this.WarningsLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
			this.WarningsLabel.Location = new System.Drawing.Point(40, 0);
			this.WarningsLabel.Name = "WarningsLabel";
			this.WarningsLabel.Size = new System.Drawing.Size(1012, 35);
			this.WarningsLabel.TabIndex = 1;
			this.WarningsLabel.Text = "Предупреждение";
			this.WarningsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.WarningsLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.WarningsLabel_LinkClicked);
			this.WarningImg.BackColor = System.Drawing.Color.Transparent;
			this.WarningImg.Dock = System.Windows.Forms.DockStyle.Left;
			this.WarningImg.Location = new System.Drawing.Point(0, 0);
			this.WarningImg.Name = "WarningImg";
			this.WarningImg.Size = new System.Drawing.Size(40, 35);
			this.WarningImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.WarningImg.TabIndex = 2;
			this.WarningImg.TabStop = false;
			// Flow layout wraps toolbar items onto extra rows instead of sending them to overflow,
			// which is why the recorded height is 68, about two rows. ImageScalingSize 32x32
			// scales images on items that allow scaling to that size.
			this.MainToolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.MainToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.MainToolBar.ImageScalingSize = new System.Drawing.Size(32, 32);
			// The toolbar holds 31 entries, in array order left to right with wrapping. Of these,
			// only createDocDropDownButton4 and ImportDocDropDownBtn have their properties and
			// drop-down items set in this method.
			this.MainToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createDocDropDownButton4,
            this.ImportDocDropDownBtn,
            this.saveBtn,
            this.toolStripButton7,
            this.toolStripButton17,
            this.toolStripButton9,
            this.toolStripButton8,
            this.toolStripButton10,
            this.toolStripSplitButton2,
            this.toolStripSplitButton1,
            this.toolStripDropDownButton2,
            this.toolStripButton14,
            this.toolStripButton15,
            this.toolStripButton4,
            this.toolStripButton13,
            this.toolStripButton19,
            this.toolStripButton18,
            this.toolStripButton2,
            this.toolStripButton20,
            this.toolStripButton1,
            this.toolStripSeparator3,
            this.toolStripDropDownButton3,
            this.FilterBtn,
            this.RunUtilsBtn,
            this.referenceSplitButton,
            this.toolStripButton3,
            this.toolStripButton5,
            this.toolStripButton12,
            this.toolStripButton6,
            this.toolStripSeparator4,
            this.toolStripButton16});
			this.MainToolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			this.MainToolBar.Location = new System.Drawing.Point(0, 0);
			this.MainToolBar.Name = "MainToolBar";
			this.MainToolBar.Size = new System.Drawing.Size(1052, 68);
			this.MainToolBar.Stretch = true;
			this.MainToolBar.TabIndex = 1;
			this.MainToolBar.Text = "toolStrip1";
			// The Create drop-down lists its items in this array's order. Several items share Tags
			// with the context menu (CREATE_CLONE, SF_REQUEST_REPEAT and CREATE_INVITE_TO_SVERKA),
			// and the button itself carries the same Tag as its first, bold item.
			this.createDocDropDownButton4.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.создатьДокументToolStripMenuItem,
            this.запросНалогоплательщикаToolStripMenuItem,
            this.письмоНалогоплательщикаToolStripMenuItem,
            this.запросВЕГРЮЛToolStripMenuItem,
            this.toolStripMenuItem3,
            this.письмоВОToolStripMenuItem,
            this.макетПенсионныхДелToolStripMenuItem,
            this.запросНаСверкуСостоянияРасчетовToolStripMenuItem,
            this.dcsdcToolStripMenuItem,
            this.письмоВРосстатToolStripMenuItem,
            this.создатьНаОсновеклонироватьToolStripMenuItem,
            this.требованиеОбУточненииСчетаФактурыToolStripMenuItem,
            this.создатьПриглашениеКСверкеToolStripMenuItem1});
			this.createDocDropDownButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.createDocDropDownButton4.Name = "createDocDropDownButton4";
			this.createDocDropDownButton4.Size = new System.Drawing.Size(66, 19);
			this.createDocDropDownButton4.Tag = "CREATEDOC";
			this.createDocDropDownButton4.Text = "Создать";
			this.createDocDropDownButton4.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.создатьДокументToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.создатьДокументToolStripMenuItem.Name = "создатьДокументToolStripMenuItem";
			// ShortcutKeys Ctrl+N performs a click on this item even when the drop-down is closed.
			// The item has no Click handler here, so the keystroke reaches only whatever reacts to
			// the item's click or Tag. ImportDocDropDownBtn's first item uses Ctrl+O the same way.
			this.создатьДокументToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
			this.создатьДокументToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
			this.создатьДокументToolStripMenuItem.Tag = "CREATEDOC";
			this.создатьДокументToolStripMenuItem.Text = "Создать документ";
			this.запросНалогоплательщикаToolStripMenuItem.Name = "запросНалогоплательщикаToolStripMenuItem";
			this.запросНалогоплательщикаToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
			// From here on, Tags are space-separated word lists. The first word groups items, and
			// the following words vary by item. Three items share one first word with different
			// second and third words, so the full string is what distinguishes them.
			this.запросНалогоплательщикаToolStripMenuItem.Tag = "CREATEDOCNP IONALL";
			this.запросНалогоплательщикаToolStripMenuItem.Text = "Запрос на ИОН в ИФНС";
			this.запросНалогоплательщикаToolStripMenuItem.ToolTipText = "Создание запроса на Информационное обслуживание налогоплательщика";
			this.письмоНалогоплательщикаToolStripMenuItem.Name = "письмоНалогоплательщикаToolStripMenuItem";
			this.письмоНалогоплательщикаToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
			this.письмоНалогоплательщикаToolStripMenuItem.Tag = "CREATEDOCNP NALOGLetter";
			this.письмоНалогоплательщикаToolStripMenuItem.Text = "Обращение НП (письмо в НО)";
			this.письмоНалогоплательщикаToolStripMenuItem.ToolTipText = "Создание текстового сообщения для отправки в НО с возможностью приложить неформа" +
				"лизованные документы";
			this.запросВЕГРЮЛToolStripMenuItem.Name = "запросВЕГРЮЛToolStripMenuItem";
			this.запросВЕГРЮЛToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
			// Both registry-request items are hidden and carry no command word. Because Visible is
			// false they take no space in the drop-down, and the items below close up.
			this.запросВЕГРЮЛToolStripMenuItem.Tag = "";
			this.запросВЕГРЮЛToolStripMenuItem.Text = "Запрос в ЕГРЮЛ";
			this.запросВЕГРЮЛToolStripMenuItem.Visible = false;
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(307, 22);
			this.toolStripMenuItem3.Tag = "";
			this.toolStripMenuItem3.Text = "Запрос в ЕГРИП";
			this.toolStripMenuItem3.Visible = false;
			this.письмоВОToolStripMenuItem.Name = "письмоВОToolStripMenuItem";
			this.письмоВОToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
			this.письмоВОToolStripMenuItem.Tag = "CREATEDOCPFR Письмо письмо";
			this.письмоВОToolStripMenuItem.Text = "Письмо в орган ПФР";
			this.письмоВОToolStripMenuItem.ToolTipText = "Создание текстового сообщения для отправки в ПФР с возможностью приложить неформ" +
				"ализованные документы";
			this.макетПенсионныхДелToolStripMenuItem.Name = "макетПенсионныхДелToolStripMenuItem";
			this.макетПенсионныхДелToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
			this.макетПенсионныхДелToolStripMenuItem.Tag = "CREATEDOCPFR Письмо макет";
			this.макетПенсионныхДелToolStripMenuItem.Text = "Макет пенсионных дел";
			this.запросНаСверкуСостоянияРасчетовToolStripMenuItem.Name = "запросНаСверкуСостоянияРасчетовToolStripMenuItem";
			this.запросНаСверкуСостоянияРасчетовToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
			// These two Tags are equal up to their last word, 1 and 2. A comparison that drops or
			// ignores the last word would treat the two payment-query items as the same command.
			this.запросНаСверкуСостоянияРасчетовToolStripMenuItem.Tag = "CREATEDOCPFR УточнениеПлатежей 1";
			this.запросНаСверкуСостоянияРасчетовToolStripMenuItem.Text = "Запрос об уточнении платежей";
			this.dcsdcToolStripMenuItem.Name = "dcsdcToolStripMenuItem";
			this.dcsdcToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
			this.dcsdcToolStripMenuItem.Tag = "CREATEDOCPFR УточнениеПлатежей 2";
			this.dcsdcToolStripMenuItem.Text = "Запрос на сверку ФИО и СНИЛС ";
			this.письмоВРосстатToolStripMenuItem.Name = "письмоВРосстатToolStripMenuItem";
			this.письмоВРосстатToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
			this.письмоВРосстатToolStripMenuItem.Tag = "CREATEDOCRS РОССТАТписьмоРеспондент письмо";
			this.письмоВРосстатToolStripMenuItem.Text = "Письмо в Росстат";
			this.письмоВРосстатToolStripMenuItem.ToolTipText = "Создание текстового сообщения для отправки в Росстат с возможностью приложить не" +
				"формализованные документы";
			this.создатьНаОсновеклонироватьToolStripMenuItem.Name = "создатьНаОсновеклонироватьToolStripMenuItem";
			this.создатьНаОсновеклонироватьToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
			this.создатьНаОсновеклонироватьToolStripMenuItem.Tag = "CREATE_CLONE";
			this.создатьНаОсновеклонироватьToolStripMenuItem.Text = "Создать на основе (клонировать)";
			this.требованиеОбУточненииСчетаФактурыToolStripMenuItem.Name = "требованиеОбУточненииСчетаФактурыToolStripMenuItem";
			this.требованиеОбУточненииСчетаФактурыToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
			this.требованиеОбУточненииСчетаФактурыToolStripMenuItem.Tag = "SF_REQUEST_REPEAT";
			this.требованиеОбУточненииСчетаФактурыToolStripMenuItem.Text = "Требование об уточнении Счета-Фактуры";
			this.создатьПриглашениеКСверкеToolStripMenuItem1.Name = "создатьПриглашениеКСверкеToolStripMenuItem1";
			this.создатьПриглашениеКСверкеToolStripMenuItem1.Size = new System.Drawing.Size(307, 22);
			this.создатьПриглашениеКСверкеToolStripMenuItem1.Tag = "CREATE_INVITE_TO_SVERKA";
			this.создатьПриглашениеКСверкеToolStripMenuItem1.Text = "Создать приглашение к сверке";
			// The Import drop-down has 22 entries, in display order. The first one, bold and bound
			// to Ctrl+O, shares the IMPORT Tag with the button itself. The entries configured
			// below all have IMPORT-prefixed, space-separated Tags.
			this.ImportDocDropDownBtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.импортироватьДокументToolStripMenuItem,
            this.импортНалоговойОтчетностиФорматаФНС2х3хToolStripMenuItem,
            this.импортТекстовогоФайлаToolStripMenuItem,
            this.файлыЗапросовНаИОНToolStripMenuItem,
            this.файлыЗаявленийВТаможенныйСоюзToolStripMenuItem,
            this.файлыУведомленийОВыдачеБгToolStripMenuItem,
            this.истребованныеДокументыПоОписиToolStripMenuItem,
            this.представлениеНПпоФЗ229ToolStripMenuItem,
            this.файлыРеестровToolStripMenuItem,
            this.импортСведенийПФРРСВС2015ГодаToolStripMenuItem,
            this.импортПачекРСВИИСРасчетПоСтраховымВзносамИИндивидуальныеСведенияToolStripMenuItem,
            this.импортПрочихРСВИСToolStripMenuItem,
            this.импортФайловПФРToolStripMenuItem,
            this.файлыСтатистическойОтчетностиРосстатToolStripMenuItem,
            this.toolStripMenuItem1,
            this.файлыФССФорма4ToolStripMenuItem,
            this.форма4аToolStripMenuItem,
            this.реестрЛистковНетрудоспособностиToolStripMenuItem,
            this.файлыСчетовфактурToolStripMenuItem,
            this.файлыКСФToolStripMenuItem,
            this.неформализованныеДокументыВРамкахСФToolStripMenuItem,
            this.уточнениеНаСчетФактуруToolStripMenuItem});
			this.ImportDocDropDownBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ImportDocDropDownBtn.Name = "ImportDocDropDownBtn";
			this.ImportDocDropDownBtn.Size = new System.Drawing.Size(67, 19);
			this.ImportDocDropDownBtn.Tag = "IMPORT";
			this.ImportDocDropDownBtn.Text = "Импорт";
			this.ImportDocDropDownBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.импортироватьДокументToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.импортироватьДокументToolStripMenuItem.Name = "импортироватьДокументToolStripMenuItem";
			this.импортироватьДокументToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
			this.импортироватьДокументToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
			this.импортироватьДокументToolStripMenuItem.Tag = "IMPORT";
			this.импортироватьДокументToolStripMenuItem.Text = "Импортировать документ...";
			this.импортНалоговойОтчетностиФорматаФНС2х3хToolStripMenuItem.Name = "импортНалоговойОтчетностиФорматаФНС2х3хToolStripMenuItem";
			this.импортНалоговойОтчетностиФорматаФНС2х3хToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
			// Like the creation Tags, import Tags start with a grouping word. The word after it
			// names the kind of file, and several of those words contain hyphens, such as
			// NALOG-FREE and ION-REQUEST. Code that splits on anything other than the space would
			// cut them apart.
			this.импортНалоговойОтчетностиФорматаФНС2х3хToolStripMenuItem.Tag = "IMPORTNP NALOGALL";
			this.импортНалоговойОтчетностиФорматаФНС2х3хToolStripMenuItem.Text = "НБО и 2-НДФЛ";
			this.импортНалоговойОтчетностиФорматаФНС2х3хToolStripMenuItem.ToolTipText = "Формализованная налогово-бухгалтерская отчетность и 2НДФЛ";
			this.импортТекстовогоФайлаToolStripMenuItem.Name = "импортТекстовогоФайлаToolStripMenuItem";
			this.импортТекстовогоФайлаToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
			this.импортТекстовогоФайлаToolStripMenuItem.Tag = "IMPORTNP NALOG-FREE";
			this.импортТекстовогоФайлаToolStripMenuItem.Text = "Неформализованные документы (MS Office, текст)";
			this.импортТекстовогоФайлаToolStripMenuItem.ToolTipText = "Импорт неформализованных документов для отправки в комплекте с Обращением НП";
			this.файлыЗапросовНаИОНToolStripMenuItem.Name = "файлыЗапросовНаИОНToolStripMenuItem";
			this.файлыЗапросовНаИОНToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
			this.файлыЗапросовНаИОНToolStripMenuItem.Tag = "IMPORTNP ION-REQUEST";
			this.файлыЗапросовНаИОНToolStripMenuItem.Text = "Запрос на ИОН";
			// The tooltip, joined at compile time from two literals, tells users that these files
			// come from external software and that the built-in request generator is the
			// recommended path. The import item only covers files made elsewhere.
			this.файлыЗапросовНаИОНToolStripMenuItem.ToolTipText = "Импорт файлов запросов на ИОН, подготовленных внешним ПО (рекомендуется использова" +
				"ть внутренний генератор запросов)";
			this.файлыЗаявленийВТаможенныйСоюзToolStripMenuItem.Name = "файлыЗаявленийВТаможенныйСоюзToolStripMenuItem";
			this.файлыЗаявленийВТаможенныйСоюзToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
			this.файлыЗаявленийВТаможенныйСоюзToolStripMenuItem.Tag = "IMPORTNP TCZAYAV534";
			this.файлыЗаявленийВТаможенныйСоюзToolStripMenuItem.Text = "Заявление по Евразийскому союзу";
			this.файлыЗаявленийВТаможенныйСоюзToolStripMenuItem.ToolTipText = "Файлы заявлений в Таможенный Союз";
			this.файлыУведомленийОВыдачеБгToolStripMenuItem.Name = "файлыУведомленийОВыдачеБгToolStripMenuItem";
			this.файлыУведомленийОВыдачеБгToolStripMenuItem.Size = new System.Drawing.Size(355, 22);
			this.файлыУведомленийОВыдачеБгToolStripMenuItem.Tag = "IMPORTNP FVBG534";
			// This is the last item set up in this method: it gets a Tag and a caption but no
			// tooltip. Entries after it in the Import array keep whatever state they had before
			// this method ran.
			this.файлыУведомленийОВыдачеБгToolStripMenuItem.Text = "Уведомление о выдаче банковских гарантий";
		}
    }
}
