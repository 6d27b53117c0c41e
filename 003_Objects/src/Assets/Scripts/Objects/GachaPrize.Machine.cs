namespace Assets.Scripts.Objects
{
    public partial class GachaPrize
    {
        /// <summary>The name of the machine the prize came from (none when unknown).</summary>
        public string machine;
    }
}
