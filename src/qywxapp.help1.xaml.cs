/*
 * Help window that, when its button is clicked, loads qun_ok.jpg from the process's current
 * directory into the mark image.
 */
using System;
using System.Windows;

namespace qywxapp
{
    /// <summary>
    /// help1.xaml 的交互逻辑
    /// </summary>
    public partial class help1 : Window
    {
        public help1()
        {
            InitializeComponent();

        }
        private void qunsetbt_Click(object sender, RoutedEventArgs e)
        {
            String qunsetup = Environment.CurrentDirectory + @"\qun_ok.jpg";
            var bitmap = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(qunsetup, System.UriKind.Absolute));
            mark.Source = bitmap;
        }
    }
}
