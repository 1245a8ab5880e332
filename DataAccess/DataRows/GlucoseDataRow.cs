/*
 * Gives typed access to one glucose reading row: each property reads or writes a named column of
 * the underlying DataRow, casting the ID and level columns to int and keeping date and time as
 * strings.
 */
using System.Data;

namespace DataAccess.DataRows
{
    /// <summary>
    ///Represents strongly named DataRow class.
    ///</summary>
    public class GlucoseDataRow : DataRow
    {
        /// <summary>
        /// Getters unbox the stored object directly, so a DBNull or a value of another type in the
        /// column makes the cast throw InvalidCastException.
        /// </summary>
        public int ID
        {
            get
            {
                return ((int)(this["ID"]));
            }
            set
            {
                this["ID"] = value;
            }
        }

        public int GlucoseLevel
        {
            get
            {
                return ((int)(this["GLUCOSE_LEVEL"]));
            }
            set
            {
                this["GLUCOSE_LEVEL"] = value;
            }
        }
        
        public string Date
        {
            get
            {
                return ((string)(this["DATE"]));
            }
            set
            {
                this["DATE"] = value;
            }
        }

        public string Time
        {
            get
            {
                return ((string)(this["TIME"]));
            }
            set
            {
                this["TIME"] = value;
            }
        }
        /// <summary>
        /// Internal, so only code in this assembly creates these rows, through a DataRowBuilder
        /// handed over by a table's NewRow.
        /// </summary>
        internal GlucoseDataRow(DataRowBuilder builder): base(builder) { }
    }
}
