/*
 * Shared static helpers for the converter: profile-name constants, the config folder under the
 * executable's directory where Profiler keeps profile XML files, XML writer setup, and a readable
 * label for a profile name.
 */
using System;
using csv_parser.classes;

using System.Windows.Forms;
using System.IO;
using csv_parser.forms;
using System.Xml;

namespace csv_parser
{
  public static class engine
  {
    public const string PROF_NDS8 = "NDS_8_profile";
    public const string PROF_NDS9 = "NDS_9_profile";
    public const string PROF_NDS10_выставл1 = "NDS_10_profile";
    public const string PROF_NDS11_получ2 = "NDS_11_profile";
    
    /// <summary>
    /// Sets tab indentation, writes the XML declaration and opens the root element, which stays
    /// open; the caller writes the rows and must close it and the document.
    /// </summary>
    public static void fillXmlTextWriter(XmlTextWriter w, string rootName)
    {
        w.Indentation = 1;
        w.IndentChar = '\t';
        w.Formatting = System.Xml.Formatting.Indented;
        w.WriteStartDocument();
        //creating root element
        w.WriteStartElement(rootName);
    }

    /// <summary>
    /// Profiler.getProfileFullName joins this name to the startup path, so changing it moves where
    /// profiles are looked up and saved.
    /// </summary>
    public static string APP_FOLDER_NAME = "csv_parser_config";
    public static string APP_FOLDER_FULL
    {
      get { return Path.Combine(Application.StartupPath, APP_FOLDER_NAME); }
    }

    /// <summary>
    /// Only the profiles for books 8 and 9 have a readable name; every other value gets the
    /// unknown-type text.
    /// </summary>
    public static string verboseProfileType(string s)
    {
      string result = "неизвестный тип вложения";
      if (s == PROF_NDS8)
      { 
        result = "Книга покупок";
      }
      else if (s == PROF_NDS9)
      {
        result = "Книга продаж";
      }

      return result;
    }

    public static bool isMyMachine
    {
      get {
        // True only when the machine name equals this one fixed name.
        return Environment.MachineName == "DEVBOX01";
      }
    }
  }
}
