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
    }
}
