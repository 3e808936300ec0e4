using System;
using System.IO;
using csv_parser_lib;
using Xunit;

namespace CsvParser.Tests
{
    /// <summary>
    /// The licence check of csv_parser_lib refuses without a licence file, with a licence for another
    /// INN, with an expired one and with one signed by an unknown signer. The files in Licenses/ are
    /// signed with a throwaway certificate whose key was not kept.
    /// </summary>
    public class LicenzerTests
    {
        /// <summary>
        /// Licenzer looks in BaseDirectory + "Licenses"; the runner gives BaseDirectory without the
        /// trailing separator (in an app domain), so the shipped files are put where the check looks.
        /// </summary>
        public LicenzerTests()
        {
            string from = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Licenses");
            string to = AppDomain.CurrentDomain.BaseDirectory + "Licenses";
            if (from == to) return;
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
        }

        [Theory]
        [InlineData("7701000001", 0)] // no licence file
        [InlineData("7701000002", 0)] // the file's licence is for INN 7701999999
        [InlineData("7701000003", 0)] // expired 31.12.2001
        [InlineData("7701000004", 1)] // in force, but its signer is not a known one
        public void RefusesWithoutValidLicence(string inn, int found)
        {
            var abn = new Licenzer.CourierAbonentLocal() { inn = inn, type = "НП" };
            Assert.Equal(found, Licenzer.findActiveLicenses(abn).Count);
            Assert.False(Licenzer.isHasLicenses(inn));
            Assert.Contains("недоступно без лицензии", Licenzer.WrongOperText);
        }
    }
}
