namespace ReflectionStudio.Core.Database
{
    /// <summary>
    /// A summary line of a report; the documents only keep lists of it.
    /// </summary>
    public class WGSummary
    {
    }
}
