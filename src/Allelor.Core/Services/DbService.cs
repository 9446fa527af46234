/*
 * Runs SQL against MariaDB through MySqlConnector and Dapper, opening a new connection from the
 * connection string fixed at construction in every call. Rows come back as plain dictionaries
 * keyed by column name, the form that other services and the tests index and cast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allelor.Core.Ioc;
using Dapper;
using MySqlConnector;

namespace Allelor.Core.Services
{
    /// <summary>
    /// MariaDB 数据库服务
    /// </summary>
    [AllelorComponent]
    public class DbService
    {
        private readonly string connectionString;

        public DbService(string connectionString)
        {
            // allArticleId 使用 @i:=@i+1 用户变量
            this.connectionString = new MySqlConnectionStringBuilder(connectionString) { AllowUserVariables = true }.ConnectionString;
        }

        /// <summary>
        /// 查询，每行按列名返回一个新的字典，NULL 为 null
        /// </summary>
        public List<Dictionary<string, object>> query(string sql, object param = null)
        {
            using var _conn = new MySqlConnection(connectionString);
            var _ret = new List<Dictionary<string, object>>();
            // Dapper's untyped rows implement IDictionary; copying each into a new Dictionary lets
            // callers cast a row to Dictionary.
            foreach (IDictionary<string, object> _row in _conn.Query(sql, param))
            {
                var _r = new Dictionary<string, object>();
                foreach (var _c in _row)
                {
                    _r[_c.Key] = _c.Value;
                }
                _ret.Add(_r);
            }
            return _ret;
        }

        /// <summary>
        /// 分页查询，pageNo 从 1 开始，count 为全部行数
        /// </summary>
        public List<Dictionary<string, object>> queryPageList(string sql, short pageNo, short recCount, ref int count, object param)
        {
            using var _conn = new MySqlConnection(connectionString);
            // COUNT over the statement as a derived table gives the total before LIMIT; pageNo 2
            // with recCount 10 gives LIMIT 10,10, which is rows 11 to 20.
            count = Convert.ToInt32(_conn.ExecuteScalar($"SELECT COUNT(*) FROM ({sql}) AS _all", param));
            return query($"{sql} LIMIT {(pageNo - 1) * recCount},{recCount}", param);
        }

        /// <summary>
        /// 执行语句，返回匹配的行数
        /// </summary>
        public int execute(string sql, object param)
        {
            using var _conn = new MySqlConnection(connectionString);
            return _conn.Execute(sql, param);
        }

        /// <summary>
        /// 插入一行，返回新的 id
        /// </summary>
        public long insert(string table, Dictionary<string, object> data)
        {
            // Each key becomes a backquoted column and an @key value bound by DynamicParameters;
            // the trailing SELECT returns the new auto-increment id from the same connection.
            string _sql = $"INSERT INTO `{table}` ({string.Join(",", data.Keys.Select(k => $"`{k}`"))}) "
                + $"VALUES ({string.Join(",", data.Keys.Select(k => "@" + k))}); SELECT LAST_INSERT_ID();";
            using var _conn = new MySqlConnection(connectionString);
            return Convert.ToInt64(_conn.ExecuteScalar(_sql, new DynamicParameters(data)));
        }
    }
}
