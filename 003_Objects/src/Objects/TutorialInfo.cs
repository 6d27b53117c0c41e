/*
 * Serializable partial class whose fields here are a single tutorial type.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class TutorialInfo
    {
        public ETutorialType tutorialType;
    }
}
