/*
 * Typed DataTable for MESSAGE_LINK with the int columns ID, PARENT and CHILD;
 * MessageLinkTableAdapter uses it as its fill target. The row-type overrides make every created or
 * filled row a MessageLinkDataRow. The indexer, GetNewRow and GetEnumerator rely on this when
 * casting.
 */
namespace DataAccess.DataTables
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    using DataAccess.DataRows;
    public class MessageLinkDataTable : DataTable
    {
        public MessageLinkDataTable()
        {
            this.Columns.Add(new DataColumn("ID", typeof(int)));
            this.Columns.Add(new DataColumn("PARENT", typeof(int)));
            this.Columns.Add(new DataColumn("CHILD", typeof(int)));
        }

        public MessageLinkDataRow this[int index]
        {
            get { return (MessageLinkDataRow)this.Rows[index]; }
        }

        public void Add(MessageLinkDataRow row)
        {
            this.Rows.Add(row);
        }
        public void Remove(MessageLinkDataRow row)
        {
            this.Rows.Remove(row);
        }
        /// <summary>
        /// NewRow gives a detached row with this table's schema; it joins Rows only after Add.
        /// </summary>
        public MessageLinkDataRow GetNewRow()
        {
            return (MessageLinkDataRow)NewRow();
        }

        protected override System.Type GetRowType()
        {
            return typeof(MessageLinkDataRow);
        }

        protected override DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
        {
            return new MessageLinkDataRow(builder);
        }

        /// <summary>
        /// Builds a snapshot list, so adding or removing rows during a foreach does not disturb the
        /// loop.
        /// </summary>
        public IEnumerator<MessageLinkDataRow> GetEnumerator()
        {
            List<MessageLinkDataRow> rowList = new List<MessageLinkDataRow>();
            for (int i = 0; i < this.Rows.Count; i++)
            {
                rowList.Add((MessageLinkDataRow)this.Rows[i]);
            }

            return rowList.GetEnumerator();
        }
    }
}
