// Stand-in for the HTML to Word converter of the Clippit package, which the package registry does
// not serve. It holds only the members that DocxReporter calls and builds a real .docx with
// DocumentFormat.OpenXml from the XHTML page that HtmlReporter writes: headings, rules, divs with
// text and line breaks, and tables with column spans, row colours and cell borders. It leaves out
// the rest of HTML (lists, images, links, fonts) and runs no CSS cascade: the style sheets are
// taken, but only the inline styles that HtmlReporter writes are read.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Clippit
{
    /// <summary>
    /// This settings class has no members, whereas Clippit's carries options such as default fonts
    /// and page setup that its conversion reads.
    /// </summary>
    public class HtmlToWmlConverterSettings
    {
    }

    public class WmlDocument
    {
        private readonly byte[] _bytes;

        internal WmlDocument(byte[] bytes)
        {
            _bytes = bytes;
        }

        public void SaveAs(string path)
        {
            File.WriteAllBytes(path, _bytes);
        }
    }

    public static class HtmlToWmlConverter
    {
        /// <summary>
        /// Removes comments and folds white space. A missing style sheet gives an empty string.
        /// </summary>
        public static string CleanUpCss(string css)
        {
            if (css == null)
            {
                return string.Empty;
            }

            return Regex.Replace(Regex.Replace(css, @"/\*.*?\*/", " ", RegexOptions.Singleline), @"\s+", " ").Trim();
        }

        /// <summary>
        /// This returns settings with nothing in them, whereas Clippit's fills in default values
        /// for the conversion.
        /// </summary>
        public static HtmlToWmlConverterSettings GetDefaultSettings()
        {
            return new HtmlToWmlConverterSettings();
        }

        /// <summary>
        /// The settings argument is never read here, whereas in Clippit it supplies the
        /// conversion's defaults.
        /// </summary>
        public static WmlDocument ConvertHtmlToWml(string defaultCss, string authorCss, string userCss, XElement xhtml, HtmlToWmlConverterSettings settings)
        {
            var htmlBody = xhtml.DescendantsAndSelf().FirstOrDefault(e => e.Name.LocalName.ToLower() == "body") ?? xhtml;
            using (var stream = new MemoryStream())
            {
                using (var document = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
                {
                    document.AddMainDocumentPart().Document = new Document(new Body(Blocks(htmlBody, false)));
                }

                return new WmlDocument(stream.ToArray());
            }
        }

        /// <summary>
        /// The element's own text and line breaks become paragraphs; its child elements become
        /// blocks of their own, in document order.
        /// </summary>
        private static List<OpenXmlElement> Blocks(XElement element, bool bold)
        {
            var blocks = new List<OpenXmlElement>();
            Paragraph paragraph = null;
            foreach (var node in element.Nodes())
            {
                var child = node as XElement;
                var name = child?.Name.LocalName.ToLower();
                if (child == null || name == "br")
                {
                    var text = Regex.Replace((node as XText)?.Value ?? string.Empty, @"\s+", " ");
                    if (child == null && text.Trim().Length == 0)
                    {
                        continue;
                    }

                    if (paragraph == null)
                    {
                        blocks.Add(paragraph = NewParagraph(Style(element, "text-align")));
                    }

                    paragraph.Append(child == null ? NewRun(new Text(text) { Space = SpaceProcessingModeValues.Preserve }, bold) : NewRun(new Break(), bold));
                    continue;
                }

                paragraph = null;
                if (Regex.IsMatch(name, "^h[1-6]$"))
                {
                    var heading = NewParagraph((string)child.Attribute("align"));
                    heading.Append(NewRun(new Text(child.Value), true, 54 - 6 * (name[1] - '0')));
                    blocks.Add(heading);
                }
                else if (name == "hr")
                {
                    blocks.Add(new Paragraph(new ParagraphProperties(new ParagraphBorders(new BottomBorder { Val = BorderValues.Single, Size = 6 }))));
                }
                else if (name == "table")
                {
                    blocks.Add(NewTable(child));
                }
                else
                {
                    blocks.AddRange(Blocks(child, bold));
                }
            }

            return blocks;
        }

        private static Table NewTable(XElement table)
        {
            var rows = table.Elements().Where(e => e.Name.LocalName.ToLower() == "tr").ToList();
            var cells = rows.Select(row => row.Elements().Where(e => e.Name.LocalName.ToLower() is "th" or "td").ToList()).ToList();
            var columnCount = Math.Max(1, cells.Select(row => row.Sum(ColumnSpan)).DefaultIfEmpty(0).Max());
            var wordTable = new Table(
                new TableProperties(new TableWidth { Type = TableWidthUnitValues.Pct, Width = "5000" }),
                new TableGrid(Enumerable.Range(0, columnCount).Select(_ => new GridColumn { Width = (9000 / columnCount).ToString() })));
            for (var r = 0; r < rows.Count; r++)
            {
                var wordRow = new TableRow();
                var background = Style(rows[r], "background-color");
                foreach (var cell in cells[r])
                {
                    var properties = new TableCellProperties();
                    if (ColumnSpan(cell) > 1)
                    {
                        properties.Append(new GridSpan { Val = ColumnSpan(cell) });
                    }

                    var widths = (Style(cell, "border-width") ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries)
                        .Select(width => double.TryParse(width.Replace("px", ""), System.Globalization.CultureInfo.InvariantCulture, out var pixels) ? pixels : 0).ToArray();
                    if (widths.Length == 4)
                    {
                        // CSS gives top, right, bottom, left; a pixel is six eighths of a point.
                        var borders = new TableCellBorders();
                        borders.Append(new BorderType[] { new TopBorder(), new LeftBorder(), new BottomBorder(), new RightBorder() }
                            .Zip(new[] { widths[0], widths[3], widths[2], widths[1] })
                            .Where(border => border.Second > 0)
                            .Select(border =>
                            {
                                border.First.Val = BorderValues.Single;
                                border.First.Size = (uint)Math.Round(border.Second * 6);
                                return border.First;
                            }));
                        properties.Append(borders);
                    }

                    if (background != null)
                    {
                        var color = ColorTranslator.FromHtml(background);
                        properties.Append(new Shading { Val = ShadingPatternValues.Clear, Color = "auto", Fill = $"{color.R:X2}{color.G:X2}{color.B:X2}" });
                    }

                    var content = Blocks(cell, cell.Name.LocalName.ToLower() == "th");
                    if (content.Count == 0)
                    {
                        content.Add(new Paragraph());
                    }

                    wordRow.Append(new TableCell(new OpenXmlElement[] { properties }.Concat(content)));
                }

                wordTable.Append(wordRow);
            }

            return wordTable;
        }

        private static int ColumnSpan(XElement cell)
        {
            return int.TryParse((string)cell.Attribute("colspan"), out var span) && span > 1 ? span : 1;
        }

        /// <summary>
        /// Reads one property of the element's inline style, or null when it is not set.
        /// </summary>
        private static string Style(XElement element, string property)
        {
            var match = Regex.Match((string)element.Attribute("style") ?? string.Empty, $@"(?:^|;)\s*{property}\s*:\s*([^;]+)");
            return match.Success ? match.Groups[1].Value.Trim() : null;
        }

        private static Paragraph NewParagraph(string alignment)
        {
            var paragraph = new Paragraph();
            JustificationValues? justification = alignment?.Trim().ToLower() switch
            {
                "left" => JustificationValues.Left,
                "center" => JustificationValues.Center,
                "right" => JustificationValues.Right,
                "justify" or "stretch" => JustificationValues.Both,
                _ => null
            };
            if (justification.HasValue)
            {
                paragraph.Append(new ParagraphProperties(new Justification { Val = justification.Value }));
            }

            return paragraph;
        }

        /// <summary>
        /// The font size is given in half points; null keeps the document's default.
        /// </summary>
        private static Run NewRun(OpenXmlElement content, bool bold, int? fontSize = null)
        {
            var run = new Run();
            if (bold || fontSize.HasValue)
            {
                var properties = new RunProperties();
                if (bold)
                {
                    properties.Append(new Bold());
                }

                if (fontSize.HasValue)
                {
                    properties.Append(new FontSize { Val = fontSize.ToString() });
                }

                run.Append(properties);
            }

            run.Append(content);
            return run;
        }
    }
}
