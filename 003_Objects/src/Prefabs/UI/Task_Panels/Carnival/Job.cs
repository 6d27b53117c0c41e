using System;
using System.Collections.Generic;

namespace Prefabs.UI.Task_Panels.Carnival
{
    /// <summary>The data a job carries to the game's server, and back in its response.</summary>
    public class ResponseData
    {
    }

    /// <summary>A job's data of type T, with the id of the job kind.</summary>
    public class CommunicationData<T> : ResponseData
    {
        public T Data;
        public int JobId;

        public CommunicationData(T data, int jobId)
        {
            Data = data;
            JobId = jobId;
        }
    }

    /// <summary>The server's answer to a job: its status ("success" when done) and the data sent back.</summary>
    public class Response
    {
        public readonly string status;
        public readonly ResponseData data;

        public Response(string status, ResponseData data)
        {
            this.status = status;
            this.data = data;
        }

        public override string ToString() => status;
    }

    /// <summary>
    /// A job sent to the game's server. The server side of each job kind registers a handler by
    /// job id; a job with no handler (no server reachable for it) completes with no response.
    /// </summary>
    public class Job
    {
        private static readonly Dictionary<int, Func<ResponseData, Response>> handlers = new Dictionary<int, Func<ResponseData, Response>>();

        private readonly List<Action<Response>> onComplete = new List<Action<Response>>();
        private bool completed;
        private Response response;

        /// <summary>Sets the server side of the job kind.</summary>
        public static void RegisterHandler(int jobId, Func<ResponseData, Response> handler) => handlers[jobId] = handler;

        /// <summary>Sends one job with the data; its response comes to the OnComplete callbacks.</summary>
        public static Job SendSingleJob<T>(CommunicationData<T> data)
        {
            var job = new Job();
            job.Complete(handlers.TryGetValue(data.JobId, out var handler) ? handler(data) : null);
            return job;
        }

        /// <summary>Calls back with the response (at once when it has already come).</summary>
        public void OnComplete(Action<Response> callback)
        {
            if (completed) callback?.Invoke(response);
            else onComplete.Add(callback);
        }

        private void Complete(Response result)
        {
            response = result;
            completed = true;
            foreach (var callback in onComplete) callback?.Invoke(result);
            onComplete.Clear();
        }
    }
}
