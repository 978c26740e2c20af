/*
 * Renders report elements as HTML using ASP.NET Core TagBuilder objects. Each Create method
 * returns one tag, which is buffered in ReportContent; paragraphs recurse through Create for their
 * content, and tables are built row by row and cell by cell. Dispose assembles an html element
 * with a fixed head holding a small style block and a body with the buffered tags in order, then
 * writes it to ReportFile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;

using PelsaVel.Reports.Elements;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace PelsaVel.Reports.Reporters
{
    public class HtmlReporter : AbstractReporter<IHtmlContent>
    {
        /// <summary>
        /// Built once per reporter and emitted at the top of the page in Dispose; DocxReporter
        /// reads its style block back from the file.
        /// </summary>
        private IHtmlContent Head { get; }

        public HtmlReporter(string title, FileInfo reportFile) : base(title, reportFile)
        {
            var headTag = new TagBuilder("head");
            headTag.InnerHtml.AppendHtml(@"<style>
    table {
        width: 100%;
    }
    .align-right {
        text-align: right;
    }
</style>");
            Head = headTag;
        }

        public override IEnumerable<IHtmlContent> CreateHeading(byte level, string text, HorizontalAlignment alignment)
        {
            // HTML has only h1 to h6, so the level is clamped: 0 becomes h1 and 9 becomes h6.
            if (level < 1) { level = 1; }
            else if (level > 6) { level = 6; }
            var tag = new TagBuilder($"h{level}");
            // The enum name is used as the value, so Right gives align="Right" and Stretch gives
            // align="Stretch".
            tag.Attributes.Add("align", alignment.ToString());
            // Append encodes the text, unlike the AppendHtml used for table cells.
            tag.InnerHtml.Append(text);
            return new[] { tag };
        }

        public override IEnumerable<IHtmlContent> CreateHorizontalRule()
        {
            return new[]
            {
                new TagBuilder("hr") {TagRenderMode = TagRenderMode.SelfClosing}
            };
        }

        public override IEnumerable<IHtmlContent> CreateParagraph(params IReportElement[] content)
        {
            var div = new TagBuilder("div");
            foreach (var reportElement in content)
            {
                foreach (var htmlContent in Create(reportElement))
                {
                    div.InnerHtml.AppendHtml(htmlContent);
                }
            }

            return new[] { div };
        }

        public override IEnumerable<IHtmlContent> CreateTable(Table table)
        {
            var tag = new TagBuilder("table");
            foreach (var tableRow in table.Rows)
            {
                tag.InnerHtml.AppendHtml(CreateTableRow(tableRow));
            }

            // The table is wrapped in a p element, which is the one item returned.
            var p = new TagBuilder("p");
            p.InnerHtml.AppendLine(tag);
            return new[] { p };
        }

        private IHtmlContent CreateTableRow(TableRow tableRow)
        {
            var row = new TagBuilder("tr");
            foreach (var tableCell in tableRow.Cells)
            {
                row.InnerHtml.AppendLine(CreateTableCell(tableCell));
            }

            // No style is written when the color is null or Color.Empty; otherwise
            // ColorTranslator.ToHtml supplies the CSS value.
            if (tableRow.BackgroundColor.HasValue && tableRow.BackgroundColor.Value != Color.Empty)
            {
                row.Attributes.Add("style", $"background-color: {ColorTranslator.ToHtml(tableRow.BackgroundColor.Value)};");
            }

            return row;
        }

        private IHtmlContent CreateTableCell(TableCell tableCell)
        {
            var cell = new TagBuilder("div");
            // The markup characters are escaped first, then the text is appended as raw HTML:
            // newlines become line breaks and German umlauts become named entities.
            cell.InnerHtml.AppendHtml(tableCell.Text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace(Environment.NewLine, "<br/>").Replace("ä", "&auml;").Replace("Ä", "&Auml;")
                    .Replace("ö", "&ouml;")
                    .Replace("Ö", "&Ouml;")
                    .Replace("ü", "&uuml;")
                    .Replace("Ü", "&Uuml;"));
            // Left, and any other value not listed, adds no style, which leaves the default left
            // alignment. The style goes on the inner div, not on the cell.
            switch (tableCell.Alignment)
            {
                case HorizontalAlignment.Center:
                    cell.Attributes.Add("style", "text-align: center;");
                    break;
                case HorizontalAlignment.Right:
                    cell.Attributes.Add("style", "text-align: right;");
                    break;
                case HorizontalAlignment.Stretch:
                    cell.Attributes.Add("style", "text-align: justify;");
                    break;
            }

            var tag = new TagBuilder(tableCell.IsHead ? "th" : "td");
            tag.InnerHtml.AppendLine(cell);
            // A span of 1 is the HTML default and is left out; any other value, including 0, is
            // written as colspan.
            if (tableCell.ColumnSpan != 1)
            {
                tag.Attributes.Add("colspan", tableCell.ColumnSpan.ToString());
            }

            HashSet<string> styles = new HashSet<string>();
            // A border is drawn only when some side is positive. Widths are written in CSS order
            // top, right, bottom, left, so Thickness(1,2,3,4) gives "2px 3px 4px 1px".
            if (tableCell.Border.Left > 0 || tableCell.Border.Top > 0 || tableCell.Border.Right > 0 || tableCell.Border.Bottom > 0)
            {
                styles.Add("border-style: solid;");
                styles.Add($"border-width: {tableCell.Border.Top}px {tableCell.Border.Right}px {tableCell.Border.Bottom}px {tableCell.Border.Left}px;");
            }

            if (styles.Any())
            {
                tag.Attributes.Add("style", string.Join(" ", styles));
            }

            return tag;
        }

        public override void Dispose()
        {
            var html = new TagBuilder("html");
            html.InnerHtml.AppendLine(Head);
            var body = new TagBuilder("body");
            foreach (var reportElement in ReportContent)
            {
                body.InnerHtml.AppendLine(reportElement);
            }

            html.InnerHtml.AppendLine(body);
            // StreamWriter overwrites an existing file; the encoder applies to text added with
            // Append, not to content added with AppendHtml.
            using (var writer = new StreamWriter(ReportFile.FullName))
            {
                html.WriteTo(writer, System.Text.Encodings.Web.HtmlEncoder.Default);
            }
        }
    }
}
