/*
 * Maps each RoleType to the colours its draft role button uses.
 */
using System;
using UnityEngine;
using Utilities;

namespace Handlers.GameHandlers
{
    [Serializable]
    public class RoleColorButtonLibrary
    {
        public SerializableDictionary<RoleType, RoleColorButton> roleLibrary;
    }
}
