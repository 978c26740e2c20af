/*
 * Renders report elements as plain text lines, buffered in ReportContent and written one per line
 * on Dispose. Every block starts with an empty string so that elements are separated by a blank
 * line, and tables are laid out by TxtTable.
 */
namespace PelsaVel.Reports.Reporters
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using PelsaVel.Reports.Elements;

    internal class TxtReporter : AbstractReporter<string>
    {
        public TxtReporter(string title, FileInfo reportFile) : base(title, reportFile)
        {
        }

        public override IEnumerable<string> CreateHeading(byte level, string text, HorizontalAlignment alignment)
        {
            return new[] { string.Empty, new string('#', level) + " " + text };
        }

        public override IEnumerable<string> CreateHorizontalRule()
        {
            // A rule is a blank line followed by 80 dashes.
            return new[] { string.Empty, new string('-', 80) };
        }

        public override IEnumerable<string> CreateParagraph(params IReportElement[] content)
        {
            var sb = new StringBuilder();

            foreach (var element in content)
            {
                foreach (var text in Create(element))
                {
                    sb.AppendLine(text);
                }
            }

            // Nested content keeps its own leading empty strings, and the builder ends with a
            // newline, so an extra blank line follows the paragraph when it is written.
            return new[] { string.Empty, sb.ToString() };
        }

        public override IEnumerable<string> CreateTable(Table table)
        {
            using (var writer = new StringWriter())
            {
                var txtTable = new TxtTable(table.ColumnCount);
                foreach (var tableRow in table.Rows)
                {
                    // A row whose first cell spans columns is printed as that cell's text alone,
                    // and its other cells are dropped. Other rows must have exactly ColumnCount
                    // cells or TxtTable throws ArgumentException.
                    if (tableRow.Cells.Any() && tableRow.Cells[0].ColumnSpan > 1)
                    {
                        txtTable.AddRow(tableRow.Cells[0].Text);
                        continue;
                    }

                    txtTable.AddRow(tableRow.Cells.ToArray());
                }

                txtTable.Flush(writer);

                // Removes the table's final newline because Dispose adds one with WriteLine.
                return new[] { string.Empty, Regex.Replace(writer.ToString(), Environment.NewLine + "$", "") };
            }
        }

        public override void Dispose()
        {
            using (var writer = new StreamWriter(ReportFile.FullName))
            {
                foreach (var reportElement in ReportContent)
                {
                    writer.WriteLine(reportElement);
                }
            }
        }
    }
}
