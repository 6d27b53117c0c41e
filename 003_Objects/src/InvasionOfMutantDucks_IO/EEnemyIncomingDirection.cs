namespace InvasionOfMutantDucks_IO;

public enum EEnemyIncomingDirection
{
    Left,
    Right,
    Top,
    /// <summary>
    /// Each Instant value is its plain direction plus 3; for example InstantTop (5) is Top (2) plus
    /// 3.
    /// </summary>
    InstantLeft,
    InstantRight,
    InstantTop,
    // The wave system's spawn points around the screen's edge.
    TopLeft,
    TopCenter,
    TopRight,
    RightUp,
    RightDown,
    BottomRight,
    BottomCenter,
    BottomLeft,
    LeftDown,
    LeftUp
}
