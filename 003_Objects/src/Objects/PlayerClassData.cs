using UnityEngine;

namespace Objects
{
    /// <summary>A player's class as the meeting shows it: its side, its name's key and its icon.</summary>
    public class PlayerClassData
    {
        public EFaction side;
        public string playerClassNameKey;
        public Sprite uiIcon;
    }

    /// <summary>The class of a dummy (a sandbox body no one plays): no side of its own.</summary>
    public class DummyData : PlayerClassData
    {
    }
}
