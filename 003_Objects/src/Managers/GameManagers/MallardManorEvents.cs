/*
 * Event module for the MallardManor map, keyed by EMallardManorEvent, which ignores every event it
 * receives.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Managers.GameManagers
{
    public class MallardManorEvents : MapEvents<MallardManorManager, EMallardManorEvent>
    {
        protected override void OnMapEventReceive(EMallardManorEvent _event, object[] _eventData)
        {
        }
    }
}
