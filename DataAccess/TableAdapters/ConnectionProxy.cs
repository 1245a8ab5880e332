/*
 * Builds a new, unopened SQLite connection to TalkingHeadDatabase.s3db in the process's current
 * working directory, so callers must open and close it themselves.
 */
namespace DataAccess.TableAdapters
{
    using System;
    using System.Data.SQLite;
    using System.IO;
    public static class ConnectionProxy
    {
        public static SQLiteConnection GetConnection()
        {
            string dbPath = Directory.GetCurrentDirectory() + "\\TalkingHeadDatabase.s3db";
            dbPath = "Data Source=" + dbPath + ";UTF8Encoding=True;Version=3;";
            return new SQLiteConnection(dbPath);
        }
    }
}
