/*
 * Report id and server logs URL carried in a bug report response.
 */
using System;

namespace Objects
{
    [Serializable]
    public class BugReportBody
    {
        public string reportId;

        public string serverLogsUrl;
    }
}
