/*
 * Typed DataTable for glucose readings with columns ID, GLUCOSE_LEVEL, DATE and TIME, where DATE
 * and TIME are strings. GetRowType and NewRowFromBuilder make every row it creates or fills a
 * GlucoseDataRow, so the casts in the typed indexer and GetNewRow hold.
 */
namespace DataAccess.DataTables
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    using DataAccess.DataRows;
    public class GlucoseDataTable : DataTable
    {
        public GlucoseDataTable()
        {
            this.Columns.Add(new DataColumn("ID", typeof(int)));
            this.Columns.Add(new DataColumn("GLUCOSE_LEVEL", typeof(int)));
            this.Columns.Add(new DataColumn("DATE", typeof(string)));
            this.Columns.Add(new DataColumn("TIME", typeof(string)));
        }

        public GlucoseDataRow this[int index]
        {
            get { return (GlucoseDataRow)this.Rows[index]; }
        }

        /// <summary>
        /// The row must belong to this table, for example one made by GetNewRow;
        /// DataRowCollection.Add rejects a row already owned by another table.
        /// </summary>
        public void Add(GlucoseDataRow row)
        {
            this.Rows.Add(row);
        }
        public void Remove(GlucoseDataRow row)
        {
            this.Rows.Remove(row);
        }
        public GlucoseDataRow GetNewRow()
        {
            return (GlucoseDataRow)NewRow();
        }

        protected override System.Type GetRowType()
        {
            return typeof(GlucoseDataRow);
        }

        protected override DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
        {
            return new GlucoseDataRow(builder);
        }

        /// <summary>
        /// Returns an enumerator over a copied list, which allows foreach with typed rows.
        /// </summary>
        public IEnumerator<GlucoseDataRow> GetEnumerator()
        {
            List<GlucoseDataRow> rowList = new List<GlucoseDataRow>();
            for (int i = 0; i < this.Rows.Count; i++)
            {
                rowList.Add((GlucoseDataRow)this.Rows[i]);
            }

            return rowList.GetEnumerator();
        }
    }
}
