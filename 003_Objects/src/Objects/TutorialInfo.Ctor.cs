namespace Objects
{
    public partial class TutorialInfo
    {
        public TutorialInfo()
        {
        }

        /// <summary>The tutorial to play (None when null).</summary>
        public TutorialInfo(ETutorialType? tutorialType) => this.tutorialType = tutorialType ?? ETutorialType.None;
    }
}
