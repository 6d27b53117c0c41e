/*
 * Names an unlockable by its id together with an integer recipe index.
 */
using System;

namespace Objects
{
    [Serializable]
    public class UnlockUnlockableInfo
    {
        public string unlockableId;
        public int recipeIndex;
    }
}
