using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Xml;
using Xunit;

namespace ValmeVex.Tests
{
    /// <summary>
    /// What the main window and the catalogue's NBO forms read from the build. WPF does not run here, so the resource is
    /// read from LorveTecLib.g.resources and the layouts are read as FormProcGeneric.init reads them.
    /// </summary>
    public class WindowAndLayoutTests
    {
        /// <summary>
        /// Window1's constructor sets its icon through engineLib.setIcon:
        /// pack://application:,,,/LorveTecLib;component/img/иконка.ico, a WPF resource of LorveTecLib.
        /// </summary>
        [Fact]
        public void TheWindowIconIsAResourceOfLorveTecLib()
        {
            var lib = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorveTecLib.dll"));
            // the name WPF looks the part up by (ResourceIDHelper): its path escaped, in lower case
            string name = new Uri("http://foo/img/иконка.ico").GetComponents(UriComponents.Path, UriFormat.UriEscaped).ToLowerInvariant();
            using (var res = new ResourceSet(lib.GetManifestResourceStream("LorveTecLib.g.resources")))
            using (var icon = new Icon((Stream)res.GetObject(name)))
                Assert.Equal(16, icon.Width);
        }

        /// <summary>
        /// FormProcGeneric.init(string, Abonent) loads CU/doc/&lt;form&gt;.cu; each tabs/tab's first child is the page, and each
        /// node becomes the fake its name names (engineEdit.getIFake). generic_nbo.loadReferences then finds the boxes by Id
        /// (the first in the tree) and uses what only some fakes make.
        /// </summary>
        [Theory]
        [InlineData("NoPrib508")]
        [InlineData("NoVodanal501")]
        public void TheTitlePageHasTheBoxesGenericNboLooksUp(string form)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CU", "doc", form + ".cu"));
            XmlNode page = doc.DocumentElement.SelectSingleNode("tabs").ChildNodes[0].ChildNodes[0];
            Func<XmlNode, string, XmlNode> byId = (n, id) => n.SelectSingleNode(".//*[@Id='" + id + "']");
            XmlNode podpisant = byId(page, "Подписант");
            Assert.Equal("GridSplittered2", podpisant.Name);
            // TextBox1.getRefButt finds a reference button only beside a RefBoxFake's box: ПрПодп's is hidden, the signer's,
            // the KPP's and the period's are handled (setRefButtEnability, isButtonCanResetText), ПоМесту gets a list
            foreach (string id in new[] { "ПрПодп", "Фамилия", "Имя", "Отчество" })
                Assert.Equal("RefBoxFake", byId(podpisant, id).Name);
            foreach (string id in new[] { "кпп_id", "Период", "ПоМесту" })
                Assert.Equal("RefBoxFake", byId(page, id).Name);
            // "ДатаДок1" is given DateTime.Now as text: a date picker (DatePicker1.setCustomValue) keeps the date of it
            Assert.Equal("DateTimeFake", byId(page, "ДатаДок1").Name);
            // findFirstPanelMulById: a GridSplittered2 with a TagName makes a PanelMul
            foreach (string id in new[] { "атрибы дока", "НПЮЛ", "НПФЛ" })
                Assert.NotNull(byId(page, id).Attributes["TagName"]);
            Assert.NotNull(byId(page, "НПФЛ").SelectSingleNode(".//GridSplittered2[@TagName='ФИО']"));
            Assert.Equal("TextBlockFake", byId(page, "a131").Name);
        }
    }
}
