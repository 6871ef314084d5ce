// Stand-in for the SQL Server that Database.SQLDB reaches, which can't be had here: the same members,
// handing on to SQLite through Mono.Data.Sqlite. A database is the file <database>.db beside this
// assembly, created on first use from the schema <database>.sql shipped beside it.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace Database
{
    public class SQLDB
    {
        private SqliteConnection _connection;
        private string _message = "";

        /// <summary>
        /// 数据库连接, 连接失败时为null
        /// </summary>
        public DbConnection Connection
        {
            get { return _connection; }
        }

        /// <summary>
        /// 最后一次错误信息
        /// </summary>
        public string Message
        {
            get { return _message; }
        }

        public bool OpenDB(string server, string database, string user, string password)
        {
            Close();
            try
            {
                string dir = Path.GetDirectoryName(typeof(SQLDB).Assembly.Location);
                string file = Path.Combine(dir, database + ".db");
                bool create = !File.Exists(file);
                if (create && !File.Exists(Path.Combine(dir, database + ".sql")))
                    throw new Exception("找不到数据库: " + database + " (服务器 " + server + ")");

                SqliteConnection connection = new SqliteConnection("Data Source=" + file);
                connection.Open();
                if (create)
                    Execute(connection, File.ReadAllText(Path.Combine(dir, database + ".sql")));
                // [dbo].[表名]: 同一个文件以dbo的名字附加
                Execute(connection, "ATTACH DATABASE @file AS dbo", new SqliteParameter("@file", file));
                _connection = connection;
                return true;
            }
            catch (Exception ex)
            {
                _message = ex.Message;
                return false;
            }
        }

        private static int Execute(SqliteConnection connection, string sql, params SqliteParameter[] parameters)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, connection))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行查询, 出错时返回null
        /// </summary>
        public DataTable ExecSQLToDataTable(string sql, string dataTableName, params SqlParameter[] parameters)
        {
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, _connection))
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
                {
                    foreach (SqlParameter p in parameters)
                        cmd.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value));
                    DataTable table = new DataTable(dataTableName);
                    adapter.Fill(table);
                    return table;
                }
            }
            catch (Exception ex)
            {
                _message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// 执行SQL, 返回影响的行数, 出错时返回-1
        /// </summary>
        public int ExecSQL(string sql, params SqlParameter[] parameters)
        {
            return Execute(sql, parameters.Select(p => new SqliteParameter(p.ParameterName, p.Value)).ToArray());
        }

        public int ExecSQL(string sql, string paramName, SqlDbType type, byte[] value)
        {
            return Execute(sql, new[] { new SqliteParameter(paramName, DbType.Binary) { Value = value } });
        }

        private int Execute(string sql, SqliteParameter[] parameters)
        {
            try
            {
                return Execute(_connection, sql, parameters);
            }
            catch (Exception ex)
            {
                _message = ex.Message;
                return -1;
            }
        }

        public void Close()
        {
            if (_connection != null)
                _connection.Close();
            _connection = null;
        }
    }
}
