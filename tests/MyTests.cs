/*
 * xUnit tests of My, each run against its own throwaway database file.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace qywxapp
{
    public class MyTests
    {
        public MyTests()
        {
            // xUnit builds a new instance for each test, so every test points My at a fresh temp
            // file holding only the auto-created tables.
            My.dbfile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        }

        [Fact]
        public void new_database_has_both_tables()
        {
            DataTable dt = My.runsql("select name from sqlite_master where type='table' order by name");
            // Ordering by name puts weixin before weixintemp.
            Assert.Equal(new Object[] { "weixin", "weixintemp" }, new Object[] { dt.Rows[0][0], dt.Rows[1][0] });
        }

        [Fact]
        public void contact_is_read_back_with_myid()
        {
            My.exesql("insert into weixin(wxid,wxname,remark,thetype,sex,belongto) values('w1','张三','','person','男','acc1')");
            // myid joins wxname, belongto and thetype with dashes: 张三, acc1 and person give
            // 张三-acc1-person.
            DataTable dt = My.runsql("select * ,(wxname ||'-'||belongto||'-'||thetype) as myid from weixin where belongto ='acc1'  and sex ='男' ");
            Assert.Single(dt.Rows);
            Assert.Equal("张三-acc1-person", dt.Rows[0]["myid"]);
            // DataTable.Select filters the loaded rows in memory, showing the computed column can
            // be queried by its alias.
            Assert.Single(dt.Select("myid ='张三-acc1-person'"));
        }
    }
}
