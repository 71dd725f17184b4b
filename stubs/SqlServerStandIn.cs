// SQL Server stand-in. SQL Server can't be had on these machines, so the example and the tests run
// the library over this in-memory SQLite database, kept open for the program's life. Its commands
// rewrite the T-SQL forms that the services' own SQL uses (TOP n, + beside a string literal,
// Name = column in a select list, the dbo. prefix) and pass everything else, EF's SQL included,
// through unchanged.
using Microsoft.Data.Sqlite;
using System.Text.RegularExpressions;

namespace PriroLin.BaseApplication.Stubs
{
    public class SqlServerStandIn : SqliteConnection
    {
        public SqlServerStandIn() : base("Data Source=:memory:")
        {
            Open();
        }

        public override SqliteCommand CreateCommand()
        {
            SqliteCommand command = base.CreateCommand();
            return new TSqlCommand { Connection = this, CommandTimeout = command.CommandTimeout, Transaction = command.Transaction };
        }

        private class TSqlCommand : SqliteCommand
        {
            public override string CommandText
            {
                get { return base.CommandText; }
                set { base.CommandText = Rewrite(value ?? ""); }
            }
        }

        private static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"\bdbo\.", "");
            sql = Regex.Replace(sql, @"'\s*\+", "' ||");
            sql = Regex.Replace(sql, @"\+\s*'", "|| '");
            Match top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                sql = "select " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            }
            Match list = Regex.Match(sql, @"^\s*select\s+(.*?)\s+from\s", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (list.Success)
            {
                Group columns = list.Groups[1];
                string aliased = Regex.Replace(columns.Value, @"\b(\w+)\s*=\s*(\w+\.\w+)", "$2 AS $1");
                sql = sql.Substring(0, columns.Index) + aliased + sql.Substring(columns.Index + columns.Length);
            }
            return sql;
        }
    }
}
