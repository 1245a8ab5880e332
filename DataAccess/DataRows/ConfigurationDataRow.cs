/*
 * Typed row over the CONFIGURATION columns ID, KEY and VALUE. Each property casts its named
 * column, so a DBNull value makes the getter throw InvalidCastException. The internal constructor
 * keeps row creation inside this assembly.
 */
namespace DataAccess.DataRows
{
	using System.Data;
    public class ConfigurationDataRow : System.Data.DataRow
    {
        public int ID
        {
            get { return (int)this["ID"]; }
            set { this["ID"] = value; }
        }

        public string Key
        {
            get { return (string)this["KEY"]; }
            set { this["KEY"] = value; }
        }

        public string Value
        {
            get { return (string)this["VALUE"]; }
            set { this["VALUE"] = value; }
        }

        internal ConfigurationDataRow(DataRowBuilder builder) : base(builder)
        {
        }
    }
}
