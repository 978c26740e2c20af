/*
 * Builds one fixed report through the reporter that CreateReporter picks from the file named by
 * the first argument. The report is a centred heading, a smaller heading passed in as a paragraph,
 * a horizontal rule and a three-column table.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using PelsaVel.Reports.Elements;
using PelsaVel.Reports.Reporters;

namespace PelsaVel.Reports.Example
{
    /// <summary>
    /// Writes a small report to the path given as the first argument. Its extension picks the
    /// format: .html, .txt, .docx or .xlsx.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // The reporter is disposed at the end of the block, after every element below has been
            // passed to it.
            using (var reporter = AbstractReporter.CreateReporter("Sales", new FileInfo(args[0])))
            {
                reporter.WriteHeading(1, "Sales by region", HorizontalAlignment.Center);
                reporter.WriteParagraph(new Heading("Figures for the first quarter.", 3, HorizontalAlignment.Left));
                reporter.WriteHorizontalRule();
                // The table has three columns and four rows: a head row; a row with a background
                // colour and a right-aligned number; a row whose middle cell holds two lines and a
                // border of left 1, top 1, right 2, bottom 2 (the Thickness order); and a closing
                // row of one cell spanning all three columns.
                reporter.WriteTable(new Table(3,
                    new TableRow(new TableCell("Region", isHead: true), new TableCell("Manager", isHead: true), new TableCell("Sales", isHead: true)),
                    new TableRow(Color.LightYellow, new TableCell("North"), new TableCell("Jörg Müller"), new TableCell("1200", alignment: HorizontalAlignment.Right)),
                    new TableRow(new TableCell("South"), new TableCell("Ann Lee" + Environment.NewLine + "Bob Stone", border: new Thickness(1, 1, 2, 2)), new TableCell("950", alignment: HorizontalAlignment.Right)),
                    new TableRow(new TableCell("Total: 2150", 3))));
            }
        }
    }
}
