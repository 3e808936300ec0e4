/*
 * Base for forms exported as "ФайлПФР" XML. beginInfo writes the fixed header elements, opens the
 * batch and the main element named by the subclass, and writes the "titul" panel. endInfo closes
 * those two open elements. Static helpers supply label texts, a map from period keys to code
 * strings, and a conversion of a DBF reference table into text lines.
 */
using CommonLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes;
using System.Xml;
using CommonWpfLib.utils;
using System.IO;
using CommonLib.util;
using WpfFormsLib.classes.nabivalka.dirs;


namespace WpfFormsLib.forms
{
    /// <summary>
    /// Элемент типа header: 'name="titul"'
    /// панели: name+="pan1??, где ?? данные строки
    /// 
    /// R101
    /// 
    /// 
    /// </summary>
    public abstract class generic_pfr : generic_pfr_tabler
    {
        public const string pfr_szv_stazh_ODV = "pfr_szv_stazh";
        public const string pfr_szv_stazh_ish = "pfr_szv_stazhish";


        /// <summary>
        /// Each call returns a new DirPfr.
        /// </summary>
        public override DirGeneric getDirection()
        {
            return new DirPfr();
        }


        public override string getRootTagName()
        {
            return "ФайлПФР";
        }

        /// <summary>
        /// The two header elements are written empty. The batch element and the main element stay
        /// open and must be closed by endInfo, so calls have to be paired.
        /// </summary>
        public override void beginInfo(XmlTextWriter w)
        {
            start(w, "Имя_файла");end(w);
            
            start(w, "Заголовок_файла");end(w);

            start(w, "ПачкаВходящихДокументов");
            string tag = getMainTagName();
            start(w, tag);

            titul(w);
            
        }

        /// <summary>
        /// Each concrete form names its main element.
        /// </summary>
        protected abstract string getMainTagName();

        /// <summary>
        /// Writes the first panel with Id "titul" through processTags.
        /// </summary>
        protected virtual void titul(XmlTextWriter w)
        {
            PanelMul pm = this.findFirstPanelMulById("titul");
            processTags(w, pm);
        }
        
        /// <summary>
        /// Closes the main element, then the batch element opened in beginInfo.
        /// </summary>
        public override void endInfo(XmlTextWriter w)
        {
            end(w);
            end(w);
        }

        public static string getPfrRegnomText()
        {
            return "Рег. номер ПФР";
        }

        public static string getPfrKodUchastka()
        {
            return "Код участка ПФР";
        }

        /// <summary>
        /// Shorthand for the map without the extra years.
        /// </summary>
        public static Dictionary<string, string> getMapFilterSzvStazh()
        {
            return getMapFilterSzvStazh(false);
        }

