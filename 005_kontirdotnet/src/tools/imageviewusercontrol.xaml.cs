/*
 * Displays a bitmap that can be zoomed with a slider, and sizes the element p0 so the scaled image
 * fits inside it. The constructor gives image1 a transform group with a scale first and a
 * translation second, and later code finds them by that order and by type. ImageLoad reads the
 * file fully into memory and sets it only if no image is shown yet, then resizes p0 from the
 * stored original size. Slider changes rescale the image and resize p0 again, and unloading the
 * control clears the source.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace kontirdotnet.tools
{
    /// <summary>
    /// Interaction logic for imageviewusercontrol.xaml
    /// </summary>
    public partial class imageviewusercontrol : UserControl
    {


        private double origw = 0;

        private double origh = 0;



        public imageviewusercontrol()
        {
            InitializeComponent();

            TransformGroup tg = new TransformGroup();

            ScaleTransform sf = new ScaleTransform(); //nagyítás


            tg.Children.Add(sf);

            TranslateTransform tf = new TranslateTransform(); //elcsúsztatás

            tg.Children.Add(tf);

            image1.RenderTransform = tg;

        }


        public void ImageLoad(string fname)
        {

            if (File.Exists(fname))
            {
                BitmapImage bi = new BitmapImage();

                bi.BeginInit();
                bi.UriSource = new Uri(fname, UriKind.Absolute);
                // OnLoad reads the whole file during EndInit, so the file is not kept open after
                // loading.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.EndInit();

                Image im = new Image();
                im.Source = bi;
                im.Stretch = Stretch.Uniform;

                // A second call while an image is shown leaves the first image in place.
                if (image1.Source == null)
                {
                    image1.Source = bi;
                    origw = bi.Width;
                    origh = bi.Height;
                    Scrollbarsegit();
                }


                bi.Freeze();

            }

        }



        public void ImageFree()
        {
            image1.Source = null;
        }


        private void Scrollbarsegit()
        {

            var tg = (TransformGroup)image1.RenderTransform;
            var sf = (ScaleTransform)tg.Children[0];


            int scrolldist = 0;

            var tt = (TranslateTransform)((TransformGroup)image1.RenderTransform).Children.First(tr => tr is TranslateTransform);

            //kinagyított
            p0.Width = origw * sf.ScaleX + Math.Abs(tt.X) + scrolldist;
            // For example, a 400 by 300 image at scale 2 with no translation gives p0 a size of
            // 800 by 600.
            p0.Height = origh * sf.ScaleY + Math.Abs(tt.Y) + scrolldist;

        }


        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider can raise ValueChanged while the XAML is still being initialized, before
            // image1 exists.
            if (image1 != null)
            {
                var tg = (TransformGroup)image1.RenderTransform;
                var sf = (ScaleTransform)tg.Children[0];
                double val = e.NewValue;
                sf.ScaleX = val;
                sf.ScaleY = val;

                Scrollbarsegit();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ImageFree();
        }
    }
}
