/*
 * Sends player reports through PlayerManager from coroutines. Each public method starts a report
 * request and ends on its first step without waiting for the returned task. Report kinds come from
 * the nested ReportType enum and are passed on as the member name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Beebyte.Obfuscator;
using Objects;
using UnityEngine;

namespace Managers.InfoManagers {
    public class ReportPlayerManager : MonoBehaviour {
        public IEnumerator ReportPlayerBehaviorCoroutine(string reporterUserId, string reportedUserId, ReportType reportType, string reportDescription) {
            // reportType.ToString() sends the member name, such as "Afk", so renaming an enum
            // member changes the value that is sent.
            Task<RequestResponse<EmptyResponse>> playerReportTask = PlayerManager.ReportPlayer(reporterUserId, reportedUserId, reportType.ToString(), reportDescription);
            yield break;
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        public IEnumerator ReportBadChatMessage(string reportedUserId, string chatMessage) {
            // The request starts here, and the following yield break ends the coroutine before the
            // task completes.
            Task<RequestResponse<EmptyResponse>> playerReportForChatTask = PlayerManager.ReportBadChatMessage(reportedUserId, chatMessage);
            yield break;
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        public IEnumerator ReportBadNickname(string reportedUserId, string nickname) {
            Task<RequestResponse<EmptyResponse>> reportNicknameTask = PlayerManager.ReportBadNickname(reportedUserId, nickname);
            yield break;
        }

        public enum ReportType {
            Leave,
            Afk,
            FailedAck,
            Report,
            TaskIdle,
            BadChatMessageDetected,
            BadNicknameMessageDetected
        }
    }
}
