/*
 * Renders report elements as spreadsheet rows for Clippit's SpreadsheetWriter. RowDfn objects are
 * buffered, and Dispose writes them to a single worksheet named after the title. Headings, rules
 * and paragraphs insert an empty row as a separator, and table rows map one to one to sheet rows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using PelsaVel.Reports.Elements;
using Clippit;

namespace PelsaVel.Reports.Reporters
{
    internal class XlsxReporter : AbstractReporter<RowDfn>
    {
        public XlsxReporter(string title, FileInfo reportFile) : base(title, reportFile)
        {
        }

        /// <summary>
        /// The heading's level and alignment do not affect the output; the text is always one bold,
        /// centered cell.
        /// </summary>
        public override IEnumerable<RowDfn> CreateHeading(byte level, string text, HorizontalAlignment alignment)
        {
            return new[] { EmptyRow(),
                new RowDfn
                {
                    Cells = new[]
                    {
                        new CellDfn
                        {
                            HorizontalCellAlignment = HorizontalCellAlignment.Center, 
                            Bold = true,
                            Value = text
                        }
                    }
                }
            };
        }

        public override IEnumerable<RowDfn> CreateHorizontalRule()
        {
            return new[] { EmptyRow() };
        }

        public override IEnumerable<RowDfn> CreateParagraph(params IReportElement[] content)
        {
            return new[]
            {
                EmptyRow()
            }
            .Concat(content.SelectMany(element => Create(element)));
        }

        /// <summary>
        /// Only text and alignment are carried over, and the alignment is cast by numeric value.
        /// The inner cell sequence is lazy, so it is read from the row's Cells list when the
        /// workbook is written.
        /// </summary>
        public override IEnumerable<RowDfn> CreateTable(Table table)
        {
            return table.Rows.Select( row => new RowDfn
            {
                Cells = row.Cells.Select(cell => new CellDfn
                {
                    HorizontalCellAlignment = (HorizontalCellAlignment)cell.Alignment, 
                    Value = cell.Text
                })
            });
        }

        private RowDfn EmptyRow()
        {
            return new RowDfn()
            {
                Cells = Enumerable.Empty<CellDfn>()
            };
        }

        public override void Dispose()
        {
            var workbook = new WorkbookDfn()
            {
                Worksheets = new[]
                {
                    new WorksheetDfn()
                    {
                        // The title serves as both the sheet name and the table name.
                        Name = Title,
                        TableName = Title,
                        Rows = ReportContent
                    }
                }
            };
            SpreadsheetWriter.Write(ReportFile.FullName, workbook);
        }
    }
}
