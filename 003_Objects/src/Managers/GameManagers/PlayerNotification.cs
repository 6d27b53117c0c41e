using System.Collections.Generic;

namespace Managers.GameManagers
{
    /// <summary>The menu's notification marks: the kinds shown now.</summary>
    public static class PlayerNotification
    {
        public static readonly HashSet<EMenuNotificationType> Shown = new HashSet<EMenuNotificationType>();

        public static void DisplayNotification(EMenuNotificationType type) => Shown.Add(type);
    }
}
