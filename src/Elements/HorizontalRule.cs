/*
 * Marks a horizontal divider; it carries no data and its text form is "---".
 */
namespace PelsaVel.Reports.Elements
{
    public class HorizontalRule : IReportElement
    {
        public override string ToString()
        {
            return "---";
        }
    }
}
