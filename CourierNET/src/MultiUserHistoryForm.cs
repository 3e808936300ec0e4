/*
 * A tool window that lists the latest document history actions of the local organization and
 * refreshes itself by polling the database. Load sets colors, the row limit and icons, fills the
 * list once and then starts the five-second timer. Each tick asks IsHistoryChange whether the
 * newest history id moved, and if so fillHistoryList rebuilds the rows, marking new actions by
 * other users with a sound and a yellow background. A double-click maps the selected document to a
 * folder name and asks the main GUI to open that folder at the document.
 */
using System ;
using System.Drawing ;
using System.Media ;
using Courier.NET.DB ;
using Courier.NET.engine ;
using Courier.NET.GUI ;
using Courier.NET.VisualComponents ;
using System.Collections.Generic ;
using System.ComponentModel ;
using System.Windows.Forms ;
using MelveLin.util ;
using MelveLin.engine ;
using MelveLin.GUI ;

namespace Courier.NET
{
	/// <summary>
	/// История действий со всей организацией
	/// </summary>
	public partial class MultiUserHistoryForm : Form
	{
		/// <summary>
		/// Стандартное число записей истории
		/// </summary>
		private const int MaxHistoryRow = 20 ;
		
		/// <summary>
		/// Row limit inserted into the TOP clause of the history query; if it is still 0 when the
		/// form loads, it becomes MaxHistoryRow, so 20 rows.
		/// </summary>
		public int MaxHistoryLength { get; set; }
		
		/// <summary>
		/// СПравочник Кэталогов
		/// </summary>
		private Dictionary<string, string> CatalogList ;
		/// <summary>
		/// организация
		/// </summary>
		private int orgID ;
		/// <summary>
		/// id последнего элемента истории
		/// </summary>
		private int dhID = - 1 ;
		/// <summary>
		/// Newest history id seen before the last detected change; rows from other users with a
		/// larger id count as new. While it is -1, every row by another user counts as new.
		/// </summary>
		private int prevdDhID = - 1 ;
		private IContainer components ;
		private ComitaListView historyList ;
		private Timer timer1 ;
		private ColumnHeader columnHeader1 ;
		private ColumnHeader columnHeader2 ;
		private ColumnHeader columnHeader3 ;
		private ColumnHeader columnHeader4 ;
		public CourierGUI gui ;
		
		public MultiUserHistoryForm ( )
		{
			InitializeComponent ( ) ;
			
			CatalogList = new Dictionary < string, string > ( ) ;
			// The folder map must exist before any double-click lookup.
			InistCatalogs ( ) ;
		}
		/// <summary>
		/// Загружает справочник каталогов для ссылок
		/// </summary>
		private void InistCatalogs ( )
		{
			// Maps a document state to a folder name, so several editing-stage states all open
			// DRAFT; Add throws on a repeated key, so each state may appear once.
			CatalogList . Add ( "OUTCOMING" , "OUTCOMING" ) ;
			CatalogList . Add ( "DRAFT" , "DRAFT" ) ;
			CatalogList . Add ( "CHECKED" , "DRAFT" ) ;
			CatalogList . Add ( "EDITING" , "DRAFT" ) ;
			CatalogList . Add ( "SIGNING" , "DRAFT" ) ;
			CatalogList . Add ( "SIGNED" , "SIGNED" ) ;
			CatalogList . Add ( "CRYPTED" , "CRYPTED" ) ;
			CatalogList . Add ( "SENT" , "SENT" ) ;
			CatalogList . Add ( "DELETED" , "DELETED" ) ;
		}
		
		#region методы малого объема (инициализация)
		
		//инициализация компонентов
		void MultiUserHistoryForm_Load ( object sender , EventArgs e )
		{
			MelveLin.GUI.GenericArmGUI.setListViewColors ( historyList ) ;
			
			if ( MaxHistoryLength == 0 )
				MaxHistoryLength = MaxHistoryRow ;
			
			orgID = CourierEngine . Instance . LocalOrganization . Id ;
			
			try
			{
				// If the icon lists cannot be loaded, the exception is swallowed and the list is
				// shown without icons.
				historyList . SmallImageList = GenericArmGUI . getInstance ( ) . getSmallIconImageList ( ) ;
				historyList . StateImageList = GenericArmGUI . getInstance ( ) . getStateIconImageList ( ) ;
			}
			catch ( Exception ) { }
			
			//заполняем стартовые данные
			fillHistoryList ( ) ;
			
			// The timer starts only after the first fill, so polling begins from a populated list.
			timer1 . Start ( ) ;
		}
		#endregion
		
		
		#region обработчики событий
		private void timer1_Tick ( object sender , EventArgs e )
		{
			// Ticks are stopped while the check and refill run, and re-enabled afterwards even
			// when an error was logged, because the catch comes before this line.
			timer1 . Enabled = false ; //запрещаем
			try
			{
				if ( IsHistoryChange ( ) )
					fillHistoryList ( ) ;
			}
			catch ( Exception exc ){
				ComitaLogger . warn ( "Ошибка обновления мульти-юзерской истории: " + exc . Message ) ;
			}
			timer1 . Enabled = true ; //разрешаем
		}
		#endregion
		
		#region Методы оптимизирующие работы с источником данных (База)
		
