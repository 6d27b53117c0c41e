namespace Objects
{
    public partial class GameTask
    {
        /// <summary>As a daily task: the item it is about, and how far along it is out of its total.</summary>
        public string itemName;
        public int progress;
        public int total;
    }
}
