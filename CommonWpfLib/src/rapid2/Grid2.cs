/*
 * Static helpers that turn layout text into WPF values (grid lengths, thicknesses) and hold a
 * shared default background brush.
 */
using System.Windows;
using System.Windows.Media;

namespace CommonWpfLib.rapid2
{
    public static class Grid2
    {
        /// <summary>
        /// "Auto", "*", "2*" или число пикселей (как пишет GridLength.ToString).
        /// </summary>
        public static GridLength getGridLengthValue(string s)
        {
            // Trimmed first so padded text parses; the invariant converter reads "Auto", "2*" or
            // "40" the same in any culture, and text it cannot read throws.
            return (GridLength)new GridLengthConverter().ConvertFromInvariantString(s.Trim());
        }
    }

    public static class Border2
    {
        /// <summary>
        /// "1" или "1,2,3,4" (как пишет Thickness.ToString).
        /// </summary>
        public static Thickness ParseAndSetThickness(string s)
        {
            return CommonLib.util.PropHelper.getThickness(s);
        }
    }

    public static class VisEngine
    {
        /// <summary>
        /// A static field, so assigning it changes the default for every reader.
        /// </summary>
        public static Brush defaultBackground = Brushes.White;
    }
}
