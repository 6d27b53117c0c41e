namespace Objects
{
    /// <summary>
    /// A map and a game mode packed in one number: the hundreds give the map, the rest the mode.
    /// </summary>
    public readonly struct MapMode
    {
        public readonly EMap Map;
        public readonly int Mode;

        public MapMode(EMap map, int mode)
        {
            Map = map;
            Mode = mode;
        }

        public static explicit operator MapMode(int value) => new((EMap)(value / 100), value % 100);
    }
}
