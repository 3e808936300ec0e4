using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using MelveLin;
#if CSV_PARSER_LIB
using csv_parser_lib.classes;
using ComitaLogger1 = csv_parser_lib.classes.RennefenLogger1;

namespace csv_parser_lib.forms
#else
using csv_parser.classes;

namespace csv_parser.forms
#endif
{
    public class FormEditProfile : FormGenericDialog
    {
        private Panel paRPanel;
        private Panel panelColumns;
        private Panel panel4_up;
        private Label label1;
        private Label label2;
        private ComboBox comboBox1;
        private Panel panel5_label_combo;
        private Panel panel6;
        private CheckBox cbCheckAll;
        private Panel panel3;

        string getCols(NdsImporterGeneric nds)
        {
            List<string> multyColumns = nds.getMultyColumns();

            return "[" + string.Join("], [", multyColumns.ToArray()) + "]";
           
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FormEditProfile(NdsImporterGeneric nds, Profiler profiler, bool wrongCount)
        {
            InitializeComponent();


            // The check-all box is shown only when engine.isMyMachine is true.
#if CSV_PARSER_LIB
            cbCheckAll.Visible = false;
#else
            cbCheckAll.Visible = engine.isMyMachine;
#endif
            label1.Text = "";

   

            int diff;
            int ambigCount = nds.analize(out diff);
            int breakColCount = nds.getBreakColInfo().Count; //кол-во не четких мест в документе
          
            string moreThanZeroMess = "";
            if (ambigCount > 0)
            {
                // The arguments are passed as (breakColCount, ambigCount), which lands them in the
                // parameters named ambigCount and diff respectively.
                moreThanZeroMess = moreThanZero(nds, breakColCount, ambigCount);
            }
            else
            {
                // Here ambigCount is zero or negative, so ColCount - ambigCount gives the larger
                // segment count most rows have, e.g. ColCount 10 and ambigCount -2 give 12.
                moreThanZeroMess = string.Format("Обязательное количество сегментов в строке с реквизитами для данной формы равно {0}. Однако большинство строк документа имеют больше сегментов: {1}. Возможно, вы использовали для этого документа корректировочный профиль, предназначенный для другого файла.",
                nds.ColCount, nds.ColCount+ambigCount*-1);
            }

            if (wrongCount) label1.Text = moreThanZeroMess;
            ComitaLogger1.warn(moreThanZeroMess);

            // Column splitting is editable only when the segment count is wrong or the saved
            // profile's separators were flagged wrong.
            panelColumns.Enabled = wrongCount || ((profiler!=null) && profiler.WrongDividers);  

            string s0 = getCols(nds);

            label2.Text = "Некоторые реквизиты данного документа могут содержать множественные значения в рамках одной ячейки таблицы Excel: "
                + s0 + ". Выберите в выпадающем списке справа символ, который вы используете в таких случаях в качестве разделителя.";
        
            string[] ss = ProfilePanel.getCharsAsSeparators();
            comboBox1.Items.AddRange(ss);

            // Select the first separator before applying the profile, so a saved char absent from
            // the list still leaves a valid selection.
            comboBox1.SelectedIndex = 0;

            if (profiler != null) setIndexByChar(comboBox1, profiler.separatorCommon);

            List<ColumnInfo> colInfo = nds.getBreakColInfo();

            string[] savedEntries = null;
            if (profiler != null)
            {
                savedEntries = profiler.recoverString.Split('|');
                // The saved recovery string holds one '|'-separated entry per splittable column;
                // if the count differs from this document's column list, the saved entries are
                // dropped and every panel keeps its defaults.
                if (savedEntries.Length != colInfo.Count) savedEntries = null;
            }

            paRPanel = this.panelColumns;

            // i is the running top offset: each panel is placed below the previous one with a
            // 3-pixel gap, since panels are positioned by hand inside the scrolling panel.
            for (int i=0, k=0; k<colInfo.Count; k++)
            {
                ProfilePanel pp = new ProfilePanel();   
                pp.Margin = new Padding(5);
                pp.Text = colInfo[k].text;

                pp.Top = i;
                pp.Width = paRPanel.Width-20;

                i += pp.Height + 3;

                if (savedEntries!=null)
                {
                     // Each entry is a bool text followed by one separator char, e.g. "True;"
                     // gives checked with ';'. An empty entry would throw here, and a non-bool
                     // prefix makes bool.Parse throw.
                     char charLast = savedEntries[k][savedEntries[k].Length - 1];
                    string boolAsString = savedEntries[k].Substring(0, savedEntries[k].Length - 1);
                    bool b = bool.Parse(boolAsString);
                    pp.checkBox1.Checked = b;
                    pp.setChar(charLast);
                }

                paRPanel.Controls.Add(pp);
            }
        }

        string moreThanZero(NdsImporterGeneric nds, int ambigCount, int diff)
        {
            return "Не обнаружено строк с подходящим количеством сегментов (" + nds.ColCount.ToString() + "). "
                + string.Format("Некоторые столбцы могли быть объединены. Общее количество столбцов, допускающих разбиение, для данного типа документа: {0}. Вероятное количество колонок, нуждающихся в автоматической разбивке, для конкретно этого документа: {1}. ",
                ambigCount, diff)
                + "Настройте профиль автоматического разделения колонок.";
        }


        public static void setIndexByChar(ComboBox combo, char char1)
        {
            int index = -1;

            for (int i=0; i<combo.Items.Count; i++)
            {
                string s = combo.Items[i].ToString();

                // The space separator is shown as the word "пробел" rather than a blank, so it is
                // matched by name; other items match on their first character.
                if (char1 == ' ' && s == "пробел")
                {
                    index = i;
                    break;
                }
                else if (char1 == s[0])
                {
                    index = i;
                    break;
                }


            }

            if (index != -1) combo.SelectedIndex = index;

        }


        delegate void Del1(ProfilePanel pp1);

        /// <summary>
        /// Visits only ProfilePanel children of the column panel, skipping any other controls it
        /// holds.
        /// </summary>
        void runPanels(Del1 del)
        {
            foreach (Control c in paRPanel.Controls)
            {
                ProfilePanel pp = c as ProfilePanel;
                if (pp != null)
                {
                    del(pp);
                }
            }
        }


        public static char getCharFromComboString(string s1)
        {
            char ch;
            // Inverse of the mapping in setIndexByChar: "пробел" means a space, otherwise the
            // first character is the separator. An empty string would throw.
            if (s1 == "пробел") ch = ' ';
            else ch = s1[0];

            return ch;
        }


        /// <summary>
        /// Returns one LogicItem per column panel in control order, plus the common multi-value
        /// separator as a boxed char in ob.
        /// </summary>
        public List<LogicItem> getLogicalProgression(out object ob)
        {
            List<LogicItem> res = new List<LogicItem>();
            runPanels(pp1 => res.Add(pp1.getLogicItem()));

            char ch = getCharFromComboString(comboBox1.Text);

            ob = ch;
            return res;
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        private void cbCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            runPanels(pp2 => pp2.checkBox1.Checked = cbCheckAll.Checked);
        }
   
 


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelColumns = new System.Windows.Forms.Panel();
            this.panel4_up = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cbCheckAll = new System.Windows.Forms.CheckBox();
            this.panel5_label_combo = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel_right_bottom.SuspendLayout();
            this.panel4_up.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel5_label_combo.SuspendLayout();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 582);
            this.panel1.Size = new System.Drawing.Size(763, 39);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(100, 6);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(20, 6);
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.panel2.Controls.Add(this.panelColumns);
            this.panel2.Controls.Add(this.panel5_label_combo);
            this.panel2.Controls.Add(this.panel4_up);
            this.panel2.Size = new System.Drawing.Size(763, 582);
            // 
            // panel_right_bottom
            // 
            this.panel_right_bottom.Location = new System.Drawing.Point(556, 0);
            this.panel_right_bottom.Size = new System.Drawing.Size(207, 39);
            // 
            // panelColumns
            // 
            this.panelColumns.AutoScroll = true;
            this.panelColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelColumns.Location = new System.Drawing.Point(0, 85);
            this.panelColumns.Name = "panelColumns";
            this.panelColumns.Size = new System.Drawing.Size(763, 379);
            this.panelColumns.TabIndex = 0;
            // 
            // panel4_up
            // 
            this.panel4_up.Controls.Add(this.label1);
            this.panel4_up.Controls.Add(this.panel3);
            this.panel4_up.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4_up.Location = new System.Drawing.Point(0, 0);
            this.panel4_up.Name = "panel4_up";
            this.panel4_up.Size = new System.Drawing.Size(763, 85);
            this.panel4_up.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.ForeColor = System.Drawing.Color.Maroon;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(763, 57);
            this.label1.TabIndex = 0;
            this.label1.Text = "Не обнаружено строк с подходящим количеством сегментов. Настройте профиль автомат" +
    "ического разделения колонок";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.cbCheckAll);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 57);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(763, 28);
            this.panel3.TabIndex = 2;
            // 
            // cbCheckAll
            // 
            this.cbCheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbCheckAll.AutoSize = true;
            this.cbCheckAll.Location = new System.Drawing.Point(640, 5);
            this.cbCheckAll.Name = "cbCheckAll";
            this.cbCheckAll.Size = new System.Drawing.Size(113, 17);
            this.cbCheckAll.TabIndex = 1;
            this.cbCheckAll.Text = "courierCheckBox1";
            this.cbCheckAll.UseVisualStyleBackColor = true;
            this.cbCheckAll.CheckedChanged += new System.EventHandler(this.cbCheckAll_CheckedChanged);
            // 
            // panel5_label_combo
            // 
            this.panel5_label_combo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5_label_combo.Controls.Add(this.label2);
            this.panel5_label_combo.Controls.Add(this.panel6);
            this.panel5_label_combo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5_label_combo.Location = new System.Drawing.Point(0, 464);
            this.panel5_label_combo.Name = "panel5_label_combo";
            this.panel5_label_combo.Size = new System.Drawing.Size(763, 118);
            this.panel5_label_combo.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(674, 116);
            this.label2.TabIndex = 2;
            this.label2.Text = "Разделитель элементов, допускающих множественность:";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.comboBox1);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel6.Location = new System.Drawing.Point(674, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(87, 116);
            this.panel6.TabIndex = 3;
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(11, 10);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(64, 21);
            this.comboBox1.TabIndex = 1;
            // 
            // FormEditProfile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(763, 621);
            this.Name = "FormEditProfile";
            this.Text = "Редактирование профиля";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel_right_bottom.ResumeLayout(false);
            this.panel4_up.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel5_label_combo.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
