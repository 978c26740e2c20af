/*
 * Holds a report heading's text, numeric level and horizontal alignment; ToString gives a
 * Markdown-style line, so level 2 with "Sums" yields "## Sums".
 */
using System.Windows;

namespace PelsaVel.Reports.Elements
{
    public class Heading : TextElement, IReportElement
    {
        public HorizontalAlignment Alignment { get; }

        public byte Level { get; }

        public Heading(string text, byte level, HorizontalAlignment alignment) : base(text)
        {
            Level = level;
            Alignment = alignment;
        }

        public override string ToString()
        {
            return new string('#', Level) + " " + Text;
        }
    }
}
