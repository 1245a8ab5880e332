/*
 * Typed row over the int columns ID and ENTRY that GroupControlDataTable defines. A DBNull value
 * makes either getter throw InvalidCastException.
 */
namespace DataAccess.DataRows
{
	using System.Data;
    public class GroupControlDataRow : System.Data.DataRow
    {
        public int ID
        {
            get { return (int)this["ID"]; }
            set { this["ID"] = value; }
        }

        public int Entry
        {
            get { return (int)this["ENTRY"]; }
            set { this["ENTRY"] = value; }
        }

        internal GroupControlDataRow(DataRowBuilder builder) : base(builder)
        {
        }
    }
}
