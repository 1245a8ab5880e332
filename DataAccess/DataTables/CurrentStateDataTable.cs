/*
 * Holds three int columns, INPROGRESS, RUN_STARTUP_SCRIPT and CURRENT_MESSAGE_ID, and exposes its
 * rows as CurrentStateDataRow. GetRowType and NewRowFromBuilder make the base NewRow produce that
 * type, which GetNewRow and the indexer rely on for their casts. The class is visible only inside
 * this assembly.
 */
using DataAccess.DataRows;

namespace DataAccess.DataTables
{
    /// <summary>
    ///Represents the strongly named DataTable class.
    ///</summary>
    internal class CurrentStateDataTable : System.Data.DataTable
    {
        public CurrentStateDataTable()
        {
            Columns.Add(new System.Data.DataColumn("INPROGRESS", typeof(int)));
            Columns.Add(new System.Data.DataColumn("RUN_STARTUP_SCRIPT", typeof(int)));
            Columns.Add(new System.Data.DataColumn("CURRENT_MESSAGE_ID", typeof(int)));
        }
        public CurrentStateDataRow this[int index]
        {
            get
            {
                return ((CurrentStateDataRow)(Rows[index]));
            }
        }

        public void Add(CurrentStateDataRow row)
        {
            Rows.Add(row);
        }

        public void Remove(CurrentStateDataRow row)
        {
            Rows.Remove(row);
        }

        public CurrentStateDataRow GetNewRow()
        {
            return (CurrentStateDataRow)NewRow();
        }

        protected override System.Type GetRowType()
        {
            return typeof(CurrentStateDataRow);
        }

        /// <summary>
        /// Called by the base NewRow for each new row; returning the typed row here is what lets
        /// GetNewRow cast its result.
        /// </summary>
        protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
        {
            return new CurrentStateDataRow(builder);
        }
        /// <summary>
        /// Copies the rows into a list first, so the enumeration is a snapshot: rows added or
        /// removed afterwards are not seen, and foreach gets typed rows.
        /// </summary>
        public System.Collections.Generic.IEnumerator<CurrentStateDataRow> GetEnumerator()
        {
            System.Collections.Generic.List<CurrentStateDataRow> list = new System.Collections.Generic.List<CurrentStateDataRow>();

            for (int i = 0; i < Rows.Count; i++)
            {
                list.Add(((CurrentStateDataRow)(Rows[i])));
            }
            return list.GetEnumerator();
        }
    }
}
