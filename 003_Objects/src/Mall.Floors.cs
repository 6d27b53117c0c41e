/// <summary>The mall's floors by number: the commuter (between floors, no floor loaded) and the six global floors.</summary>
public enum MallFloorNumbers
{
    COMMUTER = 0,
    GLOBAL_FLOOR_1 = 1,
    GLOBAL_FLOOR_2 = 2,
    GLOBAL_FLOOR_3 = 3,
    GLOBAL_FLOOR_4 = 4,
    GLOBAL_FLOOR_5 = 5,
    GLOBAL_FLOOR_6 = 6
}

/// <summary>The warps to each floor of the mall; a warp stands for its floor's number.</summary>
public partial class MallWarp
{
    public static readonly MallWarp COMMUTER = new MallWarp { floor = (int)MallFloorNumbers.COMMUTER };
    public static readonly MallWarp GLOBAL_FLOOR_1 = new MallWarp { floor = (int)MallFloorNumbers.GLOBAL_FLOOR_1 };
    public static readonly MallWarp GLOBAL_FLOOR_2 = new MallWarp { floor = (int)MallFloorNumbers.GLOBAL_FLOOR_2 };
    public static readonly MallWarp GLOBAL_FLOOR_3 = new MallWarp { floor = (int)MallFloorNumbers.GLOBAL_FLOOR_3 };
    public static readonly MallWarp GLOBAL_FLOOR_4 = new MallWarp { floor = (int)MallFloorNumbers.GLOBAL_FLOOR_4 };
    public static readonly MallWarp GLOBAL_FLOOR_5 = new MallWarp { floor = (int)MallFloorNumbers.GLOBAL_FLOOR_5 };
    public static readonly MallWarp GLOBAL_FLOOR_6 = new MallWarp { floor = (int)MallFloorNumbers.GLOBAL_FLOOR_6 };

    /// <summary>The floor the warp goes to.</summary>
    public static explicit operator int(MallWarp warp) => warp.floor;
}

public partial class MallFloor
{
    /// <summary>The build index of the floor's scene.</summary>
    public int sceneBuildIndex;
}

public partial class PlayerMallLocation
{
    /// <summary>The player the location is of (its key).</summary>
    public string key;

    public PlayerMallLocation(string key, int floor)
    {
        this.key = key;
        this.floor = floor;
    }
}
