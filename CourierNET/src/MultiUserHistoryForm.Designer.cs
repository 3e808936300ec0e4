using System;
using System.Drawing;
using Courier.NET.VisualComponents;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
namespace Courier.NET
{
	partial class MultiUserHistoryForm
	{
		#region Windows forms Designer generated code
		
		protected override void Dispose ( bool disposing )
		{
			if ( disposing && components != null )
			{
				components. Dispose ( ) ;
			}
			base. Dispose ( disposing ) ;
		}
		
		void InitializeComponent ( )
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.historyList = new Courier.NET.VisualComponents.ComitaListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			this.timer1.Interval = 5000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.historyList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
									this.columnHeader1,
									this.columnHeader2,
									this.columnHeader3,
									this.columnHeader4});
			this.historyList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.historyList.EvenBackColor = System.Drawing.Color.Gainsboro;
			this.historyList.FullRowSelect = true;
			this.historyList.HideSelection = false;
			this.historyList.Location = new System.Drawing.Point(0, 0);
			this.historyList.Name = "historyList";
			this.historyList.OddBackColor = System.Drawing.Color.White;
			this.historyList.OwnerDraw = true;
			this.historyList.SelectedItemColor1 = System.Drawing.Color.Gold;
			this.historyList.SelectedItemColor2 = System.Drawing.Color.Yellow;
			this.historyList.Size = new System.Drawing.Size(506, 151);
			this.historyList.TabIndex = 0;
			this.historyList.UseCompatibleStateImageBehavior = false;
			this.historyList.View = System.Windows.Forms.View.Details;
			this.historyList.DoubleClick += new System.EventHandler(this.historyList_DoubleClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Дата";
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Пользователь";
			this.columnHeader2.Width = 90;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Действие";
			this.columnHeader3.Width = 200;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Имя файла";
			this.columnHeader4.Width = 150;
			// 
			// MultiUserHistoryForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(506, 151);
			this.Controls.Add(this.historyList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "MultiUserHistoryForm";
			this.ShowInTaskbar = false;
			this.Text = "Все действия пользователей";
			this.Activated += new System.EventHandler(this.MultiUserHistoryForm_Activated);
			this.Deactivate += new System.EventHandler(this.MultiUserHistoryForm_Deactivate);
			this.Load += new System.EventHandler(this.MultiUserHistoryForm_Load);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
