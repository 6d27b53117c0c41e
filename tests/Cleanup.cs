using System;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using Xunit.Sdk;

// The engine's objects, clock mode and network room are static: what one test leaves there reaches the next one.
[assembly: Tests.CleanEngine]

namespace Tests
{
    /// <summary>After each test, destroys the objects it left and leaves its room.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class CleanEngineAttribute : BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>(true))
                if (go != null && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
            EngineLoop.RealTime = false;
            if (PhotonNetwork.InRoom) PhotonNetwork.LeaveRoom();
        }
    }
}
