// Stand-in for the spreadsheet writer of the Clippit package, which the package registry does not
// serve. It holds only the members that XlsxReporter uses and writes a real .xlsx with
// DocumentFormat.OpenXml: one worksheet per WorksheetDfn, one row per RowDfn (an empty one still
// takes its row) and each value's text as a string cell, bold and aligned as asked. It writes no
// Excel table part for TableName, since a table needs a header row that the report's rows do not
// have.
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Clippit
{
    /// <summary>
    /// The values match System.Windows.HorizontalAlignment's Left, Center and Right.
    /// </summary>
    public enum HorizontalCellAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public class CellDfn
    {
        public string Value { get; set; }

        public bool? Bold { get; set; }

        public HorizontalCellAlignment? HorizontalCellAlignment { get; set; }
    }

    public class RowDfn
    {
        public IEnumerable<CellDfn> Cells { get; set; }
    }

    public class WorksheetDfn
    {
        public string Name { get; set; }

        public string TableName { get; set; }

        public IEnumerable<RowDfn> Rows { get; set; }
    }

    public class WorkbookDfn
    {
        public IEnumerable<WorksheetDfn> Worksheets { get; set; }
    }

    public static class SpreadsheetWriter
    {
        public static void Write(string fileName, WorkbookDfn workbook)
        {
            using (var document = SpreadsheetDocument.Create(fileName, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                // Each distinct pair of boldness and alignment gets one cell format; the first is
                // the plain one.
                var formats = new List<(bool Bold, HorizontalCellAlignment? Alignment)> { (false, null) };
                var sheets = new Sheets();
                foreach (var worksheet in workbook.Worksheets)
                {
                    var sheetData = new SheetData();
                    uint rowIndex = 0;
                    foreach (var row in worksheet.Rows)
                    {
                        var sheetRow = new Row { RowIndex = ++rowIndex };
                        var column = 0;
                        foreach (var cell in row.Cells ?? Enumerable.Empty<CellDfn>())
                        {
                            var alignment = cell.HorizontalCellAlignment;
                            var format = (cell.Bold == true, alignment >= HorizontalCellAlignment.Left && alignment <= HorizontalCellAlignment.Right ? alignment : null);
                            if (!formats.Contains(format))
                            {
                                formats.Add(format);
                            }

                            sheetRow.Append(new Cell
                            {
                                CellReference = ColumnName(column++) + rowIndex,
                                DataType = CellValues.InlineString,
                                StyleIndex = (uint)formats.IndexOf(format),
                                InlineString = new InlineString(new Text(cell.Value ?? string.Empty))
                            });
                        }

                        sheetData.Append(sheetRow);
                    }

                    var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    worksheetPart.Worksheet = new Worksheet(sheetData);
                    sheets.Append(new Sheet { Name = worksheet.Name, SheetId = (uint)sheets.Count() + 1, Id = workbookPart.GetIdOfPart(worksheetPart) });
                }

                workbookPart.Workbook = new Workbook(sheets);
                workbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(
                    new Fonts(new Font(), new Font(new Bold())),
                    new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }), new Fill(new PatternFill { PatternType = PatternValues.Gray125 })),
                    new Borders(new Border()),
                    new CellFormats(formats.Select(format => new CellFormat
                    {
                        FontId = format.Bold ? 1U : 0U,
                        ApplyFont = format.Bold,
                        ApplyAlignment = format.Alignment.HasValue,
                        Alignment = format.Alignment switch
                        {
                            HorizontalCellAlignment.Left => new Alignment { Horizontal = HorizontalAlignmentValues.Left },
                            HorizontalCellAlignment.Center => new Alignment { Horizontal = HorizontalAlignmentValues.Center },
                            HorizontalCellAlignment.Right => new Alignment { Horizontal = HorizontalAlignmentValues.Right },
                            _ => null
                        }
                    })));
            }
        }

        /// <summary>
        /// Column 0 is A, 25 is Z, 26 is AA.
        /// </summary>
        private static string ColumnName(int index)
        {
            return (index < 26 ? string.Empty : ColumnName(index / 26 - 1)) + (char)('A' + index % 26);
        }
    }
}
