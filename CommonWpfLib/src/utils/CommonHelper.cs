/*
 * Static helpers for a WPF desktop application that cover many small tasks. They parse layout
 * values from strings, edit Grid rows and columns, and walk logical and visual trees. They also
 * convert images between GDI+ and WPF, format XML, and pick and bind X.509 certificates through a
 * list dialog. Window sizes and positions are saved to and loaded from a "win.xml" file in the
 * application folder. The only mutable shared state is the seed used for random colours; the other
 * members act only on what they are given or on files, stores and dialogs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using CommonLib.util;
using CommonWpfLib.forms;
using System.Windows.Documents;
using System.Printing;
using System.ComponentModel;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using CommonLib;
using Bitmap = System.Drawing.Bitmap;

namespace CommonWpfLib.utils
{
    public static class CommonHelper
    {
        /// <summary>
        /// Marker string returned by verboseDecoration when no known decoration is found;
        /// createDecorationCollection turns it, like any unknown name, into an empty collection.
        /// </summary>
        public const string DECOR_NONE = "none";

        /// <summary>
        /// Enum.Parse is case-sensitive here, so only exact names such as "Top" or "Center" parse;
        /// anything else throws.
        /// </summary>
        public static VerticalAlignment convertVertAl(string s) {
            return (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), s);
        }
        public static HorizontalAlignment convertHorAl(string s) {
            return (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), s);
        }
        /// <summary>
        /// Appends one ListBoxItem per source object, with the object kept in Tag and getContent's
        /// text as Content; existing items are not cleared.
        /// </summary>
        public static void fillListBox(ListBox lb, System.Collections.IList list, Func<object, string> getContent, Action<ListBoxItem> run) {
            // The handler is attached before items are added and passes only the first selected
            // item to run; a selection change that leaves nothing selected is ignored.
            lb.SelectionChanged += (s, e) => {
                if (lb.SelectedItems.Count == 0) return;
                ListBoxItem it = lb.SelectedItems[0] as ListBoxItem;
                run.Invoke(it);
            };
            foreach (object oo in list) {
                ListBoxItem item = new ListBoxItem();
                item.Tag = oo;
                item.Content = getContent(oo);
                lb.Items.Add(item);
            }
        }

        /// <summary>
        /// Commas become spaces before conversion, so "4,2" is read as "4 2", which
        /// ThicknessConverter turns into left/right 4 and top/bottom 2.
        /// </summary>
        public static Thickness convertThickness(string s) {
            ThicknessConverter tc = new ThicknessConverter();
            return (Thickness)tc.ConvertFromString(s.Replace(',', ' '));
        }
        /// <summary>
        /// Accepts the names FontWeightConverter knows, such as "Bold" or "Normal"; other text
        /// throws from the converter.
        /// </summary>
        public static FontWeight convertFontWeight(string s) {
            FontWeightConverter fc = new FontWeightConverter();
            object o1 = fc.ConvertFromString(s);
            return (FontWeight)o1;
        }

        /// <summary>
        /// Joins the texts gathered by getInlinesTexts with sep, e.g. runs "a" and "b" with ", "
        /// give "a, b".
        /// </summary>
        public static string getInlinesTextsOneString(this TextBlock tb, string sep) {
            List<string> ss = getInlinesTexts(tb);
            return string.Join(sep, ss.ToArray());
        }
        /// <summary>
        /// Collects one string per top-level inline: the text of a Run, or for a Span only the text
        /// of its first inline read as a Run.
        /// </summary>
        public static List<string> getInlinesTexts(TextBlock tb) {
            List<string> ss = new List<string>();
            foreach (var x in tb.Inlines) {
                if (x is Run) ss.Add((x as Run).Text);
                else if (x is Span) {
                    Span sp = x as Span;
                    if (sp.Inlines.Count > 0) {
                        string s2 = (sp.Inlines.FirstInline as Run).Text;
                        ss.Add(s2);
                    }
                } else if (x is LineBreak) continue;
                else throw new Exception("Неизвестный инлайн: " + x.GetType().Name);
            }
            return ss;
        }
        /// <summary>
        /// Hands each child to del together with its attached Grid row and column.
        /// </summary>
        static void processChildren(Grid g, Action<UIElement, int, int> del) {
            foreach (UIElement ui in g.Children) {
                del(ui, Grid.GetRow(ui), Grid.GetColumn(ui));
            }
        }
        /// <summary>
        /// Inserts rd at index i and moves every child whose row is i or later down by one, so
        /// inserting at 1 sends a child from row 1 to row 2 and leaves row 0 alone.
        /// </summary>
        public static void addRowInGrid(Grid g, int i, RowDefinition rd) {
            g.RowDefinitions.Insert(i, rd);
            processChildren(g, (ui, r, c) => {
                if (r >= i) {
                    Grid.SetRow(ui, r + 1);
                }
            });
        }

        /// <summary>
        /// Removes the column definition, takes out every child placed in that column, and moves
        /// children to the right one column left; e.g. deleting column 1 of 3 moves a child from
        /// column 2 to 1.
        /// </summary>
        public static List<UIElement> deleteColInGrid(Grid g, int colDeleted) {
            g.ColumnDefinitions.RemoveAt(colDeleted);
            List<UIElement> list = new List<UIElement>();
            // Children are gathered into a list first and removed afterwards, because g.Children
            // cannot be changed while it is being enumerated.
            processChildren(g, (ui, r, c) => {
                if (c == colDeleted) {
                    list.Add(ui);
                }
            });
            foreach (UIElement ui in list)
                g.Children.Remove(ui);
            processChildren(g, (ui, r, c) => {
                if (c > colDeleted) {
                    Grid.SetColumn(ui, c - 1);
                }
            });
            // The removed children are returned so a caller can restore or dispose of them.
            return list;
        }



        /// <summary>
        /// Same steps as deleteColInGrid but for rows: children in row i are removed and returned,
        /// and rows below move up by one.
        /// </summary>
        public static List<UIElement> deleteRowInGrid(Grid g, int i) {
            g.RowDefinitions.RemoveAt(i);
            List<UIElement> list = new List<UIElement>();
            processChildren(g, (ui, r, c) => {
                if (r == i) {
                    list.Add(ui);
                }
            });
            foreach (UIElement ui in list)
                g.Children.Remove(ui);
            processChildren(g, (ui, r, c) => {
                if (r > i) {
                    Grid.SetRow(ui, r - 1);
                }
            });
            return list;
        }

        /// <summary>
        /// Accepts names FontStyleConverter knows, such as "Italic" or "Normal".
        /// </summary>
        public static  FontStyle convertFontStyle(string s)
        {
            FontStyleConverter fc = new FontStyleConverter();
            object o1 = fc.ConvertFromString(s);
            return (FontStyle)o1;
        }

        /// <summary>
        /// Returns the element's Name first, then the names of its logical parents going up; the
        /// walk ends at the first parent that is not a FrameworkElement, because the cast then
        /// yields null.
        /// </summary>
        public static List<string> getParentsNames(FrameworkElement o)
        {
            List<string> ss = new List<string>();
            if (o == null) return ss;
            ss.Add(o.Name);
            if (o.Parent != null) ss.AddRange(getParentsNames(o.Parent as FrameworkElement));
            return ss;
        }
        /// <summary>
        /// Measures a single line of text with a Typeface built from the family name; the brush is
        /// only needed by the FormattedText constructor and does not affect the size.
        /// </summary>
        public static Size getTextSize(string text, FontFamily fFamily, double fSize)
        {
            //инициализация текста
            var ft = new FormattedText(
                text,
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(fFamily.ToString()), //шрифт
                fSize, //размер
                Brushes.Black); //цвет
            return new Size(ft.Width, ft.Height);
        }

        /// <summary>
        /// Shared seed for RandomColor; -1 means not yet set from the clock.
        /// </summary>
        static int seed = -1;

        /// <summary>
        /// Each call builds a new Random from the shared seed and then increments it, so calls
        /// within the same millisecond still get different colours. Each channel is 128 to 255,
        /// giving opaque light colours.
        /// </summary>
        public static Brush RandomColor()
        {
            if (seed == -1) seed = DateTime.Now.Millisecond;
            Random rnd = new Random(seed);
            seed++;
            return new SolidColorBrush(Color.FromArgb(255, (byte)(rnd.Next(128) + 128), (byte)(rnd.Next(128) + 128), (byte)(rnd.Next(128) + 128)));
        }

        /// <summary>
        /// Returns the location name of the first decoration at one of the four known locations, or
        /// "none" for a null or empty collection.
        /// </summary>
        public static string verboseDecoration(System.Windows.TextDecorationCollection coll) {
            string s = DECOR_NONE;
            if (coll != null) {
                foreach (System.Windows.TextDecoration td in coll) {
                    if (td.Location == System.Windows.TextDecorationLocation.Underline) { s = "Underline"; break; };
                    if (td.Location == System.Windows.TextDecorationLocation.Strikethrough) { s = "Strikethrough"; break; }
                    if (td.Location == System.Windows.TextDecorationLocation.Baseline) { s = "Baseline"; break; }
                    if (td.Location == System.Windows.TextDecorationLocation.OverLine) { s = "OverLine"; break; };
                }
            }
            return s;
        }

        /// <summary>
        /// Builds a collection with one decoration at the named location; any other string,
        /// including "none", sets b and returns an empty collection, which mirrors
        /// verboseDecoration.
        /// </summary>
        public static System.Windows.TextDecorationCollection createDecorationCollection(string decorString) {
            System.Windows.TextDecorationCollection coll = new System.Windows.TextDecorationCollection();
            System.Windows.TextDecorationLocation tdl = TextDecorationLocation.Underline;
            bool b = false;
            switch (decorString) {
                case "Underline": tdl = System.Windows.TextDecorationLocation.Underline; break;
                case "Strikethrough": tdl = System.Windows.TextDecorationLocation.Strikethrough; break;
                case "Baseline": tdl = System.Windows.TextDecorationLocation.Baseline; break;
                case "OverLine": tdl = System.Windows.TextDecorationLocation.OverLine; break;
                default: b = true; break;
            }
            System.Windows.TextDecoration dd = new System.Windows.TextDecoration();
            dd.Location = tdl;
            if (!b) coll.Add(dd);
            return coll;
        }

        /// <summary>
        /// These three read the assembly of the main window's type, so
        /// Application.Current.MainWindow must be set before they are called.
        /// </summary>
        public static string ProductNameAndVersion()
        {
            var ass = System.Windows.Application.Current.MainWindow.GetType().Assembly;
            AssemblyName name = ass.GetName();
            return name.Name + " " + name.Version;
        }
        public static string ProductVersion() {
            var ass = System.Windows.Application.Current.MainWindow.GetType().Assembly;
            AssemblyName name = ass.GetName();
            return name.Version.ToString();
        }
        public static string ProductNamePure() {
            var ass = System.Windows.Application.Current.MainWindow.GetType().Assembly;
            AssemblyName name = ass.GetName();
            return name.Name;
        }

        /// <summary>
        /// Serializes each inline on its own with XamlWriter, giving one XAML string per inline in
        /// collection order.
        /// </summary>
        public static List<string> getInlinesXamlArr(System.Windows.Documents.InlineCollection coll)
        {
            List<string> sss = new List<string>();
            foreach (Inline ii in coll) {
                object o = ii.Tag;
                String savedStr = XamlWriter.Save(ii);
                sss.Add(savedStr);
            }
            return sss;
        }

        /// <summary>
        /// Same parsing as convertVertAl, with the same case-sensitive exact-name rule.
        /// </summary>
        public static VerticalAlignment verticalAlignmentParse(string s) {
            return (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), s);
        }
        public static HorizontalAlignment horizontalAlignmentParse(string s) {
            return (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), s);
        }

        /// <summary>
        /// Native Crypt32 function used by bindCertToKeyMedia1 on a certificate handle taken from
        /// the store.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        static extern bool CryptFindCertificateKeyProvInfo(IntPtr crt_context, int flags, IntPtr reserved);


        /// <summary>
        /// Value passed as the flags argument of CryptFindCertificateKeyProvInfo.
        /// </summary>
        public const int CRYPT_FIND_USER_KEYSET_FLAG = 1;


        /// <summary>
        /// Builds a strip with a bottom border and one button; clicking it runs runCert, then
        /// reloads the certificates from the same store and refreshes the open list with the same
        /// headers and widths.
        /// </summary>
        static FrameworkElement getPanelWithCertBinder(StoreName storeNAme1, StoreLocation loc1, WindowSelectListView w1, string[] hdrs, int[] wides) {
            WrapPanel panel = new WrapPanel();
            Button bt = new Button();
            bt.Padding = new Thickness(4, 2, 4, 2);
            bt.Margin = new Thickness(4);
            bt.Content = "Привязка сертификата к ключевому носителю...";
            bt.Click += (s, e) => {
                string thumbp = runCert();
                List<CertInfo> ss = getCerts(storeNAme1, loc1);
                w1.refreshList(ss, hdrs, wides);
            };
            panel.Children.Add(bt);
            return new Border() { BorderThickness = new Thickness(0, 0, 0, 1), BorderBrush = Brushes.Black, Child = panel };
        }

        /// <summary>
        /// Wraps each certificate returned for the store name and location in a CertInfo row
        /// object, keeping the order.
        /// </summary>
        internal static List<CertInfo> getCerts(StoreName storeNAme1, StoreLocation loc1) {
            List<X509Certificate2> ss = CommonLib.util.CommonUtils.getCertificates(storeNAme1, loc1);
            List<CertInfo> res = new List<CertInfo>();
            foreach (X509Certificate2 cert in ss) {
                CertInfo lbi = new CertInfo(cert);
                res.Add(lbi);
            }
            return res;
        }
        /// <summary>
        /// Shows a modal list of the store's certificates with the binder strip on top and returns
        /// the chosen certificate, or null when the dialog is not confirmed.
        /// </summary>
        public static X509Certificate2 SelectCertificate(StoreName storeNAme1, StoreLocation loc1,
            ImageSource icon = null)
        {
            List<CertInfo> list = getCerts(storeNAme1, loc1);
            int r = 150;
            string[] hdrs = "ФИО;Отпечаток;Начало действия;Окончание действия".Split(';');
            // Width list is paired by position with the four headers; the two date columns get
            // 150.
            int[] wides = new int[] { 0, 0, r, r };
            WindowSelectListView w = new WindowSelectListView(list, icon, hdrs, wides);
            FrameworkElement fe = getPanelWithCertBinder(storeNAme1, loc1, w, hdrs, wides);
            w.addExtraTools(fe);
            w.Title = "Выберите сертификат";
           
            bool? res = w.ShowDialog();
            if (res == true) {
                CertInfo cc = w.getResult() as CertInfo;
                return cc.getCert();
            }
            return null;
        }

        /// <summary>
        /// Yes/No question box; only Yes returns true.
        /// </summary>
        public static bool ask(string s) {
            var result = System.Windows.MessageBox.Show(s, "Вопрос", MessageBoxButton.YesNo, MessageBoxImage.Question);
            return result == MessageBoxResult.Yes;
        }
        public static void tell(string s, string tit = "Сообщение") {
            System.Windows.MessageBox.Show(s, tit);
        }

        //вернет Thumbprint сертификата
        public static string runCert() {
            // Returns the thumbprint of the chosen .cer file after binding, or an empty string
            // when the user declines or cancels the file dialog. The thumbprint is returned even
            // if the binding reports failure.
            if (ask("Хотите привязать сертификат к ключевому носителю?")) {
                // загружаем сертификат из файла
                var dialog = new Microsoft.Win32.OpenFileDialog();
                dialog.Filter = "Сертификаты *.cer|*.cer";
                var result = dialog.ShowDialog();
                if (result == true) {
                    X509Certificate2 cert = new X509Certificate2(dialog.FileName);
                    bindCertToKeyMedia1(cert);
                    return cert.Thumbprint;
                }
            }
            return "";
        }
        /// <summary>
        /// Opens the LocalMachine Personal store for writing and looks the certificate up by
        /// thumbprint. If it is missing, asks before adding it, then looks it up again.
        /// </summary>
        static bool bindCertToKeyMedia1(X509Certificate2 cert) {
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            // проверяем, сертификат в хранилище?
            X509Certificate2Collection findCert =
              store.Certificates.Find(X509FindType.FindByThumbprint,
                                      cert.Thumbprint, false);
            // Starts as the file-loaded certificate and is replaced by the store's copy in both
            // branches, so the native call below gets the handle of the certificate held in the
            // store.
            X509Certificate2 cert1 = cert;
            if (findCert.Count == 0) {

                // Declining closes the store and returns false without binding.
                if (!ask("Предположительно, сертификат отсутствует в хранилище Личные - установить его туда (иначе невозможно осуществить привязку)?")) {
                    store.Close();
                    return false;
                }
                // записываем сертификат в хранилище
                store.Add(cert);
                // выполняем проверку
                findCert = store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false);
                if (findCert.Count == 0) {
                    tell("Сертификат не найден в хранилище Личные даже после установки!");
                    return false;
                }
                cert1 = findCert[0];
            }
            else {
                cert1 = findCert[0];
            }
            // The working directory is captured before the native call so it can be put back right
            // after it.
            var currentDir = Directory.GetCurrentDirectory();
            // выполняем привязку сертификата к носителю
            var result = CryptFindCertificateKeyProvInfo(cert1.Handle, CRYPT_FIND_USER_KEYSET_FLAG,
                                       IntPtr.Zero);
            // возвращаем рабочую директорию
            Directory.SetCurrentDirectory(currentDir);
            store.Close();
            // The success message is shown only when the native call returns true; the same value
            // is returned.
            if (result == true) CommonHelper.tell("Сертификат успешно привязан.");
            return result;
        }

        /// <summary>
        /// Replaces dst's inlines with copies of src's. Each inline goes through XamlWriter and
        /// XamlReader, because an Inline can belong to only one collection and adding the original
        /// would fail.
        /// </summary>
        public static void CopyInlines(TextBlock src, TextBlock dst)
        {
            var list = new List<Inline>();
            dst.Inlines.Clear();
            Inline ii;
            foreach (Inline i in src.Inlines) {
                ii = i as Inline;
                list.Add(ii);
            }
            foreach (Inline i in list) {
                ii = i as Inline;
                dst.Inlines.Add(getInlineFromXaml(XamlWriter.Save(ii)));
            }
        }
        
        /// <summary>
        /// Parses XAML that must describe an Inline; any other root type makes the cast throw.
        /// </summary>
        public static Inline getInlineFromXaml(string txt)
        {
            return (Inline)GetObjectFromXaml(txt);
        }
        /// <summary>
        /// Parses a XAML string into its object tree. A parse error becomes a short generic
        /// exception, and any other error becomes one that carries the full original exception
        /// text.
        /// </summary>
        public static object GetObjectFromXaml(string xaml)
        {
            try {
                StringReader stringReader = new StringReader(xaml);
                XmlReader xmlReader = XmlReader.Create(stringReader);
                return XamlReader.Load(xmlReader);
            }
            catch (XamlParseException) {
                throw new Exception("ошибка парсинга XAML");
            }
             catch (Exception e1)
            {
                throw new Exception("ошибка в GetObjectFromXaml: " + Environment.NewLine + e1.ToString());
            }
        }

        /// <summary>
        /// Width comes from the full primary screen, while height comes from the work area, so the
        /// taskbar height is left free.
        /// </summary>
        public static void SetFullscreenWindowSize(System.Windows.Window w)
        {
            w.Width = System.Windows.SystemParameters.PrimaryScreenWidth;
            w.Height = System.Windows.SystemParameters.WorkArea.Height;
        }

        //s - для ресурса 
        //w - для вызывающего типа
        public static Image getImageFromRes(string s, FrameworkElement w)
        {
            return getImageFromRes(s, w.GetType());
        }

        public static Uri getUri(string s, Type type)
        {
            string s1 = Path.GetFileNameWithoutExtension(type.Assembly.CodeBase);
            string s2 = "pack://application:,,,/" + s;
            s2 = "pack://application:,,,/" + s1 + ";component/" + s;
            return new Uri(s2, UriKind.RelativeOrAbsolute);
        }
        public static ImageBrush getImageBrushFromBitmap(Bitmap bitmap)
        {
            var myBitmap = getBitmapSourceFromBitmap(bitmap);
            return new ImageBrush(myBitmap);
        }
        /// <summary>
        /// Re-encodes the GDI+ bitmap as PNG in memory and decodes it into a BitmapImage; OnLoad
        /// makes decoding finish at EndInit, so the stream can be disposed when the using block
        /// ends.
        /// </summary>
        public static BitmapSource getBitmapSourceFromBitmap(Bitmap bitmap)
        {
            using (MemoryStream memory = new MemoryStream()){
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                memory.Position = 0;
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                return bitmapImage;
            }
        }
        /// <summary>
        /// Creates a 32-bit premultiplied GDI+ bitmap of the same pixel size, locks it for writing
        /// and copies all pixels into its buffer.
        /// </summary>
        public static System.Drawing.Bitmap GetBitmapFromBitmapSource(BitmapSource source)
        {
            var dest = new System.Drawing.Bitmap
                                        (source.PixelWidth, source.PixelHeight,
                                         System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            var bitmapData = dest.LockBits(new System.Drawing.Rectangle(
                                             System.Drawing.Point.Empty, dest.Size),
                                             System.Drawing.Imaging.ImageLockMode.WriteOnly,
                                             System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            // Int32Rect.Empty copies the whole image into a buffer of Height × Stride bytes. Bytes
            // are copied without format conversion, so the source should already be 32 bits per
            // pixel in premultiplied BGRA order (Pbgra32).
            source.CopyPixels(Int32Rect.Empty, bitmapData.Scan0,
                              (bitmapData.Height) * bitmapData.Stride,
                              bitmapData.Stride);

            dest.UnlockBits(bitmapData);
            return dest;
        }

        /// <summary>
        /// Loads an image from the resources of type's assembly through the pack URI from getUri.
        /// </summary>
        public static BitmapImage getBitmapImage(string s, Type type)
        {
            Uri uri = CommonHelper.getUri(s, type);
            return new BitmapImage(uri);
        }

        /// <summary>
        /// Wraps the image in an Image control sized to the bitmap's Width and Height in
        /// device-independent units, scaled uniformly.
        /// </summary>
        public static Image getImageFromBitmapImage(BitmapImage bim2)
        {
            return new Image
            {
                Width = bim2.Width,
                Height = bim2.Height,
                Stretch = Stretch.Uniform,
                Source = bim2
            };
        }

        /// <summary>
        /// Combines getBitmapImage and getImageFromBitmapImage: a resource path becomes a ready
        /// Image control.
        /// </summary>
        public static Image getImageFromRes(string s, Type type) {
            BitmapImage bim2 = getBitmapImage(s, type);
            return getImageFromBitmapImage(bim2);
        }

        /// <summary>
        /// Scales both dimensions by koef; e.g. 0.9 on a 1920-pixel-wide screen gives a width of
        /// 1728. Height uses the work area rather than the whole screen.
        /// </summary>
        public static void SetAlmostFullscreenWindowSize(this Window w, double koef)
        {
            w.Width = System.Windows.SystemParameters.PrimaryScreenWidth*koef;
            w.Height = System.Windows.SystemParameters.WorkArea.Height*koef;
        }
        /// <summary>
        /// Calls the overload above with a factor of 0.9.
        /// </summary>
        public static void SetAlmostFullscreenWindowSize(this Window w)
        {
            SetAlmostFullscreenWindowSize(w, 0.9);
        }

        public static void SetHeightInPercentOfScreenSize(Window w, double rate)
        {
            w.Height = System.Windows.SystemParameters.WorkArea.Height * rate;
        }

        //обойти всех родителей
        public static void processParents(object o, Action<object> act)
        {
            // Applies act to the object itself first and then to each logical parent in turn, up
            // to the root.
            var list = getParentalsChain(o, true);
            foreach (var o1 in list)
                act(o1);
        }

        /// <summary>
        /// Returns the top of the logical parent chain when it is a Window, including ui itself
        /// when ui is a Window; otherwise falls back to the application's main window.
        /// </summary>
        public static Window getParentalWindow(this object ui)
        {
            var list = getParentalsChain(ui, true);
            if (list.Count == 0) return Application.Current.MainWindow;
            var lastt = list.Last();
            if (lastt is Window) return lastt as Window;
            return Application.Current.MainWindow;
        }

        /// <summary>
        /// Follows the logical Parent property of FrameworkElement and FrameworkContentElement
        /// objects until it is null. The list runs from nearest to farthest and starts with ui
        /// itself only when includeThis is set.
        /// </summary>
        public static List<object> getParentalsChain(this object ui, bool includeThis = false)
        {
            FrameworkElement fe = ui as FrameworkElement;
            FrameworkContentElement fce = ui as FrameworkContentElement;
            List<object> list = new List<object>();
            if (includeThis ) list.Add(ui);
            object parent;
            // Content elements such as inlines keep their parent in
            // FrameworkContentElement.Parent, so the two kinds of element are read differently.
            if (ui is FrameworkContentElement) {
                parent = (ui as FrameworkContentElement).Parent;
            }
            else {
                parent = (ui as FrameworkElement).Parent;
            }
            while (parent != null) {
                list.Add(parent);
                if (parent is FrameworkContentElement) {
                    parent = (parent as FrameworkContentElement).Parent;
                }
                else {
                    parent = (parent as FrameworkElement).Parent;
                }
            }
            return list;
        }

        /// <summary>
        /// Uses the work-area width, unlike the fullscreen helpers, which use the primary screen
        /// width.
        /// </summary>
        public static void SetWidthInPercentOfScreenSize(Window w, double rate)
        {
            w.Width = System.Windows.SystemParameters.WorkArea.Width * rate;
        }

        /// <summary>
        /// Replaces the box text with its indented form; blank text becomes null, and XML that
        /// fails to parse is left as it was after an error message.
        /// </summary>
        public static void FormatXmlInTextbox(TextBox tb, char? indent = null)
        {
            tb.Text = CommonHelper.FormatXml(tb.Text, indent);
        }

        public static void processAllChild(UIElement paa, Action<UIElement> act, bool includeParent = false)
        {
            processAllChild<UIElement>(paa, act, includeParent);
        }

        /// <summary>
        /// Gathers descendants with getAllChild and calls act on those whose runtime type is T or
        /// derives from it, in the order the list was built.
        /// </summary>
        public static void processAllChild<T>(UIElement paa, Action<T> act, bool includeParent = false)
        {
            List<UIElement> list = getAllChild(paa, includeParent);
            for (int i = 0; i < list.Count; i++) {
                if (list[i].GetType().IsSubclassOf(typeof(T)) || list[i].GetType() == typeof(T)) {
                    act((T)(object)list[i]);
                }
            }
        }

        /// <summary>
        /// Builds a list of nested elements, handling Panel children, Border.Child, ItemsControl
        /// items and ContentControl content, with the parent itself added last when includeParent
        /// is set.
        /// </summary>
        public static List<UIElement> getAllChild(this UIElement paa, bool includeParent = false)
        {
            List<UIElement> list = new List<UIElement>();
            if (paa == null) return list;
            if (paa is Panel) {
                Panel panel = paa as Panel;
                foreach (UIElement child in panel.Children) {
                    list.Add(child);
                    // A panel child is recorded and then searched further only when it can hold
                    // children of its own.
                    if (child is Panel || child is Border || child is ItemsControl || child is ContentControl) {
                        list.AddRange(getAllChild(child, false));
                    }
                }
            }
            else if (paa is Border && (paa as Border).Child != null) {
                Border border = paa as Border;
                list.Add(border.Child);
                if (border.Child is Panel || border.Child is Border || border.Child is ItemsControl || border.Child is ContentControl) {
                    list.AddRange(getAllChild(border.Child, false));
                }
            }
            else if (paa is ItemsControl) {
                ItemsControl ic = paa as ItemsControl;
                // For an items control, only what lies beneath each UIElement item is added; data
                // items that are not UIElements are skipped.
                for (int i = 0; i < ic.Items.Count; i++) {
                    UIElement item = ic.Items[i] as UIElement;
                    if (item != null) list.AddRange(getAllChild(item, false));
                }
            }
            else if (paa is ContentControl) {
                UIElement content = (paa as ContentControl).Content as UIElement;
                // Content is added together with its own descendants; null or non-UIElement
                // content adds nothing.
                list.AddRange(getAllChild(content, true));
            }
            if (includeParent) list.Add(paa);
            return list;
        }

        /// <summary>
        /// Serializes the object to XAML indented with tabs.
        /// </summary>
        public static string getXamlFromElement(this object ui)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "\t";
            StringBuilder sb = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(sb, settings);
            XamlWriter.Save(ui, writer);
            return sb.ToString();
        }

        //indent - допустим '\t'
        public static string FormatXml(string s, char? indent = null)
        {
            // Blank or whitespace input returns null.
            if (string.IsNullOrWhiteSpace(s)) return null;
            try {
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(s);

                StringBuilder sb = new StringBuilder();
                TextWriter tr = new StringWriter(sb);
                XmlTextWriter tx = new XmlTextWriter(tr);

                // Without an indent argument XmlTextWriter keeps its default indenting of spaces;
                // with one, that character replaces the space.
                tx.Formatting = System.Xml.Formatting.Indented;
                if(indent!=null) tx.IndentChar = (char)indent;
                xd.Save(tx);
                tx.Close();
                // Output through a StringWriter starts with a UTF-16 declaration of 39 characters
                // plus a CR LF line break, so the first 41 characters are cut off and only the
                // formatted elements remain.
                var s1 = "<?xml version=\"1.0\" encoding=\"utf-16\"?>";
                return sb.ToString().Substring(s1.Length+2);
            }
            catch (Exception ex) {
                DialogWpf.Tell("Ошибка форматирования XML: " + ex.Message);
                // On any failure an error box is shown and the input is returned unchanged.
                return s;
            }
        }

        /// <summary>
        /// Shows the formatted XML in a plain text window; blank input shows an empty box.
        /// </summary>
        public static void showTextInWindowWithFormatXml(string s)
        {
            CommonHelper.showTextInWindow(CommonHelper.FormatXml(s));
        }
        public static void showXaml(string xamlNonForm) {
            FormShowXaml fs = new FormShowXaml(xamlNonForm);
            fs.ShowDialog();
        }

        public static void showXaml(object o) {
            FormShowXaml fs = new FormShowXaml(o);
            fs.ShowDialog();
        }
        public static void showXaml(FrameworkElement fe) {
            FormShowXaml fs = new FormShowXaml(fe);
            fs.ShowDialog();
        }
        

        /// <summary>
        /// Opens a modal, centred window holding a scrollable text box with s, in font size 14.
        /// </summary>
        public static void showTextInWindow(string s)
        {
            Window w = new Window();
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            TextBox tb = new TextBox();
            tb.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            tb.Text = s;
            tb.FontSize = 14;
            w.Content = tb;
            w.ShowDialog();
        }

        /// <summary>
        /// Stretch and any other value not listed map to Left.
        /// </summary>
        public static TextAlignment getTextFromHorizonAlign(HorizontalAlignment ta)
        {
            switch(ta)
            {
                case HorizontalAlignment.Left:
                    return TextAlignment.Left;
                case HorizontalAlignment.Right:
                     return TextAlignment.Right;
                case HorizontalAlignment.Center:
                    return TextAlignment.Center;
                default: return TextAlignment.Left;
            }
        }
        /// <summary>
        /// Justify and any other value not listed map to Left.
        /// </summary>
        internal static HorizontalAlignment getHorizonFromTextAlign(TextAlignment ta)
        {
            switch(ta)
            {
                case TextAlignment.Left:
                    return HorizontalAlignment.Left;
                case TextAlignment.Right:
                     return HorizontalAlignment.Right;
                case TextAlignment.Center:
                    return HorizontalAlignment.Center;
                default: return HorizontalAlignment.Left;
            }
        }
        
        /// <summary>
        /// PNG round trip like getBitmapSourceFromBitmap, but decoded with the pixel format kept,
        /// and returned as a WriteableBitmap copy. A null bitmap throws, while any error during the
        /// conversion returns null.
        /// </summary>
        public static BitmapSource CreateBitmapSourceFromBitmap(Bitmap bitmap)
        {
            if (bitmap == null)
                throw new ArgumentNullException("bitmap");
            using (var stream = new MemoryStream())
            {
                try {
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);

                    stream.Seek(0, SeekOrigin.Begin);
                    BitmapDecoder bitmapDecoder = BitmapDecoder.Create(
                        stream,
                        BitmapCreateOptions.PreservePixelFormat,
                        BitmapCacheOption.OnLoad);
                    // Single() requires the decoded PNG to have exactly one frame; otherwise the
                    // exception is caught and null is returned.
                    BitmapSource bitmapSource = bitmapDecoder.Frames.Single();
                    string iii = bitmapSource.GetType().Name;
                    return new WriteableBitmap(bitmapSource);
                }
                catch (Exception) {
                    return null;
                }
            }
        }
        /// <summary>
        /// Orders elements by their attached Grid column.
        /// </summary>
        private static int columnComparer(UIElement u1, UIElement u2) {
            int cc1 = Grid.GetColumn(u1);
            int cc2 = Grid.GetColumn(u2);
            return cc1.CompareTo(cc2);
        }

        /// <summary>
        /// Sorts the given list in place and returns the same instance. The sort is not stable, so
        /// cells sharing a column may come out in any order.
        /// </summary>
        public static List<UIElement> getCellsSorted(List<UIElement> listOfCellsInRow) {
            listOfCellsInRow.Sort(columnComparer);
            return listOfCellsInRow;
        }

        /// <summary>
        /// Builds a row map whose keys are added in ascending row order, each row's cells sorted by
        /// column. Rows that hold no children are not included; an empty grid gives an empty map.
        /// </summary>
        public static Dictionary<int, List<UIElement>> getMapOfRowsSorted(Grid g) {
            Dictionary<int, List<UIElement>> dd = getMapOfRows(g);
            Dictionary<int, List<UIElement>> dd2 = new Dictionary<int, List<UIElement>>();
            int maxRow = dd.Count == 0 ? -1 : dd.Keys.Max();
            for (int i = 0; i <= maxRow; i++) {
                if (!dd.ContainsKey(i)) continue;
                List<UIElement> val = getCellsSorted(dd[i]);
                dd2.Add(i, val);
            }
            return dd2;
        }

        /// <summary>
        /// Groups the grid's children by their attached row in child order; e.g. children at rows
        /// 0, 2, 0 give {0: [first, third], 2: [second]}.
        /// </summary>
        public static Dictionary<int, List<UIElement>> getMapOfRows(Grid g) {
            Dictionary<int, List<UIElement>> dd = new Dictionary<int, List<UIElement>>();
            int r;
            foreach (UIElement u in g.Children) {
                r = Grid.GetRow(u);
                if (dd.ContainsKey(r)) {
                    dd[r].Add(u);
                }
                else {
                    List<UIElement> ll;
                    ll = new List<UIElement>();
                    ll.Add(u);
                    dd.Add(r, ll);
                }
            }
            return dd;
        }

        //учитывая наследственность типов
        //вернет null, если не будет найдено.
        public static FrameworkElement getFirstParentByType(this UIElement ui, Type t)
        {
            List<object> target = getParentalsChain(ui, false);
            return getFirstParentByType(ui, t, target);
        }

        /// <summary>
        /// Returns the first object in list1 whose type is t or derives from t; ui is not used. A
        /// match that is not a FrameworkElement comes back as null through the as cast.
        /// </summary>
        public static FrameworkElement getFirstParentByType(this UIElement ui, Type t, List<Object> list1)
        {
            List<object> target = list1.ToList();
            // ищем тип t и наследников типа t
            foreach (object o1 in target) {
                if (o1.GetType() == t || o1.GetType().IsSubclassOf(t)) return o1 as FrameworkElement;
            }
            return null;
        }

        //запустить диспетчер - чтобы дать пройти в очереди всем сообщениям
        public static void runDispatcher(Dispatcher Dispatcher1)
        {
            // Invoke is synchronous and runs at Background priority, below rendering and input, so
            // it returns only after the dispatcher has handled queued work of higher priority.
            Dispatcher1.Invoke(DispatcherPriority.Background, new System.Threading.ThreadStart( () => { }));
        }

        /// <summary>
        /// Returns a TextBlock holding one Hyperlink with text p; the click handler is attached
        /// only when one is given.
        /// </summary>
        public static TextBlock getHyper(string p, RoutedEventHandler handler) {
            TextBlock tb = new TextBlock();
            Hyperlink hh = new Hyperlink();

            if (handler != null) hh.Click += handler;
            Run rr = new Run(p);
            hh.Inlines.Add(rr);
            tb.Inlines.Add(hh);
            return tb;
        }

        /// <summary>
        /// Lists the type names of all FrameworkElement descendants in the logical tree, one per
        /// line, and shows them in a message box when there are any; an exception is shown as text
        /// instead.
        /// </summary>
        public static void getChildren2(UIElement gridProductDetails) {
            try {
                StringBuilder ss = new StringBuilder();
                GetErrors(ss, gridProductDetails);
                string s = ss.ToString();
                if (s!="") System.Windows.MessageBox.Show(s);
            }
            catch (Exception e1) {
                System.Windows.MessageBox.Show(e1.ToString());
            }
        }
        

        /// <summary>
        /// Depth-first walk of the logical tree. A child that is not a FrameworkElement is skipped
        /// together with everything under it.
        /// </summary>
        static void GetErrors(StringBuilder sb, DependencyObject obj) {
            System.Collections.IEnumerable ff = LogicalTreeHelper.GetChildren(obj);
            foreach (var qq in ff) {
                FrameworkElement f = qq  as FrameworkElement;
                if (f == null) continue;
                sb.AppendLine(f.GetType().Name);
                GetErrors(sb, f);
            }
        }

        /// <summary>
        /// Finds the logical parent of either kind of object. For content elements it asks
        /// ContentOperations first and falls back to FrameworkContentElement.Parent.
        /// </summary>
        public static DependencyObject GetParent(DependencyObject obj) {
            if (obj == null) return null;
            ContentElement contentElement = obj as ContentElement;
            if (contentElement != null) {
                DependencyObject parent1 = ContentOperations.GetParent(contentElement);
                if (parent1 != null)
                    return parent1;
                FrameworkContentElement frameworkContentElement = contentElement as FrameworkContentElement;
                return frameworkContentElement != null ? frameworkContentElement.Parent : null;
            }
            return LogicalTreeHelper.GetParent(obj);
        }

        //находит и родителей, и родителей родителей
        private static void FindAncestors(List<DependencyObject> list, DependencyObject obj)
        {
            // Each step appends the parent of the current object, so the last item appended is
            // always the null that ends the loop.
            while (obj != null)
            {
                 obj = GetParent(obj);
                list.Add(obj);
            }
        }

       


        /// <summary>
        /// Returns the nearest ancestor, excluding d itself, whose type is t or derives from t; the
        /// test is the same as in getAncestor.
        /// </summary>
        public static DependencyObject getAncestorByType(Type t, DependencyObject d)
        {
            List<DependencyObject> ee = getAncestors(d);
            foreach (var e1 in ee)
            {
                if (e1 == null) continue;
                if (e1.GetType().IsSubclassOf(t) || e1.GetType().Equals(t))
                {
                    return e1;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the nearest ancestor whose runtime type implements interface t, directly or
        /// through a base type.
        /// </summary>
        public static DependencyObject getAncestorByInterface(Type t, DependencyObject d) {
            List<DependencyObject> ee = getAncestors(d);
            foreach (var e1 in ee) {
                if (e1 == null) continue;
                Type[] types = e1.GetType().GetInterfaces();
                if (types.Contains(t )) {
                    return e1;
                }
            }
            return null;
        }
        public static DependencyObject getAncestor(Type t, DependencyObject d)
        {
            List<DependencyObject> ee = getAncestors(d);
            foreach (var e1 in ee)
            {
                if (e1 == null) continue;
                if (e1.GetType().IsSubclassOf(t) || e1.GetType() == t)
                {
                    return e1;
                }
            }
            return null;
        }

        /// <summary>
        /// Ancestors of obj from nearest to farthest, not including obj; a null obj gives an empty
        /// list.
        /// </summary>
        public static List<DependencyObject> getAncestors(DependencyObject obj) {
            List<DependencyObject> list = new List<DependencyObject>();
            FindAncestors(list, obj);
            // избавиться от null на конце ( мы его положили в FindAncestors как признак последнего родителя
            if (list.Count > 0 && list.Last() == null) {
                list.Remove(list.Last());
            }
            return list;
        }

        /// <summary>
        /// The owner is the window that logically contains uiOwner, or the main window when none is
        /// found.
        /// </summary>
        public static void setOwnerWin(System.Windows.Window w, UIElement uiOwner) {
            w.Owner = CommonHelper.getParentalWindow(uiOwner);
        }
        /// <summary>
        /// The owner is set before the saved position is applied.
        /// </summary>
        public static void setOwnerAndLoadPosition(System.Windows.Window w, UIElement uiOwner) {
            setOwnerWin(w, uiOwner);
            CommonHelper.setLoadPosition(w);
        }
        /// <summary>
        /// Looks in win.xml for an item named after the window's type and applies its x, y, w and
        /// h, switching the start location to Manual. Missing files or entries leave the window
        /// unchanged, and every error is swallowed.
        /// </summary>
        public static void setLoadPosition(Window w) {
            try {
                string path = getPathToWins();
                if (!File.Exists(path)) return;
                XmlDocument xd = new XmlDocument();
                xd.Load(path);
                string ww = w.GetType().Name;
                string list = string.Format("item[@name='{0}']", ww);
                var item = xd.DocumentElement.SelectSingleNode(list);
                if (item != null) {
                    w.WindowStartupLocation = WindowStartupLocation.Manual;
                    // Commas are changed to dots and the value is parsed with the invariant
                    // culture, so a value saved as "12,5" under a comma-decimal culture reads back
                    // as 12.5. If a later attribute fails, the earlier ones stay applied.
                    w.Left = double.Parse(item.Attributes["x"].Value.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                    w.Top = double.Parse(item.Attributes["y"].Value.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                    w.Width = double.Parse(item.Attributes["w"].Value.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                    w.Height = double.Parse(item.Attributes["h"].Value.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);

                    xd.Save(path);
                }
            }
            catch (Exception) {
            }

        }

        /// <summary>
        /// Settings file kept next to the application's executable.
        /// </summary>
        private static string getPathToWins() {
            string applicationFolder = AppDomain.CurrentDomain.BaseDirectory;
            return Path.Combine(applicationFolder, "win.xml");
        }


        /// <summary>
        /// Stores the window's bounds under its type name, so every window of the same class shares
        /// one entry. Values are written with the current culture's number format, and errors are
        /// ignored.
        /// </summary>
        public static void saveWinPosition(Window w) {
            try {
                string path = getPathToWins();

                // Three cases: update an existing item, append a new item to an existing file, or
                // create a new file with a root holding one item.
                if (File.Exists(path)) {
                    XmlDocument xd = new XmlDocument();
                    xd.Load(path);
                    string ww = w.GetType().Name;
                    string list = string.Format("item[@name='{0}']", ww);
                    var item = xd.DocumentElement.SelectSingleNode(list);

                    if (item != null) {
                        item.Attributes["x"].Value =w.Left.ToString();
                        item.Attributes["y"].Value =w.Top.ToString();
                        item.Attributes["w"].Value =w.Width.ToString();
                        item.Attributes["h"].Value =w.Height.ToString();
                        xd.Save(path);
                   }
                    else {
                        var at = xd.CreateElement("item");
                        addAtrib(xd, at, "name", w.GetType().Name);
                        addAtrib(xd, at, "x", w.Left.ToString());
                        addAtrib(xd, at, "y", w.Top.ToString());
                        addAtrib(xd, at, "w", w.Width.ToString());
                        addAtrib(xd, at, "h", w.Height.ToString());

                        xd.DocumentElement.AppendChild(at);
                        xd.Save(path);
                    }
                
                }
                else {
                    XDocument xd2 = new XDocument(
                     new XElement("root",
                     new XElement("item",
                     new XAttribute("name", w.GetType().Name),
                     new XAttribute("x", w.Left.ToString()),
                     new XAttribute("y", w.Top.ToString()),
                     new XAttribute("w", w.Width.ToString()),
                     new XAttribute("h", w.Height.ToString()))));

                    xd2.Save(path);
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Creates an attribute named p1 with value p2 and appends it to element e.
        /// </summary>
        private static void addAtrib(XmlDocument d, XmlElement e, string p1, string p2) {
            XmlAttribute at = d.CreateAttribute(p1);
            at.Value = p2;
            e.Attributes.Append(at);
        }

        /// <summary>
        /// Walks up the visual tree from sender and returns the nearest DataGridRow; a sender that
        /// is not a Visual, or has no row above it, gives null.
        /// </summary>
        public static DataGridRow getDataGridRow(object sender) {
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual) {
                if (visual is DataGridRow) {
                    return (DataGridRow)visual;
                }
            }
            return null;
        }
        /// <summary>
        /// Same upward search as getDataGridRow, returning the row's bound item instead of the row.
        /// </summary>
        public static object getDataGridRowItem(object sender) {
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual) {
                if (visual is DataGridRow) {
                    var row = (DataGridRow)visual;
                    return row.Item;
                }
            }
            return null;
        }

        /// <summary>
        /// All UIElement descendants in the logical tree, in depth-first pre-order.
        /// </summary>
        public static List<DependencyObject> getChildren3(this DependencyObject obj) {
            List<DependencyObject> dd = new List<DependencyObject>();
            goThruChildren(dd, obj);
            return dd;
        }


        /// <summary>
        /// The list is built in full before act runs, so act can change the tree without disturbing
        /// the walk.
        /// </summary>
        public static void processChildren3(DependencyObject obj, Action<DependencyObject> act) {
            List<DependencyObject> dd = getChildren3(obj);
            for (int i = 0; i < dd.Count; i++) {
                 act(dd[i]);
            }
        }

        /// <summary>
        /// A child that is not a UIElement is skipped together with its subtree.
        /// </summary>
        static void goThruChildren(List<DependencyObject> sb, DependencyObject obj) {
            System.Collections.IEnumerable ff = LogicalTreeHelper.GetChildren(obj);
            foreach (var qq in ff) {
                UIElement f = qq as UIElement;
                if (f == null) continue;
                sb.Add(f);
                goThruChildren(sb, f);
            }
        }

        




        /// <summary>
        /// Decodes image bytes into a BitmapImage. OnLoad finishes decoding before the stream is
        /// disposed, and Freeze makes the result readable from any thread.
        /// </summary>
        public static BitmapImage getBitmapSourceFromByteArray(byte[] imageData) {
            BitmapImage biPicture = new BitmapImage();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(imageData)) {
                ms.Position = 0;
                biPicture.BeginInit();
                biPicture.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                biPicture.CacheOption = BitmapCacheOption.OnLoad;
                biPicture.UriSource = null;
                biPicture.StreamSource = ms;
                biPicture.EndInit();
            }
            biPicture.Freeze();
            return biPicture;
        }
        /// <summary>
        /// Loads this library's resource dictionary on every call and returns the entry for key s
        /// as a Geometry, or null if the key is missing or holds something else.
        /// </summary>
        public static Geometry getGeom(string s) {
            ResourceDictionary resourceDictionary = (ResourceDictionary)Application.LoadComponent(
                new Uri("/CommonWpfLib;component/resdic/dic1.xaml", UriKind.Relative));
            var o = resourceDictionary[s];
            return o as Geometry;
        }
        /// <summary>
        /// True when the element is shown inside a visual designer rather than at run time.
        /// </summary>
        public static bool isDesignMode(DependencyObject d) {
            return System.ComponentModel.DesignerProperties.GetIsInDesignMode(d);
        }

        public static void openInNotepad(String s) {
            TextUtils.openInNotepad(s);
        }
         
        /// <summary>
        /// Row object for the certificate list: keeps the certificate and copies display values
        /// from it when constructed.
        /// </summary>
        internal class CertInfo {
            internal X509Certificate2 cert1;
            public string Fio { get; set; }
            public string Thumbprint { get; set; }
            public DateTime NotBefore { get; set; }
            public DateTime NotAfter { get; set; }

            public X509Certificate2 getCert() {
                return cert1;
            }

            public CertInfo(X509Certificate2 cert) {
                cert1 = cert;
                // The subject string is split into parts by ASN1Parser, and getName picks the
                // value stored in Fio.
                Dictionary<string, string> d = ASN1Parser.parse(cert.Subject);
                string fio = ASN1Parser.getName(d);
                Fio = fio;
                Thumbprint = cert.Thumbprint;
                NotBefore = cert.NotBefore;
                NotAfter = cert.NotAfter;
            }
        }

        class CertItem {
            public string name { get; set; }
            public X509Certificate2 cert { get; set; }
        }
    }
}
