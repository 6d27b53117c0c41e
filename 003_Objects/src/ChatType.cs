/*
 * Serializable enum of chat kinds, with None meaning no chat type.
 */
using UnityEngine;

#region ENUM
[System.Serializable]
public enum ChatType
{
    None,
    Normal,
    Streamed,
    System
}
#endregion
