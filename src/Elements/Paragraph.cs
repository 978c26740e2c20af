/*
 * Groups other report elements as nested content, which reporters render recursively as one block.
 */
namespace PelsaVel.Reports.Elements
{
    using System.Collections.Generic;

    public class Paragraph : IReportElement
    {
        public List<IReportElement> Content { get; }
        public Paragraph(params IReportElement[] content)
        {
            // The parameter array is copied into a new list that the element owns.
            Content = new List<IReportElement>(content);
        }
    }
}
