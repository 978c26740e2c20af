namespace PelsaVel.Reports.Elements
{
    /// <summary>
    /// Marks the elements that a report can hold. It has no members; each reporter tells the
    /// elements apart by their type.
    /// </summary>
    public interface IReportElement
    {
    }
}
