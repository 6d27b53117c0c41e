/*
 * Serializable kinds of room UI, each paired with its own prefab through RoomUIPrefab.
 */
using System;

namespace Handlers.MenuSceneHandlers;

[Serializable]
public enum ERoomUIType
{
    Standard,
    HangingOut,
    ChatTranslation,
    RoomFull
}
