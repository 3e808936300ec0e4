/*
 * A white canvas that draws a blue cross in place of the mouse cursor and snaps it to a 20-unit
 * grid; each click drops a marker element where the cross is. The cross Path `pa` is created first
 * and is shown on mouse enter and hidden on mouse leave. OnMouseMove places it by setting
 * Canvas.Left/Top, and OnMouseDown copies those same attached values onto each new marker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CommonWpfLib.components
{
    public class CanvasGrided : Canvas
    {
        private Path pa;
        private double snapX;
        private double snapY;

        public CanvasGrided()
        {
            Background = Brushes.White;

            // Both lines are centred on the path's origin, so the Canvas.Left/Top given to `pa` is
            // the centre of the cross.
            pa = new Path();
            pa.Stroke = Brushes.Blue;
            GeometryGroup gg = new GeometryGroup();
            LineGeometry l = new LineGeometry();
            l.StartPoint = new Point(0, -10);
            l.EndPoint = new Point(0, 10);
            gg.Children.Add(l);
            l = new LineGeometry();
            l.StartPoint = new Point(-10, 0);
            l.EndPoint = new Point(10, 0);
            gg.Children.Add(l);
            pa.Data = gg;
            Children.Add(pa);
            // The system cursor is hidden so that the cross is the only pointer the user sees.
            Cursor = Cursors.None;
        }

        /// <summary>
        /// Subclasses override this to change what a click drops. The default is a 10x10 gray
        /// square whose top-left corner sits at the cross centre.
        /// </summary>
        protected virtual UIElement getUiElement()
        {
            var result = new System.Windows.Shapes.Rectangle()
            {
                Fill = Brushes.Gray,
                Width = 10,
                Height = 10
            };
            return result;
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            UIElement ipa = getUiElement();
            Canvas.SetLeft(ipa, Canvas.GetLeft(pa));
            Canvas.SetTop(ipa, Canvas.GetTop(pa));
            Children.Add(ipa);
        }
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            pa.Visibility = System.Windows.Visibility.Visible;
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            pa.Visibility = System.Windows.Visibility.Hidden;
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point pt = e.GetPosition(this);
            double gridSize = 20;
            double snapSensitivity = gridSize;

            // The position is rounded to the nearest grid line: X=47 gives 47/20=2.35, which
            // rounds to 2, so snapX=40 and distX=7.
            double signX = Math.Round(pt.X / gridSize);
           snapX = signX * gridSize;

            double signY = Math.Round(pt.Y / gridSize);
            snapY = signY * gridSize;

            double distX = Math.Abs(pt.X - snapX);
            double distY = Math.Abs(pt.Y - snapY);
            // Rounding to the nearest line keeps each distance within half a step (10), which is
            // below snapSensitivity.
            if (distX <= snapSensitivity && distY <= snapSensitivity)
            {
                Canvas.SetLeft(pa, snapX);
                Canvas.SetTop(pa, snapY);
            }

        }


    }
}
