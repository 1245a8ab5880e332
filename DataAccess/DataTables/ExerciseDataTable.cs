/*
 * Typed DataTable that holds ExerciseDataRow objects for the EXERCISE queries. The row-type
 * overrides make both NewRow and DataAdapter fills produce ExerciseDataRow instances. That is what
 * lets the indexer, GetNewRow and GetEnumerator cast each row without failing.
 */
namespace DataAccess.DataTables
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    using DataAccess.DataRows;
    public class ExerciseDataTable : DataTable
    {
        public ExerciseDataTable()
        {
            this.Columns.Add(new DataColumn("ID", typeof(int)));
            this.Columns.Add(new DataColumn("TOTAL_STEPS", typeof(int)));
            this.Columns.Add(new DataColumn("DATE", typeof(string)));
        }

        public ExerciseDataRow this[int index]
        {
            get { return (ExerciseDataRow)this.Rows[index]; }
        }

        public void Add(ExerciseDataRow row)
        {
            this.Rows.Add(row);
        }
        public void Remove(ExerciseDataRow row)
        {
            this.Rows.Remove(row);
        }
        public ExerciseDataRow GetNewRow()
        {
            return (ExerciseDataRow)NewRow();
        }

        protected override System.Type GetRowType()
        {
            return typeof(ExerciseDataRow);
        }

        /// <summary>
        /// Called by NewRow and by Fill for every row; without this override, the casts elsewhere
        /// in the class would throw.
        /// </summary>
        protected override DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
        {
            return new ExerciseDataRow(builder);
        }

        /// <summary>
        /// Copies the rows into a list first, so foreach sees a snapshot; DataTable itself is not
        /// enumerable.
        /// </summary>
        public IEnumerator<ExerciseDataRow> GetEnumerator()
        {
            List<ExerciseDataRow> rowList = new List<ExerciseDataRow>();
            for (int i = 0; i < this.Rows.Count; i++)
            {
                rowList.Add((ExerciseDataRow)this.Rows[i]);
            }

            return rowList.GetEnumerator();
        }
    }
}
