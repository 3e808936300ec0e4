/*
 * Shows one docked button that opens the reference dialog for RefCategory. After the user confirms
 * an entry, it copies the entry's column values into other controls under Parent. RefColumns holds
 * the mapping as semicolon-separated "control=column" pairs. A column may end in "/tag" to take
 * one element's text from XML stored in that column. Targets are found by name and written through
 * ICourierVisualComponent.setValue.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.Xml;
using MelveLin.util;
using MelveLin.GUI;
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.GUI;

namespace Courier.NET.VisualComponents
{
	/// <summary>
	/// Описание для ReferenceFillerBtn.
	/// </summary>
	public class ReferenceFillerBtn : UserControl
	{
		/// <summary> 
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.Button RefButton;
				

		public ReferenceFillerBtn()
		{
			//
			// Требуется для поддержки конструктора Windows.Forms
			//
			InitializeComponent();
			// A failure to load the icon is ignored, and the button is left without an image.
			if (!DesignMode)
				try
				{
					RefButton.Image=GenericArmGUI.iconsCache.getIcon("kaddressbook.png",16);
				}
				catch {}
		}
		#region Атрибуты
		[Description("Имя категории справочника"),Category("Курьер")]
		public string RefCategory
		{
			get;set;
		}
		
		[Description("Перечисление столбцов справочника и полей, вида поле=столбец;"),Category("Курьер")]
		public string RefColumns
		{
			get;set;
		}
		#endregion

		public override string Text {
			get { return RefButton.Text; }
			set { RefButton.Text=value; }
		}
		#region Обработчики событий компонентов

		private void RefButton_Click(object sender, System.EventArgs e)
		{
			using (ReferenceForm frmREF=new ReferenceForm())
			{
				frmREF.Engine=CourierEngine.Instance;
				frmREF.CategoryName=RefCategory;
				CourierRefEntry selField=frmREF.showSelectSingleDialog();
				// Example: "txtName=NAME;txtCity=ADDR/City" gives two pairs. A trailing ';' adds
				// an empty piece, and the idx>0 test below skips it.
				string[] columns=RefColumns.Split(";".ToCharArray());
				if (selField!=null && frmREF.DialogResult==DialogResult.OK)
				{
					foreach (string strCol in columns)
					{
						int idx=strCol.IndexOf("=");
						// The idx>0 test skips pieces with no '=' or with '=' first, since neither
						// names a target control.
						if (idx>0)
							try
							{
								string strColName=strCol.Substring(0,idx);
								string strRefColName=strCol.Substring(idx+1);
								// The search is recursive below Parent. An exception inside a
								// pair, such as a target that is not an ICourierVisualComponent,
								// is caught and drops only that pair.
								Control[] ctrl=Parent.Controls.Find(strColName,true);
								if (ctrl.Count()==0) continue;
								int atrIdx=strRefColName.IndexOf("/");
								if (atrIdx<0)
									(ctrl[0] as ICourierVisualComponent).setValue(selField.getColumnValue(strRefColName));
								else
								{
									string atrName=strRefColName.Substring(atrIdx+1);
									strRefColName=strRefColName.Substring(0,atrIdx);
									string xmlData=selField.getColumnValue(strRefColName);
									try
									{
										// One root element lets a column holding several sibling
										// elements parse. If parsing fails or the tag is absent,
										// xmlData keeps the raw column text.
										string strWrData="<?xml version=\"1.0\"?><Документ>"+xmlData+"</Документ>";
										XmlDocument tmpDoc=new XmlDocument();
										tmpDoc.LoadXml(strWrData);
										XmlNode n=XmlUtil.getFirstSubnodeByTag(tmpDoc.DocumentElement,atrName);
	                                    xmlData=n.InnerText;
									} catch {}
									(ctrl[0] as ICourierVisualComponent).setValue(xmlData);
								}
							}
							catch {}
					}
				}
			}
		}
		#endregion
		#region Код, автоматически созданный конструктором компонентов

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.RefButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// RefButton
			// 
			this.RefButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.RefButton.Location = new System.Drawing.Point(0, 0);
			this.RefButton.Name = "RefButton";
			this.RefButton.Size = new System.Drawing.Size(102, 23);
			this.RefButton.TabIndex = 0;
			this.RefButton.Text = "Справочник";
			this.RefButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.RefButton.UseVisualStyleBackColor = true;
			this.RefButton.Click += new System.EventHandler(this.RefButton_Click);
			// 
			// ReferenceFillerBtn
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.RefButton);
			this.Name = "ReferenceFillerBtn";
			this.Size = new System.Drawing.Size(102, 23);
			this.ResumeLayout(false);
		}
		#endregion

		#endregion
	}
}
