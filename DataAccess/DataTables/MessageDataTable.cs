/*
 * Describes message records with ID, GROUP_ID, TEXT and SCRIPT columns and exposes them as
 * MessageDataRow. MessageTableAdapter fills it from the MESSAGE table, and Fill matches result
 * columns to these by name, so the names here must match the database.
 */
using DataAccess.DataRows;

namespace DataAccess.DataTables
{
    /// <summary>
    ///Represents the strongly named DataTable class.
    ///</summary>
    public class MessageDataTable : System.Data.DataTable
    {
        public MessageDataTable()
        {
            Columns.Add(new System.Data.DataColumn("ID", typeof(int)));
            Columns.Add(new System.Data.DataColumn("GROUP_ID", typeof(int)));
            Columns.Add(new System.Data.DataColumn("TEXT", typeof(string)));
            Columns.Add(new System.Data.DataColumn("SCRIPT", typeof(string)));
        }

        public MessageDataRow this[int index]
        {
            get
            {
                return ((MessageDataRow)(Rows[index]));
            }
        }

        public void Add(MessageDataRow row)
        {
            Rows.Add(row);
        }

        public void Remove(MessageDataRow row)
        {
            Rows.Remove(row);
        }

        /// <summary>
        /// Returns a detached typed row; it joins the table only after Add.
        /// </summary>
        public MessageDataRow GetNewRow()
        {
            return (MessageDataRow)NewRow();
        }

        protected override System.Type GetRowType()
        {
            return typeof(MessageDataRow);
        }

        protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
        {
            return new MessageDataRow(builder);
        }
        /// <summary>
        /// Builds a list snapshot of Rows so foreach over the table yields MessageDataRow values;
        /// later changes to Rows do not affect an enumeration already begun.
        /// </summary>
        public System.Collections.Generic.IEnumerator<MessageDataRow> GetEnumerator()
        {
            System.Collections.Generic.List<MessageDataRow> list = new System.Collections.Generic.List<MessageDataRow>();

            for (int i = 0; i < Rows.Count; i++)
            {
                list.Add(((MessageDataRow)(Rows[i])));
            }
            return  list.GetEnumerator();
        }

    }
}
