/*
 * Reads and writes the CONFIGURATION table through short-lived SQLite connections from
 * ConnectionProxy. Every method opens its own connection, runs one command and closes the
 * connection in finally, so no connection state is shared between calls. A SQLiteException becomes
 * a null result for reads or false for writes. Queries fill a ConfigurationDataTable, and
 * single-row lookups return its first row. A write that affects no rows throws a plain Exception,
 * which the SQLiteException handler does not catch, so it reaches the caller after the connection
 * is closed.
 */
namespace DataAccess.TableAdapters
{
    using System;
    using System.Data.SQLite;
    using DataAccess.DataTables;
    using DataAccess.DataRows;
    public class ConfigurationTableAdapter
    {
        /// <summary>
        /// Returns every configuration row, an empty table when there are none, or null when the
        /// query raises SQLiteException.
        /// </summary>
        public ConfigurationDataTable FillByAll()
        {
            ConfigurationDataTable dataTable = new ConfigurationDataTable();
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "SELECT * FROM CONFIGURATION";
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                // Fill maps the result columns onto the table's columns by name.
                adapter.Fill(dataTable);
            }
            catch (SQLiteException ex)
            {
                // A failed query yields null, which is distinct from the empty table returned when
                // no rows exist.
                dataTable = null;
            }
            finally
            {
                // Runs on both success and failure, so each call leaves no connection open.
                conn.Close();
            }
            return dataTable;
        }

        /// <summary>
        /// Returns null both when no row has this ID and when the query fails, so callers cannot
        /// tell the two cases apart.
        /// </summary>
        public ConfigurationDataRow FillByID(int id)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            ConfigurationDataTable dataTable = new ConfigurationDataTable();
            bool success = true;
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "SELECT * FROM CONFIGURATION WHERE ID = @id";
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

            // Checking the count first keeps dataTable[0] from throwing when nothing matched.
            if (!success || dataTable.Rows.Count == 0)
                return null;
            else
                return dataTable[0];
        }

        /// <summary>
        /// If several rows share the key, only the first row the query returns is given back.
        /// </summary>
        public ConfigurationDataRow FillByKey(string key)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            ConfigurationDataTable dataTable = new ConfigurationDataTable();
            bool success = true;
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "SELECT * FROM CONFIGURATION WHERE KEY = @key";
                cmd.Parameters.AddWithValue("@key", key);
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
        /// ID is not supplied, so its value comes from the table's own definition.
        /// </summary>
        public bool InsertConfiguration(string key, string value)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            bool success = true;

            try
            {
                conn.Open();

                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "INSERT INTO CONFIGURATION (KEY, VALUE) VALUES(@key, @value)";
                cmd.Parameters.AddWithValue("@key", key);
                cmd.Parameters.AddWithValue("@value", value);
                // Zero affected rows raises a plain Exception that escapes the catch below, so the
                // method throws rather than returning false.
                if (cmd.ExecuteNonQuery() < 1)
                    throw new Exception("Error inserting in to CONFIGURATION table.");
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

        /// <summary>
        /// Rewrites both KEY and VALUE of the row with this ID; an ID that matches nothing affects
        /// zero rows and throws instead of returning false.
        /// </summary>
        public bool UpdateConfigurationById(int id, string key, string value)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            bool success = true;

            try
            {
                conn.Open();

                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "UPDATE CONFIGURATION SET "
                    + "KEY = @key, "
                    + "VALUE = @value "
                    + "WHERE ID = @id";
                cmd.Parameters.AddWithValue("@key", key);
                cmd.Parameters.AddWithValue("@value", value);
                cmd.Parameters.AddWithValue("@id", id);
                if (cmd.ExecuteNonQuery() < 1)
                    throw new Exception("Error updating in to CONFIGURATION table.");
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

        /// <summary>
        /// Changes VALUE for every row whose KEY matches. For example, updating a key that is not
        /// stored makes ExecuteNonQuery return 0, so the Exception escapes to the caller.
        /// </summary>
        public bool UpdateConfigurationByKey(string key, string value)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            bool success = true;

            try
            {
                conn.Open();

                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "UPDATE CONFIGURATION SET "
                    + "VALUE = @value "
                    + "WHERE KEY = @key";
                cmd.Parameters.AddWithValue("@value", value);
                cmd.Parameters.AddWithValue("@key", key);
                if (cmd.ExecuteNonQuery() < 1)
                    throw new Exception("Error updating in to CONFIGURATION table.");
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

        /// <summary>
        /// Deleting an ID that is absent affects zero rows and throws, so a repeated delete of the
        /// same ID fails loudly.
        /// </summary>
        public bool DeleteConfigurationById(int id)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            bool success = true;
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "DELETE FROM CONFIGURATION WHERE ID = @id";
                cmd.Parameters.AddWithValue("@id", id);
                if (cmd.ExecuteNonQuery() < 1)
                    throw new Exception("Error deleting from CONFIGURATION table.");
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

        /// <summary>
        /// Removes all rows carrying this key. It returns true if at least one row was deleted,
        /// false on SQLiteException, and throws when none matched.
        /// </summary>
        public bool DeleteConfigurationByKey(string key)
        {
            SQLiteConnection conn = ConnectionProxy.GetConnection();
            bool success = true;
            try
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = "DELETE FROM CONFIGURATION WHERE KEY = @key";
                cmd.Parameters.AddWithValue("@key", key);
                if (cmd.ExecuteNonQuery() < 1)
                    throw new Exception("Error deleting from CONFIGURATION table.");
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
