namespace InvasionOfMutantDucks_IO
{
    public partial struct EntityStats
    {
        /// <summary>The life an entity starts with.</summary>
        public int Life => lifeMax;

        public float moveSpeed => speed;
    }
}
