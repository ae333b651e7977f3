/*
 * Shows the recipients stored in weixintemp for one account and lets the user delete one or all of
 * them. The add button passes the account to a new SelectUser and closes this window. When that
 * SelectUser closes, it creates a fresh SendUser with the account set, so the two windows hand
 * selectwxid back and forth.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace qywxapp
{
    /// <summary>
    /// SendUser.xaml 的交互逻辑
    /// </summary>
    public partial class SendUser : Window
    {
        public String selectwxid="";
        public SendUser()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            Double screenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            this.Top = 150;
            this.Left = screenWidth - 500;
            // setData waits for Loaded, so a selectwxid assigned after construction is already
            // present when the combo is preselected.
            this.Loaded += (s, e) => setData();
        }

        private void setData()
        {
            DataTable DT = My.runsql("select  belongto from weixintemp group by belongto ");
            weixinLb.DataContext = DT;
            weixinLb.SetBinding(ComboBox.ItemsSourceProperty, new System.Windows.Data.Binding());
            weixinLb.SelectedValuePath = "belongto";
            if (selectwxid != null)
            {
                // Preselecting raises weixinLb_SelectionChanged, which reloads the list for that
                // account.
                if (selectwxid.Length > 0)
                    weixinLb.SelectedValue = selectwxid;
            }
           

        }
        private void weixinLb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox obj = (ComboBox)sender;
            Object value = obj.SelectedValue;
            selectwxid = value.ToString();
            BindsendUser();
        }

        public void BindsendUser()
        {
            // Quotes in the account name are doubled so the literal still matches; the row count
            // goes to lbamt.
            DataTable DT = My.runsql("select * from weixintemp where belongto ='"+ selectwxid.Replace("'", "''") + "' ");
            sendUserLV.DataContext = DT;
            lbamt.Content = DT.Rows.Count.ToString();
            sendUserLV.SetBinding(ListView.ItemsSourceProperty, new System.Windows.Data.Binding());
        }



        private void cbClick_delete(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;

            String thepara = button.Tag.ToString();
            // The Tag carries only wxname, so every row with that name under this account is
            // removed, whatever its thetype.
            My.exesql("delete from weixintemp where wxname='"+ thepara.Replace("'", "''") + "' and belongto ='"+selectwxid.Replace("'", "''")+"'");
            BindsendUser();
        }

        private void selectAllBt_Click(object sender, RoutedEventArgs e)
        {

        }

        private void notselectAllbt_Click(object sender, RoutedEventArgs e)
        {

        }

        private void deleteBt_Click(object sender, RoutedEventArgs e)
        {
            // Removes every stored recipient of the current account, then reloads the list for it.
            My.exesql("delete from weixintemp where  belongto ='" + selectwxid.Replace("'", "''") + "'");
            BindsendUser();
        }

        private void adduserBt_Click(object sender, RoutedEventArgs e)
        {
            SelectUser w1 = new SelectUser();
            w1.selectwxid = this.selectwxid;
            w1.Show();
            this.Close();
        }
    }
}
