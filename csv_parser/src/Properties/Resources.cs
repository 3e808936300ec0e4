/*
 * Loads the toolbar bitmaps from PNGs embedded in this assembly under the names
 * csv_parser.Resources.<name>.png.
 */
using System.Drawing;

namespace csv_parser.Properties
{
    /// <summary>
    /// Toolbar icons (plain placeholder images), embedded from src/Resources/*.png.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each property read creates a new Bitmap over a fresh resource stream; nothing is cached,
        /// so the caller owns each bitmap it gets.
        /// </summary>
        private static Bitmap load(string name)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("csv_parser.Resources." + name + ".png"));
        }

        internal static Bitmap agt_support { get { return load("agt_support"); } }
        internal static Bitmap configure { get { return load("configure"); } }
        internal static Bitmap exit { get { return load("exit"); } }
        internal static Bitmap fileimport { get { return load("fileimport"); } }
        internal static Bitmap filesave { get { return load("filesave"); } }
    }
}
