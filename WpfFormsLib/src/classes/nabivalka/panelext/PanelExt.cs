/*
 * Holds one node of a tree of form panels: each panel has its own attributes (text and date
 * fields) and nested child panels, built recursively from a template XML node by
 * loadFromCuTemplate. Parent links are set whenever a child or attribute is added, and the form
 * processor passed to the constructor is handed on to every attribute and nested panel created
 * during loading. Most queries and actions (getAllAtribs, check, calc, clearCalcedFields,
 * getFullText) flatten the tree depth-first and then work on each attribute. writeToStream and
 * serializeToString turn the tree back into nested XML elements named by each panel's TagName.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using CommonLib;
using CommonLib.CalcExpr;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.nabivalka.panelext
{ 
	/// <summary>
	/// Панели расширенные - для форм со сложными функциями.
	/// </summary>
	public class PanelExt
	{
        /// <summary>
        /// Form processor shared by the whole tree: loadFromCuTemplate passes it to each created
        /// attribute and to each nested panel it builds.
        /// </summary>
        private FormProcGeneric proc;

        public PanelExt(FormProcGeneric proc1)
        {
            this.proc = proc1;
        }

        public override string ToString()
        {
         

            return string.Format("PanelExt TagName:{0}",TagName);

        }

        /// <summary>
        /// Indexes direct child panels in the order they were added; an index outside
        /// 0..CountPanels-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public PanelExt getPanelByIndex(int x)
        {
            return listPanels[x];
        }

        /// <summary>
        /// Only this panel's own attributes are searched, not nested ones; the first match is
        /// updated and the loop stops, and with no match nothing changes.
        /// </summary>
        public void setAtrValueByTag(string tag, string val)
        {
            for (int i = 0; i < listAtribs.Count; i++)
            {
                if (listAtribs[i].TagName.Equals(tag))
                {
                    listAtribs[i].Value = val;
                    return;
                }
               
            }
            
        }

      

        private string tagName;

        private bool excluded = false;

        public bool Excluded
        {
            get { return excluded; }
            set { excluded = value; }
        }
        private bool arz;

        public string TagName
        {
            get { return tagName; }
            set { tagName = value; }
        }

	    /// <summary>
	    /// Insertion order of both lists decides the order of XML output and of getAllAtribs.
	    /// </summary>
	    List<PanelExt> listPanels=new List<PanelExt>();
        List<PanelAtrib> listAtribs = new List<PanelAtrib>();

        public int CountAtribs
        {
            get { return listAtribs.Count; }
        }

        /// <summary>
        /// Attributes with a null TagName are skipped; the first match is returned, or null when
        /// none matches.
        /// </summary>
        public PanelAtrib getAtribByTagname(string tag)
        {
            List<PanelAtrib> c = listAtribs.Where(a => a.TagName != null && a.TagName.Equals(tag)).ToList();
            if (c.Count == 0) return null;

            return c[0];

        }

        public PanelAtrib getAtribByIndex(int x)
        {
            return listAtribs[x];
        }

        public int CountPanels
        {
            get { return listPanels.Count; }
        }

        /// <summary>
        /// The Parent back-reference is set before the child is stored, so each child can reach
        /// this panel; addAtrib does the same for attributes.
        /// </summary>
        public void addPanel(PanelExt p)
        {
            p.Parent = this;
            listPanels.Add(p);
        }

        public void addAtrib(PanelAtrib a)
        {

            a.Parent = this;
            listAtribs.Add(a);
        }

        /// <summary>
        /// Backed by the field arz and filled from the template's IsClonable attribute in
        /// loadFromCuTemplate.
        /// </summary>
        public bool IsClonable
        {
            get { return arz; }
            set { arz = value; }
        }

        public void runThruPanels()
        {
        }



        /// <summary>
        /// получить xml из этой панели
        /// </summary>
        public string serializeToString(System.Text.Encoding enc)
        {
            runThruPanels();
            MemoryStream mem = new MemoryStream();
            using (XmlTextWriter xmlWriter = new XmlTextWriter(mem, enc))
            {
                xmlWriter.Indentation = 1;
                xmlWriter.IndentChar = ' ';
                xmlWriter.Formatting = Formatting.Indented;
              

                // Flush and Close run inside the using block, so all buffered output is in mem
                // before ToArray copies the bytes out.
                this.writeToStream(xmlWriter);

                xmlWriter.Flush();
                xmlWriter.Close();
            }

            byte[] bb = mem.ToArray();
            mem.Close();

            // The bytes are decoded with the same encoding used for writing, so the returned text
            // matches the XML declaration's encoding. A leading BOM written by that encoding is
            // removed from the text.
            string myData = enc.GetString(bb).TrimStart('\uFEFF');
            return myData;
        }

        public void writeToStream(XmlTextWriter w)
        {
            writeToStream(w, null);
        }

        /// <summary>
        /// The callback runs right after the start element, so anything it writes lands as
        /// attributes of this panel's element, ahead of the field attributes.
        /// </summary>
        public void writeToStream(XmlTextWriter w, Action<XmlTextWriter> writeCustomAtribs)
        {
            w.WriteStartElement(tagName);
            if (writeCustomAtribs != null)
            {
                writeCustomAtribs(w);
            }
            
            //запишем атрибуты элемента

            foreach (PanelAtrib a in listAtribs)
            {
                // Optional fields with no value are left out of the XML instead of being written
                // as empty attributes.
                if (a.Required || a.IsNotEmpty)
                w.WriteAttributeString(a.TagName, a.Value);
            }

            foreach (PanelExt p in listPanels)
            {
                // Children use the overload without a callback, so custom attributes appear only
                // on the outermost element.
                p.writeToStream(w);
            }

            w.WriteEndElement();
        }

        public PanelExt Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        PanelExt parent;

        public string RazdelTitul
        {
            get { return razdelTitul; }
            set { razdelTitul = value; }
        }

        string razdelTitul;


        /// <summary>
        /// загрузка атрибутов и вложенных панелей из узла шаблона
        /// </summary>
        public void loadFromCuTemplate(XmlNode gsNode)
        {
        
            // Every Border under elems is scanned; non-element nodes are ignored, TextBoxFake and
            // DateTimeFake become attributes, GridSplittered2 becomes a nested panel loaded by the
            // same method, and any other element name is ignored.
            XmlNodeList l = gsNode.SelectNodes("elems/Border");
            foreach (XmlNode n in l)
            {
                // Only the first child node of each Border is searched for fields and panels.
                XmlNode gs= n.ChildNodes[0];
                foreach (XmlNode gsChild in gs.ChildNodes)
                {
                    if (gsChild.NodeType != XmlNodeType.Element)
                    {

                    } else
                    {

                    string tagNameCu = gsChild.Name;

                    if (tagNameCu.Equals("TextBoxFake"))
                    {
                        addAtrib(new PanelAtribText(gsChild, proc));

                    }

                    if (tagNameCu.Equals("DateTimeFake"))
                    {
                        addAtrib(new PanelAtribDate(gsChild, proc));
                    }

                    if (tagNameCu.Equals("GridSplittered2"))
                    {

                        PanelExt pNew = new PanelExt(proc);
                        pNew.loadFromCuTemplate(gsChild);
                        addPanel(pNew);

                    }


                    }
                }
            }


            // These values come from the template node itself, not from its children, and are read
            // after all children have been loaded.
            this.tagName = readAtr(gsNode, "TagName");

            this.IsClonable = readAtrBool(gsNode, "IsClonable");
            this.Excluded = readAtrBool(gsNode, "Excluded");
        }

        private bool readAtrBool(XmlNode n, string aName)
        {
            return CommonLib.XmlUtils.ReadAttrBool(n, aName);
        }

        private string readAtr(XmlNode n, string aName)
        {
            return CommonLib.XmlUtils.ReadAttr(n, aName);
        }

        /// <summary>
        /// Кол-во найденных объектов может быть больше 1 
        /// тк поиск идет по всем непосредственно вложенным панелям
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public List<PanelExt> getPanelsByTagName(string p)
        {
            // Only direct children are compared, so panels deeper in the tree with the same name
            // are not found; matches keep their insertion order.
            List<PanelExt> l = new List<PanelExt>();
            for (int i = 0; i < listPanels.Count; i++)
            {
                if (listPanels[i].TagName.Equals(p)) l.Add(listPanels[i]);
            }
            return l;
        }

       public PanelExt getPanelByTagName(string p)
       {
           List<PanelExt> b= getPanelsByTagName(p);
           if (b == null || b.Count == 0) return null;
           return b[0];
       }

        public List<PanelAtrib> getAllAtribs()
        {   

            // A new list is built each call, own attributes first and then each child's in turn: a
            // panel with attribute a1 and child B holding b1, whose child C holds c1, yields [a1,
            // b1, c1].
            List<PanelAtrib> l = new List<PanelAtrib>();
            foreach (PanelAtrib a in listAtribs) l.Add(a);
            foreach (PanelExt p in listPanels)
            {
                List<PanelAtrib> b = p.getAllAtribs();
                l.AddRange(b);
            }

            return l;
        }



        private void procAtribs()
        {
            
        }

        /// <summary>
        /// Errors from every attribute in the whole tree are gathered in getAllAtribs order; an
        /// attribute returning null or an empty list adds nothing.
        /// </summary>
        public List<PanelError> check(bool onlyCalc)
        {
            List<PanelError> l = new List<PanelError>();
            List<PanelAtrib> aList = this.getAllAtribs();
            foreach (PanelAtrib a in aList)
            {
                List<PanelError> le = a.check(onlyCalc);
                if (le == null || le.Count == 0)
                {
                    continue;
                }


                l.AddRange(le);
            }
            return l;
        }


        /// <summary>
        /// Each attribute in the tree is calculated in getAllAtribs order, and every non-null error
        /// is collected; an empty list means no errors.
        /// </summary>
        public List<PanelError> calc()
        {
            List<PanelError> l = new List<PanelError>();
            List<PanelAtrib> aList = this.getAllAtribs();
            foreach (PanelAtrib a in aList)
            {
                PanelError e= a.calc();
                if (e != null)
                {
                   
                    l.Add(e);
                }
                

            }
            return l;

        }

        internal int getIndexOfChild(PanelExt par)
        {
            // Returns -1 when par is not a direct child of this panel.
            int iParent = this.listPanels.IndexOf(par);
            return iParent;
        }

        public void clearCalcedFields()
        {
            List<PanelAtrib> l = this.getAllAtribs();

            foreach (PanelAtrib a in l)
            {

                // Only attributes that report they must be cleared are set to an empty string; the
                // rest keep their values.
                if (a.isNeedToBeClearAtCalc()) a.Value = "";
            }

        }
      

        /// <summary>
        /// искать атрибут по выражению вида #{Имя}
        /// </summary>
        /// <returns></returns>
        public object findObjectByXPath(string s)
        {
            s=s.Trim();
            // Expects the form #{Name}: "#{Name}" is trimmed, its first and last characters are
            // dropped to give "{Name", and the brace removed below leaves "Name".
            s = s.Substring(1, s.Length - 2);

            if (s.Contains("/"))
            {
                // Paths into nested panels, marked by "/", are not handled and raise
                // NotImplementedException.
                throw new NotImplementedException("поиск во внутренних панелях");
            }
            s = s.Substring(1);//удаляем {
            PanelAtrib a = this.getAtribByTagname(s);
            return a;
        }

        public PanelAtrib findAtrib(string s)
        {
            // The result is null when no attribute of this panel has the name, or when the found
            // object is not a PanelAtrib.
            object o = findObjectByXPath(s);
            if (o == null) return null;

            PanelAtrib b = o as PanelAtrib;

            return b;
        }




        public string getFullText()
        {
            List<PanelAtrib> l = getAllAtribs();
            // Values follow the header directly, each with a trailing space: values "a" and "b"
            // give "== панель ==a b ".
            StringBuilder sb = new StringBuilder("== панель ==");
            foreach (PanelAtrib a in l)
            {
                sb.Append(a.Value+" ");
            }

            return sb.ToString();
          

        }
    }



   

   
}
