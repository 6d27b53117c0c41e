namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// Represents destructibility for blocks.
    /// </summary>
    public enum EDestructability
    {
        /// <summary>
        /// RANDOM is -1, so NO and YES are 1 and 2; the projectile handles only NO and YES, and
        /// other values neither stop nor bounce it.
        /// </summary>
        RANDOM = -1,
        BREAK_RAND,
        NO,
        YES,
        MAX,
    }
}
