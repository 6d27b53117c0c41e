namespace InvasionOfMutantDucks_IO
{
    public partial class InvasionOfMutantDucks_IO_GameBalancing
    {
        /// <summary>Seconds between a level's start and its first wave.</summary>
        public float delayBeforeWaveLaunch;
    }
}
