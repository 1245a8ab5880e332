/*
 * Queries the MESSAGE_LINK table in full, by parent or by child. Each query fills a
 * MessageLinkDataTable on a fresh ConnectionProxy connection that is closed in finally. The lookup
 * by child returns the whole matching table, while the lookup by parent returns a single row. A
 * SQLiteException becomes a null result.
 */
namespace DataAccess.TableAdapters
{
    using System.Data.SQLite;
    using DataAccess.DataTables;
    using DataAccess.DataRows;
    public class MessageLinkTableAdapter
    {
        /// <summary>
        /// Returns null after a SQLiteException, or an empty table when there are no links.
        /// </summary>
        public MessageLinkDataTable FillByAll()
        {
            MessageLinkDataTable dataTable = new MessageLinkDataTable();
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "SELECT * FROM MESSAGE_LINK";
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                adapter.Fill(dataTable);
            }
            catch (SQLiteException ex)
            {
                dataTable = null;
            }
            finally
            {
                // Runs whether or not Fill succeeds.
                conn.Close();
            }
            return dataTable;
        }

        /// <summary>
        /// Even when several links share this parent, only the first row returned is given back;
        /// null means no match or a failed query.
        /// </summary>
        public MessageLinkDataRow FillByParent(int parent)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            MessageLinkDataTable dataTable = new MessageLinkDataTable();
            bool success = true;
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "SELECT * FROM MESSAGE_LINK WHERE PARENT = @parent";
                cmd.Parameters.AddWithValue("@parent", parent);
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
        /// Returns every link with this child; no match gives an empty table, while null signals a
        /// SQLiteException.
        /// </summary>
        public MessageLinkDataTable FillByChild(int child)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            MessageLinkDataTable dataTable = new MessageLinkDataTable();
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "SELECT * FROM MESSAGE_LINK WHERE CHILD = @child";
                cmd.Parameters.AddWithValue("@child", child);
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                // Fill maps the result columns onto ID, PARENT and CHILD by name, not by position.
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

    }
}
