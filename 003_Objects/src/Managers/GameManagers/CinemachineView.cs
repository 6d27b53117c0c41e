namespace Managers.GameManagers
{
    /// <summary>The camera view's tutorial arrows: those of the message shown now.</summary>
    public static class CinemachineView
    {
        public static int ArrowsMessageIndex { get; private set; }
        public static ClippyTutorialArrows Arrows { get; private set; }

        public static void SetTutorialArrowState(int messageIndex, ClippyTutorialArrows arrows)
        {
            ArrowsMessageIndex = messageIndex;
            Arrows = arrows;
        }
    }
}
