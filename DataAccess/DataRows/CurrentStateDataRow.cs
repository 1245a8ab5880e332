/*
 * Typed row over the CURRENT_STATE columns INPROGRESS, RUN_STARTUP_SCRIPT and CURRENT_MESSAGE_ID,
 * all read as int. A DBNull in any of these columns makes its getter throw InvalidCastException.
 * The internal constructor keeps row creation inside this assembly.
 */
namespace DataAccess.DataRows
{
	using System.Data;
    public class CurrentStateDataRow : System.Data.DataRow
    {
        public int InProgress
        {
            get { return (int)this["INPROGRESS"]; }
            set { this["INPROGRESS"] = value; }
        }

        public int RunStartupScript
        {
            get { return (int)this["RUN_STARTUP_SCRIPT"]; }
            set { this["RUN_STARTUP_SCRIPT"] = value; }
        }

        public int CurrentMessageID
        {
            get { return (int)this["CURRENT_MESSAGE_ID"]; }
            set { this["CURRENT_MESSAGE_ID"] = value; }
        }

        internal CurrentStateDataRow(DataRowBuilder builder)
            : base(builder)
        {
        }
    }
}
