/*
 * Message window that shows either plain text or a TextBlock built by the caller, grows for long
 * messages, and can copy its text or current size to the clipboard. The simpleText flag, set in
 * the constructor, tells the copy code where the text lives. The static Show overloads open it
 * modally over an owner window with an optional size scale.
 */
using CommonWpfLib.utils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace CommonWpfLib.forms
{
    /// <summary>
    /// Логика взаимодействия для MessageBox1.xaml
    /// </summary>
    public partial class MessageBox1 : Window
    {
        bool simpleText = true;

        public MessageBox1(object obj, String tit= "Сообщение")
        {
            InitializeComponent();
            ellipse1.Visibility = Visibility.Collapsed;
            String t;
            // A TextBlock is moved into the scroll area with wrapping on, and its Text is used for
            // sizing; any other object is treated as a string.
            if (obj is TextBlock)
            {
                TextBlock _tb1 = obj as TextBlock;
                _tb1.TextWrapping = TextWrapping.Wrap;
                t = _tb1.Text;
                this.scroll1.Child = _tb1;
                simpleText = false;
            }
            else
            {
                t = obj as String;
                this.tbText.Text = t;
            }
            Title = tit;

            int len=t.Length;
            double lim = 200;
            // Texts longer than 200 characters scale both sides by length/200, capped at height
            // 900, width 1000 and twice the original height. For example, 500 characters with
            // height 300 gives k = 2.5 and h = 750, which the last cap lowers to 600.
            if (len>lim)
            {
                double k = len / lim;
                double h=this.Height*k;
                double w=this.Width*k;
                if (h >= 900)
                    h = 900;
                if (w > 1000)
                    w = 1000;
                 if ((h / this.Height )>=2) h= this.Height*2;
                this.Height = h;
                this.Width = w;
            }
        }

        public static void Show(String s,double scale=1)
        {
            Show(s, Application.Current.MainWindow, scale);
        }

        public static void Show(String s, Window wPar,double scale=1)
        {
            MessageBox1 mb = new MessageBox1(s, "Сообщение");
            mb.Owner = wPar;
            // Scale is applied after the constructor's length-based sizing, so the two multiply.
            mb.Width *= scale;
            mb.Height *= scale;
            mb.ShowDialog();
        }

        public void setEllipse(FrameworkElement fe)
        {
            gridEllipse.Children.Clear();
            gridEllipse.Children.Add(fe);
        }

        bool isBtnCopy = false;

        public MessageBox1(String s, bool isBtnCopy1, String tit = "Сообщение")
            : this(s, tit)
        {
            this.isBtnCopy = isBtnCopy1;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
        
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(this.tbText.Text);
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(getTextFromTextBlock());
        }

        private String getTextFromTextBlock()
        {
            // Plain text comes from tbText; a TextBlock's text is rebuilt from its inlines,
            // passing a space to the utils extension.
            if (simpleText)
            {
                return tbText.Text;
            }
            else
            {
                
               TextBlock tb1 = this.scroll1.Child as TextBlock;
                return tb1.getInlinesTextsOneString(" ");
            }
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            // Copies the window's current width and height, separated by a space, after showing
            // them.
            string s=this.Width+" "+this.Height;
            MessageBox.Show(s);
            Clipboard.SetText(s);
        }

        public void addButtons(List<Button> listButts)
        {
            for (int i = 0; i < listButts.Count; i++)
			{
                this.wrapButtoned.Children.Add(listButts[i]);

			}
        }
    }
}
