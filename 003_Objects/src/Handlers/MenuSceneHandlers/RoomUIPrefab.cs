/*
 * Serializable pair that ties one ERoomUIType value to the GameObject prefab used for that room
 * UI.
 */
using System;
using UnityEngine;

namespace Handlers.MenuSceneHandlers;

[Serializable]
public struct RoomUIPrefab
{
    public ERoomUIType roomUIType;

    public GameObject roomPrefab;
}
