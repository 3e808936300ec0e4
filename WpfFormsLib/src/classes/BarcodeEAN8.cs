/*
 * Builds an EAN-8 module string from a digit code and paints each 1 as a black bar on a white
 * bitmap. Encode adds the check digit when given seven digits and rejects any code that is not
 * then eight digits.
 */
using System;
using System.Drawing;

namespace WpfFormsLib.classes
{
    /// <summary>
    /// EAN-8 barcode of a form page: 7 digits and the check digit (computed when only 7 are
    /// given), drawn as a black-and-white bitmap.
    /// </summary>
    public class BarcodeEAN8
    {
        static readonly string[] L = { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };

        public int ModuleWidth { get; set; } = 2;
        public int Height { get; set; } = 60;

        public static int checkDigit(string digits7)
        {
            int sum = 0;
            // Weights alternate 3 and 1 from the first digit: for 1234567 the sum is 60, so the
            // check digit is (10 - 0) % 10 = 0.
            for (int i = 0; i < 7; i++) sum += (digits7[i] - '0') * (i % 2 == 0 ? 3 : 1);
            return (10 - sum % 10) % 10;
        }

        public Bitmap Encode(string code)
        {
            code = code.Trim();
            if (code.Length == 7) code += checkDigit(code);
            // Non-digits are caught only here, because checkDigit does not throw on them; this
            // check also keeps the L lookups below in range.
            if (code.Length != 8 || !isDigits(code))
                throw new ArgumentException("Неверный код EAN-8: " + code);
            string bits = "101";
            for (int i = 0; i < 4; i++) bits += L[code[i] - '0'];
            bits += "01010";
            // Right-half digits use the same pattern with every 0 and 1 swapped, using x as a
            // temporary mark.
            for (int i = 4; i < 8; i++) bits += L[code[i] - '0'].Replace('0', 'x').Replace('1', '0').Replace('x', '1');
            bits += "101";
            int quiet = 7 * ModuleWidth;
            // The code has 67 modules, with a seven-module white margin on each side, so the
            // default ModuleWidth of 2 gives a bitmap 162 pixels wide.
            var bmp = new Bitmap(bits.Length * ModuleWidth + 2 * quiet, Height);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                for (int i = 0; i < bits.Length; i++)
                {
                    if (bits[i] == '1') g.FillRectangle(Brushes.Black, quiet + i * ModuleWidth, 0, ModuleWidth, Height);
                }
            }
            return bmp;
        }

        static bool isDigits(string s)
        {
            foreach (char c in s) if (c < '0' || c > '9') return false;
            return true;
        }
    }
}
