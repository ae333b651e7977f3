/*
 * Payment window. Each pay-method or period radio button calls setimg, which records paytype and
 * timetype and shows the image named forwho_paytype_timetype.jpg. When the user confirms payment,
 * xfbt_Click sends those choices and the static login fields as a GET request through getHtml. The
 * static fields are shared by every instance and are only read here, so they need values before
 * the window loads.
 */
using System;
using System.Windows;
using System.IO;
using System.Net;
using System.Text;

namespace qywxapp
{
    public partial class payit : Window
    {
        public static String forwho;
        public static String appname;
        public static String loginusr;
        public static String hheader;
        public static String mac;

        /// <summary>
        /// Defaults used until setimg reads the radio buttons.
        /// </summary>
        String timetype = "test";
        String paytype = "ali";

        public payit()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            Double screenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            this.Top = 150;
            this.Left = screenWidth - 500;
        }

        private void alipayRB_Checked(object sender, RoutedEventArgs e)
        {
            setimg();
        }

        private void wxpayRB_Checked(object sender, RoutedEventArgs e)
        {
            setimg();
        }

        private void xfbt_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxButton button = MessageBoxButton.YesNoCancel;
                MessageBoxResult result;
                // No is the default button; only Yes goes on, and both No and Cancel do nothing.
                result = MessageBox.Show("如果完成了支付,点‘是’, 否则点‘否’.\r 请勿乱点,确保账号正常使用.", "是否完成了支付?", button, MessageBoxImage.Question, MessageBoxResult.No);
                if (result.ToString() == "Yes")
                {
                    if (loginusr.Length > 0)
                    {
                        // Every value goes into the query string as it is; paytype 'wx' with
                        // timetype 'month' gives ...&paytype=wx&timetype=month....
                        var url = hheader + "/myapi.php?ationid=payit&username=" + loginusr + "&productcode=" + appname + "&paytype=" + paytype + "&timetype=" + timetype + "&mac=" + mac + "&forwho=" + forwho;
                        getHtml(url);
                    }
                    // Runs after the request whatever getHtml returned, and also when loginusr is
                    // empty; any exception in this handler is swallowed without a message.
                    xfbt.IsEnabled = false;
                    MessageBox.Show("账号已经充值，请返回登录界面点击‘登录’"); 
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Downloads the URL with the default credentials and returns only the first line of the
        /// UTF-8 body. It returns null when the download or the read throws, and also when the body
        /// is empty.
        /// </summary>
        public string getHtml(String html)
        {
            try
            {
                String thehtml = "";
                WebClient wc = new WebClient();
                wc.Credentials = CredentialCache.DefaultCredentials;
                Byte[] pageDate = wc.DownloadData(html);

                MemoryStream TheBytes = new MemoryStream(pageDate);
                using (StreamReader TheReader = new StreamReader(TheBytes, Encoding.UTF8))//模式为UTF8
                {
                    thehtml = TheReader.ReadLine();
                }
                return thehtml;
            }
            catch (Exception)
            { return null; }

        }
        private void testRB_Checked(object sender, RoutedEventArgs e)
        {
            setimg();
        }

        private void monthRB_Checked(object sender, RoutedEventArgs e)
        {
            setimg();
        }

        private void seasonRB_Checked(object sender, RoutedEventArgs e)
        {
            setimg();
        }

        private void yearRB_Checked(object sender, RoutedEventArgs e)
        {
            setimg();
        }

        private void setimg()
        {
            try
            {
                if (alipayRB.IsChecked.Value)
                {
                    paytype = "ali";
                }
                else
                {
                    paytype = "wx";
                }
                try
                {
                    // Checked handlers can run during InitializeComponent before the later radio
                    // buttons are assigned; a null testRB skips the period step and keeps the
                    // previous timetype.
                    if (testRB != null)
                    {
                        if (testRB.IsChecked.Value)
                        {
                            timetype = "test";
                        }
                        else if (monthRB.IsChecked.Value)
                        {
                            timetype = "month";
                        }
                        else if (seasonRB.IsChecked.Value)
                        {
                            timetype = "season";
                        }
                        else if (yearRB.IsChecked.Value)
                        {
                            timetype = "year";
                        }
                    }
                   
                }
                catch (Exception)
                {
                }
                paymarkIMG.Source = null;
                var bitmap = new System.Windows.Media.Imaging.BitmapImage();
                bitmap.BeginInit();
                // For example, forwho 'a' with wx and year gives 'a_wx_year.jpg' as a relative
                // URI; a load failure here is swallowed by the outer catch.
                bitmap.UriSource = new Uri(forwho + "_" + paytype + "_" + timetype + ".jpg", UriKind.Relative);
                bitmap.EndInit();
                paymarkIMG.Source = bitmap;
            }
            catch (Exception)
            {
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs setimg once more so the image matches the controls after the window is fully
            // built.
            setimg();
        }

    }
}
