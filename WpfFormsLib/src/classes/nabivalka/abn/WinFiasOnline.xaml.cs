/*
 * Hosts a browser that opens the configured FIAS URL and waits for a navigation whose fragment
 * starts with #chooseOKATO_OKTMO. That URL carries Base64 text, decoded as code page 1251 JSON, in
 * its addr (or ADDR) parameter and an aoguid value. The Navigating handler turns it into a
 * dictionary, stores it in addrMap and closes with true; getAdrViaFias drives the dialog and fills
 * the given AddrItem from that map. JSON is parsed by loading Newtonsoft.Json at run time through
 * reflection.
 */
using CommonWpfLib.utils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Navigation;

namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// Логика взаимодействия для WinFiasOnline.xaml
    /// </summary>
    public partial class WinFiasOnline : Window
    {
        /// <summary>
        /// Null until a choice has been received in web1_Navigating.
        /// </summary>
        public Dictionary<string,string> addrMap = null;
        public WinFiasOnline()
        {
            InitializeComponent();
            engineLib.setIconAndBackground(this);
            this.Width = 800;
            this.Height = 600;
        }

        /// <summary>
        /// Returns null when no URL is set or the dialog is cancelled, ai untouched with a message
        /// when the JSON could not be parsed, and otherwise the same ai filled from the map. The
        /// owner is the main window when sender is null.
        /// </summary>
        public static AddrItem getAdrViaFias(object sender, AddrItem ai)
        {
            if (engineLib.FiasUrl == null)
            {
                engineLib.tell("Не задан URL фиаса в настройках");
                return null;
            }
            WinFiasOnline w = new WinFiasOnline();
            if (sender == null)
            {
                w.Owner = Application.Current.MainWindow;
            }
            else w.Owner = CommonHelper.getParentalWindow(sender);
            string url = engineLib.FiasUrl;

            engineLib.log("url фиаса: " + url);
            w.run(url);
            bool? b = w.ShowDialog();
            if(b== true)
            {
                Dictionary<string, string> map = w.addrMap;
                if (map == null)
                {
                    engineLib.tell("не удалось разобрать адрес");
                    return ai;
                }
                ai.fillFromDic(map);
                if (map.ContainsKey("aoguid")) ai.setAoGuid(map["aoguid"]);
                return ai;
            }
            return null;
        }
        
        /// <summary>
        /// Returns the text after the first "name=" up to the next '&amp;': for
        /// "a=1&amp;aoguid=X&amp;b=2" and "aoguid" it gives "X". Returns "" when the name is absent
        /// or nothing follows '='.
        /// </summary>
        static string getParamFromQuery(string urlQuery, string paramName)
        {
            int i1 = urlQuery.IndexOf(paramName + "=");
            if(i1<0) return "";
            i1 += paramName.Length+1;
            if(i1>=urlQuery.Length) return "";
            string s1 = urlQuery.Substring(i1);
            int i2 = s1.IndexOf('&');
            if (i2 > 0) s1 = s1.Substring(0, i2);
            return s1;

        }

        public void run(string u)
        {            
            web1.Navigate(u);

        }

        /// <summary>
        /// Looks for the library under plugins first, then in the base directory, and returns null
        /// if neither exists; otherwise it calls
        /// DeserializeObject&lt;Dictionary&lt;string,string&gt;&gt; on s.
        /// </summary>
        public static Dictionary<string,string> getDicFromJson(string s)
        {
            string fileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"plugins\Newtonsoft.Json.dll");
            engineLib.log("ищем библиотеку json: " + fileName);
            if (!System.IO.File.Exists(fileName))
            {
                
                fileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Newtonsoft.Json.dll");
                engineLib.log("ищем библиотеку json: " + fileName);
            }
            if (System.IO.File.Exists(fileName))
            {
                
                engineLib.log("нашли библиотеку");
                System.Reflection.Assembly ass = System.Reflection.Assembly.LoadFrom(fileName);
                var t = ass.GetType("Newtonsoft.Json.JsonConvert");
                var mm = t.GetMethods();
                var m = getMethod(mm);
                var m2 = m.MakeGenericMethod(typeof(Dictionary<string, string>));
                object oo = m2.Invoke(null, new object[] { s });
                var map = (Dictionary<string, string>)oo;

                return map;
            }
            else
            {
                engineLib.log("НЕ НАШЛИ");
                return null;
            }
        }



        /// <summary>
        /// Picks the generic DeserializeObject overload taking a single string by its signature
        /// text; null if none matches.
        /// </summary>
        private static System.Reflection.MethodInfo getMethod(System.Reflection.MethodInfo[] marr)
        {
            foreach (System.Reflection.MethodInfo m in marr)
            {
                var ss = m.ToString();
                if (ss.Equals("T DeserializeObject[T](System.String)")) return m;
            }
            return null;
        }

        /// <summary>
        /// Navigations without the marker fragment go ahead; any error goes to engineLib.runEx and
        /// the dialog stays open.
        /// </summary>
        private void web1_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            try
            {
                var s = e.Uri.Fragment;
                if (s.StartsWith("#chooseOKATO_OKTMO"))
                {
                    // aoguid is read from the whole URL and cut at '#' because it may run into the
                    // fragment.
                    string ss2 = getParamFromQuery(e.Uri.OriginalString, "aoguid"); 
                    if(ss2!=null && (ss2.IndexOf("#")>=0)) ss2 = ss2.Substring(0, ss2.IndexOf("#"));
                    // The lower-case parameter name is tried first and the upper-case one second.
                    string ss = getParamFromQuery(s, "addr");
                    if (string.IsNullOrEmpty(ss))
                    {
                        ss = getParamFromQuery(s, "ADDR");
                    }
                    byte[] ss1 = Convert.FromBase64String(ss);
                    string ss21 = System.Text.Encoding.GetEncoding(1251).GetString(ss1);
                    engineLib.log("разбираем json-строку " + ss21);
                    addrMap = getDicFromJson(ss21);
                    // Stored under "aoguid" so that getAdrViaFias passes it to setAoGuid.
                    if (ss2 != null) addrMap.Add("aoguid", ss2);
                    DialogResult = true;
                    Close();
                }
                
            }
            catch (Exception ex) 
            {
                engineLib.runEx(ex);
            }
            
            
        }

        /// <summary>
        /// Cancel closes the dialog with false, so getAdrViaFias returns null.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }


      
    }
}
