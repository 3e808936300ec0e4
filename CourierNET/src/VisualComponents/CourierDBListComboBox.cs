/*
 * Fills a combo box from the rows of a SQL query. fillDBItems runs SQLQuery through DBHelper and
 * turns each row into an item with createItem. The item's value comes from the KeyField column,
 * and its text comes from ItemTextFormat with ${column} placeholders filled in from the row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using MelveLin.util;
using Courier.NET.engine;
using MelveLin.GUI;


namespace Courier.NET.VisualComponents
{
    public class CourierDBListComboBox : CourierComboBox
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// SQL-запрос для выборки списка значений
        /// </summary>
        [Category("Курьер"), Description("SQL-запрос для выборки списка значений")]
        public string SQLQuery { get; set; }

        /// <summary>
        /// Ключевое поле (будет выбираться как значение)
        /// </summary>
        [Category("Курьер"), Description("Ключевое поле (будет выбираться как значение)")]
        public string KeyField { get; set; }

        protected override void fillDBItems()
        {
            try
            {
                CourierEngine engine = CourierEngine.Instance;
                // When no engine instance exists, no query runs and the list is left as it is.
                if (engine == null) return; // Для интеграции.

                List<Dictionary<string, object>> list = DBHelper.executeQuery(this.SQLQuery);
                // Items are appended to whatever the list already holds; nothing here clears it
                // first.
                foreach (Dictionary<string, object> map in list)
                    this.Items.Add(createItem(map));
            }
            catch (Exception ex)
            {
                // Any failure stops the fill and shows an error, such as a failing query or a row
                // without the KeyField column. Items added before the failure stay in the list.
                GenericArmGUI.getInstance().showErrorMessage("Ошибка заполнения выпадающего списка "
                    + this.Name + " (" + Description + ")", ex);
            }

        }

        /// <summary>
        /// Создание одного элемента списка
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        protected virtual TextAndValueItem createItem(Dictionary<string, object> map)
        {
            // A null value in the key column throws here and lands in fillDBItems' catch.
            string code = map[KeyField].ToString();
            if (ItemTextFormat == null || ItemTextFormat == "")
                return new TextAndValueItem(code, code);

            string text = this.ItemTextFormat;

            // любые поля (не только тип объекта)
            foreach (KeyValuePair<string, object> entry in map)
                text = text.Replace("${" + entry.Key + "}", entry.Value != null ? entry.Value.ToString() : "");

            return new TextAndValueItem(text, code);
        }

        protected override void Dispose(bool disposing)
        {
            // components is only created by InitializeComponent, so it may be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
