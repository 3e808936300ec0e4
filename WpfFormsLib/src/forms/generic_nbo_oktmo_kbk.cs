/*
 * Extends the oktmo-based form so that each repeating panel is identified by a pair of values, KBK
 * and OKTMO, rather than OKTMO alone. getPair reads both text boxes from the nearest parent panel
 * with id ID_PARENT_OKTMO_MUL, and getTextToSetOktmo joins them with DIVIDER_KBK into one
 * composite string. The other overrides split that string on the divider and compare both parts
 * against labels or text boxes. Duplicate checks, counting, deleting and header text therefore all
 * treat two panels as the same only when both values match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Xml.Schema;
using CommonLib;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka;
using CommonWpfLib;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace WpfFormsLib.forms {
	public abstract class generic_nbo_oktmo_kbk : generic_nbo_oktmo {
        protected const string ID_TB_KBK = "tbKbk";
        protected const string ID_LBL_KBK = "lbl_kbk";
        protected const char DIVIDER_KBK = '|';

        /// <summary>
        /// Holds one KBK/OKTMO pair, optionally with its panel; the four-argument constructor looks
        /// up the KBK text box inside the given panel.
        /// </summary>
        protected class StructKbkOktmo {
            TextBox1 tbNalpu;

            public StructKbkOktmo(string k, string o) {
                kbk = k;
                oktmo = o;
            }

            public StructKbkOktmo(string k, string o, PanelMul p, TextBox1 t) : this(k, o) {
                panel = p;
                tbNalpu = t;
                tbKbk = p.findTextBoxById(ID_TB_KBK); 
            }

            /// <summary>
            /// Joins with "_", the same key form that isOktmoExists builds, so kbk "A" and oktmo
            /// "B" give "A_B".
            /// </summary>
            public string Joined {
                get { return kbk + "_" + oktmo; }
            }


            public TextBox1 tbKbk {get;set; }
            public string kbk { get; set; }
            public string oktmo { get; set; }
            public PanelMul panel { get; set; }
            public TextBox1 NalPu { get { return tbNalpu; } }
            /// <summary>
            /// True when either part is null, empty or whitespace.
            /// </summary>
            public bool isNotFull {
                get {
                    return string.IsNullOrWhiteSpace(kbk) || string.IsNullOrWhiteSpace(oktmo);
                }
            }


        }

        #region переопределенные

        protected override void loadReferences() {
            base.loadReferences();
            req(ID_TB_KBK);
            req(ID_LBL_KBK);
			// Links the KBK reference to the KBK box already on tab1; setHandlers links it again
			// for each new oktmo panel.
			setRefToElemById1(tab1,ID_TB_KBK, REF_KBK_REF_AUTO);
        }

		public override void setHandlers(UIElement uiTarget) {
			base.setHandlers(uiTarget);
			// Only repeating oktmo panels get the reference, because only they contain a KBK box.
			if (uiTarget is PanelMul && (uiTarget as PanelMul).Id ==ID_PARENT_OKTMO_MUL)
				setRefToElemById1(uiTarget, ID_TB_KBK, REF_KBK_REF_AUTO);
        }

		/// <summary>
		/// Returns the OKTMO text first and the KBK text second. Indexing [0] assumes the parent
		/// panel holds at least one of each box.
		/// </summary>
		List<string> getPair(TextBox1 t) {
            PanelMul parent = getParentWithId(t, ID_PARENT_OKTMO_MUL);
            List<ITagableAttrib> l = findElementsById<ITagableAttrib>(parent,ID_TB_OKTMO);
            List<ITagableAttrib> ll = findElementsById<ITagableAttrib>(parent, ID_TB_KBK);
            return new List<string> { l[0].getText(), ll[0].getText() };
        }

		/// <summary>
		/// Accepts only the KBK or OKTMO box, and only when both values in its panel are non-blank.
		/// </summary>
		protected override bool isGoodIdForOktmo(TextBox1 cbr) {
            bool isInListOfIds = cbr.Id == ID_TB_KBK || cbr.Id == ID_TB_OKTMO;
            if (!isInListOfIds) return false;
            List<string> v = getPair(cbr);
            return !string.IsNullOrWhiteSpace(v[0]) && !string.IsNullOrWhiteSpace(v[1]);
        }
		/// <summary>
		/// Reports a duplicate when the distinct KBK values are fewer than all of them; for
		/// example, "1", "2", "1" gives 2 distinct against 3.
		/// </summary>
		protected bool isKbkExists(FrameworkElement fe) {
			List<string> l = getAllAnyElemOnPage(fe, ID_TB_KBK);
			var l1 = l.Select(a => a).Distinct().ToList();
			if (l.Count != l1.Count) {
				return true;
			}
			return false;
        }
		/// <summary>
		/// Builds one "kbk_oktmo" key per oktmo panel under the root panel. A key seen twice makes
		/// the distinct count smaller, so the method returns true. Two panels with both fields
		/// blank each give "_" and also count as duplicates.
		/// </summary>
		protected override bool isOktmoExists(FrameworkElement fe) {
			PanelMul parentMul = getParentalRootPanelMul(fe); 
			List<PanelMul> l = parentMul.findPanelsById(ID_PARENT_OKTMO_MUL);
			List<string> listOfOktmo = new List<string>();
			string kbkVal, oktmoVal;
			foreach (var v in l) {
				 kbkVal = v.findTextBoxValueTrimmed(ID_TB_KBK);
				 oktmoVal = v.findTextBoxValueTrimmed(ID_TB_OKTMO);
				listOfOktmo.Add(kbkVal+"_"+ oktmoVal);
			}
            var l1 = listOfOktmo.Select(a => a).Distinct().ToList();
			bool b = l1.Count != listOfOktmo.Count;
			return b;
        }

		protected override string getTextToSetOktmo(TextBox1 cbr) {
            List<string> res = getPair(cbr);
            return string.Join(DIVIDER_KBK.ToString(), res.ToArray());
		}

		/// <summary>
		/// Expects a composite "oktmo|kbk" value. The first part goes through the base label setter
		/// and the second into the KBK label, so a value without the divider fails at st[1].
		/// </summary>
		protected override void setOktmoLabel(UIElement ui1,string val) {
			string[] st = val.Split(new char[] { DIVIDER_KBK });
			base.setOktmoLabel(ui1, st[0]);
			setCustomValuesToForm(ui1, ID_LBL_KBK, st[1]);
        }

		protected override void updateValuesById(string old, string new1, TextBox1 cbr,string textComplex) {
			string ID;
			string ID2;
			string secVal;
			string[] st = textComplex.Split(new char[] { DIVIDER_KBK });
			string kbkVal = st[0];
			string oktmoVal = st[1];
            // The changed box decides which label must equal old and which label must equal the
            // other part of the composite text. Only child sections where both labels match get
            // the new value and a refreshed header.
            if (cbr.Id == ID_TB_KBK) {
                ID = ID_LBL_KBK;
                secVal = kbkVal;
                ID2 = ID_LBL_OKTMO;
            } else {
                ID = ID_LBL_OKTMO;
                secVal = oktmoVal;
                ID2 = ID_LBL_KBK;
            }
            runChildRazdels(ra => {
                TextBox1 t = findTextBoxById(ra, ID);
                TextBox1 t12 = findTextBoxById(ra, ID2);
                if (t.Text == old && t12.Text == secVal) {
                    t.Text = new1;
					updateHeaderWithOktmo(ra, textComplex);
                }
            });
        }

		protected override string getFormattedOktmo(string s) {
			// Plain values keep the base formatting. A composite "A|B" is shown as both values
			// with their captions.
			if (!s.Contains(DIVIDER_KBK)) return base.getFormattedOktmo(s);
			string[] vals = s.Split(new char[] { DIVIDER_KBK });
			return string.Format("октмо:{0}|кбк:{1}",vals[0],vals[1]);
		}

		/// <summary>
		/// Copies both labels from the old panel to the clone and returns them joined, OKTMO first.
		/// </summary>
		protected override string setOktmoToClonedPanel(PanelMul panelOld, PanelMul panelNew) {
			string o = setOkById(panelOld, panelNew, ID_LBL_OKTMO);
			string k = setOkById(panelOld, panelNew, ID_LBL_KBK);
			return getJoined(o, k);
		}

		protected string getJoined(string o, string k) {
			return o +"|"+ k;
		}

		/// <summary>
		/// Adds the OKTMO and KBK boxes as a couple for every parent panel matching both parts, so
		/// the result always has an even count.
		/// </summary>
		protected override List<ITagableAttrib> getCouplesOfValuesInParent(string oktmoValueOld) {
			string[] s = oktmoValueOld.Split(new char[] { DIVIDER_KBK });
			List<ITagableAttrib> res = new List<ITagableAttrib>();
			runParentPanels(p => {
				TextBox1 t = findTextBoxById(p, ID_TB_OKTMO);
				TextBox1 t2 = findTextBoxById(p, ID_TB_KBK);
				if (t.Text == s[0] && t2.Text == s[1]) {
					res.Add(t);
					res.Add(t2);
				}
			});
			return res;
		}

		protected string getKbkLabelValue(PanelMul p) {
			string s = findAtribValueById(p, ID_LBL_KBK);
			return s;
		}

		/// <summary>
		/// Counts the child sections whose OKTMO and KBK labels both equal the parts of the
		/// composite value.
		/// </summary>
		protected override int getSameOktmoCount(string oktmoValueOld) {
			string[] s = oktmoValueOld.Split(new char[] { DIVIDER_KBK });
			int sameOKTMOcount = 0;
			runChildRazdels(p => {
				string s1 = getOktmoLabelValue(p);
				string s2 = getKbkLabelValue(p);
				if (s1 == s[0] && s2 == s[1]) {
					sameOKTMOcount++;
				}
			});
			return sameOKTMOcount;
		}

		protected override string getValuesToSearchSame(PanelMul pm) {
			string s = base.getValuesToSearchSame(pm);
			string s2 = getKbkLabelValue(pm);
			return s+"|"+s2;
		}

		/// <summary>
		/// Uses the same "oktmo|kbk" order that setOktmoLabel and isGoodPanelToDelete split.
		/// </summary>
		protected override string getValuesInParent(PanelMul p) {
			string s = findAtribValueById(p, ID_TB_OKTMO);
			string s2 = findAtribValueById(p, ID_TB_KBK);
			return (s + "|" + s2);
		}

		protected override bool isGoodPanelToDelete(PanelMul p, string oktmoVal) {
			string[] s = oktmoVal.Split(new char[] { DIVIDER_KBK });
			string s1 = getOktmoLabelValue(p);
			string s2 = getKbkLabelValue(p);
			return (s1 == s[0] && s2 == s[1]);
		}

		protected override string getAlreadyOktmoErrText(string val) {
			return string.Format("Такой ОКТМО в сочетании с таким же КБК уже выбран ({0})!",val);
		}

		protected override string getDenyReaseonText() {
			return "Нельзя добавить(копировать), если не выбрана пара КБК+ОКТМО";
		}

		/// <summary>
		/// A lone divider is what joining two empty parts produces, so it counts as empty too.
		/// </summary>
		protected override bool isEmptyOktmoVal(string s) {
			return base.isEmptyOktmoVal(s) || s==DIVIDER_KBK.ToString();
        }

		public override bool isButtonCanResetText(TextBox1 tbTarget) {
			// The KBK box is never reset by the button, whatever the base allows.
			if (tbTarget.Id == ID_TB_KBK) return false;
			return base.isButtonCanResetText(tbTarget);
		}

		/// <summary>
		/// Only child oktmo pages get the KBK prefix before the base header text.
		/// </summary>
		protected override string getExtraInfoForHeader(PanelMul p) {
			if (p.Id == ID_CHILD_OKTMO_PAGE) {
				string o = base.getExtraInfoForHeader(p);
				string k = p.findTextBoxValueTrimmed(ID_LBL_KBK);
				return "КБК:"+k+"|" + o;
			}
			else
				return base.getExtraInfoForHeader(p);
		}

		#endregion
	}
	
}
