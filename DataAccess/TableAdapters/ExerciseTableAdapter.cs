/*
 * Stores step totals with their date in the EXERCISE table and reads them back as an
 * ExerciseDataTable or a single ExerciseDataRow. Each method gets a fresh connection from
 * ConnectionProxy, opens it, runs one command and closes it in finally. InsertExercise stamps rows
 * with SQLite's date('now'), and FillByDate compares DATE as plain text, so both sides must use
 * the same format.
 */
namespace DataAccess.TableAdapters
{
    using System;
    using System.Data.SQLite;
    using DataAccess.DataTables;
    using DataAccess.DataRows;
    public class ExerciseTableAdapter
    {
        /// <summary>
        /// Returns all rows, an empty table when none exist, or null after a SQLiteException.
        /// </summary>
        public ExerciseDataTable FillByAll()
        {
            ExerciseDataTable dataTable = new ExerciseDataTable();
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "SELECT * FROM EXERCISE";
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                adapter.Fill(dataTable);
            }
            catch (SQLiteException ex)
            {
                dataTable = null;
            }
            finally
            {
                conn.Close();
            }
            return dataTable;
        }

        /// <summary>
        /// Returns the first matching row, or null when nothing matches or the query fails.
        /// </summary>
        public ExerciseDataRow FillByID(int id)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            ExerciseDataTable dataTable = new ExerciseDataTable();
            bool success = true;
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "SELECT * FROM EXERCISE WHERE ID = @id";
                cmd.Parameters.AddWithValue("@id", id);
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

            if (!success || dataTable.Rows.Count == 0)
                return null;
            else
                return dataTable[0];
        }

        /// <summary>
        /// Exact text match on DATE. Because date('now') writes the UTC date as YYYY-MM-DD, the
        /// argument must be in that form; any other format returns an empty table, not null.
        /// </summary>
        public ExerciseDataTable FillByDate(string date)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            ExerciseDataTable dataTable = new ExerciseDataTable();
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "SELECT * FROM EXERCISE WHERE DATE = @date";
                cmd.Parameters.AddWithValue("@date", date);
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                adapter.Fill(dataTable);
            }
            catch (SQLiteException ex)
            {
                dataTable = null;
            }
            finally
            {
                conn.Close();
            }
            return dataTable;
        }

        /// <summary>
        /// Each call adds a new row, so several rows can share one date, and FillByDate returns
        /// them all.
        /// </summary>
        public bool InsertExercise(int steps)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            bool success = true;

            try
            {
                conn.Open();

                SQLiteCommand cmd = new SQLiteCommand(conn);
                // DATE is set by SQLite rather than the caller, so it reflects the UTC day when
                // the insert runs.
                cmd.CommandText = "INSERT INTO EXERCISE (TOTAL_STEPS, DATE) VALUES(@steps,date('now'))";
                cmd.Parameters.AddWithValue("@steps", steps);
                // A zero row count throws a plain Exception that the SQLiteException catch does
                // not handle.
                if (cmd.ExecuteNonQuery() < 1)
                    throw new Exception("Error inserting in to EXERCISE table.");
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
