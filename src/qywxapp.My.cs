/*
 * Static helpers that run raw SQL against an SQLite file in the program's base directory. Each
 * call opens its own connection through open, which first creates the weixin and weixintemp tables
 * if they are absent. The connection is disposed when the call ends; runsql returns the rows as a
 * DataTable, and exesql discards any result.
 */
using System;
using System.Data;
using Microsoft.Data.Sqlite;

namespace qywxapp
{
    /// <summary>
    /// 数据库: 程序目录下的 SQLite 文件, 表不存在时自动创建
    /// </summary>
    public class My
    {
        /// <summary>
        /// Public and static so it can be changed before a call; each later open uses whatever path
        /// it holds then.
        /// </summary>
        public static String dbfile = AppDomain.CurrentDomain.BaseDirectory + "qywxapp.db";

        private static SqliteConnection open()
        {
            SqliteConnection conn = new SqliteConnection("Data Source=" + dbfile);
            conn.Open();
            SqliteCommand cmd = conn.CreateCommand();
            // Both create statements run on every open, so a new or deleted file gets its schema
            // before the caller's SQL, and "if not exists" makes repeats harmless.
            cmd.CommandText = "create table if not exists weixin(id integer primary key, wxid text, wxname text, remark text, thetype text, sex text, belongto text);"
                + "create table if not exists weixintemp(id integer primary key, wxname text, thetype text, belongto text, batchno text)";
            cmd.ExecuteNonQuery();
            return conn;
        }

        public static DataTable runsql(String sql)
        {
            using (SqliteConnection conn = open())
            {
                SqliteCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                DataTable dt = new DataTable();
                // Load reads all rows before the using block disposes the connection, so the
                // returned table stays usable afterwards.
                dt.Load(cmd.ExecuteReader());
                return dt;
            }
        }

        public static void exesql(String sql)
        {
            using (SqliteConnection conn = open())
            {
                SqliteCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }
    }
}
