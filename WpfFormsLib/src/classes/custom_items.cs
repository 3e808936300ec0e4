/*
 * Defines three static routed commands, created once, and two small XML readers. AbonentFio reads
 * f/i/o child elements; AbonentMan fills its string properties by reflection from child elements
 * of the same names and delegates fio to an AbonentFio.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml;


namespace WpfFormsLib.classes
{
    public class DataCommands1
    {
        static System.Windows.Input.RoutedUICommand req;
        static System.Windows.Input.RoutedUICommand reqHome;
        static System.Windows.Input.RoutedUICommand reqEnd;
        /// <summary>
        /// Runs once before first use, so every read of Req, ReqHome or ReqEnd returns the same
        /// command object.
        /// </summary>
        static DataCommands1()
        {
            req = new System.Windows.Input.RoutedUICommand("Req", "Req", typeof(DataCommands1));
            reqHome = new System.Windows.Input.RoutedUICommand("ReqHome", "ReqHome", typeof(DataCommands1));
            reqEnd = new System.Windows.Input.RoutedUICommand("ReqEnd", "ReqEnd", typeof(DataCommands1));
        }

        public static System.Windows.Input.RoutedUICommand Req
        {
            get
            {
                return req;
            }
        }
        public static System.Windows.Input.RoutedUICommand ReqHome
        {
            get
            {
                return reqHome;
            }
        }
        public static System.Windows.Input.RoutedUICommand ReqEnd
        {
            get
            {
                return reqEnd;
            }
        }
    }

    public class AbonentFio
    {
        XmlNode nfio;
        public void parse(XmlNode nfio1)
        {
            this.nfio = nfio1;
            f = getVal("f");
            i = getVal("i");
            o = getVal("o");
        }

        /// <summary>
        /// Returns "" for a missing child, so after parse the parts are never null.
        /// </summary>
        string getVal(string s)
        {
            var n = nfio.SelectSingleNode(s);
            if (n != null) return n.InnerText;
            return "";
        }

        public string f { get; set; }
        public string i { get; set; }
        public string o { get; set; }


    }
    public class AbonentMan
    {
       

        public void parse(System.Xml.XmlNode nMan1)
        {
            // Matching of property names to element names is case-sensitive, so the lower-case fio
            // element does not match Fio and is handled below.
            var ps = this.GetType().GetProperties();
            foreach (var prop in ps)
            {
                var n = nMan1.SelectSingleNode(prop.Name);
                if (n != null)
                {
                    // Only properties with a matching element are set; the others keep their
                    // previous values across calls.
                    prop.SetValue(this, n.InnerText, null);
                }
            }
            
            var nFio = nMan1.SelectSingleNode("fio");
            if (nFio != null)
            {
                fio.parse(nFio);
            }
        }

        public AbonentFio Fio
        {
            get
            {
                return fio;
            }
        }
        public string name { get; set; }
        public string nameShort { get; set; }
        public string inn { get; set; }
        public string kpp { get; set; }
        public string ogrnip { get; set; }
        public string ogrn { get; set; }
        public string phone { get; set; }
        /// <summary>
        /// Created once and reused, so repeated parses without fio keep the earlier name.
        /// </summary>
        AbonentFio fio = new AbonentFio();

    }

}
