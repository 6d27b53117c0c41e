/*
 * Converts between TutorialStatus and its tutorial state; NONE builds a new object on every read.
 */
namespace Objects
{
    public partial class TutorialStatus
    {
        /// <summary>No tutorial done yet.</summary>
        public static TutorialStatus NONE => new TutorialStatus { tutorialState = EClippyTutorialState.None };

        /// <summary>
        /// A null status converts to None instead of throwing.
        /// </summary>
        public static explicit operator EClippyTutorialState(TutorialStatus status) => status?.tutorialState ?? EClippyTutorialState.None;

        /// <summary>
        /// Any int is cast directly, so numbers outside the enum give a state with no named member.
        /// </summary>
        public static explicit operator TutorialStatus(int state) => new TutorialStatus { tutorialState = (EClippyTutorialState)state };
    }
}
