/*
 * Defines an in-memory key/value table with ID, KEY and VALUE columns whose rows come out as
 * ConfigurationDataRow. The two overrides make the base NewRow build typed rows, so GetNewRow, the
 * indexer and the enumerator can cast entries of Rows without the cast failing.
 */
using System;
using System.Data;
using DataAccess.DataRows;

namespace DataAccess.DataTables
{
    /// <summary>
    ///Represents the strongly named DataTable class.
    ///</summary>
    public class ConfigurationDataTable : DataTable
    {
        public ConfigurationDataTable()
        {
            Columns.Add(new DataColumn("ID", typeof(int)));
            Columns.Add(new DataColumn("KEY", typeof(string)));
            Columns.Add(new DataColumn("VALUE", typeof(string)));
        }
        /// <summary>
        /// The index is a position in Rows, not a value of the ID column; an out-of-range index
        /// throws from the base collection.
        /// </summary>
        public ConfigurationDataRow this[int index]
        {
            get
            {
                return ((ConfigurationDataRow)(Rows[index]));
            }
        }

        /// <summary>
        /// The row should come from this table's GetNewRow; DataRowCollection rejects a row that
        /// already belongs to a table.
        /// </summary>
        public void Add(ConfigurationDataRow row)
        {
            Rows.Add(row);
        }

        public void Remove(ConfigurationDataRow row)
        {
            Rows.Remove(row);
        }

        public ConfigurationDataRow GetNewRow()
        {
            return (ConfigurationDataRow)NewRow();
        }

        protected override System.Type GetRowType()
        {
            return typeof(ConfigurationDataRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new ConfigurationDataRow(builder);
        }
        public System.Collections.Generic.IEnumerator<ConfigurationDataRow> GetEnumerator()
        {
            System.Collections.Generic.List<ConfigurationDataRow> list = new System.Collections.Generic.List<ConfigurationDataRow>();

            for (int i = 0; i < Rows.Count; i++)
            {
                list.Add(((ConfigurationDataRow)(Rows[i])));
            }
            return list.GetEnumerator();
        }
    }
}
