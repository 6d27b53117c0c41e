/*
 * Backend response whose body holds the bug report id and logs URL.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class BugReportResponse : BackendResponse
    {
        public BugReportBody body;
    }
}
