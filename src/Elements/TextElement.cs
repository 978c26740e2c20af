/*
 * Base for elements that carry text; null text becomes an empty string.
 */
namespace PelsaVel.Reports.Elements
{
    public abstract class TextElement
    {
        public string Text { get; }

        public TextElement(string text)
        {
            Text = text ?? string.Empty;
        }
    }
}