        /// <summary>
        /// Keys are period names with a year suffix; values are code strings. Dictionary.Add throws
        /// on a repeated key, so every new key must be unique.
        /// </summary>
        public static Dictionary<string, string> getMapFilterSzvStazh(bool isExtended)
        {
            Dictionary<string, string> map1 = new Dictionary<string, string>();

            map1.Add("с 01.01 по 30.09-1996", "3");
            map1.Add("с 01.10 по 31.12-1996", "4");
            map1.Add("с 01.01 по 31.12-1996", "0");
            map1.Add("yearHalf_1-1997", "2");
            map1.Add("yearHalf_2-1997", "4");
            map1.Add("year_1-1997", "0");
            map1.Add("yearHalf_1-1998", "2");
            map1.Add("yearHalf_2-1998", "4");
            map1.Add("year_1-1998", "0");
            map1.Add("yearHalf_1-1999", "2");
            map1.Add("yearHalf_2-1999", "4");
            map1.Add("year_1-1999", "0");


            //[yearHalf_1-2000]
            map1.Add("yearHalf_1-2000", "2");
            map1.Add("yearHalf_2-2000", "4");
            //KS=0
            map1.Add("year_1-2000", "0");

            //[yearHalf_1-2001]
            map1.Add("yearHalf_1-2001", "2");
            map1.Add("yearHalf_2-2001", "4");
            //KS=0
            map1.Add("year_1-2001", "0");

            //[kvartal_1-2001]
            //KS=5
            map1.Add("kvartal_1-2001", "5");
            //[kvartal_2-2001]
            //KS=6
            map1.Add("kvartal_2-2001", "6");
            //[kvartal_3-2001]
            //KS=7
            map1.Add("kvartal_3-2001", "7");
            //[kvartal_4-2001]
            //KS=8
            map1.Add("kvartal_4-2001", "8");
            //[с_01.01_по_30.09-2001]
            //KS=1
            map1.Add("с 01.01 по 30.09-2001", "1");
            //[с_01.04_по_30.09-2001]
            //KS=3
            map1.Add("с 01.04 по 30.09-2001", "3");
            //[с_01.04_по_31.12-2001]
            //KS=9
            map1.Add("с 01.04 по 31.12-2001", "9");

            //[year_1-2002]
            //KS=0
            map1.Add("year_1-2002", "0");

            //[year_1-2003]
            //KS=0
            map1.Add("year_1-2003", "0");


            //[year_1-2004]
            //KS=0
            map1.Add("year_1-2004", "0");
            //[year_1-2005]
            //KS=0
            map1.Add("year_1-2005", "0");
            //[year_1-2006]
            //KS=0
            map1.Add("year_1-2006", "0");
            //[year_1-2007]
            //KS=0
            map1.Add("year_1-2007", "0");
            //[year_1-2008]
            //KS=0
            map1.Add("year_1-2008", "0");

            //[year_1-2009]
            //KS=0
            map1.Add("year_1-2009", "0");

            //[yearHalf_1-2010]
            //KS=1
            map1.Add("yearHalf_1-2010", "1");
            //[yearHalf_2-2010]
            //KS=2
            map1.Add("yearHalf_2-2010", "2");
            //[year_1-2010]
            //KS=0
            map1.Add("year_1-2010", "0");


            //[kvartal_1-2011]
            //KS=1
            map1.Add("kvartal_1-2011", "1");
            //[kvartal_2-2011]
            //KS=2
            map1.Add("kvartal_2-2011", "2");
            //[kvartal_3-2011]
            //KS=3
            map1.Add("kvartal_3-2011", "3");
            //[kvartal_4-2011]
            //KS=4
            map1.Add("kvartal_4-2011", "4");

            //[year_1-2011]
            //KS=0
            map1.Add("year_1-2011", "0");


            //[kvartal_1-2012]
            //KS=1
            map1.Add("kvartal_1-2012", "1");
            //[kvartal_2-2012]
            //KS=2
            map1.Add("kvartal_2-2012", "2");
            //[kvartal_3-2012]
            //KS=3
            map1.Add("kvartal_3-2012", "3");
            //[kvartal_4-2012]
            //KS=4
            map1.Add("kvartal_4-2012", "4");
            //[year_1-2012]
            //KS=0
            map1.Add("year_1-2012", "0");

            //[kvartal_1-2013]
            map1.Add("kvartal_1-2013", "1");
            //[kvartal_2-2013]
            map1.Add("kvartal_2-2013", "2");
            //[kvartal_3-2013]
            map1.Add("kvartal_3-2013", "3");
            //[kvartal_4-2013]
            map1.Add("kvartal_4-2013", "4");
            //[year_1-2013]
            //KS=0
            map1.Add("year_1-2013", "0");

            //[kvartal_1-2014]
            //KS=3
            map1.Add("kvartal_1-2014", "3");
            //[kvartal_2-2014]
            //KS=6
            map1.Add("kvartal_2-2014", "6");
            //[kvartal_3-2014]
            //KS=9
            map1.Add("kvartal_3-2014", "9");
            map1.Add("kvartal_4-2014", "0");

            //[kvartal_1-2015]
            map1.Add("kvartal_1-2015", "3");
            //[kvartal_2-2015]
            map1.Add("kvartal_2-2015", "6");
            //[kvartal_3-2015]
            map1.Add("kvartal_3-2015", "9");
            map1.Add("kvartal_4-2015", "0");


            map1.Add("kvartal_1-2016", "3");
            map1.Add("kvartal_2-2016", "6");
            map1.Add("kvartal_3-2016", "9");
            map1.Add("kvartal_4-2016", "0");

            map1.Add("year_1-2017", "0");
            map1.Add("year_1-2018", "0");

            // The extended map adds "year_1-2019" through "year_1-2029", eleven keys, each mapped
            // to "0".
            if (isExtended)
            {
                for (int i = 2019; i < 2030; i++)
                {
                    map1.Add( string.Format("year_1-{0}", i), "0");
                }
            }

            return map1;
        }

        /// <summary>
        /// Writes its result into a "res" subfolder, which is created if needed, and reads only
        /// top-level DBF files.
        /// </summary>
        public static void convertDbfRfes(string dbfDir)
        {
            string resultDir = Path.Combine(dbfDir, "res");
            if (!Directory.Exists(resultDir)) Directory.CreateDirectory(resultDir);

            string[] dbfs = Directory.GetFiles(dbfDir, "*.dbf", SearchOption.TopDirectoryOnly);
            foreach (var fn in dbfs)
            {

                string shortName = Path.GetFileNameWithoutExtension(fn);
                // Exact, case-sensitive match: only a file named KPS is converted.
                if (shortName != "KPS")
                {
                    continue;
                }

                string resFn1 = Path.Combine(resultDir, shortName + ".txt");
                List<string> list = getReferences(fn);
                // Output goes to res/KPS.txt, one reference line per record, in code page 1251.
                File.WriteAllLines(resFn1, list.ToArray(), Encoding.GetEncoding(1251));
            }



        }

        


        /// <summary>
        /// Reads every record and turns it into a line of the form code-name.
        /// </summary>
        static List<string> getReferences(string dbfName)
        {
            DbfReader dbfReader = new DbfReader(dbfName);

            List<Dictionary<string, object>> res = dbfReader.load();

            List<string> list = new List<string>();

            List<string> errList = new List<string>();

            Encoding from = Encoding.GetEncoding(1251);// win1251


            foreach (var d in res)
            {
                string scode = d["COD"].ToString();
                object scon = d["NAME"];
                string sName = "";
                // A null NAME gives an empty name, and the code is recorded in errList.
                if (scon != null) sName = scon.ToString();
                else errList.Add(scode);

                Encoding to = Encoding.GetEncoding(866);

                // The name is encoded with code page 866, and the resulting bytes are read back as
                // code page 1251.
                byte[] sourceBytes = to.GetBytes(sName);
                string cyrString = from.GetString(sourceBytes);


                // Dashes in the code are replaced, so that the dash added next is the only plain
                // separator. Example: code "1-2" becomes "1#MINUS#2-name".
                scode = scode.Replace("-", "#MINUS#");

                string refVal = scode + "-" + cyrString;
                list.Add(refVal);
            }

            return list;
        }
        
       



    }
}
