/*
 * Produces the form's XML output for free-layout forms whose root is a GridSplittered2 described
 * in the loaded document. createRes1 rebuilds the panel tree and runs the base preparation passes.
 * It then links panels and editable attributes to the panel whose NameRef their Ref names. Finally
 * it writes the XML, letting each PanelMul write its own tags through processTags.
 */
using CommonLib;
using CommonLib.forms;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.nabivalka;
using System.IO;
using System.Xml;
using WpfFormsLib.classes.nabivalka.panelext;
using CommonWpfLib.components;

namespace WpfFormsLib.forms
{
    public class FormProcDefaultFree : FormProcGeneric
    {
        public FormProcDefaultFree() : base()
        {

        }


        public override void createRes1(Stream targetStream, bool prrr)
        {

            GridSplittered2 spltRoot = new GridSplittered2();
            // The layout is re-read from the root/GridSplittered2 node of doc1 each time output is
            // produced.
            XmlNode nodeSplt = doc1.DocumentElement.SelectSingleNode("root/GridSplittered2");
            spltRoot.initFromXml(nodeSplt);
            PanelMul root1 = spltRoot.getElement(this) as PanelMul;


            // The log and the passed-tag list are reset before the passes so output from an
            // earlier run is not mixed in.
            sbResLog.Clear();
            listPassedTags = new List<string>();
            runThruPanels();


            beforeUploadActions();




            reloadRefsOfPanels();






            //ищем всех детей
            List<PanelMul> childRefPanels = root1.getAllPanels();
            childRefPanels.Add(root1);

            Dictionary<string, PanelMul> map = new Dictionary<string, PanelMul>();

            // Every panel's ref children are cleared before any linking starts, so links do not
            // pile up across calls; when two panels share a NameRef, the first one in the list is
            // the one referenced.
            foreach (PanelMul pm in childRefPanels)
            {
                pm.clearAllRefChilds();

                pm.AutoActive = true;

                string nameRef = pm.NameRef;
                if (!String.IsNullOrWhiteSpace(nameRef) && !map.ContainsKey(nameRef))
                {
                    map.Add(nameRef, pm);
                }
            }

            // Linking runs as a separate loop after the map is complete, so a panel can refer to
            // one that appears later in the list.
            foreach (PanelMul pm in childRefPanels)
            {

                string refFromPrew = pm.Ref;
                if (!String.IsNullOrWhiteSpace(refFromPrew) && map.ContainsKey(refFromPrew))
                {
                    PanelMul pm2 = map[refFromPrew];
                    pm2.addChildRefPanel(pm);
                }
            }


            //опять определяем все рефы в панелях, т.к. для последнего корня теперь вообще все готовы


            processPanels(p =>
            {


                string refFromPrew = p.Ref;

                if (!String.IsNullOrWhiteSpace(refFromPrew) && map.ContainsKey(refFromPrew))
                {
                    PanelMul pm2 = map[refFromPrew];
                    pm2.addChildRefPanel(p);
                }
            });

            // Editable attributes are attached by the same Ref to NameRef lookup; a Ref naming no
            // panel is ignored.
            processElements(u => {
                if (u is IEditableAtrib)
                {
                    IEditableAtrib ed1 = u as IEditableAtrib;
                    string refFromPrew = ed1.Ref;
                    if (!String.IsNullOrWhiteSpace(refFromPrew) && map.ContainsKey(refFromPrew))
                    {

                        PanelMul pmEd = map[refFromPrew];
                        pmEd.addChildAttrib(ed1);
                    }
                }
            });






            // Output is indented with five spaces per level and encoded with getEncoding; closing
            // the writer at the end also closes targetStream.
            using (XmlTextWriter wrt = new XmlTextWriter(targetStream, getEncoding()))
            {
                wrt.Formatting = Formatting.Indented;
                wrt.Indentation = 5;
                wrt.IndentChar = ' ';
                wrt.WriteStartDocument();
                writeProcInstru(wrt);
                beginInfo(wrt);


                beforePanelWriting(wrt, root1, root1.Id);
                processTags(wrt, root1);

                afterPanelWriting(wrt, root1);


                endInfo(wrt);
                wrt.WriteEndDocument();
                wrt.Flush();
                wrt.Close();

            }
        }



        public override void processTags(XmlTextWriter w, UIElement ui)
        {

            // Panels write their own tags, getting this processor and the shared result log; other
            // elements use the base handling.
            if (((ui as PanelMul) != null))
            {
                PanelMul pm = ui as PanelMul;
                pm.procTags(w, this, sbResLog);
            }
            else
                base.processTags(w, ui);
        }
    }
}
