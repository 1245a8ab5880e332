using System.Data;

namespace DataAccess.DataRows
{
    /// <summary>
    ///Represents strongly named DataRow class.
    ///</summary>
    public class ExerciseDataRow : DataRow
    {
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

        public int TotalSteps
        {
            get
            {
                return ((int)(this["TOTAL_STEPS"]));
            }
            set
            {
                this["TOTAL_STEPS"] = value;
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
        internal ExerciseDataRow(DataRowBuilder builder): base(builder) { }
    }
}
