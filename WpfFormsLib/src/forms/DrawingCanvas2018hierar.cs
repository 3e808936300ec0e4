/*
 * Adds to DrawingCanvas2018 a method that records a fixed rectangle into a new DrawingVisual and
 * hands it to AddVisual.
 */
using CommonWpfLib.components;
using System.Windows;
using System.Windows.Media;
using WpfFormsLib.classes;
using CommonLib;
using CommonLib.forms;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.forms;
using System.IO.Compression;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Data.SqlClient;
using System.Windows.Controls;
using MelveLin;

namespace WpfFormsLib.forms
{
    public class DrawingCanvas2018hierar : DrawingCanvas2018
    {

        /// <summary>
        /// Draws a fixed 50x50 green square with a red 1-pixel border at the origin.
        /// </summary>
        public void addRect()
        {
            DrawingVisual dv = new DrawingVisual();
            // The drawing is stored in the visual only when the context is closed at the end of
            // the using block, so AddVisual must come after it.
            using (DrawingContext dc = dv.RenderOpen())
            {
                // Two corner points (0,0) and (50,50) give a Rect with width and height 50.
                Rect r1 = new Rect(new System.Windows.Point(0, 0), new System.Windows.Point(50, 50));
                dc.DrawRectangle(Brushes.Green, new System.Windows.Media.Pen(Brushes.Red, 1), r1);
            }
            AddVisual(dv);
        }








    }

}
