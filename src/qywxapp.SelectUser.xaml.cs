/*
 * Lets the user pick recipients for one account. The account combo lists each distinct belongto
 * value from the weixin table. Choosing an account reloads the grid from that table, filtered by
 * the type and sex combos. Checkbox clicks, the select-all button and the invert button keep the
 * keys of ticked rows in myids, each key being wxname-belongto-thetype. The add button copies
 * those rows into weixintemp and closes the window. Closing, by any route, opens a SendUser window
 * for the same account, and that window can open this one again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace qywxapp
{
    /// <summary>
    /// SelectUser.xaml 的交互逻辑
    /// </summary>
    public partial class SelectUser : Window
    {
        /// <summary>
        /// Account (a belongto value) whose contacts are listed. SendUser sets it before Show, and
        /// each account selection replaces it.
        /// </summary>
        public String selectwxid;
        /// <summary>
        /// Filter values read from the combos only when the account selection changes, then used by
        /// BindsendUser on its background thread.
        /// </summary>
        public String selecttype = "全部";
        public String selectsex = "全部";

        public class weixinuser
        {
            public string wxname { get; set; }
            public string wxid { get; set; }
            public string thetype { get; set; }
            public string belongto { get; set; }
            public string myid { get; set; }
        }
        public List<weixinuser> myusers = new List<weixinuser>();

        /// <summary>
        /// Composite keys of the ticked rows, kept free of duplicates; adddataBt_Click copies these
        /// into weixintemp, skipping any already stored.
        /// </summary>
        List<String> myids = new List<String>();

        public SelectUser()
        {
            InitializeComponent();
            // Manual placement: 150 units from the top and 500 units left of the primary screen's
            // right edge.
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            Double screenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            this.Top = 150;
            this.Left = screenWidth - 500;
            setData();
        }

        private void setData()
        {
            // Grouping by belongto gives one combo entry per account, and SelectedValuePath makes
            // SelectedValue that account string.
            DataTable DT = My.runsql("select  belongto from weixin group by belongto ");
            weixinLb.DataContext = DT;
            weixinLb.SetBinding(ComboBox.ItemsSourceProperty, new System.Windows.Data.Binding());
            weixinLb.SelectedValuePath = "belongto";
            List<String> typeitems = new List<String>();
            typeitems.Add("全部");
            typeitems.Add("微信");
            typeitems.Add("群");
            weixintypeCBB.ItemsSource = typeitems;
            List<String> sexitems = new List<String>();
            sexitems.Add("全部");
            sexitems.Add("男");
            sexitems.Add("女");
            weixinsexCBB.ItemsSource = sexitems;
        }
        private void weixinLb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Object value = weixinLb.SelectedValue;
            // A null value, as when the selection is cleared, leaves the current list untouched.
            if (value == null)
            {
                return;
            }

            selectwxid = value.ToString();
            // Filters are captured only here, so a change to either filter combo takes effect at
            // the next account selection.
            if (weixintypeCBB.SelectedValue!=null)
            {
                selecttype = weixintypeCBB.SelectedValue.ToString();
            }
            if (weixinsexCBB.SelectedValue != null)
            {
                selectsex = weixinsexCBB.SelectedValue.ToString();
            }
            this.Title = "数据查询中...";
            // The query is started off the UI thread so the new title can show first; BindsendUser
            // marshals its UI work back itself.
            System.Threading.Thread s = new System.Threading.Thread(BindsendUser);
            s.IsBackground = true;
            s.Start();

        
        }
        private void BindsendUser()
        {
            string sqltemp = "";
            // 微信 keeps rows whose thetype is not 'qun', 群 keeps only 'qun' rows, and 全部 adds no
            // condition. For example, 群 with 女 gives " and thetype ='qun'  and sex ='女' ".
            switch (selecttype)
            {
                case "微信":
                    sqltemp = " and thetype <>'qun' ";
                    break;
                case "群":
                    sqltemp = " and thetype ='qun' ";
                    break;
                default:
                    break;
            }

            if (selectsex != "全部")
            {
                sqltemp = sqltemp + " and sex ='"+ selectsex + "' ";
            }


            // The whole query runs inside Dispatcher.Invoke, on the UI thread, because dg1, lbamt
            // and Title can only be touched there.
            this.Dispatcher.Invoke(() =>
            {
                // Clearing DataContext first makes the grid drop the old table before the new one
                // is bound.
                dg1.DataContext = null;
                // myid joins wxname, belongto and thetype with hyphens, so 'Tom', 'acc1', 'qun'
                // gives 'Tom-acc1-qun'. The checkbox handlers and adddataBt_Click use it as the
                // row key.
                DataTable dt1 = My.runsql("select * ,(wxname ||'-'||belongto||'-'||thetype) as myid from weixin where belongto ='" + selectwxid.Replace("'", "''") + "' " + sqltemp + " ");
                dg1.DataContext = dt1;
                dg1.SetBinding(DataGrid.ItemsSourceProperty, new System.Windows.Data.Binding());
                lbamt.Content = dt1.Rows.Count.ToString();
                this.Title = "选择发送对象";
            });


        }

        /// <summary>
        /// The Tag of the clicked checkbox is the row key. Ticking adds it once and unticking
        /// removes it, so repeated clicks never duplicate entries.
        /// </summary>
        private void cbClick_select(object sender, RoutedEventArgs e)
        {
            var checkBox = (CheckBox)sender;

            String thepara = checkBox.Tag.ToString();
            if (checkBox.IsChecked == true)
            {
                if (!myids.Contains(thepara))
                {
                    myids.Add(thepara);
                }
            }
            else
            {
                if (myids.Contains(thepara))
                {
                    myids.Remove(thepara);
                }
            }
        }

        private void selectAllBt_Click(object sender, RoutedEventArgs e)
        {
        }

        private void notselectAllbt_Click(object sender, RoutedEventArgs e)
        {

        }

        private void deleteBt_Click(object sender, RoutedEventArgs e)
        {
            CbAll();
        }
        private void CbAll()
        {
        }

        /// <summary>
        /// Ticks the checkbox of each row whose cell content exists, reading the box as the first
        /// visual child of column 0; myids is not changed here.
        /// </summary>
        private void CheckBox_Click_All2(object sender, RoutedEventArgs e)
        {
            var obj = sender as CheckBox;
           
            if (obj.IsChecked==true)
            {
                foreach (var row in dg1.Items)
                {
                    var element = dg1.Columns[0].GetCellContent(row);
                    if (element == null) continue;
                    var item = (CheckBox)System.Windows.Media.VisualTreeHelper.GetChild(element, 0);
                    this.Title = item.GetType().ToString();
                    System.Threading.Thread.Sleep(111);
                    item.IsChecked = true;
                }
            }
            else
            {
                
            }
            
        }
        /// <summary>
        /// The button caption holds the toggle state. 全选 means tick all and flips the caption to
        /// 取消; any other caption unticks all and restores 全选.
        /// </summary>
        private void CheckBox_Click_All(object sender, RoutedEventArgs e)
        {
            Boolean ischecked = true;
            var obj = sender as Button;
            if (obj.Content.ToString() == "全选")
            {
                ischecked = true;
                obj.Content = "取消";
            }
            else
            {
                ischecked = false;
                obj.Content = "全选";
            }

            foreach (var item in dg1.Items)
            {
                // GetCellContent returns null for rows whose cells have not been generated, so
                // only generated rows are changed and recorded.
                var element = dg1.Columns[0].GetCellContent(item);
                if (element != null)
                {
                    var checkBox = (CheckBox)System.Windows.Media.VisualTreeHelper.GetChild(element, 0);
                    // Setting IsChecked in code raises no Click, so cbClick_select does not run;
                    // myids is updated here from the row's myid column instead.
                    checkBox.IsChecked = ischecked;
                    String newkey="";
                    if (checkBox.DataContext is DataRowView row)
                    {
                        newkey = row["myid"].ToString();
                    }

                    if (ischecked)
                    {
                        if (!myids.Contains(newkey)) myids.Add(newkey);
                    }
                    else
                    {
                        myids.Remove(newkey);
                    }


                }
            }
        }
        /// <summary>
        /// 反选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Click_Fan(object sender, RoutedEventArgs e)
        {
            // Inverts each generated row's checkbox and mirrors the change in myids, using the
            // same myid key as the other handlers.
            foreach (var item in dg1.Items)
            {
                var element = dg1.Columns[0].GetCellContent(item);
                if (element != null)
                {
                    var checkBox = (CheckBox)System.Windows.Media.VisualTreeHelper.GetChild(element, 0);
                    String newkey = "";
                    if (checkBox.DataContext is DataRowView row)
                    {
                        newkey = row["myid"].ToString();
                    }
                    if (checkBox.IsChecked == true)
                    {
                        checkBox.IsChecked = false;
                        myids.Remove(newkey);
                    }
                    else
                    {
                        checkBox.IsChecked = true;
                        if (!myids.Contains(newkey)) myids.Add(newkey);
                    }
                }
            }
        }

        private void adddataBt_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // One timestamp string is shared by every row inserted in this click, marking them
                // as one batch.
                String batchno = DateTime.Now.ToString();
                // Loads the rows already in weixintemp for this account, with the same computed
                // myid, so that keys already stored can be skipped.
                DataTable dttemp = My.runsql("select *,(wxname ||'-'||belongto||'-'||thetype) as myid from weixintemp where belongto='" + selectwxid.Replace("'", "''") + "'");
                foreach (var item in myids)
                {

                    // Single quotes are doubled both for the DataTable filter and for the SQL
                    // literal, so names containing ' still match.
                    if (dttemp.Select("myid ='"+ item.Replace("'", "''") + "'").Length>0)
                    {
                        continue;
                    }
                    // GROUP BY inserts one weixintemp row per matching wxname, thetype and
                    // belongto, even if weixin holds that combination several times.
                    My.exesql(" insert into weixintemp(wxname,thetype,belongto,batchno ) select wxname,thetype,belongto,'"+ batchno + "' from weixin   where (wxname ||'-'||belongto||'-'||thetype)='"+ item.Replace("'", "''") +"'  group by weixin.wxname,weixin.thetype,weixin.belongto ");
                }

                // Closing raises Window_Closed, which opens SendUser. If an exception is thrown,
                // its message is shown and this window stays open.
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs on every close, not only after adding. The list is loaded before Show so the
            // new window starts populated.
            SendUser w1 = new SendUser();
            w1.selectwxid = this.selectwxid;
            w1.BindsendUser();
            w1.Show();
        }

        private void weixinsexCBB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
