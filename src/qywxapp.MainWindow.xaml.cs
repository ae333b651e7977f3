/*
 * Main window whose buttons each open a new window without closing itself. The payment button
 * first copies four app settings and a MAC address into static fields of payit, then creates and
 * shows it.
 */
using System.Configuration;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;

namespace qywxapp
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑: 程序的主窗口, 其他窗口开关时它一直开着
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void senduserBt_Click(object sender, RoutedEventArgs e)
        {
            // Show is non-modal, so each click opens another independent window and the handler
            // returns at once.
            SendUser w1 = new SendUser();
            w1.Show();
        }

        private void helpBt_Click(object sender, RoutedEventArgs e)
        {
            help1 w1 = new help1();
            w1.Show();
        }

        private void payitBt_Click(object sender, RoutedEventArgs e)
        {
            // These static fields are set before the constructor runs, so the values are already
            // in place when the new payit is built; a missing key gives null.
            payit.hheader = ConfigurationManager.AppSettings["hheader"];
            payit.appname = ConfigurationManager.AppSettings["appname"];
            payit.loginusr = ConfigurationManager.AppSettings["loginusr"];
            payit.forwho = ConfigurationManager.AppSettings["forwho"];
            // Interfaces whose physical address string is empty are skipped; if none has one,
            // FirstOrDefault yields null.
            payit.mac = NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetPhysicalAddress().ToString()).FirstOrDefault(m => m.Length > 0);
            payit w1 = new payit();
            w1.Show();
        }
    }
}
