/*
 * Checks the Word and Excel outputs. Each test writes a report through ReportTests.WriteReport,
 * using a heading and the shared sample table, and then opens the file again with
 * DocumentFormat.OpenXml to inspect its parts.
 */
using System.Linq;
using System.Windows;
using DocumentFormat.OpenXml.Packaging;
using Xlsx = DocumentFormat.OpenXml.Spreadsheet;
using Docx = DocumentFormat.OpenXml.Wordprocessing;
using Xunit;
using static PelsaVel.Reports.Tests.ReportTests;

namespace PelsaVel.Reports.Tests
{
    public class OfficeReportTests
    {
        [Fact]
        public void WordReportHoldsHeadingAndTable()
        {
            var path = WriteReport(".docx", reporter =>
            {
                reporter.WriteHeading(1, "R&D <Intro>", HorizontalAlignment.Center);
                reporter.WriteTable(SampleTable());
            });

            using (var document = WordprocessingDocument.Open(path, false))
            {
                var body = document.MainDocumentPart.Document.Body;
                var heading = body.Elements<Docx.Paragraph>().First();
                // The ampersand and angle brackets must come back as plain text, not as markup or
                // entities.
                Assert.Equal("R&D <Intro>", heading.InnerText);
                Assert.Equal(Docx.JustificationValues.Center, heading.ParagraphProperties.Justification.Val.Value);
                var rows = body.Descendants<Docx.TableRow>().ToList();
                // The last sample row is one cell spanning three columns, so the rows hold 3, 3
                // and 1 cells, and that single cell carries a GridSpan of 3.
                Assert.Equal(new[] { 3, 3, 1 }, rows.Select(row => row.Elements<Docx.TableCell>().Count()));
                Assert.Equal(3, rows[2].Descendants<Docx.GridSpan>().Single().Val.Value);
                Assert.NotNull(rows[0].Descendants<Docx.Run>().First().RunProperties.Bold);
                // Color.Red on the second row must reach the Word cell shading as the hex fill
                // FF0000.
                Assert.Equal("FF0000", rows[1].Descendants<Docx.Shading>().First().Fill.Value);
            }
        }

        [Fact]
        public void ExcelReportHoldsRowsInOneSheet()
        {
            var path = WriteReport(".xlsx", reporter =>
            {
                reporter.WriteHeading(1, "Intro", HorizontalAlignment.Left);
                reporter.WriteTable(SampleTable());
            });

            using (var document = SpreadsheetDocument.Open(path, false))
            {
                var workbookPart = document.WorkbookPart;
                Assert.Equal("Report", workbookPart.Workbook.Descendants<Xlsx.Sheet>().Single().Name.Value);
                var rows = workbookPart.WorksheetParts.Single().Worksheet.Descendants<Xlsx.Row>().ToList();
                // Each row's text is its cells joined with no separator. "Jörga\nb7" is the second
                // table row with the two-line cell's break kept as \n once \r is dropped, and the
                // expected first row is empty.
                Assert.Equal(new[] { "", "Intro", "NameCitySum", "Jörga\nb7", "Total" }, rows.Select(row => row.InnerText.Replace("\r", "")));
                var formats = workbookPart.WorkbookStylesPart.Stylesheet.CellFormats.Elements<Xlsx.CellFormat>().ToList();
                // The heading was written with Left, yet its cell is expected to use the bold font
                // (FontId 1) and be centred.
                var heading = formats[(int)rows[1].Elements<Xlsx.Cell>().Single().StyleIndex.Value];
                Assert.Equal(1U, heading.FontId.Value);
                Assert.Equal(Xlsx.HorizontalAlignmentValues.Center, heading.Alignment.Horizontal.Value);
                // The last cell of the coloured row is the "7" that SampleTable aligns right.
                var right = formats[(int)rows[3].Elements<Xlsx.Cell>().Last().StyleIndex.Value];
                Assert.Equal(Xlsx.HorizontalAlignmentValues.Right, right.Alignment.Horizontal.Value);
            }
        }
    }
}
