using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tests.TopLevel
{
    /// <summary>The exceptions the player loop logged (as the engine does with a message's exception) until disposed.</summary>
    sealed class LoggedExceptions : List<string>, IDisposable
    {
        public LoggedExceptions() => Application.logMessageReceived += this.OnLog;

        void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception) this.Add(condition + "\n" + stackTrace);
        }

        public void Dispose() => Application.logMessageReceived -= this.OnLog;
    }
}
