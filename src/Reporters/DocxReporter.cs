/*
 * Builds a Word document by buffering the report elements unchanged, then at disposal replaying
 * them into an HtmlReporter that writes a temporary HTML file. That HTML is parsed as XML and
 * converted to WordprocessingML with Clippit's HtmlToWmlConverter, using the fixed stylesheet
 * below as the default CSS and the page's own style block as the second stylesheet. The temporary
 * files are deleted after the .docx is saved.
 */
namespace PelsaVel.Reports.Reporters
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Xml.Linq;
    using PelsaVel.Reports.Elements;
    using Clippit;

    internal class DocxReporter : AbstractReporter<IReportElement>
    {
        /// <summary>
        /// Base stylesheet passed as the first CSS argument of the conversion; it gives HTML
        /// elements their usual display, font size and margin rules.
        /// </summary>
        private const string defaultCss = @"html, address,
blockquote,
body, dd, div,
dl, dt, fieldset, form,
frame, frameset,
h1, h2, h3, h4,
h5, h6, noframes,
ol, p, ul, center,
dir, hr, menu, pre { display: block; unicode-bidi: embed }
li { display: list-item }
head { display: none }
table { display: table }
tr { display: table-row }
thead { display: table-header-group }
tbody { display: table-row-group }
tfoot { display: table-footer-group }
col { display: table-column }
colgroup { display: table-column-group }
td, th { display: table-cell }
caption { display: table-caption }
th { font-weight: bolder; text-align: center }
caption { text-align: center }
body { margin: auto; }
h1 { font-size: 2em; margin: auto; }
h2 { font-size: 1.5em; margin: auto; }
h3 { font-size: 1.17em; margin: auto; }
h4, p,
blockquote, ul,
fieldset, form,
ol, dl, dir,
menu { margin: auto }
a { color: blue; }
h5 { font-size: .83em; margin: auto }
h6 { font-size: .75em; margin: auto }
h1, h2, h3, h4,
h5, h6, b,
strong { font-weight: bolder }
blockquote { margin-left: 40px; margin-right: 40px }
i, cite, em,
var, address { font-style: italic }
pre, tt, code,
kbd, samp { font-family: monospace }
pre { white-space: pre }
button, textarea,
input, select { display: inline-block }
big { font-size: 1.17em }
small, sub, sup { font-size: .83em }
sub { vertical-align: sub }
sup { vertical-align: super }
table { border-spacing: 2px; }
thead, tbody,
tfoot { vertical-align: middle }
td, th, tr { vertical-align: inherit }
s, strike, del { text-decoration: line-through }
hr { border: 1px inset }
ol, ul, dir,
menu, dd { margin-left: 40px }
ol { list-style-type: decimal }
ol ul, ul ol,
ul ul, ol ol { margin-top: 0; margin-bottom: 0 }
u, ins { text-decoration: underline }
br:before { content: ""\A""; white-space: pre-line }
center { text-align: center }
:link, :visited { text-decoration: underline }
:focus { outline: thin dotted invert }
/* Begin bidirectionality settings (do not change) */
BDO[DIR=""ltr""] { direction: ltr; unicode-bidi: bidi-override }
BDO[DIR=""rtl""] { direction: rtl; unicode-bidi: bidi-override }
*[DIR=""ltr""] { direction: ltr; unicode-bidi: embed }
*[DIR=""rtl""] { direction: rtl; unicode-bidi: embed }

";
        /// <summary>
        /// Receives all content only in Dispose; its file is an intermediate step, not the report
        /// itself.
        /// </summary>
        private readonly HtmlReporter _htmlReporter;

        /// <summary>
        /// The HTML goes to a temporary file whose extension is swapped to ".html". The empty file
        /// created by GetTempFileName under the original name is removed in Dispose.
        /// </summary>
        public DocxReporter(string title, FileInfo reportFile) : base(title, reportFile)
        {
            _htmlReporter =
                new HtmlReporter(title,
                    new FileInfo(Path.ChangeExtension(Path.GetTempFileName(),
                        ".html")));
        }

        /// <summary>
        /// The Create methods return the element itself or an equivalent one, so ReportContent
        /// holds elements that can later be replayed through the HtmlReporter's Write.
        /// </summary>
        public override IEnumerable<IReportElement> CreateHeading(byte level, string text, HorizontalAlignment alignment)
        {
            return new[] { new Heading(text, level, alignment) };
        }

        public override IEnumerable<IReportElement> CreateHorizontalRule()
        {
            return new[] { new HorizontalRule() };
        }

        public override IEnumerable<IReportElement> CreateParagraph(params IReportElement[] content)
        {
            return new[] { new Paragraph(content) };
        }

        public override IEnumerable<IReportElement> CreateTable(Table table)
        {
            return new[] { table };
        }

        public override void Dispose()
        {
            // Write makes the HtmlReporter run its own Create dispatch, and disposing it is what
            // writes the HTML file, so both calls must come before the file is read below.
            _htmlReporter.Write(ReportContent);
            _htmlReporter.Dispose();
            // Named HTML entities are decoded before parsing so that XElement.Parse accepts the
            // text, since it knows only the XML entities. Those are kept, so escaped markup
            // characters stay escaped.
            var document = XElement.Parse(Regex.Replace(File.ReadAllText(_htmlReporter.ReportFile.FullName),
                "&(?!(amp|lt|gt|quot|apos);)\\w+;", entity => WebUtility.HtmlDecode(entity.Value)));
            // Takes the first element named style in any letter case; HtmlReporter always puts one
            // in its head. The explicit string conversion yields the element's text content.
            var styleDefinitions = HtmlToWmlConverter.CleanUpCss((string)document.Descendants()
                .FirstOrDefault(d => d.Name.LocalName.ToLower() == "style"));

            // The third stylesheet argument is empty and the settings are Clippit's defaults.
            var wmlDocument = HtmlToWmlConverter.ConvertHtmlToWml(
                defaultCss,
                styleDefinitions,
                string.Empty,
                document,
                HtmlToWmlConverter.GetDefaultSettings()
            );
            // The temporary files are deleted only after the document has been saved.
            wmlDocument.SaveAs(ReportFile.FullName);
            _htmlReporter.ReportFile.Delete();
            File.Delete(Path.ChangeExtension(_htmlReporter.ReportFile.FullName, ".tmp"));
        }
    }
}
