/*
 * Queries the GROUP_CONTROL table in SQLite into GroupControlDataTable results, opening a fresh
 * ConnectionProxy connection per call and closing it in finally. A SQLiteException turns a
 * method's result into null instead of reaching the caller. The methods only read, and none
 * changes the table.
 */
using DataAccess.DataRows;
using DataAccess.DataTables;
using System.Data.Common;
using System.Data.SQLite;


namespace DataAccess.TableAdapters
{
    public class GroupControlTableAdapter
    {
        public GroupControlDataTable FillByAll()
        {
            GroupControlDataTable retval = new GroupControlDataTable();
            // The connection is fetched before try so the finally block can close it whatever
            // happens inside.
            SQLiteConnection conn = ConnectionProxy.GetConnection();

            try
            {
                conn.Open();
                SQLiteCommand sqlCommand = new SQLiteCommand(conn);
                sqlCommand.CommandText = "SELECT * FROM GROUP_CONTROL";
                SQLiteDataAdapter da = new SQLiteDataAdapter(sqlCommand);
                da.Fill(retval);
            }
            catch (SQLiteException ex)
            {
                retval = null;
            }
            finally
            {
                conn.Close();
            }

            return retval;
        }

        /// <summary>
        /// Fills a whole table but returns only its first row, or null when nothing matched or the
        /// query failed.
        /// </summary>
        public GroupControlDataRow FillByID(int id)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            GroupControlDataTable retval = new GroupControlDataTable();
            bool success = true;
            
            try
            {
                conn.Open();
                SQLiteCommand sqlCommand = new SQLiteCommand(conn);
                sqlCommand.CommandText = "SELECT * FROM GROUP_CONTROL WHERE ID = @id";
                sqlCommand.Parameters.AddWithValue("@id", id);
                SQLiteDataAdapter da = new SQLiteDataAdapter(sqlCommand);
                da.Fill(retval);
            }
            catch (SQLiteException ex)
            {                
                success = false;
            }
            finally
            {
                conn.Close();
            }

            if(success == false || retval.Rows.Count == 0)
            {
                return null;
            }
            return retval[0];
		}

        /// <summary>
        /// Returns all rows whose ENTRY equals the argument; an empty table means no match, and
        /// null means SQLiteException.
        /// </summary>
        public GroupControlDataTable FillByEntry(int entry)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            GroupControlDataTable retval = new GroupControlDataTable();

            try
            {
                conn.Open();
                SQLiteCommand sqlCommand = new SQLiteCommand(conn);
                sqlCommand.CommandText = "SELECT * FROM GROUP_CONTROL WHERE ENTRY = @entry";
                // The value is bound as a parameter rather than spliced into the SQL text, so
                // SQLite compares it as an integer.
                sqlCommand.Parameters.AddWithValue("@entry", entry);
                SQLiteDataAdapter da = new SQLiteDataAdapter(sqlCommand);
                da.Fill(retval);
            }
            catch (SQLiteException ex)
            {
                retval = null;
            }
            finally
            {
                conn.Close();
            }

            return retval;
        }
    }
}
