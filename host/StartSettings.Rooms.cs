using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>The rooms list's serialized values: where its column of rows lies, and a row's size and spacing.</summary>
    public static partial class StartSettings
    {
        /// <summary>The column of the rooms list's rows (centre and size, in pixels), between the menu's two columns of buttons.</summary>
        public static readonly Rect RoomRows = new Rect(960, 560, 700, 680);

        /// <summary>A row's size; rows lie this far apart, the first at the column's top.</summary>
        public static readonly Vector2 RoomRowSize = new Vector2(700, 80);
        public const float RoomRowSpacing = 20f;

        /// <summary>The centre of the n-th row (from 0) of the rooms list, where a click picks its room.</summary>
        public static Rect RoomRow(int n) => new Rect(RoomRows.x, RoomRows.y + RoomRows.height / 2 - RoomRowSize.y / 2 - n * (RoomRowSize.y + RoomRowSpacing), RoomRowSize.x, RoomRowSize.y);
    
        /// <summary>
        /// The panels that join a room by its code, on the right of the rooms list: the menu panel (its code field, Join
        /// Code, Host Game, Sign Out) and the guest panel (its code and name fields, the remember-name toggle, Join, Cancel).
        /// </summary>
        public static readonly Dictionary<string, Rect> CodePanelPlaces = new()
        {
            ["Room Code"] = new Rect(1760, 580, 300, 80),
            ["Join Code"] = new Rect(1760, 480, 300, 80),
            ["Host Game"] = new Rect(1760, 380, 300, 80),
            ["Sign Out"] = new Rect(1760, 280, 300, 80),
            ["Guest Code"] = new Rect(1460, 580, 200, 80),
            ["Guest Name"] = new Rect(1460, 480, 200, 80),
            ["Remember Name"] = new Rect(1460, 380, 200, 80),
            ["Guest Join"] = new Rect(1460, 280, 200, 80),
            ["Guest Cancel"] = new Rect(1460, 180, 200, 80),
        };
    }
}
