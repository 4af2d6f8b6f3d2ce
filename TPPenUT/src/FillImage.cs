/*
 * Sets the visuals of WPF controls from small integer codes: GetPointImage loads a pointer shape
 * image into an Image, either from a custom file or from a path built from shape and color
 * indices. GetStateImage picks battery and signal bitmaps from embedded resources and turns them
 * into WPF image sources through an in-memory PNG. FillColor paints a Rectangle with a brush
 * chosen by color index. The three methods share no state and can be called in any order.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace TPPenUT
{
    static class FillImage
    {
        /// <summary>
        /// form 5 loads the file at customPath; any other form indexes the two-element tables
        /// below, so only 0 or 1 is valid and other values throw IndexOutOfRangeException.
        /// </summary>
        public static void GetPointImage(Image obj, int color, int form, string customPath, double Opacity)
        {
            // Index 0 picks the Shape A folder and SAC prefix, and index 1 picks the Shape B
            // folder and SBC prefix, so the two tables must stay in step.
            string[] l_sShapeAC = { "Shape A\\Color ", "Shape B\\Color " };
            string[] l_sShapeEF = { "\\SAC", "\\SBC" };
            string l_sPath = "";

            BitmapImage l_aItemSource = new BitmapImage();
            l_aItemSource.BeginInit();
            if (form == 5)
            {
                l_sPath = customPath;
            }
            else
            {
                // color is zero-based but appears one higher in both the folder and file name;
                // e.g. form 0 and color 2 give App.MyImageFolder\formImage\Shape A\Color
                // 3\SAC3_76X76.dat.
                l_sPath = App.MyImageFolder + @"\formImage\" + l_sShapeAC[form] + (color + 1).ToString() + l_sShapeEF[form] + (color+1).ToString() + @"_76X76.dat";
            }
            // UriSource has to be set between BeginInit and EndInit, and new Uri needs an absolute
            // path, so customPath or App.MyImageFolder must be rooted or this line throws.
            l_aItemSource.UriSource = new Uri(l_sPath);
            l_aItemSource.EndInit();
            obj.Source = l_aItemSource;
            obj.Opacity = Opacity;

        }

        public static void GetStateImage(Image btobj, int btlevel, Image rssobj, int rsslevel)
        {
            System.Drawing.Bitmap l_aBitmap;
            // Levels 0 to 3 map to their own battery images; negative values and anything above 3
            // show the unknown image.
            switch (btlevel)
            {
                case 0:
                    l_aBitmap = Properties.Resources.Battery_Empty;
                    break;
                case 1:
                    l_aBitmap = Properties.Resources.Battery_Level_1;
                    break;
                case 2:
                    l_aBitmap = Properties.Resources.Battery_Level_2;
                    break;
                case 3:
                    l_aBitmap = Properties.Resources.Battery_Level_3;
                    break;
                default:
                    l_aBitmap = Properties.Resources.Battery_Unknown;
                    break;
            }

            // A System.Drawing bitmap cannot be assigned to a WPF Image directly, so it is encoded
            // to PNG in memory and the first decoded frame becomes the Source.
            MemoryStream l_aMem = new MemoryStream();
            l_aBitmap.Save(l_aMem, System.Drawing.Imaging.ImageFormat.Png);
            // Each resource read makes a new bitmap; it is no longer needed once saved.
            l_aBitmap.Dispose();
            ImageSource l_aImage = new PngBitmapDecoder(l_aMem, BitmapCreateOptions.None, BitmapCacheOption.Default).Frames[0];
            btobj.Source = l_aImage;

            // The three tests cover every int, so a signal image is always chosen: e.g. -70 gives
            // level 3, -75 and -80 give level 2, and -85 or lower gives level 1.
            if (rsslevel > -75) l_aBitmap = Properties.Resources.Signal_Level_3;
            else if (((-85) < rsslevel && rsslevel <= -75)) l_aBitmap = Properties.Resources.Signal_Level_2;
            else if (rsslevel <= -85) l_aBitmap = Properties.Resources.Signal_Level_1;

            l_aMem = new MemoryStream();
            l_aBitmap.Save(l_aMem, System.Drawing.Imaging.ImageFormat.Png);
            l_aBitmap.Dispose();
            l_aImage = new PngBitmapDecoder(l_aMem, BitmapCreateOptions.None, BitmapCacheOption.Default).Frames[0];
            rssobj.Source = l_aImage;
        }

        public static void FillColor(Rectangle obj, int selectColor)
        {
            SolidColorBrush l_aSolidBrush;

            // Index 0 is red and 1 to 3 are fixed ARGB colors; 4 and any other value share the
            // last brush.
            switch (selectColor)
            {
                case 0:
                    l_aSolidBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    break;
                case 1:
                    l_aSolidBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0xff, 0xf1, 0x00));
                    break;
                case 2:
                    l_aSolidBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0x00, 0x79, 0xe0));
                    break;
                case 3:
                    l_aSolidBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0x00, 0xbc, 0x9d));
                    break;
                case 4:
                default:
                    l_aSolidBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0x80, 0x80, 0x80));
                    break;
            }

            // One brush instance is shared by Fill and Stroke, so the outline always matches the
            // interior.
            obj.Fill = obj.Stroke = l_aSolidBrush;
        }
    }
}
