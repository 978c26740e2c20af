/*
 * Defines the reporter contract: callers pick a reporter by file extension, feed it report
 * elements, then dispose it to produce the file. The generic base turns each element into
 * format-specific content items through the four Create methods and buffers them in ReportContent
 * in write order. Nothing reaches the file until Dispose, which each concrete reporter implements
 * to render the buffered items, so every Write must come before Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using PelsaVel.Reports.Elements;

namespace PelsaVel.Reports.Reporters
{
    public abstract class AbstractReporter : IDisposable
    {
        public abstract void Write(IReportElement reportElement);

        /// <summary>
        /// Writes the elements in enumeration order through the single-element overload, which each
        /// format overrides.
        /// </summary>
        public void Write(IEnumerable<IReportElement> reportElements)
        {
            foreach (var reportElement in reportElements)
            {
                Write(reportElement);
            }
        }

        public abstract void WriteHeading(byte level, string text, HorizontalAlignment alignment);

        public abstract void WriteHorizontalRule();

        public abstract void WriteParagraph(params IReportElement[] content);

        public abstract void WriteTable(Table table);

        /// <summary>
        /// FileInfo.Extension includes the dot and the switch match is case-sensitive, so
        /// "report.HTML" or a file with no extension throws NotSupportedException.
        /// </summary>
        public static AbstractReporter CreateReporter(string title, FileInfo reportFile)
        {
            switch (reportFile.Extension)
            {
                case ".html": return new HtmlReporter(title, reportFile);
                case ".txt": return new TxtReporter(title, reportFile);
                case ".docx": return new DocxReporter(title, reportFile);
                case ".xlsx": return new XlsxReporter(title, reportFile);
                default:
                    throw new NotSupportedException("Filetype not supported");
            }
        }

        public abstract void Dispose();
    }


    public abstract class AbstractReporter<TContent>: AbstractReporter
    {

        public FileInfo ReportFile { get; }

        public string Title { get; }

        /// <summary>
        /// Filled by the Write methods and consumed by the subclass's Dispose.
        /// </summary>
        protected List<TContent> ReportContent { get; }

        public AbstractReporter(string title, FileInfo reportFile)
        {
            ReportFile = reportFile;
            Title = title;
            ReportContent = new List<TContent>();
        }

        public abstract IEnumerable<TContent> CreateHeading(byte level, string text, HorizontalAlignment alignment);

        public abstract IEnumerable<TContent> CreateHorizontalRule();

        public abstract IEnumerable<TContent> CreateParagraph(params IReportElement[] content);

        public abstract IEnumerable<TContent> CreateTable(Table table);

        /// <summary>
        /// Dispatches on the runtime type of the element. Any element other than the four known
        /// types yields an empty sequence, so writing it adds nothing to the report. Paragraph
        /// handlers call this for their nested content, which makes nesting recursive.
        /// </summary>
        public IEnumerable<TContent> Create(IReportElement element)
        {
            switch (element)
            {
                case Heading heading: return CreateHeading(heading.Level, heading.Text, heading.Alignment);
                case HorizontalRule _: return CreateHorizontalRule();
                case Paragraph paragraph: return CreateParagraph(paragraph.Content.ToArray());
                case Table table: return CreateTable(table);
            }

            return Enumerable.Empty<TContent>();
        }

        public override void Write(IReportElement reportElement)
        {
            // Appends only; output happens in the subclass's Dispose.
            ReportContent.AddRange(Create(reportElement));
        }

        public override void WriteHeading(byte level, string text, HorizontalAlignment alignment)
        {
            ReportContent.AddRange(CreateHeading(level, text, alignment));
        }

        public override void WriteHorizontalRule()
        {
            ReportContent.AddRange(CreateHorizontalRule());
        }

        public override void WriteParagraph(params IReportElement[] content)
        {
            ReportContent.AddRange(CreateParagraph(content));
        }

        public override void WriteTable(Table table)
        {
            ReportContent.AddRange(CreateTable(table));
        }
    }
}
