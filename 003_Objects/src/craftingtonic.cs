using System.Threading.Tasks;
using Objects;

/// <summary>The maker's backend services, by area.</summary>
public static partial class craftingtonic
{
    /// <summary>The log service: bug reports are filed with it.</summary>
    public static class logs
    {
        /// <summary>Files the bug report; without a services client the answer is an error.</summary>
        public static Task<RequestResponse<BugReportResponse>> GenerateLog(BugReport report) =>
            ServicesManager.client != null
                ? ServicesManager.client.GenerateLog(report)
                : Task.FromResult(new RequestResponse<BugReportResponse> { message = "No services client", requestState = RequestState.ERROR });
    }
}
