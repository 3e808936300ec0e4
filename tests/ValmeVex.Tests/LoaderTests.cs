/*
 * Checks that LoaderSzvIsh2019's private readOldData parses a 2017 СЗВ-ИСХ document, whose
 * elements sit in the 2017 default namespace with ИС and УТ prefixes. The method is invoked by
 * reflection, and its results are read from the loader's fields through field(). The tests trace
 * ВсегоШтат to stat1, Подразделение to podr1, Код to kod1, КоличествоЗЛ to o_koli and Фамилия to
 * f.
 */
using System.Collections;
using System.Reflection;
using System.Xml;
using LoadersExt;
using Xunit;

namespace ValmeVex.Tests
{
    /// <summary>
    /// 008's СЗВ-ИСХ loader (LoaderSzvIsh2019) reading a 2017 file. Its convert writes the new document for a form
    /// (proc2018_hierar, WPF), so the reading step it runs first is run here.
    /// </summary>
    public class LoaderTests
    {
        const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;

        static object field(object o, string name)
        {
            // GetField returns null for an unknown name, so a renamed field surfaces here as a
            // NullReferenceException.
            return o.GetType().GetField(name, PRIVATE | BindingFlags.Public).GetValue(o);
        }

        [Fact]
        public void SzvIsh2017FileInItsNamespaceKeepsItsBases()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<ЭДПФР xmlns='http://пф.рф/ВС/СЗВ-ИСХ/2017-01-01' xmlns:ИС='http://пф.рф/ВС/типыИС/2017-01-01' xmlns:УТ='http://пф.рф/унифицированныеТипы/2014-01-01'>" +
                "<ОДВ-1><Тип>1</Тип><КоличествоЗЛ>7</КоличествоЗЛ>" +
                "<ОснованияДНП><ИС:ВсегоШтат>5</ИС:ВсегоШтат><ИС:ВсегоФакт>4</ИС:ВсегоФакт>" +
                "<ИС:Основание><ИС:Подразделение>Цех 1</ИС:Подразделение><ИС:ОУТ><ИС:Код>27-1</ИС:Код></ИС:ОУТ></ИС:Основание></ОснованияДНП>" +
                "<Руководитель><Должность>Директор</Должность><ФИО><УТ:Фамилия>Иванов</УТ:Фамилия></ФИО></Руководитель></ОДВ-1></ЭДПФР>");
            var loader = new LoaderSzvIsh2019();
            // readOldData is private and takes the loaded XmlDocument.
            typeof(LoaderSzvIsh2019).GetMethod("readOldData", PRIVATE).Invoke(loader, new object[] { doc });

            var bases = (IList)field(loader, "listOsnovanijaDNP");
            // The single ОснованияДНП element must give exactly one base group.
            Assert.Equal(1, bases.Count);
            Assert.Equal("5", field(bases[0], "stat1"));
            var osn = ((IList)field(bases[0], "listOsnovanija"))[0];
            Assert.Equal("Цех 1", field(osn, "podr1"));
            Assert.Equal("27-1", field(((IList)field(osn, "listOuts"))[0], "kod1"));
            Assert.Equal("7", field(loader, "o_koli"));
            Assert.Equal("Иванов", field(loader, "f"));
        }
    }
}
