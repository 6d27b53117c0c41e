// Stand-in for More Effective Coroutines (MEC): the Timing constants a coroutine yields.
namespace MEC
{
    public static class Timing
    {
        /// <summary>Yielded to wait one frame (any value a coroutine runner doesn't know waits one frame).</summary>
        public const float WaitForOneFrame = float.NegativeInfinity;
    }
}
