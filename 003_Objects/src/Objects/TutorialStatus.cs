/*
 * Wraps the current EClippyTutorialState value for serialization.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class TutorialStatus
    {
        public EClippyTutorialState tutorialState;
    }
}
