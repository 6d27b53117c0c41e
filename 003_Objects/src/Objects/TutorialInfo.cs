using System;

namespace Objects
{
    /// <summary>
    /// Wraps the selected tutorial type.
    /// </summary>
    [Serializable]
    public class TutorialInfo
    {
        public ETutorialType tutorialType;
    }
}
