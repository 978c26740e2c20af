/*
 * Lays out a table as fixed-width text. Rows are collected with AddRow, either as full rows of
 * cells or as single spanning text lines, and Flush takes each column's width as the longest line
 * in that column over all full rows, then writes every row. Multi-line cells are split on
 * Environment.NewLine and printed side by side, with one output line for each line of the row's
 * tallest cell.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using PelsaVel.Reports.Elements;

namespace PelsaVel.Reports.Reporters
{
    internal partial class TxtTable
    {
        /// <summary>
        /// Marks a row of the table: either MultipleColumns or SpanColumns.
        /// </summary>
        private interface IRow
        {
        }

        private class MultipleColumns : List<TableCell>, IRow
        {
            public MultipleColumns(IEnumerable<TableCell> collection) : base(collection)
            {
            }

            /// <summary>
            /// Gives one width per cell in order; AddRow makes this count equal the table's column
            /// count.
            /// </summary>
            public IEnumerable<int> ColumnWidths => this.Select(cell => MaxLineLength(cell.Text));

            public int MaxLineLength(string multiLine)
            {
                // An empty string splits into one empty line, giving 0; "ab" plus NewLine plus
                // "cdef" gives 4.
                return multiLine.Split(new[] { Environment.NewLine }, StringSplitOptions.None)
                    .Max(line => line.Length);
            }
        }

        private class SpanColumns : IRow
        {
            public string Content { get; set; }
        }

        /// <summary>
        /// Serves both as the required cell count for a full row and as the length of the zero seed
        /// for the column widths.
        /// </summary>
        private readonly int _columnCount;

        private readonly List<IRow> rows;

        public TxtTable(int columnCount)
        {
            _columnCount = columnCount;
            rows = new List<IRow>();
        }

        public void AddRow(params TableCell[] row)
        {
            if (row.Length != _columnCount)
            {
                throw new ArgumentException("Trying to add row to Table with wrong number of columns.");
            }

            rows.Add(new MultipleColumns(row));
        }

        public void AddRow(string spanColumnText)
        {
            rows.Add(new SpanColumns { Content = spanColumnText });
        }

        public void Flush(TextWriter writer)
        {
            if (rows.Count == 0)
            {
                return;
            }

            // Takes the maximum width for each column over all normal rows, starting from zero
            // widths, so a table of span rows alone folds to zero widths.
            var maxColumnLengths = rows.OfType<MultipleColumns>()
                .Select(mc => mc.ColumnWidths)
                .Aggregate(Enumerable.Repeat(0, _columnCount), (widths1, widths2) => widths1.Zip(widths2, (width1, width2) => Math.Max(width1, width2)));

            foreach (var row in rows)
            {
                if (row is MultipleColumns multipleColumns)
                {
                    // The number of output lines for this row is set by its cell with the most
                    // lines.
                    var maxLineCount = multipleColumns.Max(cell => cell.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Length);
                    for (var line = 0; line < maxLineCount; line++)
                    {
                        // Columns are joined by one space. Right-aligned cells are padded on the
                        // left and all others on the right, and a cell with fewer lines than the
                        // tallest gets spaces of its column width. With widths 3 and 5, a
                        // left-aligned "a" and a right-aligned "bb" give "a  " and "   bb".
                        writer.WriteLine(
                            string.Join(
                                " ",
                                multipleColumns.Zip(
                                    maxColumnLengths,
                                    (cell, width) =>
                                    {
                                        var cellLines = cell.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                                        if (cellLines.Length > line)
                                        {
                                            if (cell.Alignment == HorizontalAlignment.Right)
                                            {
                                                return cellLines[line].PadLeft(width);
                                            }

                                            return cellLines[line].PadRight(width);
                                        }

                                        return "".PadLeft(width);
                                    })));
                    }

                    continue;
                }

                if (row is SpanColumns spanColumns)
                {
                    // Span rows are written without padding and do not count toward the column
                    // widths.
                    writer.WriteLine(spanColumns.Content);
                }
            }
        }
    }
}
