/*
 * Shows an image alongside a grayed copy and switches between them. A constructor loads the
 * bitmap, init derives the gray version through System.Drawing and fills both Image elements, and
 * IsEnable1 then picks which one is visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using CommonWpfLib.utils;
using System.Drawing.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace CommonWpfLib.components
{
    /// <summary>
    /// Interaction logic for GridGray.xaml
    /// </summary>
   
    public partial class GridGray : UserControl
    {
        /// <summary>
        /// b holds the loaded image shown in img1; b1 holds the grayed copy shown in imgGray. Both
        /// stay null until init runs.
        /// </summary>
        private BitmapSource b, b1;

        /// <summary>
        /// Set to true by init and changed by IsEnable1. It stays false when the file constructor
        /// finds no file.
        /// </summary>
        private bool en=false;

        public GridGray()
        {
            InitializeComponent();
        }

        public GridGray(string s)
            : this()
        {
            string filename = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, s);
            // A missing file leaves b null and skips init, so both images stay empty.
            if (!System.IO.File.Exists(filename))
                return;

            Uri uri = new Uri(filename);

            b = new BitmapImage(uri);

            init();
        }

        public GridGray(string s, Type tp1)
            : this()
        {

            b = CommonHelper.getBitmapImage(s, tp1);

            init();
        }

        /// <summary>
        /// Needs b set first. b goes into img1, is converted to a System.Drawing bitmap and grayed
        /// in place, then converted back into b1 for imgGray, which starts collapsed at 0.3
        /// opacity.
        /// </summary>
        private void init()
        {
            en = true;
            img1.Source = b;
            var bmp = CommonHelper.GetBitmapFromBitmapSource(b);

            createGray(bmp);

            b1 = CommonHelper.CreateBitmapSourceFromBitmap(bmp);
            imgGray.Source = b1;
            imgGray.Opacity = 0.3;
            imgGray.Visibility = System.Windows.Visibility.Collapsed;
        }

        public BitmapSource getFirst()
        {
            return b;
        }

        public BitmapSource getSecond()
        {
            return b1;
        }

        /// <summary>
        /// True shows the original and collapses the gray copy; false does the reverse.
        /// </summary>
        public bool IsEnable1
        {
            get
            {
                return en;
            }
            set {
                en = value;
                if (en)
                {
                    imgGray.Visibility = System.Windows.Visibility.Collapsed;
                    img1.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    imgGray.Visibility = System.Windows.Visibility.Visible;
                    img1.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }


        void createGray(System.Drawing.Bitmap bmp)
        {
            var imgAtt = new ImageAttributes();
            var  ay= new System.Drawing.Imaging.ColorMatrix();

            // Each output R, G and B becomes the mean of the three input channels, so (90, 30, 0)
            // turns into (40, 40, 40). Alpha keeps the default identity row.
            ay.Matrix00 = 1 / 3f; ay.Matrix01 = 1 / 3f; ay.Matrix02 = 1 / 3f;
            ay.Matrix10 = 1 / 3f; ay.Matrix11 = 1 / 3f; ay.Matrix12 = 1 / 3f;
            ay.Matrix20 = 1 / 3f; ay.Matrix21 = 1 / 3f; ay.Matrix22 = 1 / 3f;

            imgAtt.SetColorMatrix(ay);
            
            var gr=System.Drawing.Graphics.FromImage(bmp);
            gr.DrawImage(bmp,
                new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                    0, 0, bmp.Width, bmp.Height,System.Drawing.GraphicsUnit.Pixel, imgAtt);
            gr.Flush();
        }
     }
}
