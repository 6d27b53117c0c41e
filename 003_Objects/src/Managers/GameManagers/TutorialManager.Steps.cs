namespace Managers.GameManagers
{
    /// <summary>The steps of the chat tutorial: the step reached and whether its second character exists.</summary>
    public partial class TutorialManager
    {
        public static int TutorialStep;

        /// <summary>Whether the character of the tutorial's second part has been created.</summary>
        public static bool PartTwoCharacterCreated;

        public static bool TutorialStepIs(int step) => TutorialStep == step;
    }
}
