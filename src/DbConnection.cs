/*
 * Keeps one shared SQLite connection to the file that AssetPath.GetAndroidFilePath resolves for
 * the database name. The connection opens on the first request and is reopened whenever a later
 * request finds it not open. CopyDbToLocal passes the same file name to AssetPath.CopyAndroidFile.
 */
using Assets.Scripts;

using System.Data;
using System.Data.Common;

using Mono.Data.Sqlite;

public static class DbConnection
{
    static string _dbName = "mscdbv110.bytes";

    static SqliteConnection _connection;

    public static SqliteConnection GetDbConnection()
    {
        // Every caller gets the same cached instance, and a connection that is not open is
        // reopened rather than replaced.
        if (_connection != null)
        {
            if (_connection.State != ConnectionState.Open)
            {
                _connection.Open();
            }
            return _connection;
        }

        var path = string.Empty;
        
        path = AssetPath.GetAndroidFilePath(_dbName);

        // The Mono SQLite provider takes a "URI=file:" connection string followed by the file
        // path.
        var connectionString = "URI=file:" + path;

        var dbConnection = new SqliteConnection(connectionString);
        _connection = dbConnection;
        _connection.Open();
        return dbConnection;
    }

    public static void CopyDbToLocal()
    {
        AssetPath.CopyAndroidFile(_dbName);
    }
}
