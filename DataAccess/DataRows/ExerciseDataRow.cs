/*
 * Typed row over the EXERCISE columns ID, TOTAL_STEPS and DATE, where DATE stays the string that
 * ExerciseTableAdapter stores. Each getter casts its column, so a DBNull value throws
 * InvalidCastException.
 */
namespace DataAccess.DataRows
{
	using System.Data;
    public class ExerciseDataRow : System.Data.DataRow
    {
        public int ID
        {
            get { return (int)this["ID"]; }
            set { this["ID"] = value; }
        }

        public int TotalSteps
        {
            get { return (int)this["TOTAL_STEPS"]; }
            set { this["TOTAL_STEPS"] = value; }
        }

        public string Date
        {
            get { return (string)this["DATE"]; }
            set { this["DATE"] = value; }
        }

        internal ExerciseDataRow(DataRowBuilder builder) : base(builder)
        {
        }
    }
}
