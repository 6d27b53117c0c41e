using System;
using UnityEngine;

/// <summary>A painting's state as the server keeps it: how much is painted, and the picture's colour.</summary>
[Serializable]
public class PaintingData
{
    public float progression;
    public Color color;

    public PaintingData(float progression, Color color)
    {
        this.progression = progression;
        this.color = color;
    }
}

/// <summary>Where the brush is and whether it paints.</summary>
[Serializable]
public struct DraggablePosition
{
    public bool isPainting;
    public Vector2 pos;
    public Vector2 deltaSize;
}

/// <summary>The brush's state as a painting starts.</summary>
[Serializable]
public class PaintingStateData
{
    public Vector2 drawablePosition;
    public DraggablePosition draggablePosition;
}

/// <summary>A painting step sent to the other players: whose panel, which player, its progress and the brush.</summary>
[Serializable]
public class Mp_PaintingData
{
    public int guid;
    public int id;
    public float progression;
    public Vector2 drawablePosition;
    public DraggablePosition draggablePosition;
    public int spriteOutputIndex;
    public Vector2 gamepadCursorPosition;
}

/// <summary>A brush grab sent to the other players: the panel, the picture and the brush sprite.</summary>
[Serializable]
public class Mp_PaintingGrab
{
    public int grabbedID;
    public int draggableObjectIndex;
    public int spriteIndex;
}
