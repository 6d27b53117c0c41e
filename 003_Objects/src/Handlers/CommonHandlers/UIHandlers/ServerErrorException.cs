using System;

namespace Handlers.CommonHandlers.UIHandlers
{
    /// <summary>An error the game's server reported, with the incident it was filed under.</summary>
    public class ServerErrorException : Exception
    {
        public readonly string incidentId;

        /// <summary>Whether the server marked the error critical (its details are shown).</summary>
        public bool hasCriticalError;

        public ServerErrorException(string message, string incidentId, bool hasCriticalError = false) : base(message ?? "")
        {
            this.incidentId = incidentId;
            this.hasCriticalError = hasCriticalError;
        }
    }

    /// <summary>An error of the app itself, at the point (percentage) of the task it stopped.</summary>
    public class AppException : Exception
    {
        public readonly float percentage;

        public AppException(float percentage, string message) : base(message ?? "") => this.percentage = percentage;
    }
}
