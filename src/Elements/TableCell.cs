/*
 * Holds one table cell's text with layout data; by default it spans one column, is a body cell, is
 * left-aligned and has a zero border.
 */
using System.Windows;

namespace PelsaVel.Reports.Elements
{
    public class TableCell : TextElement
    {
        public HorizontalAlignment Alignment { get; }

        public Thickness Border { get; }

        public byte ColumnSpan { get; }

        public bool IsHead { get; }

        public TableCell(string text, byte columnspan = 1, bool isHead = false, HorizontalAlignment alignment = HorizontalAlignment.Left, Thickness border = default)
            : base(text)
        {
            Alignment = alignment;
            // A default Thickness has all sides 0, which HtmlReporter treats as no border.
            Border = border;
            ColumnSpan = columnspan;
            IsHead = isHead;
        }
    }
}
