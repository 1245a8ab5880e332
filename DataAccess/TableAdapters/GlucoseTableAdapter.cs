/*
 * Reads and writes the GLUCOSE table in SQLite. Each method takes a connection from
 * ConnectionProxy, opens it, runs one parameterised command and closes it in finally, so no
 * connection stays open between calls. Read methods fill a GlucoseDataTable whose typed rows come
 * from that table class. A SQLiteException becomes a null result or false rather than reaching the
 * caller.
 */
using DataAccess.DataRows;
using DataAccess.DataTables;
using System.Data.Common;
using System.Data.SQLite;


namespace DataAccess.TableAdapters
{
    public class GlucoseTableAdapter
    {
        /// <summary>
        /// Returns every row, an empty table when GLUCOSE has none, or null when the query throws
        /// SQLiteException.
        /// </summary>
        public GlucoseDataTable FillByAll()
        {
            GlucoseDataTable retval = new GlucoseDataTable();
            SQLiteConnection conn = ConnectionProxy.GetConnection();

            try
            {
                conn.Open();
                SQLiteCommand sqlCommand = new SQLiteCommand(conn);
                sqlCommand.CommandText = "SELECT * FROM GLUCOSE";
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
		/// Yields the first matching row or null; null covers both a missing ID and a
		/// SQLiteException. The returned row is still attached to the table built here.
		/// </summary>
		public GlucoseDataRow FillByID(int id)
		{
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            GlucoseDataTable retval = new GlucoseDataTable();
            bool success = true;
            
            try
            {
                conn.Open();
                SQLiteCommand sqlCommand = new SQLiteCommand(conn);
                sqlCommand.CommandText = "SELECT * FROM GLUCOSE WHERE ID = @id";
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
		/// Matches DATE by exact string equality, so the argument must be in the same text form
		/// that InsertGlucose stores through SQLite's date(), for example YYYY-MM-DD.
		/// </summary>
		public GlucoseDataTable FillByDate(string date)
		{
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            GlucoseDataTable retval = new GlucoseDataTable();

            try
            {
                conn.Open();
                SQLiteCommand sqlCommand = new SQLiteCommand(conn);
                sqlCommand.CommandText = "SELECT * FROM GLUCOSE WHERE DATE = @date";
                sqlCommand.Parameters.AddWithValue("@date", date);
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
        /// Returns true when the insert ran without SQLiteException; ID is left out of the column
        /// list, so its value comes from the table's own definition.
        /// </summary>
        public bool InsertGlucose(int glucoseLevel, string date, string time)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            bool success = true;
            
            try
            {
                conn.Open();
                SQLiteCommand sqlCommand = new SQLiteCommand(conn);
                // date() and time() normalise the strings before storage: for example
                // time('14:30') stores '14:30:00', and date() drops any time part. Input SQLite
                // cannot parse is stored as NULL.
                sqlCommand.CommandText = "INSERT INTO GLUCOSE (GLUCOSE_LEVEL, DATE, TIME) VALUES(@glucoseLevel,date(@date),time(@time))";
                sqlCommand.Parameters.AddWithValue("@glucoseLevel", glucoseLevel);
                sqlCommand.Parameters.AddWithValue("@date", date);
                sqlCommand.Parameters.AddWithValue("@time", time);
                
                if (sqlCommand.ExecuteNonQuery() < 1)
                  throw new System.Exception("Error inserting in to GLUCOSE table.");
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
