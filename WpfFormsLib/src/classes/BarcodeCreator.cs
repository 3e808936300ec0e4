using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace WpfFormsLib.classes
{
    /// <summary>
    /// Makes the page barcode images a printed form refers to: every img whose file name is an
    /// 8-digit page code (e.g. src="02020011.png") gets that EAN-8 image beside the HTML file.
    /// </summary>
    public class BarcodeCreator
    {
        string fnHtml;

        public BarcodeCreator(string fnHtml1)
        {
            fnHtml = fnHtml1;
        }

        /// <summary>
        /// Returns the image files written.
        /// </summary>
        public List<string> generate()
        {
            var res = new List<string>();
            string dir = Path.GetDirectoryName(fnHtml);
            string html = File.ReadAllText(fnHtml);
            foreach (Match m in Regex.Matches(html, @"<img[^>]+src\s*=\s*[""']([^""']*?(\d{8})\.png)[""']", RegexOptions.IgnoreCase))
            {
                string fn = Path.Combine(dir, Path.GetFileName(m.Groups[1].Value));
                if (res.Contains(fn)) continue;
                using (var bmp = new BarcodeEAN8().Encode(m.Groups[2].Value))
                    bmp.Save(fn, System.Drawing.Imaging.ImageFormat.Png);
                res.Add(fn);
            }
            return res;
        }
    }
}
