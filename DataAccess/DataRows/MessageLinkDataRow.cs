/*
 * Typed row for MESSAGE_LINK whose int columns ID, PARENT and CHILD match MessageLinkDataTable and
 * the queries in MessageLinkTableAdapter. A DBNull value makes a getter throw
 * InvalidCastException.
 */
namespace DataAccess.DataRows
{
	using System.Data;
    public class MessageLinkDataRow : System.Data.DataRow
    {
        public int ID
        {
            get { return (int)this["ID"]; }
            set { this["ID"] = value; }
        }

        public int Parent
        {
            get { return (int)this["PARENT"]; }
            set { this["PARENT"] = value; }
        }

        public int Child
        {
            get { return (int)this["CHILD"]; }
            set { this["CHILD"] = value; }
        }

        internal MessageLinkDataRow(DataRowBuilder builder) : base(builder)
        {
        }
    }
}