		//заполняем и обновляем список истории
		void fillHistoryList ( )
		{
			// With MaxHistoryLength 20 this reads the 20 newest actions, newest first, of users
			// whose organization id equals @param1.
			string sql = "SELECT TOP (" + MaxHistoryLength + ") h.*, u.*, DOC_FILENAME FROM DOC_HISTORY h JOIN USERS u on h.DH_USER_ID = u.USER_ID JOIN DOCS d on h.DH_DOC_ID = d.DOC_ID WHERE USER_ABN_ID = @param1 ORDER BY DH_DATE DESC;" ;
			//ищем последние записи истории организации
			List < CourierDocHistory > list = CourierDocHistory . select < CourierDocHistory > ( sql , CourierEngine . Instance . LocalOrganization . Id ) ;
             
			//обновляем список
			historyList . BeginUpdate ( ) ;
			// The list is rebuilt from scratch on each call instead of receiving only the new
			// rows.
			historyList . Items . Clear ( ) ;
			
			bool hasOuterUser = false ;
			int userId = CourierEngine . Instance . User . Id ;
			//перебираем все действия с документами - элементы истории
			foreach ( CourierDocHistory history in list )
			{
				//новый элемент истории в виде строки
				ListViewItem stringitem = new ListViewItem ( history . date . ToString ( "dd.MM.yyyy HH:mm:ss" ) ) ;
				stringitem . SubItems . Add ( ( string ) history . dbFields [ "USER_NAME" ] ) ;
				//заполняем комметарий
				stringitem . SubItems . Add ( history . comment ) ;
				//Имя
				stringitem . SubItems . Add ( ( string ) history . dbFields [ "DOC_FILENAME" ] ) ;
				//вносим строку в историю
				historyList . Items . Add ( stringitem ) ;
				
				//color text by event
				( GenericArmGUI . getInstance ( ) as CourierGUI ) . highlightDocHistoryItem ( history , stringitem ) ;
				
				stringitem . UseItemStyleForSubItems = true ;
				// Example: current user 7, prevdDhID 500; row 503 by user 9 turns yellow, while
				// row 503 by user 7 and row 498 by user 9 do not.
				if ( history . userId != userId && history . Id > prevdDhID )
				{
					hasOuterUser = true ;
					stringitem . BackColor = Color . Yellow ;
				}
			}
            
			historyList . EndUpdate ( ) ;
			
			if ( hasOuterUser )
			{
				SystemSounds . Exclamation . Play ( ) ;

				// The sound and the folder count refresh happen only when at least one other
				// user's new row was found.
				GenericArmGUI.getInstance().MainFoldersTree.refreshHotCount();
			}
		}
		
		//возвращает true - если в истории произошли изменения
		bool IsHistoryChange ( )
		{
			// MAX(DH_ID) is taken over the whole table, so an action in any organization triggers
			// a refill.
			int tmp = getLastHistoryID ( ) ;
			if ( tmp != dhID )
			{
				// The old id is saved before it is overwritten, so fillHistoryList can tell which
				// rows arrived since the previous refill.
				prevdDhID = dhID ;
				dhID = tmp ;
				return true ;
			}
			return false ;
		}
		
		/// <summary>
		/// Выдает id последнего элемента истории
		/// </summary>
		/// <returns>id или -1 - если ошибка или не найден</returns>
		int getLastHistoryID ( )
        {
            string sql = "SELECT MAX(DH_ID) FROM DOC_HISTORY";
            // Any exception leaves -1, which differs from a stored id and therefore also causes a
            // refill.
            int result = - 1 ;
            try
			{
				result = DBHelper . executeScalar < int > ( sql ) ;
			}
			catch { }
			return result ;
        }
		
        #endregion

		void MultiUserHistoryForm_Activated ( object sender , EventArgs e )
		{
			// Fully opaque while focused; the window is dimmed to 0.7 when it loses focus.
			Opacity = 1.0 ;
		}
		
		void MultiUserHistoryForm_Deactivate ( object sender , EventArgs e )
		{
			Opacity = 0.7 ;
		}
		
		void historyList_DoubleClick ( object sender , EventArgs e )
		{
			// Reads the Tag of the first selected item; highlightDocHistoryItem in the fill
			// loop stores the history entry there.
			var si = ( ( ListView ) ( ( ComitaListView ) sender ) ) . SelectedItems [
				0 ] ;
			var hist = ( CourierDocHistory ) si . Tag ;
			var docs = AGenericDBRecord . select < CourierDocument > (
				"SELECT * FROM DOCS WHERE DOC_ID=@param1" , hist . docId ) ;
			// If the document row is not found, the double-click does nothing.
			if ( docs == null || docs . Count == 0 )
				return ;
			var doc = docs [ 0 ] ;
			
			string catalog ;
			// Archived and service documents go to their own folders by direction; otherwise the
			// state is looked up, and an unlisted state leaves catalog null.
			if ( doc . isArchived )
				catalog = doc . isIncoming ? "ARCHIVE_IN" : "ARCHIVE_OUT" ;
			else if ( doc . isServiceMessage )
				catalog = doc . isIncoming ? "SERVICE_MESSAGES_IN" : "SERVICE_MESSAGES_OUT" ;
			else
				CatalogList . TryGetValue ( docs [ 0 ] . state , out catalog ) ;
			
			if ( ! string . IsNullOrEmpty ( catalog ) )
			{
				( GenericArmGUI . getInstance ( ) as CourierGUI ) . selectGUIFolder ( catalog , hist . docId ) ;
			}
			else
			{
				// Without a folder, the user is warned and the document is opened directly
				// instead.
				GenericArmGUI . getInstance ( ) . showWarningMessage ( "Не удалось определить каталог, в котором расположен выбранный документ!" ) ;
				GenericArmGUI . getInstance ( ) . showDocument ( doc ) ;
			}
		}
	}
}
