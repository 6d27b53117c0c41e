namespace InvasionOfMutantDucks_IO
{
    public partial class InvasionOfMutantDucks_IO
    {
        private static InvasionOfMutantDucks_IO instance;

        /// <summary>The game's panel in the scene, found on first use (inactive ones included).</summary>
        public static InvasionOfMutantDucks_IO Instance => instance != null ? instance : instance = FindObjectOfType<InvasionOfMutantDucks_IO>(true);
    }
}
