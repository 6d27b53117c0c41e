using System;

namespace Objects
{
    public partial class GameTask
    {
        /// <summary>The kinds of chores the class is told a player did.</summary>
        public enum TaskTypes
        {
            EatFood,
            PickUpFish
        }

        /// <summary>Set while the local player works the task's panel.</summary>
        [NonSerialized] public bool isInteracting;

        /// <summary>The panel finished the task: it is complete.</summary>
        public void Completed() => OnComplete(false);
    }
}
