/*
 * Image that turns gray and faint while disabled. The static constructor hooks a callback onto
 * IsEnabled, which swaps Source between a grayscale conversion and its underlying bitmap and sets
 * the mask and opacity to match.
 */
namespace CommonWpfLib.components
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Описывает элемент типа image, добавляя поведение серого изображения
    /// использование:
    /// <![CDATA[
    /// <common:ImageGrayScale
    ///    Grid.Column="0"
    ///    Source="{Binding ElementName=WindowSearcher, Path=Img}"
    ///    IsEnabled="{Binding Path=IsDone, Mode=OneWay}"
    /// />
    /// ]]>
    /// </summary>
    public class ImageGrayScale : Image
    {
        static ImageGrayScale()
        {
            // The default stays true, so the callback runs only when IsEnabled actually changes.
            UIElement.IsEnabledProperty.OverrideMetadata(typeof(ImageGrayScale), new FrameworkPropertyMetadata(true, OnAutoGreyScaleImageIsEnabledPropertyChanged));
        }

        #region Methods

        private static void OnAutoGreyScaleImageIsEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            ImageGrayScale image = source as ImageGrayScale;
            bool isEnabled = Convert.ToBoolean(args.NewValue);

            if (image != null && image.Source != null)
            {
                if (!isEnabled)
                {
                    // The bitmap is reloaded from the string form of Source, which therefore has
                    // to parse as a URI.
                    var bitmapImage = new BitmapImage(new Uri(image.Source.ToString()));

                    image.Source = new FormatConvertedBitmap(bitmapImage, PixelFormats.Gray32Float, null, 0);
                    // Gray32Float has no alpha channel, so the reloaded bitmap serves as an
                    // opacity mask to bring back its transparent areas.
                    image.OpacityMask = new ImageBrush(bitmapImage);
                    image.Opacity = 0.2;
                }
                else
                {
                    ImageSource imageSource = image.Source;

                    // Only a grayscale conversion is unwrapped. Its inner source is the reloaded
                    // bitmap, not the original Source object.
                    if (imageSource is FormatConvertedBitmap)
                    {
                        image.Source = ((FormatConvertedBitmap)imageSource).Source;
                    }

                    image.OpacityMask = null;
                    image.Opacity = 1;
                }
            }
        }

        #endregion
    }
}
