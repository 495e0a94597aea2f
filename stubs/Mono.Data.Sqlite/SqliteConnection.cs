// Stand-in for Mono.Data.Sqlite: a thin SqliteConnection over Microsoft.Data.Sqlite that accepts
// Mono's "URI=file:<path>" connection string.
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString) : base(Convert(connectionString)) { }

        static string Convert(string s)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = s };
            if (b.TryGetValue("URI", out var uri))
            {
                var path = uri.ToString();
                return "Data Source=" + (path.StartsWith("file:") ? path.Substring(5) : path);
            }
            return s;
        }
    }
}
