/*
 * Reads header data from a report XML file, given either by path or as bytes, then validates that
 * file against an XSD chosen from the header. checkFile calls parse first, so FormNumber and
 * Version are filled before the schema name is built. Each method opens its own stream, so the
 * content is read twice.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

using MelveLin.util;

using Courier.NET.GUI;

using MelveLin.GUI;

using System.Windows.Forms;

namespace CourierPluginEGAIS.util
{
	public class EGAISFileParser
	{
		public string FormNumber = "";
		public string Version = "";
		public string OtchPeriodYear;
		public string OtchPeriod = "";
		public DateTime DocDate = DateTime.Now;
		public string CorrNumber;

		public XmlDocument xml = new XmlDocument();

		public void parse( string filename, byte[] content=null )
		{
			// Uses the in-memory bytes when content is given, otherwise opens filename read-only;
			// the using block disposes either one.
			Stream stream = content==null ? (Stream) new FileStream( filename, FileMode.Open, FileAccess.Read) :  (Stream) new MemoryStream( content );
			using( stream )
			{
				XmlReader reader = XmlReader.Create( stream);
				while( reader.Read() )
				{
					if( reader.NodeType != XmlNodeType.Element )
						continue;

					if( reader.Name == "Файл" )
					{
						Version = reader.GetAttribute( "ВерсФорм" );
						// The date must be in dd.MM.yyyy form, e.g. "05.03.2021"; a missing or
						// differently formatted attribute throws.
						DocDate = DateTime.ParseExact( reader.GetAttribute( "ДатаДок" ), "dd.MM.yyyy", new System.Globalization.CultureInfo( "ru-RU" ) );
					}
					else if( reader.Name == "ФормаОтч" )
					{
						FormNumber = reader.GetAttribute( "НомФорм" );
						OtchPeriodYear = reader.GetAttribute( "ГодПериодОтч" );
						OtchPeriod = reader.GetAttribute( "ПризПериодОтч" );
					}
					else if( reader.Name == "Первичная" )
					{
						CorrNumber = "";
						// Reading stops at the first Первичная or Корректирующая element, so
						// nothing after it is examined.
						break;
					}
					else if( reader.Name == "Корректирующая" )
					{
						CorrNumber = reader.GetAttribute( "НомерКорр" );
						break;
					}
				}
			}
		}


		public List<string> checkFile( string filename, byte[] content=null )
		{
			parse( filename, content );

			// A new stream is needed because parse disposed its own.
			Stream stream = content==null ? (Stream) new FileStream( filename, FileMode.Open, FileAccess.Read) :  (Stream) new MemoryStream( content );
			using( stream )
			{
				string xsdPath = Application.StartupPath + "/xdesc/";
				// For example, form 7 and version 4.4 give "ALCO_7_4.4.xsd" in the xdesc folder
				// under the startup path.
				string xsdFile = "ALCO_"+FormNumber+"_"+Version+".xsd";
				if( !File.Exists(xsdPath+xsdFile) )
				{
					CourierGUI.Instance.showWarningMessage("Не обнаружен шаблон для проверки файла для номера формы "+FormNumber+" версия "+Version);
					
					return new List<string>();
				}
				
				return XmlUtil.xsdCheck( stream, xsdPath+xsdFile );
			}
		}
	}
}
