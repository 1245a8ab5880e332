using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SQLite;
using System.IO;
using DataAccess.TableAdapters;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A temporary folder set as the current directory, where ConnectionProxy finds the database;
/// by default it holds a fresh one made from TalkingHeadDatabase.sql.
/// </summary>
public class Folder : IDisposable
{
    public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
    public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "talkinghead-" + Guid.NewGuid().ToString("N"));
    private readonly string _previous = Directory.GetCurrentDirectory();

    public Folder(bool withDatabase = true)
    {
        Directory.CreateDirectory(Path);
        Directory.SetCurrentDirectory(Path);
        if (withDatabase)
            Scalar(File.ReadAllText(System.IO.Path.Combine(Bin, "TalkingHeadDatabase.sql")));
    }

    /// <summary>Runs SQL on the folder's database and gives the first column of its first row.</summary>
    public static object Scalar(string sql)
    {
        using (SQLiteConnection conn = ConnectionProxy.GetConnection())
        {
            conn.Open();
            return new SQLiteCommand(sql, conn).ExecuteScalar();
        }
    }

    public static IEnumerable<T> Rows<T>(DataTable table)
    {
        return table.Rows.Cast<T>();
    }

    public virtual void Dispose()
    {
        Directory.SetCurrentDirectory(_previous);
        Directory.Delete(Path, true);
    }
}
