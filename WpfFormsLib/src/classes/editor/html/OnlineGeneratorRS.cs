/*
 * Builds a Rosstat form bundle. It copies the source document into a working folder if it is
 * missing and wraps it in a RosstatHtmlGenerator. From that it writes per-section templates, info
 * and references into a per-document output folder. A combined HTML page and its CSS/JS go into a
 * local template folder. A static table gives each section index a fixed GUID-shaped tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using WpfFormsLib;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.editor.html
{
    public static class OnlineGeneratorRS
    {
        /// <summary>
        /// Index-to-GUID table, filled once by the static constructor and read only through
        /// getRosstatGuidByInd.
        /// </summary>
        static Dictionary<int, string> mapGuids;
        static OnlineGeneratorRS()
        {
            mapGuids = new Dictionary<int, string>();
            mapGuids.Clear();
            string template = "aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee";
            // Only indices 0–99 are filled, so a document with more than 100 sections makes the
            // lookup throw.
            for (int i = 0; i < 100; i++)
            {
                string s1 = i.ToString();
                // The index digits replace the template's leading characters, so the length stays
                // 36: i=7 gives "7aaaaaaa-bbbb-…" and i=42 gives "42aaaaaa-bbbb-…".
                string s2 = template.Substring(s1.Length);
                string guid1 = s1 + s2;

                mapGuids.Add(i, guid1);
            }
        }
        public static string[] runRosstatOnline(string fn, bool notEmpty, string reg, EditorPanel2018 ed1)
        {
            engineLib.mapRefsLocal = null;
            string dir1 = @"d:\git\comitauchet\ValmeVex\bin\Debug\CU\doc\rs\";
            string dir1w = @"d:\svn\TaxTestModel\Model\RennefenUchet\CU\doc\rs\";

            string full = dir1 + fn;

            // Drops the last three characters of fn; a name shorter than three characters makes
            // Substring throw.
            string fnShort = fn.Substring(0, fn.Length - 3);

            // An existing working copy is kept as is; when it is missing, File.Copy throws if the
            // source file does not exist either.
            if (!File.Exists(full))
            {
                File.Copy(dir1w + fn, full);
            }

            RosstatHtmlGenerator rg = new RosstatHtmlGenerator(full, reg, ed1);

            //формирование продуктивных папочек для Brivolix

            string dirProduct = @"c:\cu_dir\opt\coreyerservicefiles\cu\forms\";
            string dirRS = dirProduct + @"DirRS\rs_aviator\";

            // The order of this list sets each section's GUID index in all_templates.xml.
            List<string> list = rg.getRazdels();

            string dirDocRS = dirRS + fnShort + @"\";
            if (!System.IO.Directory.Exists(dirDocRS))
                System.IO.Directory.CreateDirectory(dirDocRS);


            string templatePath = getHtmlTemplFolder();

            string _dirLocal = templatePath+"_rs/";

            string _fileLocal = _dirLocal + "full_html_rosstat.html" ;

            if (!System.IO.Directory.Exists(_dirLocal))
                System.IO.Directory.CreateDirectory(_dirLocal);

            // Support files go into the same folder as the combined HTML page.
            copyLibsRosstat(_dirLocal);

            rg.saveFullHtml(list, _fileLocal);

            StringBuilder sb = new StringBuilder();
            // The declared windows-1251 encoding matches the one used in WriteAllText below.
            sb.AppendLine("<?xml version='1.0' encoding='windows-1251'?><root>");
            for (int i = 0; i < list.Count; i++)
            {
                string guid1 = getRosstatGuidByInd(i);

                sb.AppendLine("<item guid='" + guid1 + "' ><![CDATA[" + list[i] + "]]></item>");
            }
            sb.AppendLine("</root>");

            File.WriteAllText(dirRS + fnShort + @"\all_templates.xml", sb.ToString(), Encoding.GetEncoding(1251));


            //информация о декларации

            string fnInfo1 = dirRS + fnShort + @"\info.xml";

            rg.saveInfo(fnInfo1, notEmpty);

            rg.saveRefs(dirRS + fnShort);

            // Returns the info path, the combined HTML path and an empty third entry.
            string[] ret = new string[] { fnInfo1, _fileLocal, "" };
            return ret;
        }

        public static string getRosstatGuidByInd(int x)
        {
            // Any index outside 0–99 throws.
            if (!mapGuids.ContainsKey(x))
                throw new Exception(string.Format("в словаре нет гуида для индекса {0}", x));

            return mapGuids[x];
        }

        public static string getHtmlTemplFolder()
        {
            string cuDir = engineLib.getFull_CU_pathOnly();

            // The result ends with a backslash, and runRosstatOnline appends "_rs/" to it
            // directly.
            string res = cuDir + @"\html_templ\";

            return res;


        }
        static void copyLibsRosstat(string dirLocal)
        {
            string[] fnss = new string[] {
@"d:\git\comitauchetonline\cu_rest\wwwroot\css\rosstat.css",
@"d:\git\comitauchetonline\cu_rest\wwwroot\lib\Rosstat.js",
@"d:\git\comitauchetonline\cu_rest\wwwroot\lib\jquery\dist\jquery.js",
@"d:\git\comitauchetonline\cu_rest\wwwroot\css\uchet.css"
            };

            foreach (string fnSrc in fnss)
            {
                try
                {
                    // Missing sources are skipped, and copy errors are swallowed so that the
                    // remaining files are still copied, each overwriting any older copy.
                    if (!File.Exists(fnSrc))
                        continue;

                    string fnOnly = Path.GetFileName(fnSrc);

                    string fnTrg = Path.Combine(dirLocal, fnOnly);

                    File.Copy(fnSrc, fnTrg,true);




                }
                catch (Exception)
                {
                }





            }
        }
    }
}
