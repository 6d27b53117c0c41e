using UnityEngine;

namespace Managers
{
    /// <summary>The network's ids.</summary>
    public static class Const_NetworkID
    {
        /// <summary>No player's id.</summary>
        public const int INVALID = -1;
    }

    /// <summary>The players' constants.</summary>
    public static class Const_PlayableEntity
    {
        /// <summary>Where the camera sits from a player seen from outside: above and behind it.</summary>
        public static readonly Vector3 outsideCamPos = new Vector3(0f, 2f, -4f);
    }

    /// <summary>The gacha machines' indices.</summary>
    public static class Const_Gacha
    {
        /// <summary>The clanger machine's place among all the machines.</summary>
        public const int IndexClangerMachine = 0;
    }

    /// <summary>The lost and found's messages.</summary>
    public static class Const_LostAndFound
    {
        public static string GetMessage_OtherPlayerRedeemLostItem() => "Another player redeemed a lost item!";
    }

    /// <summary>The app's state that outlives scenes: the mall's package as last received.</summary>
    public class ApplicationManager : Singleton<ApplicationManager>
    {
        public MallPackage MallPackage;
    }
}
