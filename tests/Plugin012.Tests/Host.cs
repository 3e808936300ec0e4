using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using Xunit;
using MelveLin.GUI;
using MelveLin.util;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin012.Tests
{
    /// <summary>
    /// Courier.NET started as its Program does (main window, engine, login, plugins from Plugins/) in the test folder,
    /// a copy of the installation; the local organisation is an organisation (ЮЛ) registered at tax office 7701.
    /// </summary>
    static class Host
    {
        private static CourierNETMainForm form;

        public static CourierEngine Engine
        {
            get
            {
                if (form == null)
                {
                    Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                    File.Delete("courier6.sdf");
                    using (new User())
                        form = new CourierNETMainForm();
                    DBHelper.execute("INSERT INTO ABONENTS (ABN_NAME, ABN_EMAIL, ABN_IDENTIFIER, ABN_CODE, ABN_TYPE) VALUES ('ИФНС 7701', 'no7701@gpk.test', 'no7701@gpk.test', '7701', 'НО')");
                }
                CourierAbonent org = CourierEngine.Instance.LocalOrganization;
                org.code = "7701234567";
                org.Name = "ООО Ромашка";
                org.extendedInfo = "<extInfo><КПП>770101001</КПП><КодНО>7701</КодНО><ExtInfo><OGRN>1027700000001</OGRN><LastName1>Иванов</LastName1>" +
                    "<FirstName1>Иван</FirstName1><MiddleName1>Иванович</MiddleName1><Должность>Директор</Должность><PhoneNumber>4951234567</PhoneNumber><БИК>044525000</БИК><РегНомерБанка>1234</РегНомерБанка>" +
                    "<Address><Index>101000</Index><RegionCode>77</RegionCode><Street>Мясницкая</Street><StreetType>ул</StreetType><House>1</House></Address></ExtInfo></extInfo>";
                org.update();
                return CourierEngine.Instance;
            }
        }

        /// <summary>A form of the plugin as the host's plugin manager creates it (by its registered type), ready for input.</summary>
        public static dynamic Form(string typeName, string docType, string code, string version)
        {
            CourierEngine engine = Engine;
            dynamic f = Activator.CreateInstance(engine.PluginsManager.findType(typeName));
            f.init(engine);
            GenericDocPlugin plugin = (GenericDocPlugin)engine.PluginsManager.getCreateDocPlugin(docType, code, version);
            f.Document = new CourierDocument(engine.getDBConnection(), engine);
            plugin.setDocument(f.Document);
            f.docPlugin = plugin;
            fillLists(f);
            return f;
        }

        /// <summary>
        /// Creates a document as the create-document command does (the create plugin registered for type/code/version,
        /// its form shown as a dialog); the user fills the form when it shows and presses OK. Returns the document.
        /// </summary>
        public static CourierDocument CreateDoc(string docType, string code, string version, Action<dynamic> fill)
        {
            int? id = null;
            WithForm(fill, () => id = Engine.PluginsManager.getCreateDocPlugin(docType, code, version).createDoc(docType, code, version));
            Assert.True(id.HasValue, "not created");
            return AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", id.Value);
        }

        /// <summary>Edits the document as its edit command does (the edit plugin registered for it, its form as a dialog).</summary>
        public static void EditDoc(CourierDocument doc, Action<dynamic> fill)
        {
            WithForm(fill, () => Assert.True(Engine.PluginsManager.getEditDocPlugin(doc).edit()));
        }

        public static void WithForm(Action<dynamic> fill, Action run)
        {
            bool filled = false;
            using (User user = new User())
            using (Timer t = new Timer { Interval = 150 })
            {
                t.Tick += delegate
                {
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x is CourierExtDocForm && x.Visible);
                    if (f == null || filled) return;
                    filled = true;
                    dynamic d = f;
                    fillLists(d);
                    fill(d);
                    d.okButton.PerformClick();
                };
                t.Start();
                run();
            }
        }

        /// <summary>Item 0 of the taxpayer and signer lists: the current organisation and its director (as CourierExtDocForm's constructor means to set them).</summary>
        private static void fillLists(dynamic f)
        {
            CourierAbonent org = Engine.LocalOrganization;
            if (f.npComboBox.Items.Count == 0) f.npComboBox.Items.Add(new TextAndValueItem(org.Name + " (текущая организация)", org.Id.ToString()));
            if (f.signerComboBox.Items.Count == 0) f.signerComboBox.Items.Add(CourierAbonentNP.getDirectorFIO(org) + " (руководитель текущей организации)");
            f.npComboBox.SelectedIndex = 0;
            f.signerComboBox.SelectedIndex = 0;
            f.taxAgency.setValue("7701");
        }

        /// <summary>The transport XML the form's plugin and generator write.</summary>
        public static XmlDocument Xml(dynamic form)
        {
            byte[] b = form.generateXMLForTransport();
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(Encoding.GetEncoding(1251).GetString(b).Substring(Encoding.GetEncoding(1251).GetString(b).IndexOf('<')));
            return xml;
        }

        /// <summary>A field of the form or control by its name.</summary>
        public static dynamic Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy)?.GetValue(o)
                ?? o.GetType().BaseType.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static string Attr(XmlDocument xml, string xpath)
        {
            XmlNode n = xml.SelectSingleNode(xpath);
            return n == null ? null : n.Value;
        }
    }

    /// <summary>
    /// Stands for the user at the screen: logs in (sa, empty password), answers message boxes with OK and keeps the
    /// texts shown.
    /// </summary>
    sealed class User : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        private readonly Timer timer = new Timer { Interval = 100 };

        public User()
        {
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Shown.Add((string)text.GetValue(f));
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (f is ErrorBox && f.Visible)
                    {
                        Shown.Add(f.Controls.OfType<Label>().First().Text);
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (f is GenericLoginForm && f.Visible)
                    {
                        ((GenericLoginForm)f).LoginBox.Text = "sa";
                        ((GenericLoginForm)f).PwdBox.Text = "";
                        f.DialogResult = DialogResult.OK;
                    }
                }
            };
            timer.Start();
        }

        public string All { get { return string.Join("\n", Shown); } }

        public void Dispose() { timer.Dispose(); }
    }
}
