/*
 * Filter panel for the archive document list that adds state, extended-state and attachment
 * file-name criteria to the default filter. getSQLFilterExpression extends the base SQL fragment
 * with AND-joined conditions and registers their values as named parameters in the inherited
 * parameters collection. The controls tint themselves yellow while a criterion is active and white
 * when idle, and resetFilter returns all of them to the idle state. The constructor builds the
 * controls and fills both lists before any of this can run.
 */
using System;
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.util;
using MelveLin.VisualControls;
using Courier.NET.DB;
using Courier.NET.standard_plugins;

namespace CourierPluginNalogPFR.standard_plugins
{
    /// <summary>
    /// Фильтр для отображения и поиска документов.
    /// </summary>
    [FilterPlugin]
    public partial class ArchiveFilterPlugin : DefaultFilterPlugin
    {
        /// <summary>
        /// Конструктор класса ArchiveFilterPlugin
        /// </summary>
        public ArchiveFilterPlugin()
        {
            // the archive lists drafts too, so its period applies to the creation date shown in the list
            periodDateColumn = "DOC_CREATE_DATE";
            // During plugin loading the constructor stops here, leaving StateBox, ExtStateBox and
            // AttFileNameBox unbuilt.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;

            InitializeComponent();

            // Index 0 is the designer's "all" placeholder; getSQLFilterExpression adds no
            // condition for it, and the change handler paints the box white.
            StateBox.SelectedIndex = 0;
            ExtStateBox.SelectedIndex = 0;

            
            if (!DesignMode)
            {
                loadStatesList();
            }
        }

        protected void loadStatesList()
        {
            
            // Removes items from the end down to index 1, so the placeholder survives and repeated
            // calls do not duplicate entries; each item pairs the shown caption with the code
            // compared against DOC_STATE.
            for (int i = StateBox.Items.Count - 1; i > 0; i--) StateBox.Items.RemoveAt(i);

            StateBox.Items.Add(new TextAndValueItem("Зафиксирован (частично подписан)", "SIGNING"));
            StateBox.Items.Add(new TextAndValueItem("Подготовлен к отправке", "CRYPTED"));
            StateBox.Items.Add(new TextAndValueItem("Обработан", "PROCESSED"));
            StateBox.Items.Add(new TextAndValueItem("Отправлен", "SENT"));
            StateBox.Items.Add(new TextAndValueItem("Подписан", "SIGNED"));
            StateBox.Items.Add(new TextAndValueItem("Получен", "RECEIVED"));
            StateBox.Items.Add(new TextAndValueItem("Получен ответ", "ANSWERED"));
            StateBox.Items.Add(new TextAndValueItem("Прошел ФЛК", "CHECKED"));
            StateBox.Items.Add(new TextAndValueItem("Удален", "DELETED"));
            StateBox.Items.Add(new TextAndValueItem("Черновик (не прошел ФЛК)", "DRAFT"));

            // Same rebuild for the extended states, whose codes are matched against DOC_EXT_STATE.
            for (int i = ExtStateBox.Items.Count - 1; i > 0; i--) ExtStateBox.Items.RemoveAt(i);

            ExtStateBox.Items.Add(new TextAndValueItem("Принят получателем", "ACCEPTED"));
            ExtStateBox.Items.Add(new TextAndValueItem("Подтверждение отправки", "CONFIRMED"));
            ExtStateBox.Items.Add(new TextAndValueItem("Подтверждение доставки", "DELIVERED"));
            ExtStateBox.Items.Add(new TextAndValueItem("Отвергнут ЭОД (ошибка)", "EOD_ERROR"));
            ExtStateBox.Items.Add(new TextAndValueItem("Принят ЭОД", "EOD_OK"));
            ExtStateBox.Items.Add(new TextAndValueItem("Требование об уточнении от ЭОД", "EOD_UU"));
            ExtStateBox.Items.Add(new TextAndValueItem("Критическая ошибка", "ERROR"));
            ExtStateBox.Items.Add(new TextAndValueItem("Отвергнут получателем", "REJECTED"));
            ExtStateBox.Items.Add(new TextAndValueItem("Не прочитан", "UNREAD"));
        }

        /// <summary>
        /// Возвращает часть SQL-запроса, отвечающую за фильтрацию документов, вводимую
        /// пользователем на панели фильтра. Этот запрос "подразумевает", что все три страницы,
        /// отображаемые в DocList, соединены по DOC_ID, применяется к "DOCFORM" (который
        /// соединяется по этому полю с "DOCS")
        /// </summary>
        /// <returns></returns>
        public override String getSQLFilterExpression()
        {
            // The base fragment may be empty, hence the AND guards below; for example, base "A"
            // plus state SENT gives "A AND  DOC_STATE=@state " with @state bound to SENT.
            String sql = base.getSQLFilterExpression();

            if (StateBox.SelectedIndex > 0)
            {
                if (sql != "") sql += " AND ";
                sql += " DOC_STATE=@state ";
                parameters.Add("state", (StateBox.SelectedItem as TextAndValueItem).value);
            }

            if (ExtStateBox.SelectedIndex > 0)
            {
                if (sql != "") sql += " AND ";
                sql += " DOC_EXT_STATE=@state2 ";
                parameters.Add("state2", (ExtStateBox.SelectedItem as TextAndValueItem).value);
            }
 			
					// The FragmentTextBox builds the condition for fieldFilename according to its
					// search type, and only its from value is bound as @filename.
					if (AttFileNameBox.textBox.Text != "")
					{
						if (sql != "") sql += " AND ";
						String from;
						String to;
						sql += AttFileNameBox.getSQLCondition(fieldFilename, "filename",out from,out to);
						parameters.Add("filename", from);
					}
            return sql;
        }

        /// <summary>
        /// Shared by both combo boxes: index 0 means no criterion and paints the box white, any
        /// other index paints it yellow.
        /// </summary>
        private void ExtStateBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!(sender is ComboBox)) return;
            (sender as ComboBox).BackColor = (sender as ComboBox).SelectedIndex == 0 ? System.Drawing.Color.White : System.Drawing.Color.Yellow;
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            DescBox_TextChanged(sender, e);
        }

        /// <summary>
        /// Same colouring rule for the attachment text: empty means idle and white.
        /// </summary>
        private void FileNameBox_TextBoxTextChanged(object sender, EventArgs e)
        {
            AttFileNameBox.textBox.BackColor = AttFileNameBox.textBox.Text == "" ? System.Drawing.Color.White : System.Drawing.Color.Yellow;
        }

        /// <summary>
        /// Очищает поля фильтра
        /// </summary>
        protected override void resetFilter()
        {
            // Setting the indexes back to 0 fires the change handler, which repaints the boxes
            // white; the search type goes back to STRICT, the designer's default.
            base.resetFilter();
            StateBox.SelectedIndex = 0;
            ExtStateBox.SelectedIndex = 0;
				// сброс полей фильтра о вложениях
				AttFileNameBox.textBox.Text = "";									
				AttFileNameBox.setSearchType(FragmentTextBox.TextSearchTypes.STRICT);				
        }
    }
}
