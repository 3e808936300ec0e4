/*
 * Tests three helpers. SettHelper subclasses save their settings properties to an XML file and
 * load them back. AssemblyHelper finds the types in an assembly that implement or derive from a
 * given type. XMLValidator checks XML text or an XML file against an XSD and counts the errors.
 */
using System;
using System.IO;
using CommonLib.util;
using CommonLib.util.eval;
using Xunit;

namespace CommonLib.Tests
{
    public class Sett : SettHelper
    {
        /// <summary>
        /// A load from a missing file must leave PerIndex at -1, which the s3 check relies on.
        /// </summary>
        public Sett(string fn) : base(fn) { PerIndex = -1; }
        public int PerIndex { get; set; }
        public bool IsShowTips { get; set; }
        public string pathFns { get; set; }
    }

    public abstract class FuncBase : IFunc { public abstract object getVal(object o); }
    public class FuncA : FuncBase { public override object getVal(object o) { return 1; } }

    public class UtilTests
    {
        [Fact]
        public void SettingsSurviveSaveAndLoad()
        {
            // The folder named by the new GUID does not exist yet, so save must create it for the
            // reload to see 3.
            string fn = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "settings.xml");
            var s = new Sett(fn) { PerIndex = 3, IsShowTips = true, pathFns = @"C:\отчеты" };
            s.save();
            var s2 = new Sett(fn);
            s2.load();
            Assert.Equal(3, s2.PerIndex);
            Assert.True(s2.IsShowTips);
            Assert.Equal(@"C:\отчеты", s2.pathFns);
            // Loading a file that does not exist keeps the constructor defaults and raises no
            // exception.
            var s3 = new Sett(fn + ".none");
            s3.load();
            Assert.Equal(-1, s3.PerIndex);
        }

        [Fact]
        public void FindsPluginTypesInAnAssembly()
        {
            // Without the flag only the concrete FuncA comes back. With true the result holds 2
            // types, so abstract FuncBase is counted too.
            Assert.Equal(new[] { typeof(FuncA) }, AssemblyHelper.loadSomeTypes(typeof(UtilTests), typeof(IFunc)).ToArray());
            Assert.Equal(2, AssemblyHelper.loadSomeTypes(typeof(UtilTests).Assembly, typeof(IFunc), true).Count);
            int n = 0;
            // n counts the callbacks; 1 means only FuncA, the one subclass of FuncBase, is
            // visited.
            AssemblyHelper.processTypes2(typeof(UtilTests).Assembly, typeof(FuncBase), t => { n++; return false; });
            Assert.Equal(1, n);
        }

        [Fact]
        public void ValidatesXmlAgainstSchema()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string xsd = Path.Combine(dir, "a.xsd");
            File.WriteAllText(xsd, "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='a' type='xs:int'/></xs:schema>");
            // The first argument is XML text here and a file path further down, and both are
            // accepted.
            var ok = new XMLValidator("<a>5</a>", xsd);
            ok.Validate();
            Assert.Equal(0, ok.CountErrors);
            string bad = Path.Combine(dir, "b.xml");
            File.WriteAllText(bad, "<a>x</a>");
            var v = new XMLValidator(bad, xsd);
            v.Validate();
            // The value x is not an xs:int, which gives exactly one error with non-empty text.
            Assert.Equal(1, v.CountErrors);
            Assert.NotEqual("", v.getErrorText().Trim());
        }
    }
}
