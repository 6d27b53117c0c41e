using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Objects;

namespace Handlers.CommonHandlers
{
    /// <summary>A player of the room as a bug report lists them.</summary>
    public class NetPlayerSafety
    {
        public int ActorNumber;
        public string NickName;
        public string UserId;
    }

    /// <summary>What a bug report sends: its category and text, the logs, the room and device, and the voice chat's state.</summary>
    public class BugReportArgs
    {
        public int reportType;
        public bool logsHooked;
        public string category;
        public string subCategory;
        public string description;
        public string logsUrlText;
        public string logsMode;
        public string nickname;
        public string gameId;
        public string peerId;
        public string reportRoomCode;
        public string deviceId;
        public string deviceModel;
        public string currentVoiceSubscriptionRoom;
        public string voiceSubscriptionJson;
        public string rtcStats;
        public float loudestPlayerSubscribedToAnalyzerLevel;
        public NetPlayerSafety[] netSafePlayerMap;
        public float producerVoiceCooldownLeft;
        public long lastProducerVoiceSettingChange;

        public BugReportArgs(int reportType, bool logsHooked)
        {
            this.reportType = reportType;
            this.logsHooked = logsHooked;
        }
    }

    /// <summary>
    /// Sends bug reports to the game's backend; a report that can't be sent comes back faulted.
    /// </summary>
    public static class BugReporter
    {
        public static async Task<RequestResponse<BugReportResponse>> ReportC2CHack(BugReportArgs args)
        {
            try
            {
                string answer = await VerificationHandler.I.Post("report/bug", JsonConvert.SerializeObject(args));
                var response = new RequestResponse<BugReportResponse>(JsonConvert.DeserializeObject<BugReportResponse>(answer));
                UnityEngine.Debug.Log($"[Report] report/bug {response.response.id}: {args.category}, {args.subCategory}: {args.description}");
                return response;
            }
            catch (Exception e)
            {
                return new RequestResponse<BugReportResponse> { isFaulted = true, message = e.Message };
            }
        }
    }
}
