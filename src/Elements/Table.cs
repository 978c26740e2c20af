/*
 * Describes a table by its column count and its list of rows; each row holds its own cells, and
 * TxtReporter uses the count to check row widths.
 */
using System.Collections.Generic;

namespace PelsaVel.Reports.Elements
{
    public class Table : IReportElement
    {
        public byte ColumnCount { get; }

        public List<TableRow> Rows { get; }

        public Table(byte columnCount)
        {
            ColumnCount = columnCount;
            Rows = new List<TableRow>();
        }

        public Table(byte columnCount, params TableRow[] rows) : this(columnCount)
        {
            ColumnCount = columnCount;
            Rows = new List<TableRow>(rows);
        }
    }
}
