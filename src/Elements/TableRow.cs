/*
 * Holds the cells of one table row and an optional background color; the overloads let callers
 * give the color, the cells or both.
 */
using System.Collections.Generic;
using System.Drawing;

#nullable enable

namespace PelsaVel.Reports.Elements
{
    public class TableRow
    {
        /// <summary>
        /// Null means no background color; HtmlReporter also writes no color for Color.Empty.
        /// </summary>
        public Color? BackgroundColor { get; }

        public List<TableCell> Cells { get; }

        public TableRow(Color? backgroundColor = default)
            : this(backgroundColor, System.Array.Empty<TableCell>())
        {
        }

        public TableRow(params TableCell[] cells)
            : this(default, cells)
        {
        }

        public TableRow(Color? backgroundColor = default, params TableCell[] cells)
        {
            Cells = new List<TableCell>(cells);
            BackgroundColor = backgroundColor;
        }
    }
}
