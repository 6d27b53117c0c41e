namespace InvasionOfMutantDucks_IO
{
    public partial class InvasionOfMutantDucks_IO_Effects
    {
        /// <summary>The level the effects play in.</summary>
        public InvasionOfMutantDucks_IO_Level Level { get; private set; }

        public void Setup(InvasionOfMutantDucks_IO_Level _level) => Level = _level;
    }
}
