using UnityEngine.EventSystems;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>Blocks the UI's clicks for a while (the event system is off meanwhile).</summary>
    public class ClickController : Singleton<ClickController>
    {
        private EventSystem blocked;

        public void BlockForTime(float seconds)
        {
            if (EventSystem.current == null) return;
            blocked = EventSystem.current;
            blocked.enabled = false;
            CancelInvoke(nameof(Unblock));
            Invoke(nameof(Unblock), seconds);
        }

        private void Unblock()
        {
            if (blocked != null) blocked.enabled = true;
        }
    }
}
