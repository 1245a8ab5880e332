/*
 * Typed DataTable with the int columns ID and ENTRY whose rows are GroupControlDataRow objects.
 * Overriding GetRowType and NewRowFromBuilder makes NewRow and any fill build that type. As a
 * result, the casts in the indexer, GetNewRow and GetEnumerator succeed.
 */
namespace DataAccess.DataTables
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    using DataAccess.DataRows;
    public class GroupControlDataTable : DataTable
    {
        public GroupControlDataTable()
        {
            this.Columns.Add(new DataColumn("ID", typeof(int)));
            this.Columns.Add(new DataColumn("ENTRY", typeof(int)));
        }

        /// <summary>
        /// The index is zero-based over Rows; an index at or past Rows.Count throws
        /// IndexOutOfRangeException.
        /// </summary>
        public GroupControlDataRow this[int index]
        {
            get { return (GroupControlDataRow)this.Rows[index]; }
        }

        public void Add(GroupControlDataRow row)
        {
            this.Rows.Add(row);
        }
        /// <summary>
        /// Takes the row out of the collection outright rather than leaving it marked as deleted.
        /// </summary>
        public void Remove(GroupControlDataRow row)
        {
            this.Rows.Remove(row);
        }
        public GroupControlDataRow GetNewRow()
        {
            return (GroupControlDataRow)NewRow();
        }

        protected override System.Type GetRowType()
        {
            return typeof(GroupControlDataRow);
        }

        protected override DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
        {
            return new GroupControlDataRow(builder);
        }

        public IEnumerator<GroupControlDataRow> GetEnumerator()
        {
            List<GroupControlDataRow> rowList = new List<GroupControlDataRow>();
            for (int i = 0; i < this.Rows.Count; i++)
            {
                rowList.Add((GroupControlDataRow)this.Rows[i]);
            }

            return rowList.GetEnumerator();
        }
    }
}
