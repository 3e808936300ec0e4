using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Courier.NET.engine;
using System.Xml;
using MelveLin.util;

namespace Courier.NET.VisualComponents
{
	/// <summary>
	/// Описание для MockUserControlXML.
	/// </summary>
	public class MockUserControlXML : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Each instance owns its own document, filled once in the constructor.
		/// </summary>
		public System.Xml.XmlDocument XmlHolder= new XmlDocument();
		/// <summary>
		/// Empty by default, never null.
		/// </summary>
		public string PageTitle="";

		public MockUserControlXML()
		{
			//
			// Требуется для поддержки конструктора Windows.Forms
			//
			InitializeComponent();
			
			// Gives every new instance a Tab node in its otherwise empty holder, so readers of
			// XmlHolder never start from a document with no content.
			XmlUtil.AppendNode(XmlHolder,"Tab");
		}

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
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
