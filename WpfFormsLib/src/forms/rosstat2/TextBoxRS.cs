/*
 * Text box for report forms that can hold a reference text, resolve its value against a dictionary
 * node, and mark itself read-only or highlighted. Its template comes from engineLib. Once the
 * template is applied, the btnRef button shows only while RefText is non-blank, and its click goes
 * to engineLib.buttPressed with this box. RowInfo reads getRefText and IsNotEmpty to build the row
 * subscript.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Xml;
using CommonWpfLib.utils;

namespace WpfFormsLib.forms.rosstat2
{
    public class TextBoxRS : TextBox
    {
        private string refText;
        private bool ac;
        /// <summary>
        /// Null until OnApplyTemplate runs, so a RefText set earlier reaches the button only when
        /// the template is applied.
        /// </summary>
        private Button buttRef = null;

        private bool canAC = false;

        private FormProcGeneric proc = null;
        

        public TextBoxRS()
        {
            contextMenuReload();
            this.Template = engineLib.getControlTEmplate("TextBoxRSTemplate");
        }

        /// <summary>
        /// Pink when true, white when false; light(false) also replaces the gray background set by
        /// AC.
        /// </summary>
        public void light( bool li)
        {
            if (li)
            {
                this.Background = Brushes.Pink;
            }
            else
            {
                this.Background = Brushes.White;
            }
        }

        private void contextMenuReload()
        {
            this.ContextMenu = getMenu();
        }

        public string RefText
        {
            get
            {
                return refText;
            }
            set
            {
                refText = value;
                updateVisuals();
            }
        }

        /// <summary>
        /// Collapsed unless refText has non-whitespace characters; does nothing before the template
        /// is applied.
        /// </summary>
        private void updateVisuals()
        {
            if (buttRef != null)
            {
                buttRef.Visibility = System.Windows.Visibility.Collapsed;

                if (!String.IsNullOrWhiteSpace(refText))
                    buttRef.Visibility = System.Windows.Visibility.Visible;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must contain a Button named btnRef; otherwise buttRef is null and the
            // next line throws.
            buttRef = this.GetTemplateChild("btnRef") as Button;
            
            buttRef.Click += new RoutedEventHandler(buttRef_Click);
            // Catches up on a RefText assigned before the template existed.
            updateVisuals();
        }

        void buttRef_Click(object sender, RoutedEventArgs e)
        {
            engineLib.buttPressed(this);
        }


        public bool CanAC
        {
            get
            {
                return canAC;
            }
            set
            {
                canAC = value;
                // Setting the flag rebuilds the context menu from getMenu.
                contextMenuReload();
            }
        }

        public bool AC
        {
            get
            {
                return ac;
            }
            // Setting true makes the box read-only and gray, and setting false changes neither
            // back. Read-only boxes are skipped when RowInfo loads data.
            set
            {
                ac = value;
                if (ac)
                {
                    this.IsReadOnly = true;

                    this.Background = System.Windows.Media.Brushes.Gray;
                }
            }
        }
        /// <summary>
        /// Each item gets only a command, so WPF takes the header from the command and enables the
        /// item according to the command's state.
        /// </summary>
        private ContextMenu getMenu()
        {
            ContextMenu cm = new System.Windows.Controls.ContextMenu();

            MenuItem mi = new MenuItem();
            mi.Command = System.Windows.Input.ApplicationCommands.Cut;
            cm.Items.Add(mi);

            mi = new MenuItem();
            mi.Command = System.Windows.Input.ApplicationCommands.Copy;
            cm.Items.Add(mi);

            mi = new MenuItem();
            mi.Command = System.Windows.Input.ApplicationCommands.Paste;
            cm.Items.Add(mi);
            return cm;
        }

        public DicHelper dicHelper { get; set; }

        public RowInfo rowInfo { get; set; }

        public bool isRef { get; set; }

        public override string ToString()
        {
            return "Text: " + base.Text;
        }

        /// <summary>
        /// Looks for a term child of the dictionary node whose id equals Text and returns that
        /// term's inner text; for Text 12 and &lt;term id="12"&gt;Label&lt;/term&gt; it returns
        /// Label. With no matching term it returns Text itself, and with no dicHelper it returns
        /// null.
        /// </summary>
        public string getRefText()
        {
            if (dicHelper == null)
                return null;

            XmlNode n = dicHelper.getNode();



            XmlNode nRef = null;
            foreach (XmlNode term in n.SelectNodes("term"))
            {
                XmlAttribute attId = term.Attributes["id"];
                if (attId != null && attId.Value == Text)
                {
                    nRef = term;
                    break;
                }
            }

            if (nRef == null)
                return Text;

            return nRef.InnerText;
        }

        /// <summary>
        /// Whitespace-only text counts as empty.
        /// </summary>
        public bool IsNotEmpty
        {
            get
            {
                bool ret = !String.IsNullOrWhiteSpace(Text);
                return ret;
            }
        }

        public string FieldTitle { get; set; }

        public FormProcGeneric getProc()
        {
            return proc;
        }

        public void setProc(FormProcGeneric proc1)
        {
            proc = proc1;
        }

        internal void setText(string p)
        {
            Text = p;
        }

    }



}
