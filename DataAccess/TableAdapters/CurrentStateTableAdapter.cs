/*
 * Reads and replaces the single CURRENT_STATE record, each call on its own ConnectionProxy
 * connection that is closed in finally. FillByAll hands back only the first row. This matches
 * InsertCurrentState, which clears the table before inserting and so leaves one row when it
 * succeeds. A SQLiteException becomes null or false, while other exceptions reach the caller.
 */
namespace DataAccess.TableAdapters
{
    using System;
    using System.Data.SQLite;
    using DataAccess.DataTables;
    using DataAccess.DataRows;
    public class CurrentStateTableAdapter
    {
        public CurrentStateDataRow FillByAll()
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            CurrentStateDataTable dataTable = new CurrentStateDataTable();
            bool success = true;
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "SELECT * FROM CURRENT_STATE";
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                adapter.Fill(dataTable);
            }
            catch (SQLiteException ex)
            {
                success = false;
            }
            finally
            {
                conn.Close();
            }
            // null covers both an empty table and a failed query.
            if (!success || dataTable.Rows.Count == 0)
                return null;
            else
                return dataTable[0];
        }

        /// <summary>
        /// The arguments are stored as given, with no range checks.
        /// </summary>
        public bool InsertCurrentState(int inprogress, int runStartupScript, int currentMessageID)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            bool success = true;

            try
            {
                conn.Open();

                SQLiteCommand cmd = new SQLiteCommand(conn);
                // Both statements run in one command: the DELETE clears any earlier state so the
                // inserted row becomes the only one, and FillByAll's first row is that row.
                cmd.CommandText = "DELETE FROM CURRENT_STATE; INSERT INTO CURRENT_STATE (INPROGRESS, RUN_STARTUP_SCRIPT, CURRENT_MESSAGE_ID) VALUES(@inprogress,@runStartupScript,@currentMessageID)";
                cmd.Parameters.AddWithValue("@inprogress", inprogress);
                cmd.Parameters.AddWithValue("@runStartupScript", runStartupScript);
                cmd.Parameters.AddWithValue("@currentMessageID", currentMessageID);
                if (cmd.ExecuteNonQuery() < 1)
                    throw new Exception("Error inserting in to CURRENT_STATE table.");
            }
            catch (SQLiteException ex)
            {
                success = false;
            }
            finally
            {
                conn.Close();
            }
            return success;
        }
    }
}
