/*
 * Builds validation info from a TextBox1 whose Descr holds '♣'-separated parts, where the second
 * part is a type and the third is an expression. Only types "4" and "5" produce an instance; any
 * other type, or fewer than three parts, gives null. The constructor records the grid row of the
 * box's Border ancestor. For type "5" it also splits the expression into an attribute and a
 * numeric triple, which form the Coo key that resetTextIfCoordinateMatch compares against.
 */
using System;
using System.Collections.Generic;
using WpfFormsLib.classes;
using CommonWpfLib.utils;
using System.Windows.Controls;

namespace WpfFormsLib.forms
{
    public class VldInfo
    {
        public const string VLD_TYPE_5 = "5";
        public const string VLD_TYPE_4 = "4";

        public string vldType { get; set; }
        private int razdInt;
        private string rowName;
        private string colName;
        private string atr;
        private string coo;

        public string vld { get; set; }
        public VldInfo (string v, string vt, TextBox1 cbr)
        {
            vld = v;
            vldType = vt;
            // RowInit comes from the first Border in the chain returned by getParentalsChain; if
            // there is no Border, it stays 0.
            List<object> li = CommonHelper.getParentalsChain(cbr, true);
            foreach (object o in li)
            {
                if (o is Border)
                { 
                    Border b = o as Border;
                    RowInit = Grid.GetRow(b);
                    break;
                }
            }

            // Only type "5" is parsed, so for type "4" Atr, RowName, ColName and Coo stay null and
            // RazdInt stays 0.
            if (vldType == VLD_TYPE_5)
            parse();
        }


        public int RowInit { get; set; }
        public static VldInfo create (TextBox1 cbr)
        {
            if (string.IsNullOrWhiteSpace(cbr.Descr)) return null;
            // Example: "x♣5♣a=#001,02,3#" gives type "5" and expression "a=#001,02,3#"; any parts
            // after the third are ignored.
            String[] ss = cbr.Descr.Split('♣');
            if (ss.Length < 3)
            {
                return null;
            }
            String vldType = ss[1].Trim();
            String vld = ss[2].Trim();
            bool b = vldType == VLD_TYPE_4 || vldType == VLD_TYPE_5;

            if (!b) return null;
            VldInfo vi = new VldInfo(vld, vldType, cbr);
            return vi;
        }

        public int RazdInt
        {
            get
            {
                return razdInt;
            }

            set
            {
                razdInt = value;
            }
        }

        public string RowName
        {
            get
            {
                return rowName;
            }

            set
            {
                rowName = value;
            }
        }

        public string ColName
        {
            get
            {
                return colName;
            }

            set
            {
                colName = value;
            }
        }

        public string Atr
        {
            get
            {
                return atr;
            }

            set
            {
                atr = value;
            }
        }

        public string Coo
        {
            get
            {
                return coo;
            }

            set
            {
                coo = value;
            }
        }

        void parse()
        {
            // Leading spaces and zeros are stripped from each number. Example: "a = #001, 02,3#"
            // gives Atr "a", RazdInt 1 and Coo "1,2,3". A part that is all zeros becomes empty,
            // and int.Parse then throws.
            char [] ii = " 0".ToCharArray();
            String[] sar = vld.Split('=');
            String[] sar1 = sar[1].Trim().Trim('#').Split(',');

            String razdSS = sar1[0].TrimStart(ii);
            rowName = sar1[1].TrimStart(ii);
            colName = sar1[2].TrimStart(ii);

            atr = sar[0].Trim();

            razdInt = int.Parse(razdSS);
            coo = razdSS+","+rowName+","+colName;
        }

        /// <summary>
        /// A new VldInfo is built from t on every call. On a match the text is emptied, the red
        /// mark is cleared, DependsReset runs with proc, and the method returns true.
        /// </summary>
        public static bool resetTextIfCoordinateMatch(TextBox1 t, generic_rosstat proc, string coor)
        {
            VldInfo vi = create(t);
            if (vi != null)
            {
                if (coor == vi.Coo)
                {
                    t.Text = "";
                    t.clearRed();
                    t.DependsReset(proc);
                    return true;
                }
            }
            return false;
        }
    }
}
