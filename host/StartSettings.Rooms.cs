using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>The rooms list's serialized values: where its column of rows lies, and a row's size and spacing.</summary>
    public static partial class StartSettings
    {
        /// <summary>The column of the rooms list's rows (centre and size, in pixels), right of the Create Game button and the nickname, above the code panels.</summary>
        public static readonly Rect RoomRows = new Rect(1350, 730, 340, 400);

        /// <summary>A row's size; rows lie this far apart, the first at the column's top.</summary>
        public static readonly Vector2 RoomRowSize = new Vector2(340, 80);
        public const float RoomRowSpacing = 20f;

        /// <summary>The centre of the n-th row (from 0) of the rooms list, where a click picks its room.</summary>
        public static Rect RoomRow(int n) => new Rect(RoomRows.x, RoomRows.y + RoomRows.height / 2 - RoomRowSize.y / 2 - n * (RoomRowSize.y + RoomRowSpacing), RoomRowSize.x, RoomRowSize.y);
    
        /// <summary>
        /// The panels that join a room by its code, below the rooms list (clear of the announcement and of the right column's buttons): the menu panel (its code field, Join
        /// Code, Host Game, Sign Out) and the guest panel (its code and name fields, the remember-name toggle, Join, Cancel).
        /// </summary>
        public static readonly Dictionary<string, Rect> CodePanelPlaces = new()
        {
            ["Room Code"] = new Rect(1260, 480, 160, 80),
            ["Join Code"] = new Rect(1260, 380, 160, 80),
            ["Host Game"] = new Rect(1260, 280, 160, 80),
            ["Sign Out"] = new Rect(1260, 180, 160, 80),
            ["Guest Code"] = new Rect(1440, 480, 160, 80),
            ["Guest Name"] = new Rect(1440, 380, 160, 80),
            ["Remember Name"] = new Rect(1440, 280, 160, 80),
            ["Guest Join"] = new Rect(1440, 180, 160, 80),
            ["Guest Cancel"] = new Rect(1440, 80, 160, 80),
        };
    }
}
