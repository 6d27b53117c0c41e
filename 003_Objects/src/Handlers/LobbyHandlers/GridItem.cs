/*
 * Base Unity component for the lobby grid items, holding only a type string.
 */
using Handlers.Sandbox;
using Handlers.PrefabAttachedHandlers;
using Managers;
using Objects;

namespace Handlers.LobbyHandlers {
    public class GridItem : UnityEngine.MonoBehaviour {
        public string type;
    }
}
