/*
 * Typed row over the message columns ID, GROUP_ID, TEXT and SCRIPT. The int and string values are
 * cast straight from the named columns, so a DBNull value throws InvalidCastException on read.
 * Setters write the column without any checks.
 */
namespace DataAccess.DataRows
{
	using System.Data;
    public class MessageDataRow : System.Data.DataRow
    {
        public int ID
        {
            get { return (int)this["ID"]; }
            set { this["ID"] = value; }
        }

        public int GroupID
        {
            get { return (int)this["GROUP_ID"]; }
            set { this["GROUP_ID"] = value; }
        }

        public string Text
        {
            get { return (string)this["TEXT"]; }
            set { this["TEXT"] = value; }
        }

        public string Script
        {
            get { return (string)this["SCRIPT"]; }
            set { this["SCRIPT"] = value; }
        }

        internal MessageDataRow(DataRowBuilder builder) : base(builder)
        {
        }
    }
}
