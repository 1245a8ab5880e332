/*
 * Loads rows of the MESSAGE table into MessageDataTable, whose ID, GROUP_ID, TEXT and SCRIPT
 * columns take the results by name. Each method opens its own ConnectionProxy connection, runs one
 * parameterised SELECT and closes the connection in finally. A SQLiteException is swallowed and
 * turned into a null result.
 */
using DataAccess.DataRows;
using DataAccess.DataTables;
using System.Data.Common;
using System.Data.SQLite;


namespace DataAccess.TableAdapters
{
    public class MessageTableAdapter
    {
        public MessageDataTable FillByAll()
        {
            MessageDataTable retval = new MessageDataTable();
            SQLiteConnection conn = ConnectionProxy.GetConnection();

            try
            {
                conn.Open();
                SQLiteCommand sqlCommand = new SQLiteCommand(conn);
                sqlCommand.CommandText = "SELECT * FROM MESSAGE";
                SQLiteDataAdapter da = new SQLiteDataAdapter(sqlCommand);
                // Fill maps result columns onto MessageDataTable's columns by name and adds any
                // extra columns the table does not have.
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
		/// Returns the first row whose ID matches, or null for both no match and a SQLiteException;
		/// the row keeps its owning table.
		/// </summary>
		public MessageDataRow FillByID(int id)
		{
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            MessageDataTable retval = new MessageDataTable();
            bool success = true;
            
            try
            {
                conn.Open();
                SQLiteCommand sqlCommand = new SQLiteCommand(conn);
                sqlCommand.CommandText = "SELECT * FROM MESSAGE WHERE ID = @id";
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

            // Rows.Count is checked so retval[0] is never indexed on an empty table.
            if(success == false || retval.Rows.Count == 0)
            {
                return null;
            }
            return retval[0];
		}
		
		/// <summary>
		/// Fetches all messages in one group by GROUP_ID; an empty table means the group has none,
		/// and null means the query failed.
		/// </summary>
		public MessageDataTable FillByGroupID(int groupID)
		{
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            MessageDataTable retval = new MessageDataTable();

            try
            {
                conn.Open();
                SQLiteCommand sqlCommand = new SQLiteCommand(conn);
                sqlCommand.CommandText = "SELECT * FROM MESSAGE WHERE GROUP_ID = @groupID";
                sqlCommand.Parameters.AddWithValue("@groupID", groupID);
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
