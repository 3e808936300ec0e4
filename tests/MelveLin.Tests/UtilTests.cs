/*
 * Checks the text helpers (Russian number wording, sizes and truncation), a zip round trip, and
 * FileVersionChecker against a checklist whose MD5 values no longer match the files.
 */
using System.Collections.Generic;
using System.IO;
using MelveLin.util;
using Xunit;

namespace MelveLin.Tests
{
    public class UtilTests
    {
        [Fact]
        public void TextUtilsWordsNumbersAndSizes()
        {
            // Each count picks its own Russian word form: 21 takes the singular, 3 the "few" form,
            // and 12 the plural.
            Assert.Equal("21 файл", TextUtils.verboseFileNum(21));
            Assert.Equal("3 документа", TextUtils.verboseDocNum(3));
            Assert.Equal("12 сообщений", TextUtils.verboseMsgNum(12));
            // 5000 bytes is still shown in bytes, while 20480 = 20 × 1024 is shown as 20
            // kilobytes.
            Assert.Equal("5000 байт", TextUtils.verboseFileSize(5000));
            Assert.Equal("20КБ", TextUtils.verboseFileSize(20480));
            // The maximum length of 7 includes the ellipsis, so 4 characters are kept and "..." is
            // added.
            Assert.Equal("abcd...", TextUtils.truncateWithEllipsis("abcdefghij", 7));
        }

        [Fact]
        public void ZipAndUnzipRoundTrip()
        {
            string dir = TestDir.Create();
            File.WriteAllText(Path.Combine(dir, "a.txt"), "первый");
            File.WriteAllBytes(Path.Combine(dir, "b.bin"), new byte[] { 0, 1, 2, 255 });
            string zip = Path.Combine(dir, "x.zip");
            ZipUtils.zip(zip, new List<string> { Path.Combine(dir, "a.txt"), Path.Combine(dir, "b.bin") }, 4);

            string outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            List<string> names = ZipUtils.unzip(File.OpenRead(zip), outDir);

            // unzip returns the entry names in the order they were added.
            Assert.Equal(new[] { "a.txt", "b.bin" }, names);
            Assert.Equal("первый", File.ReadAllText(Path.Combine(outDir, "a.txt")));
            Assert.Equal(new byte[] { 0, 1, 2, 255 }, File.ReadAllBytes(Path.Combine(outDir, "b.bin")));
        }

        [Fact]
        public void FileVersionCheckerFindsChangedAndMissingFiles()
        {
            string dir = TestDir.Create();
            string good = TestDir.Write(dir, "good.dll", "good");
            string changed = TestDir.Write(dir, "changed.dll", "before");
            // The checklist records the MD5 of "before" for changed.dll and "00" for missing.dll,
            // which does not exist.
            TestDir.WriteCheckList(dir, good, changed, Path.Combine(dir, "missing.dll"));
            // Changing the file after the checklist is written makes its MD5 differ.
            File.WriteAllText(changed, "after");

            // FileVersionChecker reads checklist.xml from the current directory.
            using (new CurrentDir(dir))
            {
                FileVersionChecker fvc = new FileVersionChecker();
                Assert.False(fvc.checkFileVersions());
                // Errors are listed in checklist order, each as the full path followed by the
                // reason.
                Assert.Equal(new[] { changed + ": Не сходится MD5", Path.Combine(dir, "missing.dll") + ": Файл не найден" }, fvc.errors);
                Assert.Equal("6.1.2.3", fvc.CheckListVersion);
            }
        }
    }
}
