/*
 * Keeps its own list of visuals as the canvas's whole visual tree, so WPF draws and hit-tests only
 * what AddVisual added, and GetVisual maps a point to the DrawingVisual drawn there.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfFormsLib
{
    /// <summary>
    /// A canvas that shows DrawingVisuals as its visual children and finds the one under a point.
    /// </summary>
    public class DrawingCanvas2018 : Canvas
    {
        /// <summary>
        /// Both visual-child overrides read this list, so its order is the drawing order: a later
        /// visual paints over an earlier one and is the one a hit test returns.
        /// </summary>
        private List<Visual> visuals = new List<Visual>();

        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }

        public int Count
        {
            get { return visuals.Count; }
        }

        public Visual GetVisualChild1(int index)
        {
            return visuals[index];
        }

        public void AddVisual(Visual visual)
        {
            visuals.Add(visual);
            AddVisualChild(visual);
            AddLogicalChild(visual);
        }

        public DrawingVisual GetVisual(Point point)
        {
            HitTestResult hitResult = VisualTreeHelper.HitTest(this, point);
            return hitResult == null ? null : hitResult.VisualHit as DrawingVisual;
        }
    }
}
