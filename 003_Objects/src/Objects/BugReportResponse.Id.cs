namespace Objects
{
    public partial class BugReportResponse
    {
        /// <summary>The report's id (from the body).</summary>
        public string id => body?.reportId;
    }
}
