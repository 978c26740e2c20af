/*
 * Tests the reporters only through AbstractReporter.CreateReporter. Each test writes a report into
 * a fresh temporary file with WriteReport, then compares the file's text or markup, or expects an
 * exception. SampleTable is shared with OfficeReportTests, so every format is checked against the
 * same table.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using PelsaVel.Reports.Elements;
using PelsaVel.Reports.Reporters;
using Xunit;

namespace PelsaVel.Reports.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// An element type that no reporter knows, used to show that Write leaves it out.
        /// </summary>
        private class UnknownElement : IReportElement
        {
        }

        /// <summary>
        /// Writes a report through CreateReporter into a new temporary file with that extension and
        /// gives the file's path.
        /// </summary>
        internal static string WriteReport(string extension, Action<AbstractReporter> write)
        {
            // A new GUID names each file, so tests running side by side don't write to the same
            // path.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
            using (var reporter = AbstractReporter.CreateReporter("Report", new FileInfo(path)))
            {
                // The callback runs inside the using block, so the reporter is disposed before the
                // path is returned and the file is read.
                write(reporter);
            }

            return path;
        }

        internal static Table SampleTable()
        {
            // Thickness(1, 2, 3, 4) is left 1, top 2, right 3, bottom 4, which the HTML test
            // expects as the CSS order top, right, bottom, left: 2px 3px 4px 1px.
            return new Table(3,
                new TableRow(new TableCell("Name", isHead: true), new TableCell("City", isHead: true), new TableCell("Sum", isHead: true)),
                new TableRow(Color.Red, new TableCell("Jörg"), new TableCell("a" + Environment.NewLine + "b", border: new Thickness(1, 2, 3, 4)), new TableCell("7", alignment: HorizontalAlignment.Right)),
                new TableRow(new TableCell("Total", 3)));
        }

        [Fact]
        public void HtmlReportWritesEveryElement()
        {
            var html = File.ReadAllText(WriteReport(".html", reporter =>
            {
                reporter.WriteHeading(2, "Intro", HorizontalAlignment.Center);
                // Levels 0 and 9 are expected to come out as h1 and h6.
                reporter.WriteHeading(0, "Low", HorizontalAlignment.Left);
                reporter.WriteHeading(9, "High", HorizontalAlignment.Left);
                reporter.WriteHorizontalRule();
                // A table passed to WriteParagraph is expected inside a div and a p.
                reporter.WriteParagraph(SampleTable());
                reporter.WriteTable(new Table(1, new TableRow(new TableCell("<b>R&D</b>"))));
            }));

            Assert.Contains("<h2 align=\"Center\">Intro</h2>", html);
            Assert.Contains("<h1 align=\"Left\">Low</h1>", html);
            Assert.Contains("<h6 align=\"Left\">High</h6>", html);
            Assert.Contains("<hr />", html);
            Assert.Contains("<div><p><table><tr><th><div>Name</div>", html);
            Assert.Contains("<tr style=\"background-color: Red;\"><td><div>J&ouml;rg</div>", html);
            Assert.Contains("<td style=\"border-style: solid; border-width: 2px 3px 4px 1px;\"><div>a<br/>b</div>", html);
            Assert.Contains("<div style=\"text-align: right;\">7</div>", html);
            Assert.Contains("<td colspan=\"3\"><div>Total</div>", html);
            Assert.Contains("<td><div>&lt;b&gt;R&amp;D&lt;/b&gt;</div>", html);
        }

        [Fact]
        public void TextReportAlignsTableColumns()
        {
            var text = File.ReadAllText(WriteReport(".txt", reporter =>
            {
                reporter.WriteHeading(2, "Intro", HorizontalAlignment.Center);
                reporter.WriteHorizontalRule();
                reporter.WriteTable(SampleTable());
            }));

            // Columns are padded to their widest cell, with one space between them. For example,
            // column two is "City" wide, so "a" gets three spaces and then one more, and the
            // right-aligned Sum column puts "7" after two spaces. The two-line cell adds a second
            // line with blank padding, and the spanning "Total" row is not padded.
            Assert.Equal(string.Join(Environment.NewLine,
                "",
                "## Intro",
                "",
                new string('-', 80),
                "",
                "Name City Sum",
                "Jörg a      7",
                "     b       ",
                "Total",
                ""), text);
        }

        [Fact]
        public void TextReportRejectsRowWithWrongCellCount()
        {
            // A row of one cell in a two-column table that spans nothing must be rejected.
            Assert.Throws<ArgumentException>(() => WriteReport(".txt", reporter =>
                reporter.WriteTable(new Table(2, new TableRow(new TableCell("only one"))))));
        }

        [Fact]
        public void TextReportWritesTableOfSpanRowsOnly()
        {
            // With only spanning rows there are no column widths to compute, and the cell text is
            // written alone.
            var text = File.ReadAllText(WriteReport(".txt", reporter =>
                reporter.WriteTable(new Table(2, new TableRow(new TableCell("Totals", 2))))));

            Assert.Equal(Environment.NewLine + "Totals" + Environment.NewLine, text);
        }

        [Theory]
        [InlineData(".pdf")]
        [InlineData(".HTML")]
        public void UnsupportedExtensionThrows(string extension)
        {
            Assert.Throws<NotSupportedException>(() => WriteReport(extension, reporter => { }));
        }

        [Fact]
        public void PreparedElementsAreWrittenAndUnknownOnesLeftOut()
        {
            var heading = new Heading("Intro", 2, HorizontalAlignment.Left);
            var text = File.ReadAllText(WriteReport(".txt", reporter =>
                reporter.Write(new IReportElement[]
                {
                    new Paragraph(heading, new Paragraph(new HorizontalRule())),
                    new UnknownElement(),
                    new HorizontalRule()
                })));

            Assert.Equal(new[] { "## Intro", new string('-', 80), new string('-', 80) },
                text.Split(Environment.NewLine).Where(line => line.Length > 0));
            Assert.Equal("## Intro", heading.ToString());
            // ToString gives a three-dash rule, unlike the 80 dashes of the text report.
            Assert.Equal("---", new HorizontalRule().ToString());
        }
    }
}
